/*
 * Supplies fixed display lists for transport mode, shipment type and container status, size and
 * type, and key sizes of 1 in FixArray_KeySize. Except for CT_Size, which holds bare sizes, each
 * entry is a one-character code, " - " and a label, padded with spaces to a single width per list.
 */
using SolvoRio.DBComponents;
using SolvoRio.DBComponents.Types;

namespace SolvoRio.IXNEDEX.CDSuite
{
    public class FixArray_KeySize
    {
        public FixArray_KeySize()
        {
        }
        public static short ValueOne = 1;
        public static short TrptMode = 1;
        public static short ShipmentType = 1;

    }
    public class FixArray_Type
    {
        public static string[] TrptMode = new string[]
    {"1 - By Sea   ","2 - By Rail  ","3 - By Road  ","4 - By Air   ","5 - By Mail  ","6 - By Others","8 - Via FCZ  "};
        public static string[] ShipmentType = new string[]
    {"F - Full   ","P - Partial"};
        public static string[] CT_Status = new string[]
        {"2 - Export      ","3 - Import      ","6 - Transhipment" };
        public static string[] CT_Size = new string[]
        { "20FT","40FT","45FT"};
        public static string[] CT_Type = new string[]
        {"1 - FCL     ","2 - LCL     ","3 - FCL/LCL ","4 - LCL/LCL ","5 - EMPTY(F)","6 - EMPTY(L)","7 - EMPTY   ","8 - CONV    "};

    }

}

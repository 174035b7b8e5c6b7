/*
 * Holds seven work-note amounts under the same names as Calculation's Work fields; each starts at
 * zero, and the class has no logic of its own.
 */
using SolvoRio.DBComponents.Types;

namespace SolvoRio.IXNEDEX.CDSuite.GenerateDuty
{
    public class FieldName_WorkNote
    {
        public double WorkCIF = 0;
        public double WorkFRT = 0;
        public double WorkPort = 0;
        public double WorkOther = 0;
        public double WorkINS = 0;
        public double WorkFOM = 0;
        public double WorkFOB = 0;
    }
}

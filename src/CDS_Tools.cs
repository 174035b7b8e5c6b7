/*
 * Normalises an HS code by turning each dot and underscore into a space and trimming the ends, so
 * "8471.30_00" becomes "8471 30 00"; a null input throws.
 */
using System;
using SolvoRio.DBComponents;
using SolvoRio.DBComponents.Types;

namespace SolvoRio.IXNEDEX.CDSuite
{
    public class CDS_Tools
    {
        public static string Format_HSCode(string mInput)
        {
            string mOutput = "";
            mOutput = mInput.Replace('.', ' ');
            mOutput = mOutput.Replace('_', ' ');
            mOutput = mOutput.Trim();
            return mOutput;
        }
    }
}

/*
 * Checks how GetK1FOB splits a foreign invoice into FOB, freight, insurance, CIF and FOM for each
 * incoterm and each choice of fixed or percent freight and insurance, and how Format_HSCode tidies
 * an HS code. The assembly attribute makes xUnit run the test classes one after another rather
 * than in parallel.
 */
using SolvoRio.IXNEDEX.CDSuite;
using SolvoRio.IXNEDEX.CDSuite.GenerateDuty;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CDSuite.Tests
{
    public class CalculationTests
    {
        // Invoice 1000 at rate 2; freight 20 at rate 2 or 5 %; insurance 5 at rate 2 or 1 %;
        // other charges 3 at rate 2 and port charges 7, which FOM adds to CIF.
        [Theory]
        [InlineData("CIF", false, false, "CIF", 1950, 40, 10, 2000, 2013)]
        [InlineData("CIF", true, true, "CIF", 1880, 100, 20, 2000, 2013)]
        [InlineData("CIF", true, true, "FOB", 2000 - 100 - 1900.0 / 101, 100, 1900.0 / 101, 2000, 2013)]
        [InlineData("CIF", true, true, "CFR", 2000 - 100 - 2000.0 / 101, 100, 2000.0 / 101, 2000, 2013)]
        [InlineData("CFR", false, true, "CFR", 1960, 40, 20, 2020, 2033)]
        [InlineData("CNF", false, false, "CIF", 1960, 40, 10, 2010, 2023)]
        [InlineData("CNI", true, false, "CIF", 1990, 100, 10, 2100, 2113)]
        [InlineData("FOB", true, true, "FOB", 2000, 100, 20, 2120, 2133)]
        [InlineData("FOB", false, true, "CFR", 2000, 40, 20.4, 2060.4, 2073.4)]
        public void WorkNoteFollowsTheIncotermAndTheFreightAndInsuranceChoices(string incoterm, bool freightPercent,
            bool insurancePercent, string insuranceTerm, double fob, double frt, double ins, double cif, double fom)
        {
            double workINS = 0, workFOB = 0, workCIF = 0, workFOM = 0, workFRT = 0, workPort = 0, workOther = 0;
            // Each row turns invoice 1000 at rate 2 into 2000, and FOM is CIF + 13: other charges
            // 3 × 2 = 6 plus port charges 7. Percent freight is 5 % of 2000 = 100. With an FOB
            // insurance term, FOB = 1900 − FOB/100, so FOB = 1900/1.01 and insurance = 1900/101.
            new Calculation().GetK1FOB(incoterm, 1000, 2, 7, 1, freightPercent ? 5 : 20, freightPercent, 2,
                insurancePercent ? 1 : 5, insurancePercent, 2, insuranceTerm, 3, 2,
                ref workINS, ref workFOB, ref workCIF, ref workFOM, ref workFRT, ref workPort, ref workOther);

            // Six decimal places absorb the rounding in the fractional rows.
            Assert.Equal(fob, workFOB, 6);
            Assert.Equal(frt, workFRT, 6);
            Assert.Equal(ins, workINS, 6);
            Assert.Equal(cif, workCIF, 6);
            Assert.Equal(fom, workFOM, 6);
            Assert.Equal(6, workOther);
            Assert.Equal(7, workPort);
        }

        [Fact]
        public void HSCodeDotsAndUnderscoresBecomeSpaces()
        {
            // The outer spaces are dropped, and the dot and the underscore each become one space.
            Assert.Equal("8471 30 00", CDS_Tools.Format_HSCode(" 8471.30_00 "));
        }
    }
}

/*
 * Turns an invoice total and its charges into the values a K1 work note needs: FOB, CIF, freight,
 * insurance, port, other charges and FOM. GetK1FOB picks a formula by incoterm and writes each
 * result into the Work fields as it goes. PGetInsRate prices percentage insurance by reading those
 * same fields, so freight and the starting CIF or FOB must already be set when it runs. Results
 * return through ref parameters, and the fields keep them until the next call.
 */
using SolvoRio.DBComponents.Types;

namespace SolvoRio.IXNEDEX.CDSuite.GenerateDuty
{
	/// <summary>
	/// Summary description for Calcualtion.
	/// </summary>
    public class Calculation
    {
        #region Member of Struct
        /// <summary>
        /// GetK1FOB and PGetInsRate share this working state. Values persist across calls on the
        /// same instance, so an incoterm that matches no case leaves the previous call's results in
        /// place.
        /// </summary>
        public double WorkCIF = 0;
        public double WorkFRT = 0;
        public double WorkPort = 0;
        public double WorkOther = 0;
        public double WorkINS = 0;
        public double WorkFOM = 0;
        public double WorkFOB = 0;
        #endregion
        #region Import Duty
        //Import Duty
        public double content_rate;
        double import_spec_duty;
        double declare_qty;
        double spec_duty;
        public double research_duty;
        public double replant_duty;
        public double CESS_Duty;
        public double Cess;
        double import_duty1;
        double import_duty2;
        public double import_Duty;
        public double total_value;
        public double import_duty_rate;
        public double total_duty;
        public double duty_composite;
        #endregion
        #region Excise Duty
        //Excise Duty
        double excise_Duty;
        double excise_Duty1;
        double excise_Duty2;
        double excise_total_value;
        double excise_import_duty;
        double excise_rate;
        double excise_spec_duty;
        double excise_declare_qty;
        double excise_import_duty1;
        double excise_import_duty2;
        double excise_import_duty_rate;
        #endregion
        #region Sales Tax 
        //Sales Tax
        double stax;
        double stax_excise_Duty;
        double stax_total_value;
        double stax_import_duty;
        double stax_rate;
        double stax_spec_duty;
        double stax_import_spec_duty;
        double stax_declare_qty;
        double stax_import_duty1;
        double stax_import_duty2;
        double stax_import_duty_rate;
        #endregion
        #region Anti Dumping Duty
        //Anti-Dumping Duty
        double AD_Duty;
        double AD_spec_duty;
        #endregion

        public Calculation()
        {
		}

        #region Import K1 Work Notes
        /// <summary>
        /// The incoming values of the ref parameters are never read; each one is overwritten with
        /// the matching Work field. Incoterms other than CIF, CFR, CNF, CNI and FOB skip every
        /// calculation, and the case strings are compared exactly, so lower-case input falls
        /// through as well.
        /// </summary>
        public void GetK1FOB(string Incoterm,
            double Total_Invoice,double Invoice_Ex_Rate,double Port_Charges,
            double Port_Rate, double Freight_Charges, bool Freight_Percent,
            double Freight_Rate,double Insurance_Charges,bool Insurance_Percent,
            double Insurance_Rate,string Insurance_Term,double Other_Charges,
            double Other_Rate, 
            ref double dWorkINS,ref double dWorkFOB,ref double dWorkCIF,
            ref double dWorkFOM,ref double dWorkFRT,ref double dWorkPort,ref double dWorkOther) 
		{
			switch(Incoterm)
			{
				case "CIF":
                    // A CIF invoice already contains freight and insurance, so FOB is found by
                    // subtraction. For example, invoice 1000 at rate 1, freight 5 percent (50) and
                    // insurance 1 percent on a CIF basis (10) give FOB 940.
                    WorkCIF = Total_Invoice * Invoice_Ex_Rate;
                    if (Freight_Percent)
                    {
                        WorkFRT = Freight_Charges * WorkCIF / 100;
                    }
                    else
                    {
                        WorkFRT = Freight_Charges * Freight_Rate;
                    }
					WorkOther=Other_Charges*Other_Rate;
					WorkPort=Port_Charges;
					if( Insurance_Percent)
					{
						// PGetInsRate reads the Work fields assigned just above, so in every case
						// freight and the starting CIF or FOB must be set before this call.
						WorkINS = PGetInsRate(Insurance_Term,Incoterm,Insurance_Charges);
					}
					else
					{
						WorkINS=Insurance_Charges*Insurance_Rate;
					}
					WorkFOB=WorkCIF-WorkFRT-WorkINS;
					// FOM adds other and port charges on top of CIF. Port charges go in
					// unconverted, while other charges are multiplied by Other_Rate.
					WorkFOM= WorkCIF +WorkOther+WorkPort;
					break;
				case "CFR": case "CNF":
                    WorkCIF = Total_Invoice * Invoice_Ex_Rate;
                    if (Freight_Percent)
                    {
                        WorkFRT = Freight_Charges * WorkCIF / 100;
                    }
                    else
                    {
                        WorkFRT = Freight_Charges * Freight_Rate;
                    }
                    WorkOther = Other_Charges * Other_Rate;
                    WorkPort = Port_Charges;
					if( Insurance_Percent)
					{
						WorkINS = PGetInsRate(Insurance_Term,Incoterm,Insurance_Charges);
					}
					else
					{
						WorkINS=Insurance_Charges*Insurance_Rate;
					}
					// WorkCIF held the cost-and-freight value while insurance was priced, so the
					// insurance basis leaves insurance itself out. Adding it here gives CIF: 1000
					// plus 10 is 1010, and with freight 50, FOB is 950.
					WorkCIF=WorkCIF+WorkINS;
					WorkFOB=WorkCIF-WorkFRT-WorkINS;
					WorkFOM= WorkCIF +WorkOther+WorkPort;
					break;
				case "CNI":
                    WorkCIF = Total_Invoice * Invoice_Ex_Rate;
                    if (Freight_Percent)
                    {
                        WorkFRT = Freight_Charges * WorkCIF / 100;
                    }
                    else
                    {
                        WorkFRT = Freight_Charges * Freight_Rate;
                    }
                    WorkOther = Other_Charges * Other_Rate;
                    WorkPort = Port_Charges;
					if( Insurance_Percent)
					{
						WorkINS = PGetInsRate(Insurance_Term,Incoterm,Insurance_Charges);
					}
					else
					{
						WorkINS=Insurance_Charges*Insurance_Rate;
					}
					// A CNI invoice covers insurance but not freight, so freight is added to reach
					// CIF. For example, invoice 1000 with freight 50 gives CIF 1050, and with
					// insurance 10, FOB is 990.
					WorkCIF=WorkCIF+WorkFRT;
					WorkFOB=WorkCIF-WorkFRT-WorkINS;
					WorkFOM= WorkCIF +WorkOther+WorkPort;
					break;
				case "FOB":
                    WorkFOB = Total_Invoice * Invoice_Ex_Rate;
                    if (Freight_Percent)
                    {
                        // Here a percentage freight is taken of FOB rather than CIF: 5 percent of
                        // 940 is 47.
                        WorkFRT = WorkFOB * Freight_Charges / 100;
                    }
                    else
                    {
                        WorkFRT = Freight_Charges * Freight_Rate;
                    }
                    WorkOther = Other_Charges * Other_Rate;
                    WorkPort = Port_Charges;
					if( Insurance_Percent )
					{
						WorkINS = PGetInsRate(Insurance_Term,Incoterm,Insurance_Charges);
					}
					else
					{
						WorkINS=Insurance_Charges*Insurance_Rate;
					}
					// CIF is built up rather than derived, so FOB 940, freight 50 and insurance 10
					// give 1000.
					WorkCIF=WorkFOB+WorkFRT+WorkINS;
					WorkFOM= WorkCIF+WorkOther+WorkPort;
					break;
			}
            //End switch
            dWorkCIF = WorkCIF;
            dWorkFOB = WorkFOB;
            dWorkFOM = WorkFOM;
            dWorkINS = WorkINS;
            dWorkFRT = WorkFRT;
            dWorkPort = WorkPort;
            dWorkOther = WorkOther;
        }

        /// <summary>
        /// InsType names the basis the insurance rate applies to, and DecType names the invoice
        /// incoterm. Any pair not listed returns 0. The result depends on WorkFOB, WorkCIF and
        /// WorkFRT as they stand, so a caller other than GetK1FOB must set them first.
        /// </summary>
        public double PGetInsRate(string InsType,string DecType, double Insurance_Charges)
        {
            double value = 0;
            switch (InsType)
            {
                case "FOB":
                    switch (DecType)
                    {
                        case "FOB":
                            value = Insurance_Charges * WorkFOB / 100;
                            break;
                        case "CIF":
                            // This divides by 100 plus the rate because CIF minus freight still
                            // includes insurance. Rate 1 where that difference is 1010 gives 10,
                            // whereas a plain percentage would give 10.1.
                            value = Insurance_Charges * ((WorkCIF - WorkFRT) / (100 + Insurance_Charges));
                            break;
                        case "CFR": case "CNF":
                            value = Insurance_Charges * (WorkCIF - WorkFRT) / 100;
                            break;
                        case "CNI":
                            value = Insurance_Charges * WorkCIF / (100 + Insurance_Charges);
                            break;
                    }
                    break;
                case "CFR": case "CNF":
                    switch (DecType)
                    {
                        case "FOB":
                            value = Insurance_Charges * (WorkFOB + WorkFRT) / 100;
                            break;
                        case "CIF":
                            // The CIF invoice already holds the insurance, so the same inclusive
                            // form as above: rate 1 on 1010 gives 10.
                            value = Insurance_Charges * WorkCIF / (100 + Insurance_Charges);
                            break;
                        case "CFR": case "CNF":
                            // When called from GetK1FOB, WorkCIF still holds the CFR invoice value
                            // here, so rate 1 on 1000 gives 10.
                            value = Insurance_Charges * WorkCIF / 100;
                            break;
                        case "CNI":
                            value = Insurance_Charges * WorkCIF / 100;
                            break;
                    }
                    break;
                case "CIF":
                    switch (DecType)
                    {
                        case "CIF":
                            value = Insurance_Charges * WorkCIF / 100;
                            break;
                        case "FOB":
                            value = Insurance_Charges * (WorkFOB + WorkFRT) / 100;
                            break;
                        case "CFR": case "CNF":
                            value = Insurance_Charges * WorkCIF / 100;
                            break;
                        case "CNI":
                            // Freight is added because WorkCIF still holds the CNI invoice, which
                            // excludes freight: rate 1 on 1000 plus 50 gives 10.5.
                            value = Insurance_Charges * (WorkCIF + WorkFRT) / 100;
                            break;
                    }
                    break;
                case "CNI":
                    switch (DecType)
                    {
                        case "CIF":
                            value = Insurance_Charges * WorkCIF / 100;
                            break;
                        case "FOB":
                            value = Insurance_Charges * WorkFOB / 100;
                            break;
                        case "CFR": case "CNF":
                            value = Insurance_Charges * (WorkCIF - WorkFRT) / 100;
                            break;
                        case "CNI":
                            value = Insurance_Charges * WorkCIF / 100;
                            break;
                    }
                    break;
            }
            
            return value;
        }
        #endregion
    }
}

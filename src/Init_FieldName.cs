/*
 * Resets container, trading partner, supporting document and cargo item field records to blank
 * defaults. Each static method takes its record by ref and writes the listed fields in place. Text
 * fields become empty strings, quantities and amounts become zero, and the document date gets a
 * fixed sentinel value.
 */
using System;

namespace SolvoRio.IXNEDEX.CDSuite
{
    public class Init_FieldName
    {
        #region 3.1 Container

        public static void ContainerDetail(ref FieldName_Container ContainerDetail)
        {
            ContainerDetail.BranchID = "";
            ContainerDetail.Job_No = "";
            ContainerDetail.CTNo = "";
            ContainerDetail.CTType = "";
            ContainerDetail.CTSize = "";
            ContainerDetail.CTStatus = "";
        }

        #endregion

        #region 3.2 Trading Partner

        public static void TPartnerDetail(ref FieldName_TPartner TPartnerDetail)
        {
            TPartnerDetail.Job_No = "";
            TPartnerDetail.BranchID = "";
            TPartnerDetail.Name = "";
            TPartnerDetail.BP_Type = "";
            TPartnerDetail.Address1 = "";
            TPartnerDetail.Address2 = "";
            TPartnerDetail.Address3 = "";
            TPartnerDetail.ROC_No = "";
            TPartnerDetail.Org_Type = "";
            TPartnerDetail.Agent_Code = "";
        }

        #endregion

        #region 3.3 Supporting Document

        public static void SDocumentDetail(ref FieldName_SDocument SDocumentDetail)
        {
            SDocumentDetail.BranchID = "";
            SDocumentDetail.Job_No = "";
            SDocumentDetail.Code = "";
            SDocumentDetail.ReferenceNo = "";
            SDocumentDetail.Station = "";
            SDocumentDetail.DateType = "";
            // Convert.ToDateTime parses this string with the current culture, but because day and
            // month are both 01, day-first and month-first cultures give the same value.
            SDocumentDetail.Date = Convert.ToDateTime("01/01/1900");
            SDocumentDetail.EDI_Type = "";
        }

        #endregion

        #region 3.4 Cargo Item (Goods Description)

        /// <summary>
        /// This reset also blanks both HS code fields and both description lines; LineNo is a text
        /// field here, so it is cleared to an empty string.
        /// </summary>
        public static void CargoItemsDetail(ref FieldName_CargoItems CargoItemsDetail)
        {
            CargoItemsDetail.BranchID = "";
            CargoItemsDetail.Job_No = "";
            CargoItemsDetail.LineNo = "";
            CargoItemsDetail.ProductCode = "";
            CargoItemsDetail.HSType = "";
            CargoItemsDetail.Origin = "";
            CargoItemsDetail.PDKHS = "";
            CargoItemsDetail.AHTNHS = "";
	        CargoItemsDetail.Description1 = "";
            CargoItemsDetail.Description2 = "";
            // The quantity and amount fields are numeric, so they are cleared to zero rather than
            // to an empty string.
            CargoItemsDetail.StatQty = 0;
            CargoItemsDetail.StatUnit = "";
            CargoItemsDetail.DeclQty = 0;
            CargoItemsDetail.DeclUnit = "";
            CargoItemsDetail.ItemAmount = 0;
        }

        #endregion
    }
}

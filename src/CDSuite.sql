-- The tables that the library's classes read and write. Columns and sizes follow the SQL and the
-- SqlParameter declarations of src/.

CREATE TABLE CD1Header (
    BranchID       char(10),
    Job_No         char(10),
    Open_Date      datetime,
    Trx_Type       char(4),
    Shipment_Type  char(1),
    Import_Date    datetime,
    Transport_Mode char(1),
    Local_Trader   char(10),
    Oversea_Trader char(10)
);

CREATE TABLE CD1JobTrader (
    BranchID   char(5),
    Job_No     char(10),
    Type       char(1),
    Name       char(35),
    Address1   char(35),
    Address2   char(35),
    Address3   char(35),
    Org_Type   char(1),
    ROC_No     char(17),
    Agent_Code char(6)
);

CREATE TABLE CD1Items (
    Int_LineNo          int IDENTITY(1,1),
    BranchID            char(10),
    Job_No              char(10),
    ITEM_NO             char(4),
    PRODUCT_CODE        char(40),
    ORIGIN              char(2),
    HS_TYPE             char(1),
    PDK_CODE            char(11),
    AHTN_CODE           char(13),
    Item_Desc1          char(35),
    Item_Desc2          char(35),
    STAT_QTY            decimal(14,3),
    STAT_UNIT           char(3),
    DECLARE_QTY         decimal(14,3),
    DECLARE_UNIT        char(3),
    Item_AMOUNT         decimal(18,2),
    Import_DutyType     char(1),
    Import_ExptMethod   char(1),
    Import_ExptDuty     decimal(10,2),
    Import_ExptSpecDuty decimal(10,2),
    ST_DutyType         char(1),
    ST_ExptMethod       char(1),
    ST_ExptRate         decimal(10,2),
    ST_ExptSpecDuty     decimal(10,2)
);

CREATE TABLE CD1ItemVehicle (
    BranchID  char(5),
    Job_No    char(10),
    Line_No   char(4),
    Brand     char(35),
    Model     char(20),
    Engine_No char(20),
    Chasis_No char(20),
    CC        int,
    Mft_Date  datetime
);

CREATE TABLE CD1ItemIC (
    BranchID char(5),
    Job_No   char(10),
    Line_No  char(4),
    IC1_Type char(2),
    IC1_HS   char(10),
    IC2_Type char(2),
    IC2_HS   char(10),
    IC3_Type char(2),
    IC3_HS   char(10),
    IC4_Type char(2),
    IC4_HS   char(10),
    IC5_Type char(2),
    IC5_HS   char(10)
);

CREATE TABLE CD1Container (
    BranchID  char(5),
    Job_No    char(10),
    CT_NO     char(17),
    CT_TYPE   char(1),
    CT_SIZE   char(4),
    CT_STATUS char(4)
);

CREATE TABLE CD1SDocuments (
    BranchID   char(5),
    Job_No     char(10),
    CODE       char(3),
    DOC_Type   char(1),
    REF_NO     char(35),
    STATION    char(3),
    DATE_TYPE  char(1),
    DATE_Value datetime
);

CREATE TABLE CD9Shipment (
    BranchID          char(10),
    Job_No            char(10),
    T_OPERATOR        char(6),
    SCN_NO            char(6),
    SCHDETA_DATE      datetime,
    VESSEL_ID         char(9),
    VOYAGE_NO         char(20),
    UCN_NO            char(35),
    SHIPPING_AGENT    char(6),
    MENIFEST_NO       char(15),
    BOOK_REFNo1       char(15),
    BOOK_REFNo2       char(15),
    Discharge_PORT    char(5),
    EXIT_PORT         char(5),
    VIA_PORT          char(5),
    DIRECT_ENTRY      char(1),
    COLOAD_AWB        char(15),
    Marking           text,
    FINAL_DESTINATION char(2),
    OCEAN_BL          char(15)
);

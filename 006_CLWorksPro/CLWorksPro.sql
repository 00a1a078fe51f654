-- Database schema of CL-Works Pro (SQLite dialect; the program opens its .mdb paths as SQLite
-- files through DBManager.CDBManager). DBManager.CDBCreator makes each database file that is
-- missing from its section below: "-- [CfgDB]" -> Config/CfgDB.mdb, "-- [MainData]" -> Data/MainData.mdb.
-- Column types: INT -> Int32, INTEGER PRIMARY KEY -> Int64, VARCHAR -> String, DOUBLE -> Double,
-- DATETIME -> DateTime, BIT -> Boolean in the DataTables the program reads.

-- [CfgDB]
CREATE TABLE DB_INFO (
    DB_TYPE INT,
    DB_CONNECTION_TYPE INT,
    OLE_DATA_SOURCE VARCHAR(255),
    OLE_DATABASE VARCHAR(255),
    OLE_INIT_CATEGORY VARCHAR(255),
    OLE_INIT_SECURITY VARCHAR(255),
    OLE_PROVIDER VARCHAR(255),
    DB_PASSWORD VARCHAR(255),
    DB_USER_ID VARCHAR(255),
    DB_USER_PASSWORD VARCHAR(255),
    ODBC_DATABASE VARCHAR(255),
    ODBC_DBQ VARCHAR(255),
    ODBC_DNS VARCHAR(255),
    ODBC_DRIVER VARCHAR(255),
    ODBC_SERVER VARCHAR(255)
);
-- The main DB: type MDB (1), OLE DB connection (1); a file name without a folder is looked for in
-- the Data folder (AppInitialize).
INSERT INTO DB_INFO (DB_TYPE, DB_CONNECTION_TYPE, OLE_DATA_SOURCE, OLE_PROVIDER, DB_PASSWORD) VALUES (1, 1, 'MainData.mdb', 'Microsoft.Jet.OLEDB.4.0', '');

-- [MainData]
-- PLU (CommManager.MakePLUData reads these columns; the keypad writes PictureFile back)
CREATE TABLE TbPlu (
    DeptNo INT,
    PluNo INT,
    ItemCode INT,
    PluType INT,
    UnitWeight INT,
    CurrencyNo INT,
    TaxNo INT,
    GroupNo INT,
    TareNo INT,
    Pieces INT,
    QuantityUnitNo INT,
    SellByDate INT,
    SellByTime INT,
    PackedDate INT,
    PackedTime INT,
    ProduceDate INT,
    CookByDate INT,
    OriginNo INT,
    IngredientNo INT,
    UseFixedPrice INT,
    TraceabilityNo INT,
    FontSize1 INT,
    FontSize2 INT,
    FontSize3 INT,
    FontSize4 INT,
    FontSize5 INT,
    FontSize6 INT,
    FontSize7 INT,
    FontSize8 INT,
    LabelNo INT,
    AuxLabelNo INT,
    BarcodeID INT,
    BarcodeID2 INT,
    SaleMsgNo INT,
    NutrifactNo INT,
    PictureNo INT,
    TraceabilityFlag INT,
    Bonus INT,
    LinkPluCount INT,
    LinkDeptNo1 INT,
    LinkDeptNo2 INT,
    CoupleDeptNo INT,
    LinkPluNo1 INT,
    LinkPluNo2 INT,
    CouplePLUNo INT,
    RefDeptNo INT,
    RefPLUNo INT,
    SellByDateFlag INT,
    SellByTimeFlag INT,
    PackedDateFlag INT,
    PackedTimeFlag INT,
    GTINtype INT,
    NetWeightDecimal INT,
    ShortKeyNo INT,
    CategoryNo INT,
    Category1 INT,
    Category2 INT,
    Category3 INT,
    SendFlag INT,
    WorkFlag INT,
    UnitPrice DOUBLE,
    SpecialPrice DOUBLE,
    MembershipPrice DOUBLE,
    CostPrice DOUBLE,
    Tare DOUBLE,
    FixedWeight DOUBLE,
    TarePercent DOUBLE,
    TarePercentLimit DOUBLE,
    PreFix VARCHAR(255),
    Name1 VARCHAR(255),
    Name2 VARCHAR(255),
    Name3 VARCHAR(255),
    Name4 VARCHAR(255),
    Name5 VARCHAR(255),
    Name6 VARCHAR(255),
    Name7 VARCHAR(255),
    Name8 VARCHAR(255),
    DtIngredientText TEXT,
    DtIngredientText2 TEXT,
    DtIngredientText3 TEXT,
    PictureFile VARCHAR(255),
    ExeBarcode VARCHAR(255),
    GTINCode VARCHAR(255),
    Unitcontained VARCHAR(255),
    LotNo VARCHAR(255),
    SerialNo VARCHAR(255),
    SafetyCode VARCHAR(255),
    UpdateDate DATETIME,
    PRIMARY KEY (DeptNo, PluNo)
);

-- Data tables (the Make*Data builders of CommManager read these columns)
CREATE TABLE TbDepartment (
    Code INT,
    DeptName VARCHAR(255),
    Speedkey INT,
    PRIMARY KEY (Code)
);
CREATE TABLE TbGroup (
    Code INT,
    GroupName VARCHAR(255),
    PRIMARY KEY (Code)
);
CREATE TABLE TbTax (
    Code INT,
    TaxType INT,
    Ratio DOUBLE,
    PRIMARY KEY (Code)
);
CREATE TABLE TbSaleMsg (
    Code INT,
    Message TEXT,
    PRIMARY KEY (Code)
);
CREATE TABLE TbOrigin (
    Code INT,
    OriginName VARCHAR(255),
    PRIMARY KEY (Code)
);
CREATE TABLE TbBarcode (
    Code INT,
    BarcodeName VARCHAR(255),
    BarcodeType INT,
    FormatNo INT,
    Format VARCHAR(255),
    PRIMARY KEY (Code)
);
CREATE TABLE TbTare (
    Code INT,
    TareName VARCHAR(255),
    TareType INT,
    TareValue DOUBLE,
    PRIMARY KEY (Code)
);
CREATE TABLE TbSymbol (
    Code INT,
    Symbol VARCHAR(255),
    PRIMARY KEY (Code)
);
CREATE TABLE TbIngredient (
    Code INT,
    IngText TEXT,
    PRIMARY KEY (Code)
);
CREATE TABLE TbTraceability (
    Code INT,
    Name VARCHAR(255),
    BornNation INT,
    BredNation INT,
    SlaughterHouse INT,
    CuttingHall INT,
    PRIMARY KEY (Code)
);
CREATE TABLE TbCountry (
    Code INT,
    CountryName VARCHAR(255),
    PRIMARY KEY (Code)
);
CREATE TABLE TbSlaughterHouse (
    Code INT,
    SlaughterHouseName VARCHAR(255),
    CountryCode INT,
    PRIMARY KEY (Code)
);
CREATE TABLE TbCuttingHall (
    Code INT,
    CuttingHallName VARCHAR(255),
    CountryCode INT,
    PRIMARY KEY (Code)
);
CREATE TABLE TbKrTraceability (
    Code INT,
    TraceabilityId VARCHAR(255),
    SlaughterHouse INT,
    SlaughtDate DATETIME,
    Breed VARCHAR(255),
    Grade INT,
    FarmAddress VARCHAR(255),
    PRIMARY KEY (Code)
);
CREATE TABLE TbKrSlaughterHouse (
    Code INT,
    SlaughterHouseName VARCHAR(255),
    PRIMARY KEY (Code)
);
CREATE TABLE TbKrUse (
    Code INT,
    UseName VARCHAR(255),
    PRIMARY KEY (Code)
);
CREATE TABLE TbKrPart (
    Code INT,
    PartName VARCHAR(255),
    PRIMARY KEY (Code)
);
CREATE TABLE TbKrGrade (
    Code INT,
    GradeName VARCHAR(255),
    GradeOrder INT,
    PRIMARY KEY (Code)
);
CREATE TABLE TbDiscountKey (
    Code INT,
    Name VARCHAR(255),
    DiscountRate INT,
    PRIMARY KEY (Code)
);
CREATE TABLE TbCategoryName (
    Code INT,
    UseCategory INT,
    Name VARCHAR(255),
    ImageName VARCHAR(255),
    PRIMARY KEY (Code)
);
CREATE TABLE TbLabelCaption (
    Code INT,
    CaptionText VARCHAR(255),
    PRIMARY KEY (Code)
);
CREATE TABLE TbPriceCorrection (
    Code INT,
    KeyName VARCHAR(255),
    Price DOUBLE,
    PRIMARY KEY (Code)
);
CREATE TABLE TbTTFFont (
    FontID INT,
    FontName VARCHAR(255),
    PRIMARY KEY (FontID)
);
CREATE TABLE TbDiscount (
    DeptNo INT,
    PluNo INT,
    PluName VARCHAR(255),
    PluType INT,
    DCType INT,
    Target1 DOUBLE,
    Value1 DOUBLE,
    Target2 DOUBLE,
    Value2 DOUBLE,
    BeginDate DATETIME,
    EndDate DATETIME,
    BeginTime DATETIME,
    EndTime DATETIME,
    Sunday BIT,
    Monday BIT,
    Tuesday BIT,
    Wednesday BIT,
    Thursday BIT,
    Friday BIT,
    Saturday BIT,
    FSP INT,
    PRIMARY KEY (DeptNo, PluNo)
);
CREATE TABLE TbNutriFact (
    Code INT,
    Description VARCHAR(255),
    NutriUnit INT,
    ServSize DOUBLE,
    ServSizeText VARCHAR(255),
    ServPer VARCHAR(255),
    BaseSize DOUBLE,
    Calories DOUBLE,
    CaloriesFat DOUBLE,
    TotalFat DOUBLE,
    SaturatedFat DOUBLE,
    TransFat DOUBLE,
    MonoUnsaturates DOUBLE,
    PolyUnsaturates DOUBLE,
    Cholesterole DOUBLE,
    Sodium DOUBLE,
    Salt DOUBLE,
    Carbohydrate DOUBLE,
    DietaryFibers DOUBLE,
    Sugars DOUBLE,
    Starch DOUBLE,
    Polyols DOUBLE,
    Protein DOUBLE,
    Energy DOUBLE,
    VitaminA DOUBLE,
    VitaminB6 DOUBLE,
    VitaminB12 DOUBLE,
    VitaminC DOUBLE,
    VitaminD DOUBLE,
    VitaminE DOUBLE,
    VitaminK DOUBLE,
    Thiamin DOUBLE,
    Riboflavin DOUBLE,
    Niachin DOUBLE,
    FolicAcid DOUBLE,
    Biotin DOUBLE,
    PanthothenicAcid DOUBLE,
    Calcium DOUBLE,
    Iron DOUBLE,
    Phosphorus DOUBLE,
    Iodine DOUBLE,
    Magnesium DOUBLE,
    Zinc DOUBLE,
    Selenium DOUBLE,
    Copper DOUBLE,
    Manganese DOUBLE,
    Chromium DOUBLE,
    Molybdenum DOUBLE,
    Chloride DOUBLE,
    Potassium DOUBLE,
    Fluoride DOUBLE,
    PRIMARY KEY (Code)
);
-- Direct nutrition facts of one PLU (frmPLU's Excel import: DirectNutriDTO)
CREATE TABLE TbDtNutriFact (
    DeptNo INT,
    PluNo INT,
    Description VARCHAR(255),
    ServSizeText VARCHAR(255),
    ServPer VARCHAR(255),
    NutriUnit INT,
    ServSize DOUBLE,
    BaseSize DOUBLE,
    Calories DOUBLE,
    CaloriesFat DOUBLE,
    TotalFat DOUBLE,
    SaturatedFat DOUBLE,
    TransFat DOUBLE,
    Cholesterole DOUBLE,
    Sodium DOUBLE,
    Carbohydrate DOUBLE,
    DietaryFibers DOUBLE,
    Sugars DOUBLE,
    AddedSugars DOUBLE,
    Protein DOUBLE,
    Calcium DOUBLE,
    Iron DOUBLE,
    Salt DOUBLE,
    VitaminD DOUBLE,
    Potassium DOUBLE,
    PRIMARY KEY (DeptNo, PluNo)
);

-- Store data
CREATE TABLE TbStore (
    Code INT,
    StoreName VARCHAR(255),
    Telephone VARCHAR(50),
    Description VARCHAR(255),
    PRIMARY KEY (Code)
);
CREATE TABLE TbUser (
    Code INT,
    UserName VARCHAR(255),
    Nickname VARCHAR(255),
    UserPassword VARCHAR(50),
    UserLevel INT,
    PRIMARY KEY (Code)
);
CREATE TABLE TbCustomer (
    Code INT,
    CustomerName VARCHAR(255),
    Telephone VARCHAR(50),
    CreditLimit DOUBLE,
    Address1 VARCHAR(255),
    Address2 VARCHAR(255),
    Address3 VARCHAR(255),
    PRIMARY KEY (Code)
);
CREATE TABLE TbScrollMsg (
    Code INT,
    Message TEXT,
    Speed INT,
    BlinkCount INT,
    Effect INT,
    FontSize INT,
    PictureCode INT,
    UseFlag INT,
    DateSetting INT,
    Sunday BIT,
    Monday BIT,
    Tuesday BIT,
    Wednesday BIT,
    Thursday BIT,
    Friday BIT,
    Saturday BIT,
    BeginDate DATETIME,
    EndDate DATETIME,
    BeginTime DATETIME,
    EndTime DATETIME,
    PRIMARY KEY (Code)
);
CREATE TABLE TbSlideShow (
    Code INT,
    File VARCHAR(255),
    DateSecond INT,
    DateMinute INT,
    DateHour INT,
    UseFlag INT,
    DateSetting INT,
    Sunday BIT,
    Monday BIT,
    Tuesday BIT,
    Wednesday BIT,
    Thursday BIT,
    Friday BIT,
    Saturday BIT,
    BeginDate DATETIME,
    EndDate DATETIME,
    BeginTime DATETIME,
    EndTime DATETIME,
    PRIMARY KEY (Code)
);
CREATE TABLE TbMovie (
    Code INT,
    MovieName VARCHAR(255),
    PRIMARY KEY (Code)
);
CREATE TABLE TbScannerMap (
    Code INT,
    MappingCode VARCHAR(50),
    DeptNo INT,
    PluNo INT,
    PluName VARCHAR(255),
    PRIMARY KEY (Code)
);
CREATE TABLE TbSparSaleScreenSetting (
    ID INT,
    PeriodType INT,
    StartDate DATETIME,
    EndDate DATETIME,
    AdvertisePhrase VARCHAR(255),
    SalePhrase VARCHAR(255),
    FontSize INT,
    PRIMARY KEY (ID)
);
CREATE TABLE TbParameter8000 (
    ID INT,
    Menu VARCHAR(255),
    Caption VARCHAR(255),
    ParameterValue VARCHAR(255),
    PRIMARY KEY (ID)
);

-- Scales (ScaleManager reads TbScale filtered by CommType: 1 serial, 2 TCP/IP, 3 FTP, 4 HTTP)
CREATE TABLE TbScale (
    AutoScaleID INTEGER PRIMARY KEY,
    ID INT,
    ScaleName VARCHAR(255),
    Model VARCHAR(50),
    ModelType INT,
    CommType INT,
    Country VARCHAR(50),
    Category INT,
    IPAddress VARCHAR(50),
    TCPPort INT,
    Vender VARCHAR(50),
    SerialPort VARCHAR(50),
    Speed INT,
    Parity INT,
    DataBit INT,
    StopBit INT,
    Ver1 VARCHAR(20),
    Ver2 VARCHAR(20),
    Ver3 VARCHAR(20),
    Ver4 VARCHAR(20)
);
CREATE TABLE TbScaleGroup (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    GroupName VARCHAR(255)
);
CREATE TABLE TbScaleGroupMember (
    GroupID INT,
    AutoScaleID INT,
    PRIMARY KEY (GroupID, AutoScaleID)
);

-- Reports read from the scales (frmReport)
CREATE TABLE TbReportScale (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    ResetDate DATETIME,
    ResetTime DATETIME,
    ScaleID INT,
    ScaleIp VARCHAR(50),
    UploadDate DATETIME,
    UploadTime DATETIME,
    AmountVolume INT,
    AmountCount INT,
    AmountWeight INT,
    AmountQty INT,
    VoidVolume INT,
    VoidCount INT,
    VoidWeight INT,
    VoidQty INT,
    RepackVolume INT,
    RepackCount INT,
    RepackWeight INT,
    RepackQty INT,
    OverrideVolume INT,
    OverrideCount INT,
    OverrideWeight INT,
    OverrideQty INT,
    DiscountVolume INT,
    DiscountCount INT,
    DiscountWeight INT,
    DiscountQty INT,
    PrepackVolume INT,
    PrepackCount INT,
    PrepackWeight INT,
    PrepackQty INT,
    PCashVolume INT,
    PCashCount INT,
    PCashWeight INT,
    PCashQty INT,
    ReturnVolume INT,
    ReturnCount INT,
    ReturnWeight INT,
    ReturnQty INT,
    PPinVolume INT,
    PPinCount INT,
    PPinWeight INT,
    PPinQty INT,
    PCheckVolume INT,
    PCheckCount INT,
    PCheckWeight INT,
    PCheckQty INT,
    PCreditVolume INT,
    PCreditCount INT,
    PCreditWeight INT,
    PCreditQty INT,
    PCNoteVolume INT,
    PCNoteCount INT,
    PCNoteWeight INT,
    PCNoteQty INT,
    PCouponVolume INT,
    PCouponCount INT,
    PCouponWeight INT,
    PCouponQty INT,
    PBonusVolume INT,
    PBonusCount INT,
    PBonusWeight INT,
    PBonusQty INT,
    PCreditSVolume INT,
    PCreditSCount INT,
    PCreditSWeight INT,
    PCreditSQty INT,
    ChangeVolume INT,
    ChangeCount INT,
    ChangeWeight INT,
    ChangeQty INT,
    NegativeVolume INT,
    NegativeCount INT,
    NegativeWeight INT,
    NegativeQty INT,
    CustomerVolume INT,
    CustomerCount INT,
    CustomerWeight INT,
    CustomerQty INT,
    CDOpen INT
);
CREATE TABLE TbReportClerk (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    ResetDate DATETIME,
    ResetTime DATETIME,
    ScaleID INT,
    ScaleIp VARCHAR(50),
    UploadDate DATETIME,
    UploadTime DATETIME,
    ClerkNo INT,
    AmountVolume INT,
    AmountCount INT,
    AmountWeight INT,
    AmountQty INT,
    VoidVolume INT,
    VoidCount INT,
    VoidWeight INT,
    VoidQty INT,
    RepackVolume INT,
    RepackCount INT,
    RepackWeight INT,
    RepackQty INT,
    OverrideVolume INT,
    OverrideCount INT,
    OverrideWeight INT,
    OverrideQty INT,
    DiscountVolume INT,
    DiscountCount INT,
    DiscountWeight INT,
    DiscountQty INT,
    PrepackVolume INT,
    PrepackCount INT,
    PrepackWeight INT,
    PrepackQty INT,
    PCashVolume INT,
    PCashCount INT,
    PCashWeight INT,
    PCashQty INT,
    ReturnVolume INT,
    ReturnCount INT,
    ReturnWeight INT,
    ReturnQty INT,
    PPinVolume INT,
    PPinCount INT,
    PPinWeight INT,
    PPinQty INT,
    PCheckVolume INT,
    PCheckCount INT,
    PCheckWeight INT,
    PCheckQty INT,
    PCreditVolume INT,
    PCreditCount INT,
    PCreditWeight INT,
    PCreditQty INT,
    PCNoteVolume INT,
    PCNoteCount INT,
    PCNoteWeight INT,
    PCNoteQty INT,
    PCouponVolume INT,
    PCouponCount INT,
    PCouponWeight INT,
    PCouponQty INT,
    PBonusVolume INT,
    PBonusCount INT,
    PBonusWeight INT,
    PBonusQty INT,
    PCreditSVolume INT,
    PCreditSCount INT,
    PCreditSWeight INT,
    PCreditSQty INT,
    ChangeVolume INT,
    ChangeCount INT,
    ChangeWeight INT,
    ChangeQty INT,
    NegativeVolume INT,
    NegativeCount INT,
    NegativeWeight INT,
    NegativeQty INT,
    CustomerVolume INT,
    CustomerCount INT,
    CustomerWeight INT,
    CustomerQty INT,
    CDOpen INT
);
CREATE TABLE TbReportPlu (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    ResetDate DATETIME,
    ResetTime DATETIME,
    ScaleID INT,
    ScaleIp VARCHAR(50),
    UploadDate DATETIME,
    UploadTime DATETIME,
    DeptNo INT,
    PluNo INT,
    PluType INT,
    AmountVolume INT,
    AmountCount INT,
    AmountWeight INT,
    AmountQty INT,
    LabelVolume INT,
    LabelCount INT,
    PrepackVolume INT,
    PrepackCount INT,
    PrepackWeight INT,
    PrepackQty INT,
    Tax INT
);
CREATE TABLE TbReportDept (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    ResetDate DATETIME,
    ResetTime DATETIME,
    ScaleID INT,
    ScaleIp VARCHAR(50),
    UploadDate DATETIME,
    UploadTime DATETIME,
    DeptNo INT,
    AmountVolume INT,
    AmountCount INT,
    AmountWeight INT,
    AmountQty INT,
    PrepackVolume INT,
    PrepackCount INT,
    PrepackWeight INT,
    PrepackQty INT,
    ReturnVolume INT,
    ReturnCount INT,
    ReturnWeight INT,
    ReturnQty INT
);
CREATE TABLE TbReportGroup (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    ResetDate DATETIME,
    ResetTime DATETIME,
    ScaleID INT,
    ScaleIp VARCHAR(50),
    UploadDate DATETIME,
    UploadTime DATETIME,
    GroupNo INT,
    AmountVolume INT,
    AmountCount INT,
    AmountWeight INT,
    AmountQty INT,
    PrepackVolume INT,
    PrepackCount INT,
    PrepackWeight INT,
    PrepackQty INT,
    ReturnVolume INT,
    ReturnCount INT,
    ReturnWeight INT,
    ReturnQty INT
);
CREATE TABLE TbReportHourly (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    ResetDate DATETIME,
    ResetTime DATETIME,
    ScaleID INT,
    ScaleIp VARCHAR(50),
    UploadDate DATETIME,
    UploadTime DATETIME,
    HourZone INT,
    AmountVolume INT,
    AmountCount INT,
    AmountWeight INT,
    AmountQty INT,
    PrepackVolume INT,
    PrepackCount INT,
    PrepackWeight INT,
    PrepackQty INT
);
CREATE TABLE TbReportTax (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    ResetDate DATETIME,
    ResetTime DATETIME,
    ScaleID INT,
    ScaleIp VARCHAR(50),
    UploadDate DATETIME,
    UploadTime DATETIME,
    TaxRate1 INT,
    TaxVolume1 INT,
    TaxRate2 INT,
    TaxVolume2 INT,
    TaxRate3 INT,
    TaxVolume3 INT,
    TaxRate4 INT,
    TaxVolume4 INT,
    TaxRate5 INT,
    TaxVolume5 INT,
    TaxRate6 INT,
    TaxVolume6 INT,
    TaxRate7 INT,
    TaxVolume7 INT,
    TaxRate8 INT,
    TaxVolume8 INT,
    TaxRate9 INT,
    TaxVolume9 INT
);

-- Users (login, frmConfigUser). The user admin (level 0) cannot be deleted; its password is admin.
CREATE TABLE TbLogin (
    UserID VARCHAR(50),
    UserPassword VARCHAR(50),
    UserLevel INT,
    PRIMARY KEY (UserID)
);
-- One BIT column per menu key a user may be denied (UserInfo.GetMenuItemFlag).
-- The main window's menus are keyed by their CMenuCode names (frmMain.GetMenuKey).
CREATE TABLE TbMenuUseInfo (
    UserID VARCHAR(50),
    MENU_PLU BIT,
    MENU_PLUDATA BIT,
    MENU_STOREDATA BIT,
    MENU_REPORT BIT,
    MENU_SPEEDKEY BIT,
    MENU_LABEL BIT,
    MENU_SCALESET BIT,
    MENU_CONFIG BIT,
    Scale_Parameter BIT,
    PRIMARY KEY (UserID)
);
-- The scale list points at the stand-in scales of stubs/ScaleStandIn on this machine (README).
INSERT INTO TbScale (ID, ScaleName, Model, ModelType, CommType, Country, Category, IPAddress, TCPPort, Vender, SerialPort, Speed, Parity, DataBit, StopBit, Ver1, Ver2, Ver3, Ver4) VALUES (1, 'CL5000J', 'CL5000J', 1, 2, '1', 0, '127.0.0.1', 20304, '', '', 0, 0, 8, 1, '2.1.8', '1.7', '', '');
INSERT INTO TbScale (ID, ScaleName, Model, ModelType, CommType, Country, Category, IPAddress, TCPPort, Vender, SerialPort, Speed, Parity, DataBit, StopBit, Ver1, Ver2, Ver3, Ver4) VALUES (2, 'CL8000', 'CL8000', 11, 2, '1', 0, '127.0.0.1', 8080, '', '', 0, 0, 8, 1, '1', '0', '0', '0');
INSERT INTO TbLogin (UserID, UserPassword, UserLevel) VALUES ('admin', 'admin', 0);
INSERT INTO TbMenuUseInfo (UserID, MENU_PLU, MENU_PLUDATA, MENU_STOREDATA, MENU_REPORT, MENU_SPEEDKEY, MENU_LABEL, MENU_SCALESET, MENU_CONFIG, Scale_Parameter) VALUES ('admin', 1, 1, 1, 1, 1, 1, 1, 1, 1);

-- Properties of the main DB by PropertyID (DBManager.DBDefine): UseLogin "1" = the login is shown
-- at start (frmMain.Get/SetUseLoginProperty).
CREATE TABLE TbProperty (
    PropertyID VARCHAR(50),
    PropertyValue VARCHAR(255),
    PRIMARY KEY (PropertyID)
);
INSERT INTO TbProperty (PropertyID, PropertyValue) VALUES ('UseLogin', '0');

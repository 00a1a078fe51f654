/*
 * Holds the program's shared constants: enums for caption categories, database kinds, function
 * codes, menu codes, report types and settings, along with the mart-name table, two data structs
 * and the IDataTransaction interface. The only state is the static dicMart table, which maps each
 * AppMartCodeName to a text. Several enums give one number more than one name. MART and
 * AppMartCodeName share the numbers 0 to 2, so a cast by number between them keeps the same mart.
 */
namespace AlteVik.AppDefines
{
    using System;
    using System.Collections.Generic;

    public static class AppMart
    {
        /// <summary>
        /// Holds three entries, one for each AppMartCodeName member. Indexing with any other value,
        /// such as (AppMartCodeName)3, throws KeyNotFoundException, so TryGetValue is the way to
        /// look up a value that is not known in advance. The field is public, static and not
        /// readonly, so any code can replace it or change its entries for the whole program.
        /// </summary>
        public static Dictionary<AppMartCodeName, string> dicMart = new Dictionary<AppMartCodeName, string>() { { AppMartCodeName.STANDARD, "Standard" }, { AppMartCodeName.SPAR, "SPAR" }, { AppMartCodeName.VICTORIA, "Victoria" } };
    }

    /*******************************************************/
    //-- AppCaptionCategory
    /*******************************************************/
    public enum AppCaptionCategory
    {
        /// <summary>
        /// Values run 1 to 68 with no gaps, and CommonCaption sits apart at 999. A new form
        /// category should take the next free number below 999.
        /// </summary>
        MainFrame = 1,
        PLUForm = 2,
        DataMain = 3,
        DepartForm = 4,
        GroupForm = 5,
        TaxForm = 6,
        LabelForm = 7,
        LabelField = 8,
        SaleMSGForm = 9,
        OriginForm = 10,
        BarcodeForm = 11,
        TareForm = 12,
        SymbolForm = 13,
        DiscountForm = 14,
        IngredientForm = 15,
        NutritionForm = 16,
        TraceForm = 17,
        CuttingHallForm = 18,
        SlaughtForm = 19,
        CountryForm = 20,
        KTraceForm = 21,
        KGradeForm = 22,
        KUseForm = 23,
        KPartForm = 24,
        KSlaughtForm = 25,
        DiscountKeyForm = 26,
        StoreMain = 27,
        StoreForm = 28,
        CustomerForm = 29,
        ScrollMsgForm = 30,
        ClerkForm = 31,
        ScannerMapForm = 32,
        MovieForm = 33,
        StorePriceCorrection = 34,
        LabelCaptionForm = 35,
        CategoryNameForm = 36,
        KeyPadForm = 37,
        ConfigMain = 38,
        GeneralSetForm = 39,
        PLUFieldSetForm = 40,
        ScaleSetForm = 41,
        DatabaseSetForm = 42,
        UserSetForm = 43,
        KeypadSetForm = 44,
        PLUField = 45,
        CommManager = 46,
        ReportForm = 47,
        ReportData = 48,
        DBConverterForm = 49,
        ExcelImportForm = 50,
        NewDatabaseForm = 51,
        MultiDownForm = 52,
        ParameterForm = 53,
        ID_List = 54,
        CSVImportForm = 55,
        TextImportForm = 56,
        ReplaceForm = 57,
        EditReplaceDataForm = 58,
        DirectIngredientEditorForm = 59,
        KeypadFunction = 60,
        SlideShowForm = 61,
        DateTimeSync = 62,
        ConfigUserForm = 63,
        TTFFontForm = 64,
        Parameter8000Form = 65,
        SparSaleScreenSettings = 66,
        ScaleGroupForm = 67,
        Login = 68,

        // ***** Common *****
        CommonCaption = 999,
        // No second names here: the member's name is the caption file's section (GetCaption uses
        // ToString), and a value with two names may print as either of them.
    }

    //-- AppDBConnectionType
    public enum AppDBConnectionType
    {
        /// <summary>
        /// Numbering starts at 1, so the zero that a default(AppDatabaseInfo) holds in
        /// nDBConnectionType matches no member and prints as "0".
        /// </summary>
        OleDB = 1,
        ODBC = 2,
    }

    //-- AppDBType
    public enum AppDBType
    {
        /// <summary>
        /// Zero is named here, so a fresh or default AppDatabaseInfo reads as None rather than as
        /// an unnamed value.
        /// </summary>
        None = 0,
        MDB = 1,
        ORACLE = 2,
        MSSQL = 3,
        MySQL = 4,
        en_POSTGRE = 5,
    }

    //-- AppDatabaseInfo
    public struct AppDatabaseInfo
    {
        /// <summary>
        /// This is a value type, so assigning it or passing it copies the four value fields. A
        /// change made to a copy is not seen in the original, but obConnDBInfo still refers to the
        /// same object in both.
        /// </summary>
        public int nDBID;
        public AppDBType nDBType;
        public AppDBConnectionType nDBConnectionType;
        public string strConnectionString;
        public object obConnDBInfo;
    }

    //-- AppDelimiter
    public enum AppDelimiter
    {
        /// <summary>
        /// The values are the ASCII codes of the characters, so (char)AppDelimiter.Comma gives ','
        /// and (char)AppDelimiter.Period gives '.'.
        /// </summary>
        Comma = 44,
        Period = 46,
        /// <summary>
        /// This has the same value as Period (46), so ToString on either may print either name.
        /// </summary>
        DELIMITER_DOT = Period,
    }

    //-- AppFuncCode
    public enum AppFuncCode
    {
        //-- File
        FileNew = 1,
        FileOpen = 2,
        Save = 3,
        SaveAs = 4,
        Print = 5,

        Import = 6,
        Export = 7,
        // SubCode for Plu
        Download = 8,
        Upload = 9,
        UploadOne = 10,
        Delete = 11,
        DeleteAll = 12,
        DownloadImage = 13,
        DownloadMovie = 14,
        DeleteImage = 15,
        DownloadCategoryImage = 16,
        DeleteCategoryImage = 17,

        FileTextImportConfig = 18,
        FileGetTextFile = 19,

        // Confirm/save codes of the config pages
        ConfirmDataFn = 20,
        AppFunc_ConfigDatabase = 21,

        // Function keys (parameter page, keypad config)
        F1 = 22,
        F2 = 23,
        F3 = 24,
        F4 = 25,
        F5 = 26,
        F6 = 27,
        F7 = 28,
        /// <summary>
        /// Each function key named here is 21 plus its key number (F1 = 22, F9 = 30). No member has
        /// 29, so (AppFuncCode)29 prints as "29".
        /// </summary>
        F9 = 30,
        F10 = 31,

        // Report
        FUNC_SAVE_DAT = 32,
        FUNC_REMOVE_DAT = 33,
        FUNC_READ_SPAS = 34,

        // Keypad
        SEND_KEY_PAD_DATA = 35,
        SAVE_KEY_PAD_DATA = 36,
        CANCEL_KEY_PAD_EDIT = 37,
        EMPTY = 38,
    }

    //-- AppMartCodeName
    public enum AppMartCodeName
    {
        STANDARD = 0,
        SPAR = 1,
        VICTORIA = 2,
    }

    public static class CL7200Authentication
    {
        public const string DefaultID = "<DEFAULT_ID>";
        public const string DefaultPassword = "<DEFAULT_PASSWORD>";
    }

    /*******************************************************/
    //-- DataSubMenuCode
    /*******************************************************/
    public enum DataSubMenuCode
    {
        Department = 1,
        Group = 2,
        TaxRate = 3,
        LabelSaleMessage = 4,
        Origin = 5,
        Barcode = 6,
        Tare = 7,
        PCS = 8,
        Discount = 9,
        Ingredient = 10,
        Nutrition = 11,
        Traceability = 12,
        Country = 13,
        SlaughterHouse = 14,
        CuttingHall = 15,
        KrTraceability = 16,
        KrSlaughter = 17,
        KrUse = 18,
        KrPart = 19,
        KrGrade = 20,
        KrHarmful = 21,
        DiscountKey = 22,
        TTFFont = 23,
    }

    //-- IDataTransaction_Interface
    public interface IDataTransaction
    {
        /// <summary>
        /// Both methods take an AppFuncCode, so an implementer receives codes from across the whole
        /// enum, not only the ones it handles.
        /// </summary>
        bool OnCallFunctions(AppFuncCode functions);
        bool SendDataToMain(AppFuncCode functions);
        /// <summary>
        /// The struct arrives by value, so field writes made inside the method stay local, while
        /// objRecvData still points to the caller's object.
        /// </summary>
        void ReceiveDataFromMain(StRecvDataFromScale recvData);
        void LoadCaption();

        bool ConfirmCloseForm();
    }

    //-- MART
    public enum MART
    {
        /// <summary>
        /// Same names and numbers as AppMartCodeName, so a MART cast by number can be used as a
        /// dicMart key.
        /// </summary>
        STANDARD = 0,
        SPAR = 1,
        VICTORIA = 2,
    }

    /*******************************************************/
    //-- REPORT_DATA_TYPE
    /*******************************************************/
    public enum REPORT_DATA_TYPE
    {
        /// <summary>
        /// Sits below REPORT_SCALE at -1, so code that treats these values as zero-based positions
        /// must handle it separately.
        /// </summary>
        REPORT_NONE = -1,
        REPORT_SCALE = 0,
        REPORT_PLU = 1,
        REPORT_GROUP = 2,
        REPORT_DEPARTMENT = 3,
        REPORT_HOURLY = 4,
        REPORT_CLERK = 5,
        REPORT_TAX = 6,
        REPORT_DELETE = 7,
        REPORT_NONPLU = 8,
        // Names of the CommManager (009) versions, with the same values.
        SCALE = REPORT_SCALE, PLU = REPORT_PLU, GROUP = REPORT_GROUP, DEPART = REPORT_DEPARTMENT,
        /// <summary>
        /// DEP and DELETE are both 7, and DEPART is 3 and not 7. Since a value with several names
        /// may print as any of them, comparisons should use the value and not ToString text.
        /// </summary>
        HOURLY = REPORT_HOURLY, CLERK = REPORT_CLERK, TAX = REPORT_TAX, DELETE = REPORT_DELETE, DEP = REPORT_DELETE,
        /// <summary>
        /// UNDEFINED is 8 and shares that value with NONPLU and REPORT_NONPLU, so it is not a
        /// separate "no type" value. REPORT_NONE (-1) is the one that lies outside the report
        /// types.
        /// </summary>
        NONPLU = REPORT_NONPLU, UNDEFINED = REPORT_NONPLU,
    };

    /*******************************************************/
    //-- STRUCT StRecvDataFromScale
    /*******************************************************/
    public struct StRecvDataFromScale
    {
        public string strScaleKey;
        public string strScaleName;

        public int nResult;
        public int TransType;
        public int DataType;
        public int nRecvCount;

        public Object objRecvData;  // Data of the Data Structure corresponding to the Data Type
    }

    /*******************************************************/
    //-- StoreSubMenuCode
    /*******************************************************/
    public enum StoreSubMenuCode
    {
        Store = 1,
        Clerk = 2,
        Customer = 3,
        ScrollMsg = 4,
        ScannerMap = 5,
        Movie = 6,
        LabelCaption = 7,
        CategoryName = 8,
        SlideShow = 9,
        PriceCollection = 10,
        Firmware = 11,
    }

    // Enums of the CommManager (009) version: settings read as 0/1, the tare kind and the report
    // transfer states (CommState: 1 = send, -99 = last page, as the CL8000 path writes them).
    public enum AppUsePackingPrice
    {
        OFF = 0,
        ON = 1,
    }

    public enum AppUseDisclosureMeatPrice
    {
        OFF = 0,
        ON = 1,
    }

    public enum TareType
    {
        Normal = 0,
    }

    public enum PC_ZALDETOR_STATE
    {
        /// <summary>
        /// DELETE_ALL and SEND_REPORT_DATA are both 1, so an equality test cannot tell them apart,
        /// and ToString may give either name.
        /// </summary>
        DELETE_ALL = 1,
        SEND_REPORT_DATA = 1,
        /// <summary>
        /// Negative so that it cannot be mistaken for any positive state value.
        /// </summary>
        SEND_END_REPORT_DATA = -99,
    }
} // namespace AlteVik.AppDefines

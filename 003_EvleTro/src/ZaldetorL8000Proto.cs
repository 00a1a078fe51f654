/*
 * Collects string constants: a login pair and resource path segments, including report paths and
 * the parameterMatch prefix.
 */
namespace EvleTro
{
    /// <summary>
    /// These are const, so their values are compiled into the calling code, and changing them needs
    /// a rebuild of every assembly that uses them.
    /// </summary>
    public static class CL8000LoginInfo
    {
        public const string userId = "dealer";
        public const string password = "YOUR_PASSWORD";
    }
    /// <summary>
    /// Has no access modifier, so it defaults to internal and only this assembly can use these
    /// names.
    /// </summary>
    static class DataType
    {
        public const string DEPARTMENT = "departments";
        public const string PRODUCTS = "products";
        public const string ORIGIN = "origins";
        public const string GROUP = "group";
        public const string SALEMSG = "saleMsg";
        public const string BARCODE = "barcodes";
        public const string TAX = "tax";
        public const string SYMBOL = "symbol";
        public const string TARE = "tare";
        public const string CATEGORY_NAME = "productCategories";
        public const string PLU_IMAGE = "plu_img";
        public const string CATEGORY_IMAGE = "category_img";
        public const string LABEL = "label";
        /// <summary>
        /// MOVIE and SLIDESHOW hold the same value, "movie", so a path built from either is
        /// identical, while SCROLLMSG holds "slideshow".
        /// </summary>
        public const string MOVIE = "movie";
        /// <summary>
        /// Unlike most entries this value holds a slash, so it names a two-segment path.
        /// </summary>
        public const string  VERSION_INFO = "scale-version/clworks";
        public const string STORE = "storeInfo";
        public const string CLERK = "user";
        public const string KEYPAD = "keypads";
        public const string KEYPAD_SIZE = "keypadSize";
        public const string UPLOAD_LABEL = "labelFiles";
        public const string PRICECORRECTION = "setupPrice/works";
        public const string SLIDESHOW = "movie";
        public const string SCROLLMSG = "slideshow";
        public const string WAITTIME = "waitTime";
        public const string PARAMETER = "parameter";
        

        /// <summary>
        /// The report paths share the transactions/report prefix and differ only in their last
        /// segment.
        /// </summary>
        public const string REPORT_SCALE = "transactions/report/scale";
        public const string REPORT_PLU = "transactions/report/plu";
        public const string REPORT_DEPARTMENT = "transactions/report/department";
        public const string REPORT_CLERK = "transactions/report/clerk";
        public const string REPORT_GROUP = "transactions/report/group";
        public const string REPORT_TAX = "transactions/report/tax";
        public const string REPORT_HOURLY = "transactions/report/hourly";
        public const string REPORT_NON_PLU = "transactions/report/nonPlu";

        /// <summary>
        /// Every REPORT_* path above lies beneath this one.
        /// </summary>
        public const string REPORT_DELETE = "transactions";

        /// <summary>
        /// Starts with a slash, unlike most entries; appending "/all" gives exactly the path that
        /// SendData sends to SendPostData_Parameter8000.
        /// </summary>
        public const string PARAMETER_8000 = "/parameterMatch";
        public const string SPAR_SALE_SCREEN_SETTING_8000 = "/setupScaleInfo";

        public const string KRTRACEABILITY = "krTraceability";
        public const string KTRACEGRADE = "krGrade";
        public const string KTRACEPART = "krPart";
        public const string KTRACESLAUGHT = "krSlaughter";
        public const string KTRACEUSE = "krUse";

        public const string INGREDIENT = "ingredient";
    }
}

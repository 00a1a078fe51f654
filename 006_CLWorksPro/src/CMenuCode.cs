/*
 * Fixed integer codes for top-level menus and their data screens, all built from a base of 100000.
 */
namespace CL_Works_Pro
{
    public class CMenuCode
    {
        /// <summary>
        /// Menu codes are this base plus a step of 1000 per menu, e.g. MENU_CONFIG 108000 = 100000
        /// + 8 × 1000.
        /// </summary>
        public const int OFFSET_CODE = 100000;
        public const int MENU_PLU = 101000;
        public const int MENU_PLUDATA = 102000;
        public const int MENU_STOREDATA = 103000;
        public const int MENU_REPORT = 104000;
        public const int MENU_SPEEDKEY = 105000;
        public const int MENU_LABEL = 106000;
        public const int MENU_SCALESET = 107000;
        public const int MENU_CONFIG = 108000;
    }

    /// <summary>
    /// Each data code is its parent menu code plus an index starting at 1: DATA_PLU is MENU_PLU +
    /// 1, and the entries below are MENU_PLUDATA + 1 through + 20, e.g. DATA_COUNTRY 102013 =
    /// 102000 + 13.
    /// </summary>
    public class CDataCode
    {
        public const int DATA_PLU = 101001;
        public const int DATA_DEPARTMENT = 102001;
        public const int DATA_GROUP = 102002;
        public const int DATA_TAXRATE = 102003;
        public const int DATA_SALEMSG = 102004;
        public const int DATA_ORIGIN = 102005;
        public const int DATA_BARCODE = 102006;
        public const int DATA_TARE = 102007;
        public const int DATA_PCS = 102008;
        public const int DATA_DISCOUNT = 102009;
        public const int DATA_INGREDIENT = 102010;
        public const int DATA_NUTRITION = 102011;
        public const int DATA_TRACEABILITY = 102012;
        public const int DATA_COUNTRY = 102013;
        public const int DATA_SGTHOUSE = 102014;
        public const int DATA_CUTTINGHALL = 102015;
        public const int DATA_LIVESTOCK_KR = 102016;
        public const int DATA_MEATGRADE_KR = 102017;
        public const int DATA_SGTHOUSE_KR = 102018;
        public const int DATA_SPECIALUSE_KR = 102019;
        public const int DATA_MEATPART_KR = 102020;
    }
}

/*
 * Gathers string constants naming settings sections (SESSION_ prefix), keys (KEY_ prefix),
 * text-import options (TEXT_IMPORT_ prefix) and two unprefixed flags. Because they are const, the
 * compiler copies each value into every assembly that uses it, so a changed value takes effect
 * elsewhere only after those assemblies are rebuilt. The value, not the constant's name, is the
 * text that is stored and looked up, so renaming a constant is harmless while changing its value
 * stops matching entries already saved under the old text.
 */
using System.Windows;

namespace AlteVik.AppDefines
{
    public class AppINIString
    {
        public const string SESSION_START_UP = "START_UP";
        public const string SESSION_APP = "APP";
        public const string SESSION_MART = "MART";
        public const string SESSION_SCALE = "START_UP";
        public const string SESSION_KEYPAD = "KEYPAD";
        public const string SESSION_LABEL = "LABEL";
        public const string SESSION_MAIN_WINDOW = "MAIN_WINDOW";
        public const string SESSION_SIDE_WINDOW = "SIDE_WINDOW";
        public const string SESSION_REPORT = "REPORT";

        public const string SESSION_MENU_DATA = "MENU_DATA";
        public const string SESSION_MENU_STORE = "MENU_STORE";

        public const string SESSION_PARAMETER = "PARAMETER";


        /// <summary>
        /// Constant names and values differ here (PARAMETER_FILE is stored as "ROM_FILE",
        /// PARAMETER_DATA_FILE as "PRM_FILE"), so search a settings file by the value.
        /// </summary>
        public const string KEY_PARAMETER_FILE = "ROM_FILE";
        public const string KEY_PLU_FILE = "PLU_FILE";
        public const string KEY_PARAMETER_DATA_FILE = "PRM_FILE";

        public const string KEY_COUNTRY = "COUNTRY";
        public const string KEY_LANGUAGE = "LANGUAGE";
        public const string KEY_MART_TYPE = "TYPE";
        public const string KEY_FONT = "FONT";
        public const string KEY_FONT_SIZE = "FONT_SIZE";
        public const string KEY_PRICE_DECIMAL = "PRICE_DECIMAL";
        public const string KEY_WEIGHT_DECIMAL = "WEIGHT_DECIMAL";
        public const string KEY_PERCENT_DECIMAL = "PERCENT_DECIMAL";
        public const string KEY_NUTRI_DECIMAL = "NUTRI_DECIMAL";
        public const string KEY_INGREDIENT_SIZE = "INGREDIENT_SIZE";
        public const string KEY_PLU_NAME_SIZE = "PLU_NAME_SIZE";

        /// <summary>
        /// The key text is shorter than the constant name: "USE_DECIMAL_ON_IMPORT" drops the word
        /// PRICE.
        /// </summary>
        public const string KEY_USE_DECIMAL_PRICE_ON_IMPORT = "USE_DECIMAL_ON_IMPORT";

        public const string KEY_APPLY_EU_REGULATION = "APPLY_EU_REGULATION";

        public const string KEY_USE_OZ_UNIT_FIXED_WEIGHT = "USE_OZ_UNIT_FIXED_WEIGHT";

        public const string KEY_USE_LOGISTICS_FIELDS = "USE_LOGISTICS_FIELDS";
        public const string KEY_USE_DISCLOSURE_MEAT_PRICE = "USE_DISCLOSURE_MEAT_PRICE";
        public const string KEY_USE_PACKING_PRICE = "USE_PACKING_PRICE";

        public const string KEY_DATEFORMAT = "DATE_FORMAT";
        public const string KEY_TIMEFORMAT = "TIME_FORMAT";

        public const string KEY_LABEL_LANGUAGE = "LABEL_LANGUAGE";
        public const string KEY_DEFAULT_FONT = "LABEL_DEFAULT_FONT";
        public const string KEY_LABEL_TTFFONT_LIST = "LABEL_TTFFONT_LIST";

        /// <summary>
        /// Stored as just "MENU", though the constant is named MENU_DATA.
        /// </summary>
        public const string KEY_MENU_DATA = "MENU";

        public const string KEY_NETTYPE = "NET_TYPE";
        public const string KEY_DIRECT_INGREDIENT_SIZE = "DIRECT_INGREDIENT_SIZE";
        public const string KEY_USE_EXTERNAL_NETWORK = "EXTERNAL_NETWORK";
        public const string KEY_SEND_COUNT_TYPE_CL8000 = "SEND_COUNT_TYPE_CL8000";


        public const string KEY_RECENT_KEYPAD_FILE = "RECENT_KEYPAD_FILE";
        public const string KEY_KEYPAD_RESIZE_TYPE = "KEYPAD_RESIZE_TYPE";
        /// <summary>
        /// These keypad keys carry no KEYPAD_ prefix in their text, only in their constant names.
        /// </summary>
        public const string KEY_KEYPAD_INFORMATION = "INFORMATION";
        public const string KEY_KEYPAD_IMAGE_LIST = "IMAGE_LIST";
        public const string KEY_KEYPAD_VERSION = "VERSION";
        public const string KEY_KEYPAD_CATEGORY = "CATEGORY";

        public const string KEY_SIDEVIEW_SHOW = "SIDEVIEW_SHOW";
        public const string KEY_SIDEVIEW_WIDTH = "SIDEVIEW_WIDTH";

        /// <summary>
        /// Window position and size keys; each value matches its constant name minus the KEY_
        /// prefix.
        /// </summary>
        public const string KEY_WINDOW_STATE = "WINDOW_STATE";
        public const string KEY_WINDOW_LEFT = "WINDOW_LEFT";
        public const string KEY_WINDOW_TOP = "WINDOW_TOP";
        public const string KEY_WINDOW_WIDTH = "WINDOW_WIDTH";
        public const string KEY_WINDOW_HEIGHT = "WINDOW_HEIGHT";

        public const string KEY_REPORT_MENU_CHECK = "REPORT_MENU_CHECK";
        public const string KEY_REPORT_CLEAR_CHECK = "REPORT_CLEAR_CHECK";


        public const string TEXT_IMPORT_PATH = "PATH";
        public const string TEXT_IMPORT_SETTING = "SETTING";
        public const string TEXT_IMPORT_PLU_IMPORT = "PLU_IMPORT";
        public const string TEXT_IMPORT_PLU_RANGE = "PLU_RANGE";
        public const string TEXT_IMPORT_START_ROW = "START_ROW";
        /// <summary>
        /// Stored as "WORDWRAP" with no underscore, unlike the constant name.
        /// </summary>
        public const string TEXT_IMPORT_WORD_WRAP = "WORDWRAP";
        public const string TEXT_IMPORT_START_POS = "START_POS";
        public const string TEXT_IMPORT_ID = "ID";
        public const string TEXT_IMPORT_LENGTH = "LENGTH";

        /// <summary>
        /// These two lack any prefix, and each value repeats its constant name exactly.
        /// </summary>
        public const string USE_DEFAULT_DEPARTMENT_ONLY = "USE_DEFAULT_DEPARTMENT_ONLY";

        public const string USE_AUTO_IMAGE_RESIZING_CL7200_U = "USE_AUTO_IMAGE_RESIZING_CL7200_U";
    }
}

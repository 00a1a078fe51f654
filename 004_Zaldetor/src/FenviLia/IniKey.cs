/*
 * Section and key names for the INI files, kept as string constants so every caller uses the same
 * spelling.
 */
namespace FenviLia
{
    public class IniKey
    {
        public const string FILE_INFO = "FILE_INFO";
        public const string NATION_NAME = "NATION_NAME";
        public const string KEY_COUNT = "KEY_COUNT";
        public const string KEY_LIST = "KEY_LIST";
        public const string MODEL_COUNT = "MODEL_COUNT";
        public const string MODEL_LIST = "MODEL_LIST";

        public const string PLU_FIELD = "PLU_FIELD";
        /// <summary>
        /// The stored text "DBFIELD" differs from the constant name, so a search by the value will
        /// not match the name.
        /// </summary>
        public const string PLU_DBFIELD_NAME = "DBFIELD";

        /// <summary>
        /// The PROPERTY_ prefix belongs only to the constant names; the key strings written to the
        /// file are bare, such as "CODE" and "MAX".
        /// </summary>
        public const string PROPERTY_CODE = "CODE";
        public const string PROPERTY_NAME = "NAME";
        public const string PROPERTY_SIZE = "SIZE";
        public const string PROPERTY_LENG = "LENG";
        public const string PROPERTY_MIN = "MIN";
        public const string PROPERTY_MAX = "MAX";
        public const string PROPERTY_DEC = "DEC";
        public const string PROPERTY_LEVEL = "LEVEL";
        public const string PROPERTY_DISPLAY = "DISPLAY";
        public const string PROPERTY_DISPLAYINDEX = "DISPLAYINDEX";
        public const string PROPERTY_DEFAULT = "DEFAULT";
        public const string PROPERTY_DATATYPE = "DATATYPE";
        public const string PROPERTY_DATACLASS = "DATACLASS";
        /// <summary>
        /// The constant is named for CSV import but its key text is "ID_LIST".
        /// </summary>
        public const string IMPORT_CSV = "ID_LIST";
        public const string LOGISTICS = "LOGISTICS";
    }
}

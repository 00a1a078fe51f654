using System;
using System.Collections.Generic;

namespace Zaldetor
{
    /// <summary>
    /// PLU 필드 스키마 설정 (ZaldetorConfig.ini).
    /// [FILE_INFO] USER_LEVEL, and per field of Data.Kind.Plu in [PLU_STRUCTURE_ALL]:
    /// PLU_FIELDn_NAME, PLU_FIELDn_DBFIELD, PLU_FIELDn_LEVEL and PLU_FIELDn_LOGISTICS. A field
    /// without a NAME is not part of the schema.
    /// </summary>
    public class LibConfig
    {
        private const string SECTION_FILE_INFO = "FILE_INFO";
        private const string SECTION_PLU = "PLU_STRUCTURE_ALL";
        private const string SECTION_PLU_CAPTION = "PLUForm";
        private const string KEY_USER_LEVEL = "USER_LEVEL";
        private const string KEY_FIELD = "PLU_FIELD{0}_{1}";

        private const byte LEVEL_MANDATORY = 1;
        private const byte LEVEL_USE = 2;
        private const byte LEVEL_NOT_USE = 3;

        private static readonly LibConfig m_instance = new LibConfig();

        private string m_strConfigFile = string.Empty;
        private Dictionary<int, FieldInfo> m_dicPluSchema = new Dictionary<int, FieldInfo>();

        public static LibConfig Instance
        {
            get { return m_instance; }
        }

        /// <summary>
        /// Fields whose level is from 1 up to this value are sent to the scales.
        /// </summary>
        public int UserLevel { get; set; } = Default.USER_LEVEL;

        private LibConfig()
        {
        }

        /// <summary>
        /// Reads the user level and the PLU field schema from the file; an empty or missing file
        /// leaves an empty schema.
        /// </summary>
        public void LoadConfigFile(string strConfigFile)
        {
            m_strConfigFile = strConfigFile ?? string.Empty;
            Dictionary<int, FieldInfo> dicSchema = new Dictionary<int, FieldInfo>();

            if (System.IO.File.Exists(m_strConfigFile))
            {
                UserLevel = AlteVik.WinAPI.GetInIIntValue(SECTION_FILE_INFO, KEY_USER_LEVEL, Default.USER_LEVEL.ToString(), m_strConfigFile);

                foreach (ushort nFieldId in GetPluFieldIds())
                {
                    string strName = ReadField(nFieldId, "NAME", string.Empty);
                    if (string.IsNullOrEmpty(strName))
                        continue;

                    FieldInfo info = new FieldInfo();
                    info.nCode = nFieldId;
                    info.strName = strName;
                    info.strDBFieldName = ReadField(nFieldId, "DBFIELD", string.Empty);
                    info.nLevel = (byte)ToInt(ReadField(nFieldId, "LEVEL", "0"));
                    info.bLogistics = (byte)ToInt(ReadField(nFieldId, "LOGISTICS", "0"));
                    dicSchema[nFieldId] = info;
                }
            }

            m_dicPluSchema = dicSchema;
        }

        /// <summary>
        /// Field schema of a table (11 = PLU); other tables have none.
        /// </summary>
        public Dictionary<int, FieldInfo> GetTableSchema(int nTable)
        {
            if (nTable == Scale.Data.Kind.PLU)
                return m_dicPluSchema;

            return new Dictionary<int, FieldInfo>();
        }

        /// <summary>
        /// Schema entry of a PLU field, null when the schema does not list it.
        /// </summary>
        public FieldInfo GetFieldInfo(int nFieldId)
        {
            FieldInfo info;
            m_dicPluSchema.TryGetValue(nFieldId, out info);
            return info;
        }

        /// <summary>
        /// Marks the listed fields as used (level 2) and every other optional field as not used
        /// (level 3), in memory and in the file. Mandatory fields (level 1) stay. Returns the
        /// number of fields in use.
        /// </summary>
        public int SetPluFieldUse(List<int> arrField)
        {
            int nCount = 0;

            foreach (FieldInfo info in m_dicPluSchema.Values)
            {
                if (info.nLevel == 0)
                    continue;

                if (info.nLevel != LEVEL_MANDATORY)
                {
                    info.nLevel = (arrField != null && arrField.Contains(info.nCode)) ? LEVEL_USE : LEVEL_NOT_USE;
                    AlteVik.WinAPI.SetInIValue(SECTION_PLU, string.Format(KEY_FIELD, info.nCode, "LEVEL"), info.nLevel.ToString(), m_strConfigFile);
                }

                if (info.nLevel <= UserLevel)
                    nCount++;
            }

            return nCount;
        }

        /// <summary>
        /// Lists the fields in use (level 1 up to UserLevel) and returns their number.
        /// </summary>
        public int GetPluFieldUse(out List<int> arrField)
        {
            arrField = new List<int>();

            foreach (FieldInfo info in m_dicPluSchema.Values)
            {
                if (info.nLevel > 0 && info.nLevel <= UserLevel)
                    arrField.Add(info.nCode);
            }

            return arrField.Count;
        }

        /// <summary>
        /// Replaces the field names with the captions of the PLU caption file ([PLUForm], the key
        /// is the name in capitals without spaces: "Fixed Weight" is FIXEDWEIGHT). Names without a
        /// caption stay.
        /// </summary>
        public void ReMakeFieldNameInFieldInfoDICFromPLUCpationFile(string strCaptionFile)
        {
            if (!System.IO.File.Exists(strCaptionFile))
                return;

            foreach (FieldInfo info in m_dicPluSchema.Values)
            {
                string strKey = info.strName.Replace(" ", string.Empty).ToUpper();
                info.strName = AlteVik.WinAPI.GetInIStrValue(SECTION_PLU_CAPTION, strKey, info.strName, strCaptionFile);
            }
        }

        private string ReadField(ushort nFieldId, string strItem, string strDefault)
        {
            return AlteVik.WinAPI.GetInIStrValue(SECTION_PLU, string.Format(KEY_FIELD, nFieldId, strItem), strDefault, m_strConfigFile);
        }

        /// <summary>
        /// The field ids of Data.Kind.Plu, each once, in ascending order.
        /// </summary>
        private static SortedSet<ushort> GetPluFieldIds()
        {
            SortedSet<ushort> setIds = new SortedSet<ushort>();
            foreach (System.Reflection.FieldInfo field in typeof(Scale.Data.Kind.Plu).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
            {
                setIds.Add((ushort)field.GetValue(null));
            }
            return setIds;
        }

        private static int ToInt(string strValue)
        {
            int nValue;
            return int.TryParse(strValue, out nValue) ? nValue : 0;
        }
    }
}

/*
 * Keeps a static, shared cache of scales read from the main database: a flat list, a group-name
 * table, and a group-to-scales map that links member rows to already loaded ScaleInfo objects by
 * nAutoScaleId. The map can only be filled after the list, so InitScaleInfo must run before
 * InitDicScaleListByGroup, and the combined initializer runs them in that order. Most getters
 * reload from the database when their cache is empty. Small lookup tables (model codes, serial
 * ports, baud rates) are filled on first use, and the network type that selects which scales to
 * load is stored in an INI file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;

namespace AlteVik.AppScale
{    
    public static class ScaleManager
    {
        private static Dictionary<int, string> m_dicStrScaleTypeToValue = new Dictionary<int, string>();
        private static Dictionary<string, int> m_dicStrModelToValue = new Dictionary<string, int>();
        private static Dictionary<string, string> m_dicStrPortToValue = new Dictionary<string, string>();
        private static Dictionary<string, int> m_dicSerialPortSpeedValue = new Dictionary<string, int>();
        /// <summary>
        /// Cached scale list. GetScaleList returns this very instance, so callers that modify the
        /// returned list modify the cache.
        /// </summary>
        private static List<ScaleInfo> m_lstScale = new List<ScaleInfo>();
        /// <summary>
        /// The lists hold the same ScaleInfo objects as m_lstScale, so one scale can appear in
        /// several groups as a single shared object.
        /// </summary>
        private static Dictionary<int, List<ScaleInfo>> m_dicScaleListByGroup = new Dictionary<int, List<ScaleInfo>>();
        private static Dictionary<int, string> m_dicScaleGroup = new Dictionary<int, string>();

        /// <summary>
        /// The member map is rebuilt from m_lstScale, so the scale list is loaded first. Otherwise
        /// every member row would find no scale and the map would stay empty.
        /// </summary>
        public static void InitScaleInfoAndDicScaleListByGroup()
        {
            ScaleManager.InitScaleInfo();
            InitDicScaleGroup();
            ScaleManager.InitDicScaleListByGroup();
        }

        public static void InitScaleInfo()
        {
            LoadScaleInfoFromDB();
        }

        public static void ClearDicScaleListByGroup()
        {
            if (m_dicScaleListByGroup != null)
                m_dicScaleListByGroup.Clear();
        }

        public static void InitDicScaleGroup()
        {
            int nConnectCode = 0;
            DataTable dtTResult;

            DBManager.CDBManager dbManager = new DBManager.CDBManager();
            if (1 != dbManager.OpenDB((byte)AppDatabase.GetMainDBConnectionType(),
                (byte)AppDatabase.GetMainDatabaseType(), AppDatabase.AppDBConnectInfo(), out nConnectCode))
            {
                dbManager.CloseDB(nConnectCode);
                return;
            }

            if (1 != dbManager.SelectCmd(nConnectCode, "TbScaleGroup", out dtTResult))
            {
                dbManager.CloseDB(nConnectCode);
                return;
            }

            // Cleared only after the query succeeds, so a failed open or select leaves the
            // previous groups in place.
            ScaleManager.ClearDicScaleGroup();
            
            foreach (DataRow dr in dtTResult.Rows)
            {
                int id = Convert.ToInt32(dr["ID"]);
                string groupName = dr["GroupName"].ToString();

                // If the table has duplicate IDs, the first row's name is kept and later rows are
                // ignored.
                if (!m_dicScaleGroup.ContainsKey(id))
                {
                    m_dicScaleGroup.Add(id, groupName);
                }
            }
            dbManager.CloseDB(nConnectCode);
        }

        public static void ClearDicScaleGroup()
        {
            if (m_dicScaleGroup != null)
                m_dicScaleGroup.Clear();
        }

        /// <summary>
        /// Returns a copy, so callers cannot change the cache. While the table yields no rows,
        /// every call queries the database again.
        /// </summary>
        public static Dictionary<int, string> GetDicScaleGroup()
        {
            if (m_dicScaleGroup == null || m_dicScaleGroup.Count == 0)
            {
                InitDicScaleGroup();
            }

            return new Dictionary<int, string>(m_dicScaleGroup);
        }

        /// <summary>
        /// The copy has new lists but the same ScaleInfo objects. Adding to or removing from a
        /// returned list does not touch the cache, but changing a scale's fields does.
        /// </summary>
        public static Dictionary<int, List<ScaleInfo>> GetDicScaleListByGroup()
        {
            if (m_dicScaleListByGroup == null || m_dicScaleListByGroup.Count == 0) //비어있는 경우에만 재설정
            {
                InitDicScaleListByGroup();
            }

            Dictionary<int, List<ScaleInfo>> targetDicScaleListByGroup =
                m_dicScaleListByGroup.ToDictionary(kvp => kvp.Key, kvp => new List<ScaleInfo>(kvp.Value));

            return targetDicScaleListByGroup;
        }

        /// <summary>
        /// Needs m_lstScale to be loaded already. Member rows are matched against it, and with an
        /// empty list the map is cleared and stays empty.
        /// </summary>
        public static void InitDicScaleListByGroup()
        {
            int nConnectCode = 0;
            DataTable dtTResult;

            DBManager.CDBManager dbManager = new DBManager.CDBManager();
            if (1 != dbManager.OpenDB((byte)AppDatabase.GetMainDBConnectionType(),
                (byte)AppDatabase.GetMainDatabaseType(), AppDatabase.AppDBConnectInfo(), out nConnectCode))
            {
                dbManager.CloseDB(nConnectCode);
                return;
            }

            if (1 != dbManager.SelectCmd(nConnectCode, "TbScaleGroupMember", out dtTResult))
            {
                dbManager.CloseDB(nConnectCode);
                return;
            }

            SetDicGroupScaleList(m_lstScale, dtTResult);

            dbManager.CloseDB(nConnectCode);
        }

        /// <summary>
        /// When both inputs are non-null, rebuilds the map from scratch. Example: member rows
        /// (1,10), (1,11), (2,10) with scales 10 and 11 loaded give group 1 → [s10, s11] and group
        /// 2 → [s10]. Rows naming an unknown scale are dropped, so a group whose scales are all
        /// unknown gets no key at all.
        /// </summary>
        private static void SetDicGroupScaleList(List<ScaleInfo> lstScaleInfo, DataTable dtScaleGroupMember)
        {
            if (dtScaleGroupMember != null && lstScaleInfo != null)
            {
                ScaleManager.ClearDicScaleListByGroup();

                foreach (DataRow dr in dtScaleGroupMember.Rows)
                {
                    int groupID = Convert.ToInt32(dr["GroupID"]);
                    int autoScaleID = Convert.ToInt32(dr["AutoScaleID"]);

                    // If several loaded scales share the same nAutoScaleId, only the first in list
                    // order is linked.
                    ScaleInfo item = lstScaleInfo.FirstOrDefault(s => s.nAutoScaleId == autoScaleID);
                    if (item != null)
                    {
                        if (!m_dicScaleListByGroup.ContainsKey(groupID))
                        {
                            m_dicScaleListByGroup[groupID] = new List<ScaleInfo>();
                        }

                        m_dicScaleListByGroup[groupID].Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// 연결된 Scale 정보
        /// </summary>
        public static List<AppScale.ScaleInfo> GetScaleList()
        {
            // An empty cache triggers a reload, so when the database returns no scales, each call
            // opens the database again.
            if (AlteVik.AppScale.ScaleManager.m_lstScale.Count == 0)
                InitScaleInfo();
            return m_lstScale;
        }
        public static List<AppScale.ScaleInfo> GetScaleList(AppDefines.DataType dataType)
        {
            if (AlteVik.AppScale.ScaleManager.m_lstScale.Count == 0)
                InitScaleInfo();
            List<AppScale.ScaleInfo> lstScale = new List<ScaleInfo>();
            
            // For this setting and the 8000 parameters only CL8000 scales are returned, in a new
            // list. Every other data type gets the cached list itself.
            if(AppDefines.DataType.DATA_SPAR_SALE_SCREENT_SETTING == dataType || AppDefines.DataType.DATA_PARAMETER_8000 == dataType)
            {
                lstScale.Clear();
                foreach (AppScale.ScaleInfo stScale in m_lstScale)
                {
                    // Exact, case-sensitive match on the model text.
                    if ("CL8000".Equals(stScale.strModel))
                        lstScale.Add(stScale);
                }
                return lstScale;
            }            
            return AlteVik.AppScale.ScaleManager.m_lstScale;
        }

        /// <summary>
        /// Always reports 1. The group map is not cleared and still refers to the removed scales.
        /// </summary>
        public static int ClearScaleList()
        {
            AlteVik.AppScale.ScaleManager.m_lstScale.Clear();
            return 1;
        }

        /// <summary>
        /// Replaces the cache only when the query succeeds and returns at least one row. If it
        /// fails or returns nothing, the previous list is kept rather than emptied.
        /// </summary>
        public static void LoadScaleInfoFromDB()
        {
            int nConnectCode = 0;
            DataTable dtTResult;

            DBManager.CDBManager dbManager = new DBManager.CDBManager();
            if (1 != dbManager.OpenDB((byte)AppDatabase.GetMainDBConnectionType(), 
                (byte)AppDatabase.GetMainDatabaseType(), AppDatabase.AppDBConnectInfo(), out nConnectCode))
            {
                return;
            }

            ArrayList paramData = new ArrayList();
            // The only query parameter is the network type read from the INI file through the
            // property below. Changing that setting therefore changes what the next load passes to
            // the query.
            paramData.Add((int)ScaleNetworkType);
            
            if (1 == dbManager.SelectCmd(nConnectCode, 1006001, 2, paramData, out dtTResult) &&
                false == Convert.IsDBNull(dtTResult) && dtTResult.Rows.Count > 0)
            {
                // Clearing happens here rather than before the query, so a failed load cannot
                // leave the cache empty.
                ScaleManager.ClearScaleList();
             
                foreach (DataRow dr in dtTResult.Rows)
                {                    
                    AppScale.ScaleInfo stScale = new AppScale.ScaleInfo();

                    // The cast unboxes directly, so the column's stored type must match the enum's
                    // underlying type or the cast throws.
                    stScale.ScaleCommType = (ScaleNetworkType)dr["CommType"];
                    stScale.strModel = dr["Model"].ToString();
                    stScale.nType = Convert.ToInt32(dr["ModelType"].ToString());
                    stScale.strName = dr["ScaleName"].ToString();
                    stScale.strVersion = SetScaleVersion(dr);
                    stScale.strCountry = dr["Country"].ToString();
                    stScale.nCategory = Convert.ToInt32(dr["Category"].ToString());
                    
                    // AutoScaleID is optional. When the column is absent, nAutoScaleId is left
                    // unset, and group membership cannot be resolved through it.
                    if (dr.Table.Columns.Contains("AutoScaleID"))
                    {
                        stScale.nAutoScaleId = Convert.ToInt32(dr["AutoScaleID"].ToString());
                    }                    

                    if (stScale.ScaleCommType == AlteVik.AppScale.ScaleNetworkType.TCPIP)
                    {
                        stScale.strIPAddress = dr["IPAddress"].ToString();
                        stScale.nTcpPort = Convert.ToInt32(dr["TCPPort"].ToString());
                        // The key joins IP text and port with an underscore, so two scales at one
                        // IP on different ports get distinct keys.
                        stScale.strScaleKey = string.Format("{0}_{1}", stScale.strIPAddress, stScale.nTcpPort);
                        stScale.strVendor = dr["Vender"].ToString();

                        if (dr.Table.Columns.Contains("ID"))
                            stScale.id = dr["ID"].ToString().ConvertTo(0);
                            
                    }
                    else if (stScale.ScaleCommType == AlteVik.AppScale.ScaleNetworkType.SerialPort)
                    {
                        stScale.strSerialPort = dr["SerialPort"].ToString();
                        stScale.nBaudrate = Convert.ToInt32(dr["Speed"].ToString());
                        // A stored speed of 0 falls back to 57600, which is one of the values
                        // offered by GetSerialPortSpeed.
                        if (stScale.nBaudrate == 0) 
                            stScale.nBaudrate = 57600;
                        stScale.nParity = Convert.ToInt32(dr["Parity"].ToString());
                        stScale.nDataBit = Convert.ToInt32(dr["DataBit"].ToString());
                        stScale.nStopBit = Convert.ToInt32(dr["StopBit"].ToString());

                        // A serial scale is keyed by its port name alone, so two rows on the same
                        // port end up with equal keys.
                        stScale.strScaleKey = stScale.strSerialPort;
                    }
                    else
                    {
                        // Rows with any other communication type are skipped and never added to
                        // the cache.
                        continue;
                    }
                    ScaleManager.AddScaleToList(stScale);
                }
                
            }
            dbManager.CloseDB(nConnectCode);
        }

        /// <summary>
        /// Builds the version text. CL8000 rows give "Ver1.Ver2.Ver3.Ver4" with dots. Other models
        /// give "Ver1,Ver2,n" with commas, where n is the row's Country value remapped for some app
        /// countries. Example: app country KZ with Country 5 gives "Ver1,Ver2,109"; Country 4 is
        /// left as 4.
        /// </summary>
        private static string SetScaleVersion(DataRow dtRow)
        {
            string sVersion = string.Empty;
            int nModelType = 0;
            if (dtRow["Model"].Equals("CL8000"))
            {
                sVersion = string.Format("{0}.{1}.{2}.{3}", dtRow["Ver1"].ToString(), dtRow["Ver2"].ToString(),
                    dtRow["Ver3"].ToString(), dtRow["Ver4"].ToString());
            }
            else
            {
                // Country must be numeric text here, or Convert.ToInt32 throws and the whole load
                // stops.
                nModelType = Convert.ToInt32(dtRow["Country"].ToString());
                if (AppDefines.AppCountryCodeName.KZ == AppInformation.AppCountryCode
                    && nModelType == 5)
                {
                    nModelType = 109;
                }
                else if (AppDefines.AppCountryCodeName.MN == AppInformation.AppCountryCode)
                {
                    // For MN, both 3 and 6 map to the same value, 142. Any other value passes
                    // through unchanged.
                    if (nModelType == 3 || nModelType == 6)
                        nModelType = 142;
                }
                else if (AppDefines.AppCountryCodeName.AM == AppInformation.AppCountryCode &&
                    nModelType == 5)
                {
                    nModelType = 11;
                }

                sVersion = string.Format("{0},{1},{2}", dtRow["Ver1"].ToString(),dtRow["Ver2"].ToString(), nModelType);
            }
            return sVersion;
        }
        

        /// <summary>
        /// Stores the caller's list by reference, so later changes the caller makes show up in the
        /// cache. The group map is not rebuilt.
        /// </summary>
        public static int SetScaleList(List<ScaleInfo> lstScale)
        {
            AlteVik.AppScale.ScaleManager.m_lstScale = lstScale;
            return ScaleManager.m_lstScale.Count();
        }

        /// <summary>
        /// Appends with no duplicate check and returns the new count.
        /// </summary>
        public static int AddScaleToList(ScaleInfo stScale)
        {
            ScaleManager.m_lstScale.Add(stScale);
            return ScaleManager.m_lstScale.Count();
        }

        

        /// <summary>
        /// Stored as integer text under START_UP/NET_TYPE. When the key is missing, the getter uses
        /// the default "2" and reads from AppPath.AppConfigFilePath.
        /// </summary>
        public static ScaleNetworkType ScaleNetworkType
        {
            set
            {
                WinAPI.SetInIValue("START_UP", "NET_TYPE", ((int)value).ToString());
            }
            get
            {
                return (ScaleNetworkType)WinAPI.GetInIIntValue("START_UP", "NET_TYPE",
                    2.ToString(), AppPath.AppConfigFilePath);
            }
        }

        /// <summary>
        /// Filled once on first call. The cached dictionary itself is returned, so caller edits
        /// persist for all later callers.
        /// </summary>
        public static Dictionary<string, int> GetDicScaleModel()
        {
            if (m_dicStrModelToValue.Count == 0)
            {
                m_dicStrModelToValue.Add("CL3000", 3000);
                m_dicStrModelToValue.Add("CL5000", 5000);
                m_dicStrModelToValue.Add("CL5000J", 5010);
                m_dicStrModelToValue.Add("CL5200", 5200);
                m_dicStrModelToValue.Add("CL5200J", 5210);
                m_dicStrModelToValue.Add("CL5500", 5500);
                m_dicStrModelToValue.Add("CL7200", 7200);
                m_dicStrModelToValue.Add("CL8000", 8000);
                m_dicStrModelToValue.Add("CN1", 6000);
            }

            return m_dicStrModelToValue;
        }

        /// <summary>
        /// Scale 모델명에 해당하는 Protocol Code 번호를 반환한다.
        /// </summary>
        public static int GetScaleModelCodeByName(string strModelName)
        {
            // A name not in the table yields 5000. For example, "CL5200J" gives 5210, while an
            // unknown "CL9999" gives 5000.
            int nModelCode = 5000;
            // Called only to make sure the table is filled before the lookup.
            GetDicScaleModel();
            if (m_dicStrModelToValue.Count > 0 && m_dicStrModelToValue.ContainsKey(strModelName))
            {
                nModelCode = m_dicStrModelToValue[strModelName];
            }

            return nModelCode;
        }

        public static Dictionary<string, string> GetDicSerialPoirtName()
        {
            if (m_dicStrPortToValue.Count == 0)
            {
                // Ports are read on the first call only, so ports that appear later are never
                // listed. If none are found, the cache stays empty and the next call reads again.
                string[] serialPortName = SerialPort.GetPortNames();

                foreach (string name in serialPortName)
                {
                    m_dicStrPortToValue.Add(name, name);
                }
            }

            return m_dicStrPortToValue;
        }

        /// <summary>
        /// Built anew on every call rather than cached, with captions fetched each time. The keys
        /// jump from 5 to 11.
        /// </summary>
        public static Dictionary<int, string> GetDicScaleType()
        {
            Dictionary<int, string> dicScaleType = new Dictionary<int, string>
            {
                { 0, AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ScaleSetForm, "TYPE_NONE", "None") },
                { 1, AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ScaleSetForm, "TYPE_BENCH", "Bench") },
                { 2, AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ScaleSetForm, "TYPE_POLE_U", "Pole(U)") },
                { 3, AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ScaleSetForm, "TYPE_HANGING", "Hanging") },
                { 4, AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ScaleSetForm, "TYPE_SELF", "Self") },
                { 5, AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ScaleSetForm, "TYPE_DOUBLE", "Double Body") },
                { 11, AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ScaleSetForm, "TYPE_STANDARD", "Standard") }
            };
            return dicScaleType;
        }

        /// <summary>
        /// Filled once. Keys are the speeds as text and map to the same numbers, for example
        /// "115200" → 115200.
        /// </summary>
        public static Dictionary<string, int> GetSerialPortSpeed()
        {
            if (m_dicSerialPortSpeedValue.Count == 0)
            {
                m_dicSerialPortSpeedValue.Add("9600", 9600);
                m_dicSerialPortSpeedValue.Add("19200", 19200);
                m_dicSerialPortSpeedValue.Add("38400", 38400);
                m_dicSerialPortSpeedValue.Add("57600", 57600);
                m_dicSerialPortSpeedValue.Add("115200", 115200);
            }

            return m_dicSerialPortSpeedValue;
        }

    }
}

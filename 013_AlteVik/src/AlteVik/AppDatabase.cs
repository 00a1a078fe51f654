using AlteVik.AppDefines;

using DBManager;

namespace AlteVik
{
    public static class AppDatabase
    {
        #region MainData Info

        internal static AppDatabaseInfo m_MainDB;

        #endregion //MainData Info
        public static string ConfigDBConnectString
        {
            get
            {
                // Built on every read from the current AppConfigDBPath, so an override of that
                // path takes effect on the next connection. Uses the Jet 4.0 OLE DB provider for
                // Access files.
                return string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Jet OLEDB:Database Password={1};", AppPath.AppConfigDBPath, "CONFIG_DB_PASSWORD");
            }
        }

        /// <summary>
        /// MainData Database의 Type정보를 확인한다.
        /// </summary>
        public static AppDBType GetMainDatabaseType()
        {
            // m_MainDB is only read here; these getters return whatever was last assigned to it.
            return m_MainDB.nDBType;
        }

        /// <summary>
        /// 데이타베이스 연결형식(AccessDB, MSSql, MySql, Oracle)
        /// </summary>
        public static AppDBConnectionType GetMainDBConnectionType()
        {
            return m_MainDB.nDBConnectionType;
        }

		/// <summary>
		/// 데이타베이스 연결정보(OLEDB)
		/// </summary>
		public static object AppDBConnectInfo()
        {
            return m_MainDB.obConnDBInfo;
        }

        /// <summary>
        /// 현재 연결되어있는 DB의 DB Connection string을 반환한다.
        /// </summary>
        public static string GetMainDBConnectString()
        {
            return m_MainDB.strConnectionString;
        }

        /// <summary>
        /// 데이타베이스 경로(OLEDB 경우만 유효함)
        /// </summary>
        public static string GetMainDBSourcePath()
        {
            // The cast throws InvalidCastException if the main database uses a connection info
            // object other than the OLE DB type, so call it only for OLE DB connections.
            return ((DBManager.DBDefine.ConnectInfo_OLEDB) m_MainDB.obConnDBInfo).strDataSource;
        }

        /// <summary>
        /// 데이타베이스 password(OLEDB 경우만 유효함)
        /// </summary>
        public static string GetMainDBPassword()
        {
            // Same OLE DB-only cast rule as GetMainDBSourcePath.
            return ((DBManager.DBDefine.ConnectInfo_OLEDB)m_MainDB.obConnDBInfo).strDBPassword;
        }
    }
}

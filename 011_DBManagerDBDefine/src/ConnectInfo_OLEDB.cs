/*
 * Holds OLE DB connection settings as public string fields with no logic; each starts as null.
 */
using System;

namespace DBManager.DBDefine
{
    public class ConnectInfo_OLEDB
    {
		#region OLEDB
		public String strProvider;
		public String strDataSource;
		public String strDBPassword;
		public String strUserID;
		public String strUserPassword;
		public String strInitCatalog;
		public String strDatabase;
		public String strInteSecurity;
		
		#endregion
	}
}

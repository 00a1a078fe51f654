/*
 * Holds ODBC connection settings as public string fields; nothing here validates or combines them.
 */
using System;

namespace DBManager.DBDefine
{
    public class ConnectInfo_ODBC
    {
		#region ODBC
		public String	strDNS;
		public String	strDriver;
		public String	strDatabase;
		public String	strDBQ;
		public String	strUserID;
		public String	strUserPassword;
		public String	strServer;
		#endregion
	}
}

/*
 * Plain data holder pairing two byte codes with a connection stored as Object.
 */
using System;

namespace DBManager.DBDefine
{	
	public class ConnDBInfo
    {
		public Byte nConnectionType;
		public Byte nDbType;
		public Object obConnection;
	}
}

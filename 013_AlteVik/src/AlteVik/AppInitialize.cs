/*
 * Loads application startup settings: it opens the config MDB over OleDB and reads the first
 * DB_INFO row into AppDatabase.m_MainDB as a connection type plus an OleDB or ODBC connection-info
 * object, then loads the PLU field list and scale groups. The main DB step reports its problems
 * with message boxes, and its result is the only thing returned; the PLU and scale loads run
 * whatever that result is.
 */
using System;
using System.Linq;

using System.Data;
using System.Windows.Forms;

using DBManager;
using System.IO;
using AlteVik.AppScale;
using AlteVik.AppDefines;
using DBManager.DBDefine;

namespace AlteVik
{
    /// <summary>
    /// 기본 설정 파일
    /// </summary>
    public static class AppInitialize
    {
        /// <summary>
        /// 기본 설정 정보를 불러온다
        /// </summary>
        /// <returns></returns>
        public static bool LoadAppConfiguration()
        {
            // The result is that of GetMainDBInfo, so callers learn whether the main DB was found.
            bool                bRes    = false;

            bRes = GetMainDBInfo();                             // DB 정보 불러오기

            // These run even when GetMainDBInfo failed; its false result is kept in bRes and
            // returned only after both have finished.
            AppInformation.AppLoadPLUField();                   // PLU의 Field List를 Load.
            ScaleManager.InitScaleInfoAndDicScaleListByGroup(); // 스케일 정보 및 그룹별 스케일 리스트 초기화 한다.

            return bRes;
        }
        #region 설정정보 불러오기

        /// <summary>
        /// db 연결에 필요한 정보를 Config DB에서 불러옴
        /// </summary>
        private static bool GetMainDBInfo()
        {
            // Stays false on every failure path; only a fully read row sets it true.
            bool            bRes        = false;
            int             nPos        = 0;
            string          strQuery    = string.Empty;
            DataTable       dtbl;
            DataRow         dr;
            CDBManager      dbmanager   = new CDBManager();

            // 쿼리 설정
            strQuery = "Select * from DB_INFO";
            
            // DB Open
            if (dbmanager.OpenDB((byte)AppDBConnectionType.OleDB, (byte)AppDBType.MDB, AppDatabase.ConfigDBConnectString, out nPos) == (int)DBDefine.RETURNINFO.RET_SUCCESS)
            {
                if (dbmanager.SelectCmdByQuery(nPos, strQuery, out dtbl) == (int)DBDefine.RETURNINFO.RET_SUCCESS)
                {
                    // With no rows the main DB is left unset and false is returned; when there are
                    // several rows, only the first is read.
                    if (Convert.IsDBNull(dtbl) || dtbl.Rows.Count < 1)
                    {
                        MessageBox.Show("DB Setting!!!");
                    }
                    else
                    {
                        try
                        {
                            dr = dtbl.Rows[0];  // Config DB 정보 Table에 저장

                            #region Config Database Information

                            // These casts unbox the column value, so a stored type other than the
                            // enum's underlying type throws InvalidCastException, which the catch
                            // below shows as a message.
                            AppDatabase.m_MainDB.nDBType = (AppDBType)dr["DB_TYPE"];
                            AppDatabase.m_MainDB.nDBConnectionType = (AppDBConnectionType)dr["DB_CONNECTION_TYPE"];

                            // A connection type other than OleDB or ODBC builds no connection
                            // object, leaving obConnDBInfo as it was, yet the method still returns
                            // true.
                            if (AppDatabase.m_MainDB.nDBConnectionType == AppDBConnectionType.OleDB)
                            {
                                ConnectInfo_OLEDB connectInfo_oledb = new ConnectInfo_OLEDB();

                                string cDataSource = dr["OLE_DATA_SOURCE"].ToString();

                                // A relative source keeps only its file name under the app data
                                // folder: Data\Main.mdb becomes AppDataFolderPath\Main.mdb, while
                                // a rooted path such as C:\DB\Main.mdb is used as is.
                                connectInfo_oledb.strDataSource = Path.IsPathRooted(cDataSource) ? cDataSource : Path.Combine(AppPath.AppDataFolderPath, Path.GetFileName(cDataSource));
                                connectInfo_oledb.strDatabase = dr["OLE_DATABASE"].ToString();
                                connectInfo_oledb.strDBPassword = dr["DB_PASSWORD"].ToString();
                                connectInfo_oledb.strInitCatalog = dr["OLE_INIT_CATEGORY"].ToString();
                                connectInfo_oledb.strInteSecurity = dr["OLE_INIT_SECURITY"].ToString();
                                connectInfo_oledb.strProvider = dr["OLE_PROVIDER"].ToString();
                                connectInfo_oledb.strUserID = dr["DB_USER_ID"].ToString();
                                connectInfo_oledb.strUserPassword = dr["DB_USER_PASSWORD"].ToString();

                                AppDatabase.m_MainDB.obConnDBInfo = connectInfo_oledb;
                            }

                            else if (AppDatabase.m_MainDB.nDBConnectionType == AppDBConnectionType.ODBC)
                            {
                                ConnectInfo_ODBC connectInfo_odbc = new ConnectInfo_ODBC();
                                // ODBC reads its own set of columns; only the user ID and user
                                // password columns are shared with the OleDB branch.
                                connectInfo_odbc.strDatabase = dr["ODBC_DATABASE"].ToString();
                                connectInfo_odbc.strDBQ = dr["ODBC_DBQ"].ToString();
                                connectInfo_odbc.strDNS = dr["ODBC_DNS"].ToString();
                                connectInfo_odbc.strDriver = dr["ODBC_DRIVER"].ToString();
                                connectInfo_odbc.strServer = dr["ODBC_SERVER"].ToString();
                                connectInfo_odbc.strUserID = dr["DB_USER_ID"].ToString();
                                connectInfo_odbc.strUserPassword = dr["DB_USER_PASSWORD"].ToString();

                                AppDatabase.m_MainDB.obConnDBInfo = connectInfo_odbc;
                            }

                            #endregion

                            // Closing and setting the result happen only once every field is read,
                            // since a throw above jumps straight to the catch.
                            dbmanager.CloseDB(nPos);
                            bRes = true;
                        }
                        catch (Exception e)
                        {
                            // Any missing column or bad cast lands here; the message is shown and
                            // false is returned.
                            MessageBox.Show(e.Message);
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Select Query Error!");
                }
            }
            else
            {
                MessageBox.Show("Config DB Open Fail");
            }

            return bRes;
        }


        #endregion


    }
}

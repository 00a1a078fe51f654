/*
 * Serves Access-style database calls from SQLite files, each reached through an integer id. OpenDB
 * pulls a file path out of one of three connection-info forms, opens it, and stores the connection
 * under a new id. All other calls look the id up in m_dicConnection, so OpenDB must come first,
 * and CloseDB ends use of the id. Table and command ids become SQL through the static maps: row
 * counts first, then report tables, fixed selects, and a whole-table fallback. Text queries pass
 * through AdaptAccessSql, and every exception is caught, traced and turned into 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;

using Mono.Data.Sqlite;

using DBManager.DBDefine;

namespace DBManager
{
    /// <summary>
    /// DB 연결 및 쿼리 관리
    /// The MDB database type (Access files through Jet, which does not exist here) opens the given
    /// .mdb path as a SQLite file. Every method returns 1 on success and 0 on failure; a DB id of 0
    /// means "not open".
    /// </summary>
    public class CDBManager
    {
        /// <summary>
        /// OpenDB accepts only this database type, taken from DatabaseType.ACESS.
        /// </summary>
        private const byte DBTYPE_MDB = (byte)DatabaseType.ACESS;

        /// <summary>
        /// Open connections by id. The counter only increments, so within one instance an id is
        /// never handed out twice.
        /// </summary>
        private Dictionary<int, SqliteConnection> m_dicConnection = new Dictionary<int, SqliteConnection>();
        private int m_nLastDBID = 0;

        #region Table and query maps

        // Table ids -> table names.
        private static readonly Dictionary<int, string> m_dicTableName = new Dictionary<int, string>()
        {
            { CDBHeaderUtil.Plu.TABLEID, "TbPlu" },
            { CDBHeaderUtil.Depart.TABLEID, "TbDepartment" },
            { CDBHeaderUtil.Group.TABLEID, "TbGroup" },
            { CDBHeaderUtil.Tax.TABLEID, "TbTax" },
            { CDBHeaderUtil.NutriFact.TABLEID, "TbNutriFact" },
            { CDBHeaderUtil.Salemsg.TABLEID, "TbSaleMsg" },
            { CDBHeaderUtil.Origin.TABLEID, "TbOrigin" },
            { CDBHeaderUtil.Tare.TABLEID, "TbTare" },
            { CDBHeaderUtil.Discount.TABLEID, "TbDiscount" },
            { CDBHeaderUtil.User.TABLEID, "TbUser" },
            { CDBHeaderUtil.ReportScale.TABLEID, "TbReportScale" },
            { CDBHeaderUtil.ReportPlu.TABLEID, "TbReportPlu" },
            { CDBHeaderUtil.ReportGroup.TABLEID, "TbReportGroup" },
            { CDBHeaderUtil.ReportClerk.TABLEID, "TbReportClerk" },
            { CDBHeaderUtil.ReportHourly.TABLEID, "TbReportHourly" },
            { CDBHeaderUtil.ReportTax.TABLEID, "TbReportTax" },
            { CDBHeaderUtil.ReportDept.TABLEID, "TbReportDept" },
            { CDBHeaderUtil.Scale.TABLEID, "TbScale" },
        };

        // The report tables, chosen by the command on TBNAME_DIC.TB_TOTAL_REPORT (frmReport).
        private static readonly Dictionary<int, string> m_dicReportTable = new Dictionary<int, string>()
        {
            { DBDefine.DBDefine.SELECT, "TbReportScale" },
            { DBDefine.DBDefine.SELECT_PLU, "TbReportPlu" },
            { DBDefine.DBDefine.SELECT_GROUP, "TbReportGroup" },
            { DBDefine.DBDefine.SELECT_CLERK, "TbReportClerk" },
            { DBDefine.DBDefine.SELECT_HOURLY, "TbReportHourly" },
            { DBDefine.DBDefine.SELECT_TAX, "TbReportTax" },
            { DBDefine.DBDefine.SELECT_DEPARTMENT, "TbReportDept" },
        };

        // Row counts (SqlQueryCode, AppDefines.QueryCmd) -> table counted.
        private static readonly Dictionary<int, string> m_dicCountTable = new Dictionary<int, string>()
        {
            { (int)SqlQueryCode.GET_PLU_COUNT, "TbPlu" },
            { (int)SqlQueryCode.GET_DISCOUNT_COUNT, "TbDiscount" },
            { (int)SqlQueryCode.GET_DISCOUNTKEY_COUNT, "TbDiscountKey" },
            { (int)SqlQueryCode.GET_DEPART_COUNT, "TbDepartment" },
            { (int)SqlQueryCode.GET_GROUP_COUNT, "TbGroup" },
            { (int)SqlQueryCode.GET_TAX_COUNT, "TbTax" },
            { (int)SqlQueryCode.GET_SALEMSG_COUNT, "TbSaleMsg" },
            { (int)SqlQueryCode.GET_ORIGIN_COUNT, "TbOrigin" },
            { (int)SqlQueryCode.GET_BARCODE_COUNT, "TbBarcode" },
            { (int)SqlQueryCode.GET_TARE_COUNT, "TbTare" },
            { (int)SqlQueryCode.GET_SYMBOL_COUNT, "TbSymbol" },
            { (int)SqlQueryCode.GET_INGREDIENT_COUNT, "TbIngredient" },
            { (int)SqlQueryCode.GET_NUTRIFACT_COUNT, "TbNutriFact" },
            { (int)SqlQueryCode.GET_TRACEABILITY_COUNT, "TbTraceability" },
            { (int)SqlQueryCode.GET_SLAUGHTERHOUSE_COUNT, "TbSlaughterHouse" },
            { (int)SqlQueryCode.GET_CUTTINGHALL_COUNT, "TbCuttingHall" },
            { (int)SqlQueryCode.GET_NATION_COUNT, "TbCountry" },
            { (int)SqlQueryCode.GET_KR_TRACEABILITY_COUNT, "TbKrTraceability" },
            { (int)SqlQueryCode.GET_KTRACE_SLAGHTER_COUNT, "TbKrSlaughterHouse" },
            { (int)SqlQueryCode.GET_KTRACE_USE_COUNT, "TbKrUse" },
            { (int)SqlQueryCode.GET_KTRACE_PART_COUNT, "TbKrPart" },
            { (int)SqlQueryCode.GET_KTRACE_GRADE_COUNT, "TbKrGrade" },
            { (int)SqlQueryCode.GET_TTF_FONT_COUNT, "TbTTFFont" },
            { (int)SqlQueryCode.GET_STORE_COUNT, "TbStore" },
            { (int)SqlQueryCode.GET_CLERK_COUNT, "TbUser" },
            { (int)SqlQueryCode.GET_CUSTOMER_COUNT, "TbCustomer" },
            { (int)SqlQueryCode.GET_SCROLLMSG_COUNT, "TbScrollMsg" },
            { (int)SqlQueryCode.GET_SCANNERMAP_COUNT, "TbScannerMap" },
        };

        // (table id, command) -> select that returns other than the whole table. "@p0"... take the
        // values of the parameter list in order.
        private static readonly Dictionary<KeyValuePair<int, int>, string> m_dicSelectQuery = new Dictionary<KeyValuePair<int, int>, string>()
        {
            { Key(CDBHeaderUtil.Plu.TABLEID, CDBHeaderUtil.SELECT_LIST), "SELECT DeptNo, PluNo, Name1, PluType, UnitPrice, Pieces FROM TbPlu ORDER BY DeptNo, PluNo" },
            { Key(CDBHeaderUtil.Depart.TABLEID, (int)DeptDataFieldType.DeptNo_Name1_PluCode), "SELECT Code, DeptName, Speedkey FROM TbDepartment ORDER BY Code" },
            { Key(CDBHeaderUtil.Tare.TABLEID, (int)TareDataFieldType.TareID_Name1), "SELECT Code AS TareID, TareName AS Name1 FROM TbTare ORDER BY Code" },
            { Key(CDBHeaderUtil.Group.TABLEID, DBDefine.DBDefine.SELECT_OPTIONDD), "SELECT Code, GroupName FROM TbGroup ORDER BY Code" },
            { Key(CDBHeaderUtil.Scale.TABLEID, CDBHeaderUtil.SELECT_BY_COMMTYPE), "SELECT * FROM TbScale WHERE CommType = @p0" },
        };

        // (table id, command) -> statement of ExcuteCmd.
        private static readonly Dictionary<KeyValuePair<int, int>, string> m_dicExcuteQuery = new Dictionary<KeyValuePair<int, int>, string>()
        {
            { Key(CDBHeaderUtil.Depart.TABLEID, CDBHeaderUtil.Depart.CommandID.NUMBERING_SPEEDKEY), "UPDATE TbDepartment SET Speedkey = Code" },
        };

        /// <summary>
        /// KeyValuePair compares both fields for equality, so the map lookups match on the exact
        /// table and command pair.
        /// </summary>
        private static KeyValuePair<int, int> Key(int nTableID, int nCommandID)
        {
            return new KeyValuePair<int, int>(nTableID, nCommandID);
        }

        #endregion

        #region Open / Close

        /// <summary>
        /// DB를 연결한다. obConnectInfo is a ConnectInfo_OLEDB (strDataSource), a ConnectInfo_ODBC
        /// (strDBQ) or an OLE DB connection string ("...;Data Source=path;..."). The file must exist.
        /// </summary>
        public int OpenDB(byte nConnectionType, byte nDbType, object obConnectInfo, out int nDBID)
        {
            // nDBID stays 0 on every failure path, which callers read as not open.
            nDBID = 0;
            // Any other database type fails before the path is looked at.
            if (nDbType != DBTYPE_MDB)
                return 0;

            string strPath = GetDataSource(obConnectInfo);
            if (string.IsNullOrEmpty(strPath))
                return 0;
            // Native SQLite sees the path as written; MONO_IOMAP does not reach it.
            if (Path.DirectorySeparatorChar == '/')
                strPath = strPath.Replace('\\', '/');
            // The file is checked here, and FailIfMissing also makes Open fail instead of creating
            // an empty database.
            if (!File.Exists(strPath))
                return 0;

            try
            {
                // The Access password has no counterpart in a plain SQLite file, so it is not used.
                SqliteConnection conn = new SqliteConnection(string.Format("Data Source={0};FailIfMissing=True", strPath));
                conn.Open();

                // The pre-increment gives the first successful open id 1; the id is taken only
                // after Open succeeds, so a failed open uses none.
                nDBID = ++m_nLastDBID;
                m_dicConnection.Add(nDBID, conn);
                return 1;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("OpenDB: " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// An unknown or already closed id returns 0; the entry is removed before closing so the id
        /// is not found again.
        /// </summary>
        public int CloseDB(int nDBID)
        {
            SqliteConnection conn;
            if (!m_dicConnection.TryGetValue(nDBID, out conn))
                return 0;
            m_dicConnection.Remove(nDBID);
            conn.Close();
            conn.Dispose();
            return 1;
        }

        /// <summary>
        /// Typed infos are tried first. A string is parsed as key=value pairs and its Data Source
        /// value is returned, so "Provider=X;Data Source=D:\a.mdb" gives D:\a.mdb. The builder
        /// matches keys regardless of case, and null or any other type gives null.
        /// </summary>
        private static string GetDataSource(object obConnectInfo)
        {
            if (obConnectInfo is ConnectInfo_OLEDB)
                return ((ConnectInfo_OLEDB)obConnectInfo).strDataSource;
            if (obConnectInfo is ConnectInfo_ODBC)
                return ((ConnectInfo_ODBC)obConnectInfo).strDBQ;

            string strConnect = obConnectInfo as string;
            if (string.IsNullOrEmpty(strConnect))
                return null;
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = strConnect;
            object obSource;
            if (builder.TryGetValue("Data Source", out obSource))
                return Convert.ToString(obSource);
            return null;
        }

        #endregion

        #region Select

        /// <summary>
        /// nTableID is a table id (CDBHeaderUtil, TBNAME_DIC ...) or a count query (SqlQueryCode,
        /// AppDefines.QueryCmd); nCommandID chooses the columns or rows (DBDefine.SELECT = the whole
        /// table). obParam is an ArrayList of the query's values, or null.
        /// </summary>
        public int SelectCmd(int nDBID, int nTableID, int nCommandID, object obParam, out DataTable dtResult)
        {
            dtResult = null;
            string strQuery = null;
            string strTable;

            // Count codes and table ids share the nTableID space, and a count code wins if both
            // match. Next comes the total report, then a fixed select for the exact pair. Only a
            // pair not in that map, with DBDefine.SELECT and a known table, falls back to the
            // whole table.
            if (m_dicCountTable.TryGetValue(nTableID, out strTable))
                strQuery = "SELECT COUNT(*) FROM " + strTable;
            else if (nTableID == CDBHeaderUtil.TotalReport.TABLEID)
            {
                // For the total report the command picks the table; an unknown command leaves the
                // query null.
                if (m_dicReportTable.TryGetValue(nCommandID, out strTable))
                    strQuery = "SELECT * FROM " + strTable;
            }
            else if (!m_dicSelectQuery.TryGetValue(Key(nTableID, nCommandID), out strQuery)
                     && nCommandID == DBDefine.DBDefine.SELECT
                     && m_dicTableName.TryGetValue(nTableID, out strTable))
                strQuery = "SELECT * FROM " + strTable;

            // No mapping gives 0 with dtResult null, before any connection lookup.
            if (strQuery == null)
                return 0;
            // An obParam that is not an IList becomes null, so the query runs without parameters.
            return Select(nDBID, strQuery, obParam as IList, out dtResult);
        }

        /// <summary>
        /// 테이블의 전체 데이타를 가져온다.
        /// </summary>
        public int SelectCmd(int nDBID, string strTableName, out DataTable dtResult)
        {
            // The name is bracketed so spaces or reserved words work; QuoteName doubles any
            // closing bracket inside it.
            return Select(nDBID, "SELECT * FROM " + QuoteName(strTableName), null, out dtResult);
        }

        public int SelectCmdByQuery(int nDBID, string strQuery, out DataTable dtResult)
        {
            // The caller's text is run as given apart from the Access rewrite, with no parameters.
            return Select(nDBID, AdaptAccessSql(strQuery), null, out dtResult);
        }

        /// <summary>
        /// On success dtResult is a filled table, even with no rows; on an unknown id or any
        /// exception it stays null.
        /// </summary>
        private int Select(int nDBID, string strQuery, IList lstParam, out DataTable dtResult)
        {
            dtResult = null;
            SqliteConnection conn;
            if (!m_dicConnection.TryGetValue(nDBID, out conn))
                return 0;

            try
            {
                using (SqliteCommand cmd = CreateCommand(conn, strQuery, lstParam))
                using (SqliteDataAdapter adapter = new SqliteDataAdapter(cmd))
                {
                    DataTable dt = new DataTable();
                    adapter.Fill(dt);
                    dtResult = dt;
                }
                return 1;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("SelectCmd: " + ex.Message);
                return 0;
            }
        }

        #endregion

        #region Excute

        /// <summary>
        /// 변경된 DataTable을 테이블에 저장한다: the added, changed and deleted rows of dtData are
        /// written to the table (by its primary key) in one transaction, and dtData accepts them.
        /// Only the columns that both have are written.
        /// </summary>
        public int ExcuteCmd(int nDBID, string strTableName, DataTable dtData)
        {
            SqliteConnection conn;
            if (dtData == null || !m_dicConnection.TryGetValue(nDBID, out conn))
                return 0;

            try
            {
                List<string> lstColumn = new List<string>();
                using (SqliteCommand cmdInfo = CreateCommand(conn, "PRAGMA table_info(" + QuoteName(strTableName) + ")", null))
                using (SqliteDataReader reader = cmdInfo.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string strColumn = reader["name"].ToString();
                        if (dtData.Columns.Contains(strColumn))
                            lstColumn.Add(QuoteName(strColumn));
                    }
                }
                // With no shared column nothing is written and the result is 0.
                if (lstColumn.Count == 0)
                    return 0;

                // This select gives the command builder the table and column shape. If the primary
                // key column is not among the kept columns, the builder cannot make update or
                // delete commands, and the exception ends in 0.
                string strSelect = string.Format("SELECT {0} FROM {1}", string.Join(", ", lstColumn.ToArray()), QuoteName(strTableName));
                using (SqliteTransaction trans = conn.BeginTransaction())
                using (SqliteCommand cmdSelect = CreateCommand(conn, strSelect, null))
                using (SqliteDataAdapter adapter = new SqliteDataAdapter(cmdSelect))
                using (SqliteCommandBuilder builder = new SqliteCommandBuilder(adapter))
                {
                    // The select and all three generated commands join one transaction, so the
                    // rows are committed together or not at all.
                    cmdSelect.Transaction = trans;
                    // Rows are found by their key alone, not by every original value.
                    builder.ConflictOption = ConflictOption.OverwriteChanges;
                    adapter.UpdateCommand = builder.GetUpdateCommand();
                    adapter.InsertCommand = builder.GetInsertCommand();
                    adapter.DeleteCommand = builder.GetDeleteCommand();
                    adapter.UpdateCommand.Transaction = trans;
                    adapter.InsertCommand.Transaction = trans;
                    adapter.DeleteCommand.Transaction = trans;

                    // Update runs the insert, update or delete command that fits each row's
                    // RowState, then accepts the rows in dtData. If it throws, the transaction is
                    // disposed uncommitted and its writes roll back.
                    adapter.Update(dtData);
                    trans.Commit();
                }
                return 1;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("ExcuteCmd: " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Runs a command on a table id: CDBHeaderUtil's PRESET (= 6) empties the table,
        /// Depart's NUMBERING_SPEEDKEY numbers the speed keys by code.
        /// </summary>
        public int ExcuteCmd(int nDBID, int nTableID, int nCommandID, object obParam)
        {
            string strQuery;
            string strTable;
            // The pair map is checked first; otherwise only DELETE_ALL on a known table id builds
            // a statement, and any other command returns 0.
            if (!m_dicExcuteQuery.TryGetValue(Key(nTableID, nCommandID), out strQuery))
            {
                if (nCommandID != CDBHeaderUtil.DELETE_ALL || !m_dicTableName.TryGetValue(nTableID, out strTable))
                    return 0;
                strQuery = "DELETE FROM " + strTable;
            }
            // Parameters are passed only when obParam is an IList.
            return Excute(nDBID, strQuery, obParam as IList);
        }

        public int ExcuteCmdByQuery(int nDBID, string strQuery)
        {
            return Excute(nDBID, AdaptAccessSql(strQuery), null);
        }

        /// <summary>
        /// Returns 1 whatever the number of rows affected, so a DELETE on an empty table still
        /// succeeds.
        /// </summary>
        private int Excute(int nDBID, string strQuery, IList lstParam)
        {
            SqliteConnection conn;
            if (!m_dicConnection.TryGetValue(nDBID, out conn))
                return 0;

            try
            {
                using (SqliteCommand cmd = CreateCommand(conn, strQuery, lstParam))
                {
                    cmd.ExecuteNonQuery();
                }
                return 1;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("ExcuteCmd: " + ex.Message);
                return 0;
            }
        }

        #endregion

        #region Helpers

        private static SqliteCommand CreateCommand(SqliteConnection conn, string strQuery, IList lstParam)
        {
            SqliteCommand cmd = conn.CreateCommand();
            cmd.CommandText = strQuery;
            if (lstParam != null)
            {
                for (int i = 0; i < lstParam.Count; i++)
                    cmd.Parameters.AddWithValue("@p" + i, lstParam[i]);
            }
            return cmd;
        }

        /// <summary>
        /// For example, "Tb]X" becomes "[Tb]]X]"; a null name throws.
        /// </summary>
        private static string QuoteName(string strName)
        {
            return "[" + strName.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Access SQL that SQLite rejects, rewritten: "DELETE * FROM t" -> "DELETE FROM t".
        /// </summary>
        private static string AdaptAccessSql(string strQuery)
        {
            if (strQuery == null)
                return null;
            // Word boundaries and any whitespace between the tokens are allowed, and case is
            // ignored. So "delete  *  from TbPlu where Code=1" becomes "DELETE FROM TbPlu where
            // Code=1", and every match in the text is rewritten.
            return Regex.Replace(strQuery, @"\bdelete\s+\*\s+from\b", "DELETE FROM", RegexOptions.IgnoreCase);
        }

        #endregion
    }
}

/*
 * Tests CDBManager and AppFunctions.SetMainDBInfo against Access (.mdb) files that CDBCreator
 * builds from the schema file copied next to the test binaries. Each test gets its own temporary
 * directory: the constructor creates it and Dispose deletes it with every database made inside.
 * SetMainDBInfo works on whatever file the static AppPath.AppConfigDBPath names, so the class
 * records the AppPath values at construction and puts them back in Dispose. The "AppPath"
 * collection keeps these tests from running alongside others that change the same static paths.
 * Every test opens its file through OpenMDB, which asks for an OLE DB connection of MDB type.
 */
using System;
using System.Data;
using System.IO;
using AlteVik;
using DBManager;
using DBManager.DBDefine;
using Xunit;

namespace CLWorksPro.Tests
{
    /// <summary>
    /// CDBManager through the calls its callers make, on database files made from the shipped
    /// schema (CLWorksPro.sql).
    /// </summary>
    [Collection("AppPath")]
    public class DatabaseTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts in an empty folder of its
        /// own.
        /// </summary>
        private readonly string m_strDir;
        private readonly string m_strSchema;
        /// <summary>
        /// Captured before any test changes them, so Dispose can restore the static AppPath values.
        /// </summary>
        private readonly string m_strWorkingPath = AppPath.AppWorkingPath;
        private readonly string m_strDocumentPath = AppPath.AppDocumentPath;

        public DatabaseTests()
        {
            m_strDir = Path.Combine(Path.GetTempPath(), "clw-db-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_strDir);
            // The schema is read from the output directory; if it is not copied there, CreateDB
            // fails its assertion.
            m_strSchema = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CDBCreator.SCHEMA_FILE_NAME);
        }

        public void Dispose()
        {
            // Cleared before the folder is deleted, so a later test does not reach for a config
            // database that no longer exists.
            AppPath.AppConfigDBPath = null;
            AppPath.AppWorkingPath = m_strWorkingPath;
            AppPath.AppDocumentPath = m_strDocumentPath;
            Directory.Delete(m_strDir, true);
        }

        /// <summary>
        /// Builds a database for one schema section inside the test folder and fails unless
        /// CreateDBIfMissing reports success; the path is what tests open or assign to AppPath.
        /// </summary>
        private string CreateDB(string strSection, string strName)
        {
            string strPath = Path.Combine(m_strDir, strName);
            Assert.True(CDBCreator.CreateDBIfMissing(strPath, m_strSchema, strSection));
            return strPath;
        }

        /// <summary>
        /// Returns OpenDB's status, where 1 is success as every test asserts; nDBID is the handle
        /// later passed to SelectCmd and ExcuteCmd.
        /// </summary>
        private static int OpenMDB(CDBManager manager, string strPath, out int nDBID)
        {
            ConnectInfo_OLEDB info = new ConnectInfo_OLEDB();
            info.strDataSource = strPath;
            return manager.OpenDB((byte)AlteVik.AppDefines.AppDBConnectionType.OleDB, (byte)AlteVik.AppDefines.AppDBType.MDB, info, out nDBID);
        }

        [Fact]
        public void OpenOfMissingFileFailsWithoutMakingIt()
        {
            string strPath = Path.Combine(m_strDir, "none.mdb");
            int nDBID;
            // A failed open must report a status other than 1, leave the handle at 0 and, unlike
            // CreateDBIfMissing, create no file.
            Assert.NotEqual(1, OpenMDB(new CDBManager(), strPath, out nDBID));
            Assert.Equal(0, nDBID);
            Assert.False(File.Exists(strPath));
        }

        [Fact]
        public void SetMainDBInfoRunsAccessDeleteAndKeepsOneRow()
        {
            // SetMainDBInfo writes to the file AppConfigDBPath names, so the config database is
            // created and assigned first.
            AppPath.AppConfigDBPath = CreateDB(CDBCreator.SECTION_CONFIG_DB, "CfgDB.mdb");

            // "delete * from DB_INFO" is Access SQL; the insert follows only when it succeeds.
            Assert.True(AppFunctions.SetMainDBInfo((byte)AlteVik.AppDefines.AppDBType.MDB, "Shop's.mdb", "pw"));

            CDBManager manager = new CDBManager();
            int nDBID;
            Assert.Equal(1, OpenMDB(manager, AppPath.AppConfigDBPath, out nDBID));
            DataTable dt;
            // A single row shows the table holds only what the last call inserted.
            Assert.Equal(1, manager.SelectCmdByQuery(nDBID, "Select * from DB_INFO", out dt));
            Assert.Equal(1, dt.Rows.Count);
            // The stored name must match exactly, apostrophe included.
            Assert.Equal("Shop's.mdb", dt.Rows[0]["OLE_DATA_SOURCE"]);
        }

        [Fact]
        public void ChangedRowsAreWrittenBackAndCounted()
        {
            string strMain = CreateDB(CDBCreator.SECTION_MAIN_DB, "MainData.mdb");
            CDBManager manager = new CDBManager();
            int nDBID;
            Assert.Equal(1, OpenMDB(manager, strMain, out nDBID));

            DataTable dtDept;
            // Selecting by table name gives a table with TbDepartment's columns, so the rows below
            // are added by position in that column order.
            Assert.Equal(1, manager.SelectCmd(nDBID, "TbDepartment", out dtDept));
            dtDept.Rows.Add(1, "Meat", 1);
            dtDept.Rows.Add(2, "Fish", 2);
            dtDept.Rows.Add(3, "Bread", 3);
            // The three added rows are inserted.
            Assert.Equal(1, manager.ExcuteCmd(nDBID, "TbDepartment", dtDept));

            dtDept.Rows[0]["DeptName"] = "Beef";
            dtDept.Rows[1].Delete();
            // This second call carries only the rename of Code 1 and the deletion of Code 2; three
            // inserts less one delete leaves the count of 2 checked below.
            Assert.Equal(1, manager.ExcuteCmd(nDBID, "TbDepartment", dtDept));

            // The data menu's count (frmData) and the department list (frmEditScanner).
            DataTable dtCount;
            // A QueryCmd id with 2 as the next argument; the result's first cell is the count.
            Assert.Equal(1, manager.SelectCmd(nDBID, (int)AlteVik.AppDefines.QueryCmd.DB_M_Select_DepartmentCount, 2, null, out dtCount));
            Assert.Equal(2, Convert.ToInt32(dtCount.Rows[0][0]));
            DataTable dtList;
            // The same overload with id 1002002 returns the department rows: Code 1 must carry its
            // new name and Code 2 must be gone.
            Assert.Equal(1, manager.SelectCmd(nDBID, 1002002, 1, null, out dtList));
            Assert.Equal("Beef", dtList.Select("Code = 1")[0]["DeptName"]);
            Assert.Empty(dtList.Select("Code = 2"));
        }

        [Fact]
        public void ReportRowsAreStoredAndReadBackByReportKind()
        {
            string strMain = CreateDB(CDBCreator.SECTION_MAIN_DB, "MainData.mdb");
            CDBManager manager = new CDBManager();
            int nDBID;
            Assert.Equal(1, OpenMDB(manager, strMain, out nDBID));

            DataTable dtClerk;
            // On an empty table this returns no rows but the clerk report's columns, and it serves
            // as the template for the row written to TbReportClerk.
            Assert.Equal(1, manager.SelectCmd(nDBID, (int)AlteVik.AppDefines.TBNAME_DIC.TB_TOTAL_REPORT, (int)DBManager.DBDefine.DBDefine.SELECT_CLERK, null, out dtClerk));
            DataRow row = dtClerk.NewRow();
            row["ResetDate"] = new DateTime(2024, 5, 1);
            row["ResetTime"] = new DateTime(2024, 5, 1, 8, 30, 0);
            row["ScaleID"] = 7;
            row["ScaleIp"] = "127.0.0.1";
            row["ClerkNo"] = 3;
            row["AmountVolume"] = 1250;
            dtClerk.Rows.Add(row);
            Assert.Equal(1, manager.ExcuteCmd(nDBID, "TbReportClerk", dtClerk));

            DataTable dtBack;
            Assert.Equal(1, manager.SelectCmd(nDBID, (int)AlteVik.AppDefines.TBNAME_DIC.TB_TOTAL_REPORT, (int)DBManager.DBDefine.DBDefine.SELECT_CLERK, null, out dtBack));
            Assert.Equal(1, dtBack.Rows.Count);
            Assert.Equal(1250, (int)dtBack.Rows[0]["AmountVolume"]);
            // ResetTime is compared with its time of day, so 08:30 must survive the round trip,
            // not only the date.
            Assert.Equal(new DateTime(2024, 5, 1, 8, 30, 0), (DateTime)dtBack.Rows[0][DB.TbReportClerk.col_ResetTime]);

            DataTable dtScale;
            // The plain SELECT kind on the same report id reads another report, so the clerk row
            // must not show up there.
            Assert.Equal(1, manager.SelectCmd(nDBID, (int)AlteVik.AppDefines.TBNAME_DIC.TB_TOTAL_REPORT, (int)DBManager.DBDefine.DBDefine.SELECT, null, out dtScale));
            Assert.Equal(0, dtScale.Rows.Count);
        }
    }
}

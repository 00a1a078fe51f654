/*
 * Runs the old-database import end to end on throwaway files. The constructor builds a temporary
 * working folder holding the schema and config files, points the static AppPath at it and creates
 * a fresh main database. MakeOldDB writes an old-format SQLite file from OLD_SCHEMA, RunDialog
 * drives the converter dialog from a timer, and ReadMain reads the imported rows back for the
 * asserts. Dispose removes the folder.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AlteVik;
using DBConverter;
using DBManager;
using DBManager.DBDefine;
using Xunit;

namespace CLWorksPro.Tests
{
    /// <summary>
    /// The DB converter (010): old-format databases, made here as SQLite files with the old
    /// tables and a few rows, imported through its dialog into a main database made afresh.
    /// </summary>
    [Collection("AppPath")]
    public class DBConverterTests : IDisposable
    {
        /// <summary>
        /// Per-test temporary folder, serving as both the working and the document path; the Guid
        /// keeps each instance's folder apart.
        /// </summary>
        private readonly string m_strDir;

        /// <summary>
        /// The "-- [MAINDATA]" and "-- [REPORT]" headers mark the sections that MakeOldDB names for
        /// each file. The report time columns carry 1899-12-30, the OLE Automation zero date, so
        /// only their time of day matters.
        /// </summary>
        private const string OLD_SCHEMA = @"-- [MAINDATA]
CREATE TABLE PLU_DATA (ID001 INT, ID002 INT, ID004 INT, ID006 INT, ID010 VARCHAR(50), ID013 INT);
INSERT INTO PLU_DATA VALUES (1, 10, 1, 1234, 'Apple', 50);
INSERT INTO PLU_DATA VALUES (1, 11, 2, 500, 'Pear', 0);
CREATE TABLE DISCOUNT_DATA (DEPT_CODE INT, DATA_PLU INT, DATA_DCTYPE INT, DATA_STARTYEAR INT, DATA_STARTMONTH INT, DATA_STARTDAY INT,
    DATA_ENDYEAR INT, DATA_ENDMONTH INT, DATA_ENDDAY INT, DATA_WEEK INT);
INSERT INTO DISCOUNT_DATA VALUES (1, 10, 7319, 24, 3, 1, 24, 12, 31, 192);
CREATE TABLE TABLE1_DEPT (DEPT_CODE INT, DEPT_SPEEDKEY INT, DEPT_NAME VARCHAR(50));
INSERT INTO TABLE1_DEPT VALUES (1, 5, 'Fruit');
INSERT INTO TABLE1_DEPT VALUES (2, 6, 'Meat');
-- [REPORT]
CREATE TABLE REPORT_SCALE (REPORT_SCALE_DATE DATETIME, REPORT_SCALE_TIME DATETIME, REPORT_SCALE_SCALE_ID INT, REPORT_SCALE_AMOUNT INT,
    REPORT_SCALE_UPLOAD_DATE DATETIME, REPORT_SCALE_UPLOAD_TIME DATETIME);
INSERT INTO REPORT_SCALE VALUES ('2024-05-01 00:00:00', '1899-12-30 08:00:00', 3, 9900, '2024-05-02 00:00:00', '1899-12-30 17:30:00');
CREATE TABLE REPORT_HOURLY (REPORT_HOURLY_DATE DATETIME, REPORT_HOURLY_TIME DATETIME, REPORT_HOURLY_SCALE_ID INT, REPORT_HOURLY_HOUR INT,
    REPORT_HOURLY_SUBTOTAL INT, REPORT_HOURLY_UPLOAD_DATE DATETIME);
INSERT INTO REPORT_HOURLY VALUES ('2024-05-01 00:00:00', '1899-12-30 09:15:00', 3, 9, 4500, '2024-05-02 00:00:00');
";

        public DBConverterTests()
        {
            // The schema file and the three Config files are copied from the test output folder,
            // so the build must place them there.
            string strBin = AppDomain.CurrentDomain.BaseDirectory;
            m_strDir = Path.Combine(Path.GetTempPath(), "clw-dbconv-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(m_strDir, "Config"));
            File.Copy(Path.Combine(strBin, CDBCreator.SCHEMA_FILE_NAME), Path.Combine(m_strDir, CDBCreator.SCHEMA_FILE_NAME));
            foreach (string strFile in new[] { "Config.cfg", "ZaldetorMenu.ini", "ZaldetorConfig.ini" })
            {
                File.Copy(Path.Combine(strBin, "Config", strFile), Path.Combine(m_strDir, "Config", strFile));
            }

            // AppPath is static and shared by every class in the AppPath collection, which xUnit
            // runs one test at a time. The paths are set before the database files are created and
            // the configuration is loaded.
            AppPath.AppConfigDBPath = null;
            AppPath.AppWorkingPath = m_strDir;
            AppPath.AppDocumentPath = m_strDir;
            Assert.True(CDBCreator.CreateDatabaseFiles());
            Assert.True(AppInitialize.LoadAppConfiguration());
        }

        public void Dispose()
        {
            Directory.Delete(m_strDir, true);
        }

        private string MakeOldDB(string strSection, string strName)
        {
            // Writes the script next to the databases and then builds one old file from the named
            // section; both files in a test reuse old.sql.
            string strSchema = Path.Combine(m_strDir, "old.sql");
            File.WriteAllText(strSchema, OLD_SCHEMA);
            string strPath = Path.Combine(m_strDir, strName);
            Assert.True(CDBCreator.CreateDBIfMissing(strPath, strSchema, strSection));
            return strPath;
        }

        /// <summary>
        /// Opens the dialog through ShowForm, and once it is up lets onShown work on it, then
        /// closes it. Returns the dialog's result.
        /// </summary>
        private static DialogResult RunDialog(CDBConverter converter, Action<Form> onShown)
        {
            // ShowForm returns only once the dialog closes, so the test work runs from a Windows
            // Forms timer. Its Tick comes through the message loop while the dialog is up and
            // checks for the dialog every 100 ms.
            Timer timer = new Timer() { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                Form frm = Application.OpenForms.OfType<frmDBConverter>().FirstOrDefault();
                if (frm == null)
                    return;
                // Stopped first so that a later tick can't start onShown again while it is still
                // running.
                timer.Stop();
                try
                {
                    onShown(frm);
                }
                finally
                {
                    // Closing in finally lets ShowForm return even when an assertion throws inside
                    // onShown, so a failing test doesn't hang.
                    frm.Close();
                }
            };
            timer.Start();
            DialogResult result = converter.ShowForm();
            timer.Dispose();
            return result;
        }

        private static T Find<T>(Form frm, string strName) where T : Control
        {
            // Searches all nested controls; Single throws unless exactly one control of type T has
            // that name.
            return frm.Controls.Find(strName, true).OfType<T>().Single();
        }

        private static DataTable ReadMain(string strTable)
        {
            CDBManager manager = new CDBManager();
            int nDBID;
            // OpenDB and SelectCmd report success as 1, and the connection is closed before the
            // table is returned.
            Assert.Equal(1, manager.OpenDB((byte)AppDatabase.GetMainDBConnectionType(), (byte)AppDatabase.GetMainDatabaseType(),
                                           AppDatabase.AppDBConnectInfo(), out nDBID));
            DataTable dt;
            Assert.Equal(1, manager.SelectCmd(nDBID, strTable, out dt));
            manager.CloseDB(nDBID);
            return dt;
        }

        [Fact]
        public void ImportCopiesOldRowsIntoNewTablesWithMappedFields()
        {
            string strMain = MakeOldDB("MAINDATA", "MAINDATA.MDB");
            string strReport = MakeOldDB("REPORT", "REPORT.MDB");
            // Left null so that the asserts fail if the dialog callback never ran.
            int[] totals = null;
            int[] successes = null;

            DialogResult result = RunDialog(new CDBConverter(), frm =>
            {
                Find<TextBox>(frm, "txtOldDBPath").Text = strMain;
                Find<TextBox>(frm, "txtOldReportDBPath").Text = strReport;
                Find<Button>(frm, "btnStart").PerformClick();

                DataGridView grid = Find<DataGridView>(frm, "grdList");
                totals = grid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToInt32(r.Cells["colTotal"].Value)).ToArray();
                successes = grid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToInt32(r.Cells["colSuccess"].Value)).ToArray();
            });

            Assert.Equal(DialogResult.OK, result);
            // PLU, discount, department rows counted and all imported (9 main + 7 report rows).
            Assert.Equal(16, totals.Length);
            // The first three grid rows are PLU, discount and department, with 2, 1 and 2 rows,
            // matching the inserts.
            Assert.Equal(new[] { 2, 1, 2 }, totals.Take(3));
            Assert.Equal(new[] { 2, 1, 2 }, successes.Take(3));

            // PLU 10 comes from the old row (1, 10, 1, 1234, 'Apple', 50). ID001 gives the
            // department, ID010 the name, ID006 the price and ID013 the tare.
            DataRow plu = ReadMain("TbPlu").Select("PluNo = 10").Single();
            Assert.Equal(1, Convert.ToInt32(plu["DeptNo"]));
            Assert.Equal("Apple", plu["Name1"]);
            // Old prices and tares are whole numbers scaled by the configured decimals. With two
            // price decimals 1234 becomes 12.34, and with three weight decimals 50 becomes 0.05.
            Assert.Equal(1234 / Math.Pow(10, AppInformation.AppPriceDecimal), Convert.ToDouble(plu["UnitPrice"]), 6);
            Assert.Equal(50 / Math.Pow(10, AppInformation.AppWeightDecimal), Convert.ToDouble(plu["Tare"]), 6);

            // Sorted by Code, so Fruit (speed key 5) comes before Meat (speed key 6).
            DataRow[] depts = ReadMain("TbDepartment").Select("", "Code");
            Assert.Equal(new[] { "Fruit", "Meat" }, depts.Select(d => d["DeptName"].ToString()));
            Assert.Equal(new[] { 5, 6 }, depts.Select(d => Convert.ToInt32(d["Speedkey"])));

            // The old CL5x discount code, date parts and weekday bits become the new fields.
            DataRow disc = ReadMain("TbDiscount").Rows.Cast<DataRow>().Single();
            // The old type code 7319 must come out as 1, and the two-digit year 24 as 2024, giving
            // 2024-03-01 to 2024-12-31. The week value 192 must leave Sunday and Monday set and
            // Saturday clear.
            Assert.Equal(1, Convert.ToInt32(disc["DCType"]));
            Assert.Equal(new DateTime(2024, 3, 1), Convert.ToDateTime(disc["BeginDate"]));
            Assert.Equal(new DateTime(2024, 12, 31), Convert.ToDateTime(disc["EndDate"]));
            Assert.True(Convert.ToBoolean(disc["Sunday"]));
            Assert.True(Convert.ToBoolean(disc["Monday"]));
            Assert.False(Convert.ToBoolean(disc["Saturday"]));

            DataRow scale = ReadMain("TbReportScale").Rows.Cast<DataRow>().Single();
            Assert.Equal(3, Convert.ToInt32(scale["ScaleID"]));
            Assert.Equal(9900, Convert.ToInt32(scale["AmountVolume"]));
            Assert.Equal(new DateTime(2024, 5, 2), Convert.ToDateTime(scale["UploadDate"]));
            // UPLOAD_DATE and UPLOAD_TIME come from separate old columns and land in UploadDate
            // and UploadTime.
            Assert.Equal(new TimeSpan(17, 30, 0), Convert.ToDateTime(scale["UploadTime"]).TimeOfDay);

            DataRow hourly = ReadMain("TbReportHourly").Rows.Cast<DataRow>().Single();
            // The old date and time columns become the reset date and time, hour 9 becomes
            // HourZone and the subtotal becomes AmountVolume.
            Assert.Equal(new DateTime(2024, 5, 1), Convert.ToDateTime(hourly["ResetDate"]));
            Assert.Equal(new TimeSpan(9, 15, 0), Convert.ToDateTime(hourly["ResetTime"]).TimeOfDay);
            Assert.Equal(new DateTime(2024, 5, 2), Convert.ToDateTime(hourly["UploadDate"]));
            Assert.Equal(9, Convert.ToInt32(hourly["HourZone"]));
            Assert.Equal(4500, Convert.ToInt32(hourly["AmountVolume"]));
        }

        [Fact]
        public void ImportStartsOnlyWhenEveryFilledPathExists()
        {
            string strMain = MakeOldDB("MAINDATA", "MAINDATA.MDB");
            // Each flag starts at the opposite of its expected value, so a callback that never ran
            // fails the asserts.
            bool blBothGood = false;
            bool blReportMissing = true;
            bool blMainMissing = true;

            DialogResult result = RunDialog(new CDBConverter(), frm =>
            {
                TextBox txtMain = Find<TextBox>(frm, "txtOldDBPath");
                TextBox txtReport = Find<TextBox>(frm, "txtOldReportDBPath");
                Button btnStart = Find<Button>(frm, "btnStart");

                txtMain.Text = strMain;
                txtReport.Text = Path.Combine(m_strDir, "NONE.MDB");
                blReportMissing = btnStart.Enabled;

                // Pointing the report box at the main file is enough to give it an existing path.
                txtReport.Text = strMain;
                blBothGood = btnStart.Enabled;

                txtMain.Text = Path.Combine(m_strDir, "NONE.MDB");
                blMainMissing = btnStart.Enabled;
            });

            // Start is never clicked, so the close from RunDialog gives no OK.
            Assert.NotEqual(DialogResult.OK, result);
            Assert.False(blReportMissing);
            Assert.True(blBothGood);
            Assert.False(blMainMissing);
        }
    }
}

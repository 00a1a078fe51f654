using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AlteVik;
using AlteVik.AppScale;
using CL_Works_Pro;
using CL_Works_Pro.SubForms.ReportForms;
using CommManager;
using DBManager;
using ScaleStandIn;
using Xunit;
using static Zaldetor.Scale.Data.Structure;
using AppDefines = AlteVik.AppDefines;
using Excel = Microsoft.Office.Interop.Excel;

namespace CLWorksPro.Tests
{
    /// <summary>
    /// The report menu (frmReport hosted in frmMain) on a main database made from the schema,
    /// reading reports from the stand-in CL5000J scale (stubs/ScaleStandIn), with the dialogs
    /// (report kinds, reset, transfer window) answered as a user would.
    /// </summary>
    [Collection("AppPath")]
    public class ReportTests : IDisposable
    {
        /// <summary>
        /// Temporary working and document folder for this test instance, removed in Dispose.
        /// </summary>
        private readonly string m_strDir;
        private readonly List<System.Action> m_stops = new List<System.Action>();

        /// <summary>
        /// Builds a private copy of the schema and the Config files, points AppPath at it, then
        /// creates the database and loads the configuration; the two steps depend on the paths set
        /// just above them.
        /// </summary>
        public ReportTests()
        {
            string strBin = AppDomain.CurrentDomain.BaseDirectory;
            // A new GUID per instance keeps parallel or leftover folders from colliding.
            m_strDir = Path.Combine(Path.GetTempPath(), "clw-report-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(m_strDir, "Config"));
            File.Copy(Path.Combine(strBin, CDBCreator.SCHEMA_FILE_NAME), Path.Combine(m_strDir, CDBCreator.SCHEMA_FILE_NAME));
            foreach (string strFile in Directory.GetFiles(Path.Combine(strBin, "Config")))
            {
                File.Copy(strFile, Path.Combine(m_strDir, "Config", Path.GetFileName(strFile)));
            }

            // With the config database path cleared, the configuration is resolved against the
            // working path set on the next line.
            AppPath.AppConfigDBPath = null;
            AppPath.AppWorkingPath = m_strDir;
            AppPath.AppDocumentPath = m_strDir;
            Assert.True(CDBCreator.CreateDatabaseFiles());
            Assert.True(AppInitialize.LoadAppConfiguration());
        }

        /// <summary>
        /// Stops the scales, empties the shared scale list so the next test starts with none
        /// registered, then deletes the folder; a folder still locked raises IOException, which is
        /// swallowed.
        /// </summary>
        public void Dispose()
        {
            foreach (System.Action stop in m_stops)
            {
                stop();
            }
            ScaleManager.ClearScaleList();
            try { Directory.Delete(m_strDir, true); } catch (IOException) { }
        }

        #region the stand-in scale, the database and the dialogs

        private Cl5kJrScale StartScaleWithBeef(out frmMain main)
        {
            Cl5kJrScale standIn = new Cl5kJrScale();
            standIn.Start(0);
            m_stops.Add(standIn.Stop);

            ScaleInfo scale = CommManagerTests.UseScale("CL5000J", "2.1.8,1.7,1", standIn.Port);

            main = new frmMain();
            main.Show();
            Plu plu = new Plu() { nDepart = 1, nPLU = 7, nPLUType = 1, nUnitPrice = 1000 };
            plu.strName1 = "BEEF";
            // Every optional text field gets an empty string rather than being left null before
            // the PLU is sent.
            plu.strName2 = plu.strName3 = plu.strDirectIngredient = plu.strDirectIngredient2 = "";
            // The download opens the transfer window, so a driver must be pumping to press Start
            // and Close or the call would not return.
            using (new DialogDriver())
            {
                // The result 1 is what the code treats as a successful send of the single PLU.
                Assert.Equal(1, main.SendTransDataToScale(TransType.Download, AppDefines.DataType.DATA_PLU, new Plu[] { plu }));
            }
            return standIn;
        }

        /// <summary>
        /// Answers the dialogs as they show: the report kinds (PLU and department, delete after
        /// upload as asked), the reset (the scale's Z1 and Z2 data), the transfer window (Start,
        /// then Close).
        /// </summary>
        private class DialogDriver : IDisposable
        {
            private readonly Timer m_timer = new Timer();
            private readonly bool m_bDelete;
            /// <summary>
            /// Fixed when the driver is built: a transfer running longer than 90 seconds from then
            /// is cancelled and closed so the test cannot hang.
            /// </summary>
            private readonly DateTime m_deadline = DateTime.Now.AddSeconds(90);
            /// <summary>
            /// True between pressing Start on a transfer window and closing it; reset afterwards so
            /// a later transfer window gets its own Start.
            /// </summary>
            private bool m_started;
            /// <summary>
            /// Forms already handled; report-kind and reset dialogs go in at once, a transfer
            /// window only when closed, so it is revisited each tick until finished.
            /// </summary>
            private readonly HashSet<Form> m_answered = new HashSet<Form>();

            public DialogDriver(bool bDelete = false)
            {
                m_bDelete = bDelete;
                m_timer.Interval = 100;
                m_timer.Tick += Tick;
                m_timer.Start();
            }

            /// <summary>
            /// Single throws unless exactly one control of that name exists anywhere under the
            /// window.
            /// </summary>
            private static T Find<T>(Form wnd, string strName) where T : Control
            {
                return (T)wnd.Controls.Find(strName, true).Single();
            }

            private void Tick(object sender, EventArgs e)
            {
                // The report-kind dialog comes first in a sequence; only a visible one not yet
                // answered is taken.
                frmReportType type = Application.OpenForms.OfType<frmReportType>().FirstOrDefault(f => f.Visible && !m_answered.Contains(f));
                if (type != null)
                {
                    m_answered.Add(type);
                    CheckedListBox lst = Find<CheckedListBox>(type, "lstReportType");
                    for (int i = 0; i < lst.Items.Count; i++)
                    {
                        // Items are matched by index, so the list order is assumed to follow the
                        // REPORT_DATA_TYPE numbering; only PLU and department end up checked.
                        lst.SetItemChecked(i, i == (int)AppDefines.REPORT_DATA_TYPE.REPORT_PLU || i == (int)AppDefines.REPORT_DATA_TYPE.REPORT_DEPARTMENT);
                    }
                    Find<CheckBox>(type, "chkScaleDelete").Checked = m_bDelete;
                    Find<Button>(type, "btnOK").PerformClick();
                    return;
                }
                frmReportReset reset = Application.OpenForms.OfType<frmReportReset>().FirstOrDefault(f => f.Visible && !m_answered.Contains(f));
                if (reset != null)
                {
                    m_answered.Add(reset);
                    // rdoResetScale selects the scale-side reset.
                    Find<RadioButton>(reset, "rdoResetScale").Checked = true;
                    Find<Button>(reset, "btnReset").PerformClick();
                    return;
                }
                frmTransmit wnd = Application.OpenForms.OfType<frmTransmit>().FirstOrDefault(f => f.Visible && !m_answered.Contains(f));
                if (wnd == null)
                {
                    return;
                }
                if (!m_started)
                {
                    m_started = true;
                    Find<Button>(wnd, "btnStart").PerformClick();
                    return;
                }
                // Runs only after Start was pressed; with neither finished nor timed out the tick
                // does nothing and waits for the next one.
                if (wnd.IsFinished || DateTime.Now > m_deadline)
                {
                    if (!wnd.IsFinished)
                    {
                        // Cancel is pressed only for a transfer still running at the deadline,
                        // before Close.
                        Find<Button>(wnd, "btnCancel").PerformClick();
                    }
                    Find<Button>(wnd, "btnClose").PerformClick();
                    m_answered.Add(wnd);
                    m_started = false;
                }
            }

            public void Dispose()
            {
                // Disposing the timer ends the ticks, so no dialog is answered after the using
                // block.
                m_timer.Dispose();
                // Under Mono the closed transfer window leaves the other windows disabled.
                foreach (Form frm in Application.OpenForms)
                {
                    frm.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Inserts report rows straight into TbReportPlu, one per array of upload time, PLU, count,
        /// weight and volume, all for department 1.
        /// </summary>
        private static void AddPluReportRows(params object[][] rows)
        {
            CDBManager manager = new CDBManager();
            // The OpenDB, SelectCmd and ExcuteCmd calls return 1 on success, which each Assert
            // requires.
            int nDBID;
            Assert.Equal(1, manager.OpenDB((byte)AppDatabase.GetMainDBConnectionType(), (byte)AppDatabase.GetMainDatabaseType(),
                                           AppDatabase.AppDBConnectInfo(), out nDBID));
            DataTable dt;
            Assert.Equal(1, manager.SelectCmd(nDBID, "TbReportPlu", out dt));
            int nScale = 0;
            foreach (object[] values in rows)
            {
                // upload date, PLU, count, weight, amount
                DataRow row = dt.NewRow();
                // Every integer column starts at 0 so columns not set below hold a number.
                foreach (DataColumn col in dt.Columns)
                {
                    if (col.DataType == typeof(int))
                        row[col] = 0;
                }
                // All seeded rows share one reset time; only the upload time differs between rows.
                row["ResetDate"] = row["ResetTime"] = new DateTime(2026, 1, 1);
                row["UploadDate"] = row["UploadTime"] = (DateTime)values[0];
                // Each row gets the next scale ID, 1, 2, 3 and so on, so no two seeded rows share
                // a scale.
                row["ScaleID"] = ++nScale;
                row["ScaleIp"] = "127.0.0.1";
                row["DeptNo"] = 1;
                row["PluNo"] = values[1];
                row["AmountCount"] = values[2];
                row["AmountWeight"] = values[3];
                row["AmountVolume"] = values[4];
                dt.Rows.Add(row);
            }
            // Writes the added rows back through the same table selected above.
            Assert.Equal(1, manager.ExcuteCmd(nDBID, "TbReportPlu", dt));
            manager.CloseDB(nDBID);
        }

        /// <summary>
        /// Reads the whole table and counts its rows, closing the connection before returning.
        /// </summary>
        private static int CountRows(string strTable)
        {
            CDBManager manager = new CDBManager();
            int nDBID;
            Assert.Equal(1, manager.OpenDB((byte)AppDatabase.GetMainDBConnectionType(), (byte)AppDatabase.GetMainDatabaseType(),
                                           AppDatabase.AppDBConnectInfo(), out nDBID));
            DataTable dt;
            Assert.Equal(1, manager.SelectCmd(nDBID, strTable, out dt));
            manager.CloseDB(nDBID);
            return dt.Rows.Count;
        }

        private static T Get<T>(Form frm, string strName) where T : Control
        {
            return (T)frm.Controls.Find(strName, true).Single();
        }

        /// <summary>
        /// Reads the private flag that tells whether the screen is showing an upload not yet saved.
        /// </summary>
        private static bool IsTempView(frmReport frm)
        {
            return (bool)typeof(frmReport).GetField("m_isTempReport", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm);
        }

        /// <summary>
        /// The third cell of each row in dgvDataType holds the report kind as a number; Single
        /// requires exactly one such row, which becomes the only selected row.
        /// </summary>
        private static void SelectKind(frmReport frm, AppDefines.REPORT_DATA_TYPE kind)
        {
            DataGridView dgv = Get<DataGridView>(frm, "dgvDataType");
            dgv.ClearSelection();
            dgv.Rows.Cast<DataGridViewRow>().Single(r => Convert.ToInt32(r.Cells[2].Value) == (int)kind).Selected = true;
        }

        /// <summary>The grid as shown: name, item, count, volume of each row.</summary>
        private static List<string[]> Shown(frmReport frm)
        {
            DataGridView grd = Get<DataGridView>(frm, "grdList");
            return grd.Rows.Cast<DataGridViewRow>().Select(r => new[] { "colName", "colItem", "colCount", "colVolume" }
                .Select(c => Convert.ToString(r.Cells[c].Value)).ToArray()).ToList();
        }

        /// <summary>
        /// Formats a value with the application's delimiter and price decimals, so expected strings
        /// match the grid's own formatting.
        /// </summary>
        private static string Amount(int nValue)
        {
            return AppFunctions.ConvertPriceValueWithDelimiter(nValue, AppInformation.AppDelimiter, AppInformation.AppPriceDecimal);
        }

        #endregion

        [Fact]
        public void ReportUploadedFromScaleIsStoredAndShownInSummary()
        {
            frmMain main;
            Cl5kJrScale standIn = StartScaleWithBeef(out main);
            using (main)
            {
                // Two sales of PLU 7, so the uploaded PLU row should show a count of 2.
                Assert.True(standIn.Sell(1, 7, 500, 0));
                Assert.True(standIn.Sell(1, 7, 250, 0));

                frmReport frm = main.ShowReportScreen();
                Assert.Same(frm, main.m_currentScreen);
                using (new DialogDriver())
                {
                    // Upload answers the kinds dialog, then drives the transfer window to its end.
                    frm.OnCallFunctions(AppDefines.AppFuncCode.Upload);
                }

                // the upload waits in the temp view until it is stored
                Assert.True(IsTempView(frm));
                // Nothing reaches the database until Save, which clears the temp flag and writes
                // one PLU row and one department row.
                Assert.Equal(0, CountRows("TbReportPlu"));
                frm.OnCallFunctions(AppDefines.AppFuncCode.Save);
                Assert.False(IsTempView(frm));
                Assert.Equal(1, CountRows("TbReportPlu"));
                Assert.Equal(1, CountRows("TbReportDept"));

                SelectKind(frm, AppDefines.REPORT_DATA_TYPE.REPORT_PLU);
                List<string[]> shown = Shown(frm);
                // The first grid row is the total, so its count equals the 2 sales.
                Assert.Equal("2", shown[0][2]);
                Assert.Contains(shown, r => r[0].StartsWith("Dept:1, #7") && r[2] == "2");

                SelectKind(frm, AppDefines.REPORT_DATA_TYPE.REPORT_DEPARTMENT);
                Assert.Contains(Shown(frm), r => r[0].StartsWith("DID:1") && r[2] == "2");
            }
        }

        /// <summary>
        /// A PLU number above 65535 (up to 999999 fit a PLU total row) is read whole.
        /// </summary>
        [Fact]
        public void PluTotalOfAPluNumberAbove65535IsUploaded()
        {
            frmMain main;
            Cl5kJrScale standIn = StartScaleWithBeef(out main);
            using (main)
            {
                Plu plu = new Plu() { nDepart = 1, nPLU = 123456, nPLUType = 1, nUnitPrice = 800 };
                plu.strName1 = "LAMB";
                plu.strName2 = plu.strName3 = plu.strDirectIngredient = plu.strDirectIngredient2 = "";
                using (new DialogDriver())
                {
                    Assert.Equal(1, main.SendTransDataToScale(TransType.Download, AppDefines.DataType.DATA_PLU, new Plu[] { plu }));
                }
                // 123456 does not fit in 16 bits, so a wrong number here would show the PLU is
                // read truncated.
                Assert.True(standIn.Sell(1, 123456, 400, 0));

                frmReport frm = main.ShowReportScreen();
                using (new DialogDriver())
                {
                    frm.OnCallFunctions(AppDefines.AppFuncCode.Upload);
                }
                frm.OnCallFunctions(AppDefines.AppFuncCode.Save);
                SelectKind(frm, AppDefines.REPORT_DATA_TYPE.REPORT_PLU);
                // The row label must carry the full number, and its count is the single sale.
                Assert.Contains(Shown(frm), r => r[0].StartsWith("Dept:1, #123456") && r[2] == "1");
            }
        }

        [Fact]
        public void UploadsOfTwoReportPeriodsAreBothKept()
        {
            frmMain main;
            Cl5kJrScale standIn = StartScaleWithBeef(out main);
            using (main)
            {
                frmReport frm = main.ShowReportScreen();
                Assert.True(standIn.Sell(1, 7, 500, 0));
                using (new DialogDriver())
                {
                    frm.OnCallFunctions(AppDefines.AppFuncCode.Upload);
                }
                frm.OnCallFunctions(AppDefines.AppFuncCode.Save);

                // the next day's period starts with the scale's report reset (kept to the second)
                System.Threading.Thread.Sleep(1000);
                using (new DialogDriver())
                {
                    Get<Button>(frm, "btnResetData").PerformClick();
                }
                Assert.True(standIn.Sell(1, 7, 250, 0));
                using (new DialogDriver())
                {
                    frm.OnCallFunctions(AppDefines.AppFuncCode.Upload);
                }
                frm.OnCallFunctions(AppDefines.AppFuncCode.Save);

                // Two stored rows show the first upload was not overwritten by the second.
                Assert.Equal(2, CountRows("TbReportPlu"));
                SelectKind(frm, AppDefines.REPORT_DATA_TYPE.REPORT_PLU);
                // The total adds both periods: count 1 + 1 = 2, volume 500 + 250 = 750.
                Assert.Equal(new[] { "2", Amount(750) }, new[] { Shown(frm)[0][2], Shown(frm)[0][3] });
            }
        }

        [Fact]
        public void ReportUploadedFrom8000IsStoredAndDeletedFromTheScale()
        {
            HttpScale standIn = new HttpScale();
            standIn.Start(0);
            m_stops.Add(standIn.Stop);
            CommManagerTests.UseScale("CL8000", "1.0.0.0", standIn.Port);
            standIn.RecordSale(1, 25, 12.5, 0.35, 1);
            standIn.RecordSale(1, 26, 4.0, 0, 2);
            using (frmMain main = new frmMain())
            {
                main.Show();
                frmReport frm = main.ShowReportScreen();
                // Passing true ticks chkScaleDelete, so the scale's report is removed after the
                // upload.
                using (new DialogDriver(true))
                {
                    frm.OnCallFunctions(AppDefines.AppFuncCode.Upload);
                }
                frm.OnCallFunctions(AppDefines.AppFuncCode.Save);

                Assert.Equal(2, CountRows("TbReportPlu"));
                SelectKind(frm, AppDefines.REPORT_DATA_TYPE.REPORT_DEPARTMENT);
                // The department total counts both sales of department 1 on one row.
                Assert.Contains(Shown(frm), r => r[0].StartsWith("DID:1") && r[2] == "2" && r[3] == Amount(1650));
                using (System.Net.WebClient client = new System.Net.WebClient())
                {
                    // After the delete, the scale's PLU report endpoint returns an empty data
                    // list.
                    Assert.Contains("\"data\":[]", client.DownloadString(string.Format("http://127.0.0.1:{0}/transactions/report/plu", standIn.Port)));
                }
            }
        }

        [Fact]
        public void DailyViewSumsTheRowsOfEachDayBetweenTheTwoDates()
        {
            // Five rows across four days; only the middle two days fall in the range chosen below.
            AddPluReportRows(
                new object[] { new DateTime(2026, 3, 1, 9, 0, 0), 1, 1, 100, 10 },
                new object[] { new DateTime(2026, 3, 2, 9, 0, 0), 1, 2, 200, 20 },
                new object[] { new DateTime(2026, 3, 2, 18, 0, 0), 1, 3, 300, 30 },
                new object[] { new DateTime(2026, 3, 3, 23, 0, 0), 2, 4, 400, 400 },
                new object[] { new DateTime(2026, 3, 4, 9, 0, 0), 1, 5, 500, 50 });

            using (frmMain main = new frmMain())
            {
                main.Show();
                frmReport frm = main.ShowReportScreen();
                SelectKind(frm, AppDefines.REPORT_DATA_TYPE.REPORT_PLU);
                // the end picker's time of day is earlier than the start's: the last day still counts
                Get<DateTimePicker>(frm, "dtpFrom").Value = new DateTime(2026, 3, 2, 15, 0, 0);
                Get<DateTimePicker>(frm, "dtpTo").Value = new DateTime(2026, 3, 3, 8, 0, 0);
                // Index 1 of cboRange is the daily view this test is named for.
                Get<ComboBox>(frm, "cboRange").SelectedIndex = 1;

                List<string[]> shown = Shown(frm);
                // Total of the three rows in range: count 2 + 3 + 4 = 9, volume 20 + 30 + 400 =
                // 450.
                Assert.Equal(new[] { "9", Amount(450) }, new[] { shown[0][2], shown[0][3] });
                // day 2: PLU 1 twice; day 3: PLU 2
                List<string[]> subTotals = shown.Where(r => r[0].StartsWith("Dept:")).ToList();
                Assert.Equal(2, subTotals.Count);
                // PLU 1's two day-2 rows give count 2 + 3 = 5 and volume 20 + 30 = 50.
                Assert.Equal(new[] { "5", Amount(50) }, new[] { subTotals[0][2], subTotals[0][3] });
                Assert.StartsWith("Dept:1, #2", subTotals[1][0]);
                Assert.Equal("4", subTotals[1][2]);
                // one period row for each of the two days
                Assert.Equal(2, shown.Skip(1).Count(r => !r[0].StartsWith("Dept:")));
            }
        }

        [Fact]
        public void ExportWritesWorkbookThatReadsBackWithTheShownValues()
        {
            // Two rows uploaded now, so the default range of the screen includes both.
            AddPluReportRows(
                new object[] { DateTime.Now, 1, 2, 200, 200 },
                new object[] { DateTime.Now, 3, 4, 400, 450 });
            string strFile = Path.Combine(m_strDir, "report.xlsx");

            using (frmMain main = new frmMain())
            {
                main.Show();
                frmReport frm = main.ShowReportScreen();
                SelectKind(frm, AppDefines.REPORT_DATA_TYPE.REPORT_PLU);
                List<string[]> shown = Shown(frm);
                // Four rows are expected from the two stored rows.
                Assert.Equal(4, shown.Count);

                // ExportExcel is private, so it is called through reflection with the target path.
                typeof(frmReport).GetMethod("ExportExcel", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, new object[] { strFile });

                // Reads the workbook back through Excel automation, so this test needs Excel
                // installed.
                Excel.Application app = new Excel.Application();
                Excel.Workbook book = app.Workbooks.Open(strFile);
                Excel.Worksheet sheet = book.Worksheets[1];
                DataGridView grd = Get<DataGridView>(frm, "grdList");
                // Row 1 of the sheet holds the headers; grid row r is sheet row r + 2.
                Assert.Equal(grd.Columns["colName"].HeaderText, (string)sheet.Cells[1, 1].Text);
                for (int r = 0; r < shown.Count; r++)
                {
                    Assert.Equal(shown[r][0], (string)sheet.Cells[r + 2, 1].Text);
                    // the numbers come back as numbers (Excel takes "6.50" as 6.5)
                    if (shown[r][2] != "")
                        Assert.Equal(double.Parse(shown[r][2]), Convert.ToDouble(sheet.Cells[r + 2, 3].Value2));
                    // Sheet column 6 holds the volume, compared by numeric value rather than text.
                    if (shown[r][3] != "")
                        Assert.Equal(double.Parse(shown[r][3]), Convert.ToDouble(sheet.Cells[r + 2, 6].Value2));
                }
                // Closing without saving and quitting keeps the Excel process from holding the
                // file.
                book.Close(false);
                app.Quit();
            }
        }

        [Fact]
        public void ResetEmptiesTheScalesReport()
        {
            frmMain main;
            Cl5kJrScale standIn = StartScaleWithBeef(out main);
            using (main)
            {
                Assert.True(standIn.Sell(1, 7, 500, 0));

                frmReport frm = main.ShowReportScreen();
                using (new DialogDriver())
                {
                    // The reset runs after one sale of PLU 7, so the sale is cleared before any
                    // upload.
                    Get<Button>(frm, "btnResetData").PerformClick();
                }
                using (new DialogDriver())
                {
                    frm.OnCallFunctions(AppDefines.AppFuncCode.Upload);
                }

                // nothing was sold since the reset: the upload brings no sales
                foreach (string strTemp in new[] { "m_tableReportPluTemp", "m_tableReportDeptTemp" })
                {
                    // Checks the private temp tables the upload fills before Save, since nothing
                    // was saved.
                    DataTable temp = (DataTable)typeof(frmReport).GetField(strTemp, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm);
                    Assert.Equal(0, temp.Rows.Count);
                }
            }
        }
    }
}

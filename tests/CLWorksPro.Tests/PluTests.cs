/*
 * Gives each test a main database created from the shipped schema in a temporary folder, seeded
 * with PLUs 1-101 and 1-200, and runs frmPLU against it. It covers Excel imports paired through
 * frmExcelImport, CSV imports set up through frmCSVImport, nutrition facts imported with PLUs, and
 * edits made on the screen. Results are checked by reading TbPlu and TbDtNutriFact straight from
 * the database with CDBManager. frmDataTable.ShowMessage is swapped for a stub answering No, and
 * Dispose restores it after disposing the test's forms and any import status windows still open.
 * The static AppPath settings are shared, so the class is in the "AppPath" collection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AlteVik;
using CL_Works_Pro;
using DBManager;
using GarveLor;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace CLWorksPro.Tests
{
    /// <summary>
    /// The PLU screen (frmPLU) on a main database made from the schema: Excel and CSV import into
    /// TbPlu, editing and saving.
    /// </summary>
    [Collection("AppPath")]
    public class PluTests : IDisposable
    {
        private readonly string m_strDir;
        /// <summary>
        /// The handler in place before the constructor replaces it, kept so Dispose can put it back
        /// for the tests that follow.
        /// </summary>
        private readonly Func<string, MessageBoxButtons, MessageBoxIcon, DialogResult> m_showMessage = frmDataTable.ShowMessage;
        /// <summary>
        /// Forms a test creates itself; Dispose disposes them, not the test method.
        /// </summary>
        private readonly List<Form> m_listForms = new List<Form>();

        public PluTests()
        {
            string strBin = AppDomain.CurrentDomain.BaseDirectory;
            m_strDir = Path.Combine(Path.GetTempPath(), "clw-plu-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(m_strDir, "Config"));
            // Only the schema file and four Config files are copied; the database files are
            // created from the schema below.
            File.Copy(Path.Combine(strBin, CDBCreator.SCHEMA_FILE_NAME), Path.Combine(m_strDir, CDBCreator.SCHEMA_FILE_NAME));
            foreach (string strFile in new[] { "Config.cfg", "ZaldetorMenu.ini", "ZaldetorConfig.ini", "ConfigCSV.ini" })
                File.Copy(Path.Combine(strBin, "Config", strFile), Path.Combine(m_strDir, "Config", strFile));

            AppPath.AppConfigDBPath = null;
            // Both paths are set before CreateDatabaseFiles and LoadAppConfiguration run, and the
            // asserts fail the test in the constructor if either returns false.
            AppPath.AppWorkingPath = m_strDir;
            AppPath.AppDocumentPath = m_strDir;
            Assert.True(CDBCreator.CreateDatabaseFiles());
            Assert.True(AppInitialize.LoadAppConfiguration());
            // Every prompt raised through frmDataTable.ShowMessage gets No without a window being
            // shown, so no test waits on a message box.
            frmDataTable.ShowMessage = (text, buttons, icon) => DialogResult.No;

            // Two PLUs before each import: 1-101 is in the workbook too, 1-200 is not.
            WritePlu(new object[] { 1, 101, "Old apple", 1.0 }, new object[] { 1, 200, "Kept", 5.0 });
        }

        public void Dispose()
        {
            foreach (Form frm in m_listForms)
                frm.Dispose();
            // The import's status window stays open with its result until the user closes it.
            foreach (frmStatusWindow wnd in Application.OpenForms.OfType<frmStatusWindow>().ToList())
                wnd.Dispose();
            frmDataTable.ShowMessage = m_showMessage;
            // Runs after the forms are disposed.
            Directory.Delete(m_strDir, true);
        }

        private static void WritePlu(params object[][] rows)
        {
            // Column names match TbPlu's, and each row's values follow the column order: DeptNo,
            // PluNo, Name1, UnitPrice.
            DataTable dt = new DataTable("TbPlu");
            dt.Columns.Add("DeptNo", typeof(int));
            dt.Columns.Add("PluNo", typeof(int));
            dt.Columns.Add("Name1", typeof(string));
            dt.Columns.Add("UnitPrice", typeof(double));
            foreach (object[] row in rows)
                dt.Rows.Add(row);
            Write(dt);
        }

        /// <summary>
        /// Writes the rows of dt to the main database's table of the same name.
        /// </summary>
        private static void Write(DataTable dt)
        {
            // Each call opens and closes its own connection to the main database; nDBID from
            // OpenDB names that connection for the calls after it, and the asserts require 1 from
            // OpenDB and ExcuteCmd.
            CDBManager manager = new CDBManager();
            int nDBID;
            Assert.Equal(1, manager.OpenDB((byte)AppDatabase.GetMainDBConnectionType(), (byte)AppDatabase.GetMainDatabaseType(),
                                           AppDatabase.AppDBConnectInfo(), out nDBID));
            Assert.Equal(1, manager.ExcuteCmd(nDBID, dt.TableName, dt));
            manager.CloseDB(nDBID);
        }

        private static DataTable Read(string strQuery)
        {
            CDBManager manager = new CDBManager();
            int nDBID;
            Assert.Equal(1, manager.OpenDB((byte)AppDatabase.GetMainDBConnectionType(), (byte)AppDatabase.GetMainDatabaseType(),
                                           AppDatabase.AppDBConnectInfo(), out nDBID));
            DataTable dt;
            // The query result is kept in dt and returned after the connection is closed.
            Assert.Equal(1, manager.SelectCmdByQuery(nDBID, strQuery, out dt));
            manager.CloseDB(nDBID);
            return dt;
        }

        private static Dictionary<int, string> ReadPluNames()
        {
            DataTable dt = Read("SELECT * FROM TbPlu");
            return dt.Rows.Cast<DataRow>().ToDictionary(
                r => Convert.ToInt32(r["PluNo"]),
                r => string.Format("{0}|{1}|{2}", r["DeptNo"], r["Name1"], Convert.ToDouble(r["UnitPrice"])));
        }

        private static T Find<T>(Control parent, string strName) where T : Control
        {
            // Searches all nested controls by name; Single throws unless exactly one control
            // matches.
            return (T)parent.Controls.Find(strName, true).Single();
        }

        private frmPLU NewPluScreen()
        {
            // frmPLU sits inside a plain host Form tracked in m_listForms; disposing the host also
            // disposes frmPLU, since it is in the host's Controls.
            Form host = new Form();
            m_listForms.Add(host);
            frmPLU plu = new frmPLU(null);
            host.Controls.Add(plu);
            host.Show();
            plu.Show();
            return plu;
        }

        /// <summary>
        /// A workbook with a header row (the schema's field names) and two PLUs, written through
        /// the Excel stand-in.
        /// </summary>
        private string MakeWorkbook()
        {
            string strFile = Path.Combine(m_strDir, "plu.xlsx");
            // Excel indices are 1-based, so values[r, c] lands in row r + 1, column c + 1; Pear's
            // price is the integer 3.
            Excel.Application app = new Excel.Application();
            Excel.Workbook wb = app.Workbooks.Add();
            Excel.Worksheet ws = wb.Worksheets[1];
            ws.Name = "PLU";
            object[,] values = {
                { "Department No", "PLU No", "Name1", "Unit Price" },
                { 1, 101, "Apple", 2.5 },
                { 1, 102, "Pear", 3 },
            };
            for (int r = 0; r < 3; r++)
                for (int c = 0; c < 4; c++)
                    ws.Cells[r + 1, c + 1] = values[r, c];
            wb.SaveAs(strFile);
            // Close(false) shuts the workbook without saving it again, and Quit ends the
            // application object.
            wb.Close(false);
            app.Quit();
            return strFile;
        }

        /// <summary>
        /// The column pairing of frmExcelImport (paired by the header names) for the workbook.
        /// </summary>
        private CExcelInfor PairWorkbook(frmPLU plu, string strFile, out bool blOkEnabled)
        {
            CExcelInfor info = new CExcelInfor();
            info.InitializeExcelInfo();
            frmExcelImport dlg = new frmExcelImport(info);
            m_listForms.Add(dlg);
            dlg.m_strExcelImportFileName = strFile;
            // The file name and frmPLU's import field list are set before Show, and the OK
            // button's state is read after it.
            dlg.m_arrListPairInfor = plu.GetImportFieldList();
            dlg.Show();
            Button btnOK = Find<Button>(dlg, "btnOK");
            // OK's Enabled state is captured before the click; it is false for a workbook with no
            // sheet, as the empty-workbook test checks.
            blOkEnabled = btnOK.Enabled;
            btnOK.PerformClick();
            return info;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ExcelWorkbookImportedIntoTbPluByUpdateOrReplace(bool blReplace)
        {
            frmPLU plu = NewPluScreen();
            bool blOkEnabled;
            CExcelInfor info = PairWorkbook(plu, MakeWorkbook(), out blOkEnabled);
            Assert.True(blOkEnabled);
            Assert.Equal("PLU", info.m_strSheetName);

            // The second argument chooses replace (true) over update (false), and a false result
            // reports the status window's message; the rows are read only after Save.
            Assert.True(plu.ImportExcelFile(info, blReplace), plu.ImportStatusWindow.ResultMessage);
            Assert.True(plu.OnCallFunctions(AlteVik.AppDefines.AppFuncCode.Save));

            Dictionary<int, string> dicPlu = ReadPluNames();
            Assert.Equal("1|Apple|2.5", dicPlu[101]);
            Assert.Equal("1|Pear|3", dicPlu[102]);
            // Update keeps the PLUs the workbook lacks; replace drops them.
            Assert.Equal(!blReplace, dicPlu.ContainsKey(200));
            // For update that is 101, 102 and 200; for replace, 101 and 102.
            Assert.Equal(blReplace ? 2 : 3, dicPlu.Count);
        }

        /// <summary>
        /// Direct nutrition facts in use: they are read from the columns after the paired ones
        /// (here 4 paired, so from column 7) into TbDtNutriFact. An update import replaces only
        /// the rows of its PLUs (department 1 when the sheet has none), and one that stops midway
        /// writes none.
        /// </summary>
        [Fact]
        public void NutritionOfAnUpdateImportKeepsOtherPLUsAndACellThatIsNoNumberStopsIt()
        {
            // This schema setting, reloaded by AppLoadPLUField, is what puts direct nutrition
            // facts in use for this test.
            WinAPI.SetInIValue("PLU_STRUCTURE_ALL", "PLU_FIELD400_LEVEL", "2", AppPath.AppPLUSchemaFile);
            AppInformation.AppLoadPLUField();
            // Builds one row for PLU 1-101 with nutrition columns and the given calories value, in
            // a file named after that value so each variant has its own file. With blDept false
            // the department column is left out and every other value moves one column left, so
            // "PLU No" is in column 1 and "Calories" in column 12 instead of 13.
            Func<object, bool, string> workbook = (calories, blDept) =>
            {
                string strFile = Path.Combine(m_strDir, "nutri" + calories + ".xlsx");
                Excel.Application app = new Excel.Application();
                Excel.Workbook wb = app.Workbooks.Add();
                Excel.Worksheet ws = wb.Worksheets[1];
                ws.Name = "PLU";
                object[,] values = {
                    { "Department No", "PLU No", "Name1", "Unit Price", "-", "-", "Facts", "Serving", "Per", "Unit", "Size", "Base", "Calories" },
                    { 1, 101, "Apple", 2.5, "", "", "Apple", "100g", "1", 1, 100, 100, calories },
                };
                for (int c = blDept ? 0 : 1; c < 13; c++)
                {
                    ws.Cells[1, blDept ? c + 1 : c] = values[0, c];
                    ws.Cells[2, blDept ? c + 1 : c] = values[1, c];
                }
                wb.SaveAs(strFile);
                wb.Close(false);
                app.Quit();
                return strFile;
            };
            // Lists TbDtNutriFact as "Dept-Plu:Calories" items ordered by PluNo, such as
            // "1-101:120,1-200:55".
            Func<string> nutrition = () => string.Join(",", Read("SELECT * FROM TbDtNutriFact ORDER BY PluNo").Rows.Cast<DataRow>()
                .Select(r => r["DeptNo"] + "-" + r["PluNo"] + ":" + r["Calories"]));
            // 1-200's facts, which the workbook lacks
            DataTable dtNutri = new DataTable("TbDtNutriFact");
            dtNutri.Columns.Add("DeptNo", typeof(int));
            dtNutri.Columns.Add("PluNo", typeof(int));
            dtNutri.Columns.Add("Calories", typeof(double));
            // Written straight to the table; the workbook lacks 1-200, so an update import must
            // leave this row as it is.
            dtNutri.Rows.Add(1, 200, 55);
            Write(dtNutri);

            frmPLU plu = NewPluScreen();
            bool blOkEnabled;
            CExcelInfor info = PairWorkbook(plu, workbook(120, true), out blOkEnabled);
            // Only four pairs have a workbook column (a value above 0).
            Assert.Equal(4, info.m_mapAppFieldToXlField.Values.Count(n => n > 0));
            Assert.True(plu.ImportExcelFile(info, false), plu.ImportStatusWindow.ResultMessage);
            // Checked right after ImportExcelFile with no Save in between, so the import writes
            // TbDtNutriFact itself.
            Assert.Equal("1-101:120,1-200:55", nutrition());

            // The same pairing is reused with a workbook whose calories cell holds text; the
            // import must fail and write no facts, leaving the earlier rows as they were.
            info.m_strExcelFileName = workbook("abc", true);
            Assert.False(plu.ImportExcelFile(info, false));
            Assert.NotEqual("Excel import complete.", plu.ImportStatusWindow.ResultMessage);
            Assert.Equal("1-101:120,1-200:55", nutrition());

            // The workbook without a department column is paired again, and 1-101's facts become
            // 70 under department 1.
            info = PairWorkbook(plu, workbook(70, false), out blOkEnabled);
            Assert.True(plu.ImportExcelFile(info, false), plu.ImportStatusWindow.ResultMessage);
            Assert.Equal("1-101:70,1-200:55", nutrition());

            // a replace import keeps the rows of its own PLUs alone
            Assert.True(plu.ImportExcelFile(info, true), plu.ImportStatusWindow.ResultMessage);
            Assert.Equal("1-101:70", nutrition());
        }

        [Fact]
        public void WorkbookWithNoSheetIsRefusedWithItsMessage()
        {
            string strFile = Path.Combine(m_strDir, "empty.xlsx");
            using (FileStream fs = File.Create(strFile))
            {
                // NPOI writes a workbook with no worksheet at all.
                new NPOI.XSSF.UserModel.XSSFWorkbook().Write(fs);
            }
            frmPLU plu = NewPluScreen();
            bool blOkEnabled;
            CExcelInfor info = PairWorkbook(plu, strFile, out blOkEnabled);
            Assert.False(blOkEnabled);

            // Even with pairs (as loaded from a saved setting) the import finds no sheet.
            info.m_strExcelFileName = strFile;
            info.m_strSheetName = string.Empty;
            // Fields 1 and 2 are paired by hand with columns 1 and 2, so the failure comes from
            // the missing sheet and not from an empty pairing.
            info.m_mapAppFieldToXlField[1] = 1;
            info.m_mapAppFieldToXlField[2] = 2;
            Assert.False(plu.ImportExcelFile(info, true));
            Assert.Equal("Could not find excel sheet.", plu.ImportStatusWindow.ResultMessage);

            // Save still succeeds after the failed replace import, and TbPlu holds just the two
            // seeded PLUs, so the failed import removed nothing.
            Assert.True(plu.OnCallFunctions(AlteVik.AppDefines.AppFuncCode.Save));
            Assert.Equal(new[] { 101, 200 }, ReadPluNames().Keys.OrderBy(k => k));
        }

        [Fact]
        public void CsvFileImportedWithTheShippedColumnSettings()
        {
            // Config/ConfigCSV.ini as shipped: the columns in the PLU field schema's order.
            string strFile = Path.Combine(m_strDir, "plu.csv");
            // The line starting with '#' is not imported, so its PLU 103 must not appear; empty
            // fields are columns of the shipped order left without a value.
            File.WriteAllLines(strFile, new[] {
                "Department No,PLU No,Prefix,PLU Type,Unit Weight,Unit Price,Tax No,Group No,Name1",
                "1,101,,1,,2.5,,,Apple",
                "# 1,103,,1,,9,,,Commented out",
                "2,102,,1,,3,,,Pear",
            });

            frmPLU plu = NewPluScreen();
            CExcelInfor info = new CExcelInfor();
            info.InitializeExcelInfo();
            info.m_strExcelFileName = strFile;
            // The dialog starts from the shipped ConfigCSV.ini; clicking OK fills info, and the
            // dialog itself is passed to ImportCSVFile afterwards.
            frmCSVImport dlg = new frmCSVImport(info);
            m_listForms.Add(dlg);
            dlg.Show();
            Find<Button>(dlg, "btnOK").PerformClick();

            Assert.True(plu.ImportCSVFile(info, dlg, false), plu.ImportStatusWindow.ResultMessage);
            Assert.True(plu.OnCallFunctions(AlteVik.AppDefines.AppFuncCode.Save));

            Dictionary<int, string> dicPlu = ReadPluNames();
            Assert.Equal("1|Apple|2.5", dicPlu[101]);
            Assert.Equal("2|Pear|3", dicPlu[102]);
            Assert.False(dicPlu.ContainsKey(103));
            // An update import (false) keeps 1-200, which the file lacks.
            Assert.True(dicPlu.ContainsKey(200));
        }

        [Fact]
        public void CsvFileImportedFromASavedStartRowPastTheHundredthLine()
        {
            // A start row of 150 saved for a long file in an earlier session.
            WinAPI.SetInIValue("SETTING", "START_ROW", "150", AppPath.AppImportCSVFilePath);
            List<string> lstLines = new List<string>();
            for (int i = 1; i < 150; i++)
                lstLines.Add(string.Format("3,{0},,1,,1,,,Before", 500 + i));
            lstLines.Add("1,101,,1,,2.5,,,Apple");
            lstLines.Add("2,102,,1,,3,,,Pear");
            string strFile = Path.Combine(m_strDir, "long.csv");
            File.WriteAllLines(strFile, lstLines);

            frmPLU plu = NewPluScreen();
            CExcelInfor info = new CExcelInfor();
            info.InitializeExcelInfo();
            info.m_strExcelFileName = strFile;
            frmCSVImport dlg = new frmCSVImport(info);
            m_listForms.Add(dlg);
            dlg.Show();
            // 150 is above NumericUpDown's default Maximum of 100, so this holds only if the
            // dialog's control allows more.
            Assert.Equal(150, Find<NumericUpDown>(dlg, "numStartRow").Value);
            Find<Button>(dlg, "btnOK").PerformClick();

            Assert.True(plu.ImportCSVFile(info, dlg, false), plu.ImportStatusWindow.ResultMessage);
            Assert.True(plu.OnCallFunctions(AlteVik.AppDefines.AppFuncCode.Save));

            Dictionary<int, string> dicPlu = ReadPluNames();
            Assert.Equal("1|Apple|2.5", dicPlu[101]);
            Assert.Equal("2|Pear|3", dicPlu[102]);
            Assert.False(dicPlu.ContainsKey(501));
        }

        [Fact]
        public void PluEditedOnTheScreenIsSaved()
        {
            using (frmMain main = new frmMain())
            {
                main.Show();
                // The PLU screen is opened through the main menu and then found by name inside
                // frmMain.
                main.MainMenuStrip.Items["menuPLU"].PerformClick();
                frmPLU plu = Find<frmPLU>(main, "frmPLU");

                // The second PLU of the list (1-200), chosen in the list.
                DataGridView list = Find<DataGridView>(plu, "PLUDataListView");
                Assert.Equal(2, list.Rows.Count);
                // Setting CurrentCell selects the row; WinForms throws for a hidden cell, so the
                // first visible cell of row 1 is used.
                list.CurrentCell = list.Rows[1].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
                Assert.Equal("1-200", Find<TextBox>(plu, "txtItemAscii").Text);
                Assert.Equal("Kept", Find<TextBox>(plu, "txtItemDescA").Text);

                Find<TextBox>(plu, "txtItemDescA").Text = "Banana";
                Find<TextBox>(plu, "txtItemPriceA").Text = "4.75";
                ToolStrip buttons = Find<ToolStrip>(main, "toolMainButtons");
                // The main toolbar's Save button stores the edit; 1-101 is read back too, to show
                // it was not touched.
                buttons.Items["btnMainDataSave"].PerformClick();

                Dictionary<int, string> dicPlu = ReadPluNames();
                Assert.Equal("1|Banana|4.75", dicPlu[200]);
                Assert.Equal("1|Old apple|1", dicPlu[101]);
                main.Close();
            }
        }

        [Fact]
        public void GraphicLabelFieldsAreReachedOnTheirTab()
        {
            using (frmMain main = new frmMain())
            {
                main.Show();
                main.MainMenuStrip.Items["menuPLU"].PerformClick();
                frmPLU plu = Find<frmPLU>(main, "frmPLU");
                TabPage page = Find<TabPage>(plu, "tabGraphicLabel");
                Find<TabControl>(plu, "tabControl1").SelectedTab = page;
                // DoEvents lets the selected tab page lay itself out before its scroll state is
                // read.
                Application.DoEvents();

                // The C price and both grade lists lie below the tab's visible area; the tab
                // scrolls down to them.
                Assert.True(page.VerticalScroll.Visible);
                // Scrolling to the full display height reaches the bottom; WinForms limits the
                // position to the scrollable range.
                page.AutoScrollPosition = new System.Drawing.Point(0, page.DisplayRectangle.Height);
                Application.DoEvents();
                foreach (string strName in new[] { "txtItemPriceC", "cbGradeDescGraphic", "cbRestGradeDescGraphic" })
                {
                    Control ctrl = Find<Control>(plu, strName);
                    // Each control's bounds, relative to the page after the scroll, must lie
                    // inside the page's client area.
                    Assert.True(page.ClientRectangle.Contains(ctrl.Bounds), strName + " " + ctrl.Bounds + " in " + page.ClientRectangle);
                }
                main.Close();
            }
        }
    }
}

/*
 * Drives the data menu and its data pages against a fresh main database in a temporary folder. It
 * checks that rows saved, edited and deleted on a page reach the database and the menu count. The
 * constructor sets the static AppPath, creates the database and swaps frmDataTable.ShowMessage for
 * a stub that records each prompt and returns m_answer. Dispose restores the original delegate and
 * removes the folder. FindControl locates pages and grids inside forms, and ReadTable reads back
 * what reached the database.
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
using Xunit;
using static Zaldetor.Scale.Data.Structure;

namespace CLWorksPro.Tests
{
    /// <summary>
    /// The data menu (frmData) and its pages on a main database made from the schema.
    /// </summary>
    [Collection("AppPath")]
    public class DataMenuTests : IDisposable
    {
        private readonly string m_strDir;
        /// <summary>
        /// Holds the delegate present at construction, so Dispose can restore the static hook for
        /// later tests.
        /// </summary>
        private readonly Func<string, MessageBoxButtons, MessageBoxIcon, DialogResult> m_showMessage = frmDataTable.ShowMessage;
        /// <summary>
        /// Text of each prompt the pages raised, in order; the close test counts these.
        /// </summary>
        private readonly List<string> m_listAsked = new List<string>();
        /// <summary>
        /// The stub's answer to every prompt; Yes unless a test changes it.
        /// </summary>
        private DialogResult m_answer = DialogResult.Yes;

        public DataMenuTests()
        {
            string strBin = AppDomain.CurrentDomain.BaseDirectory;
            m_strDir = Path.Combine(Path.GetTempPath(), "clw-data-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(m_strDir, "Config"));
            File.Copy(Path.Combine(strBin, CDBCreator.SCHEMA_FILE_NAME), Path.Combine(m_strDir, CDBCreator.SCHEMA_FILE_NAME));
            File.Copy(Path.Combine(strBin, "Config", "Config.cfg"), Path.Combine(m_strDir, "Config", "Config.cfg"));
            File.Copy(Path.Combine(strBin, "Config", "ZaldetorMenu.ini"), Path.Combine(m_strDir, "Config", "ZaldetorMenu.ini"));

            AppPath.AppConfigDBPath = null;
            AppPath.AppWorkingPath = m_strDir;
            AppPath.AppDocumentPath = m_strDir;
            Assert.True(CDBCreator.CreateDatabaseFiles());
            Assert.True(AppInitialize.LoadAppConfiguration());

            // Replaces the message box, so no dialog stops the test waiting for input.
            frmDataTable.ShowMessage = (text, buttons, icon) =>
            {
                m_listAsked.Add(text);
                return m_answer;
            };
        }

        public void Dispose()
        {
            frmDataTable.ShowMessage = m_showMessage;
            Directory.Delete(m_strDir, true);
        }

        /// <summary>
        /// Depth-first search: each child is tested and then its subtree, before the next child.
        /// Returns null when no control of type T is found.
        /// </summary>
        private static T FindControl<T>(Control parent) where T : Control
        {
            foreach (Control ctrl in parent.Controls)
            {
                if (ctrl is T)
                    return (T)ctrl;
                T found = FindControl<T>(ctrl);
                if (found != null)
                    return found;
            }
            return null;
        }

        private static DataTable ReadTable(string strTable)
        {
            CDBManager manager = new CDBManager();
            int nDBID;
            Assert.Equal(1, manager.OpenDB((byte)AppDatabase.GetMainDBConnectionType(), (byte)AppDatabase.GetMainDatabaseType(),
                                           AppDatabase.AppDBConnectInfo(), out nDBID));
            DataTable dt;
            // Reads the whole table on its own connection, so the asserts see only what was saved
            // to the database.
            Assert.Equal(1, manager.SelectCmd(nDBID, strTable, out dt));
            manager.CloseDB(nDBID);
            return dt;
        }

        [Fact]
        public void TablePageAddsEditsDeletesRowAndMenuCountFollows()
        {
            using (frmMain main = new frmMain())
            using (frmData data = new frmData(main))
            {
                data.Show();
                // Lets pending window messages run, so the form's load and shown handlers finish
                // before the page is searched.
                Application.DoEvents();

                // The first data menu entry (Department) is opened with the menu.
                frmDataDepartment page = FindControl<frmDataDepartment>(data);
                Assert.NotNull(page);
                DataGridView dgvMenu = (DataGridView)data.Controls.Find("dgvDataType", true)[0];
                // Column 1 of the first menu row holds the entry text, which ends with the row
                // count in brackets.
                Assert.EndsWith("(0)", dgvMenu[1, 0].Value.ToString());

                DataRow drNew = page.AddNewRow();
                // On an empty table the first new row gets code 1.
                Assert.Equal(1, drNew["Code"]);
                drNew["DeptName"] = "Meat";
                Assert.True(page.SaveData());
                Assert.EndsWith("(1)", dgvMenu[1, 0].Value.ToString());
                Assert.Equal("Meat", ReadTable("TbDepartment").Rows[0]["DeptName"]);

                // Editing the saved row and saving again updates it in place; the table still
                // holds a single row.
                page.DataTable.Rows[0]["DeptName"] = "Beef";
                Assert.True(page.SaveData());
                Assert.Equal("Beef", ReadTable("TbDepartment").Rows[0]["DeptName"]);

                DataGridView dgvPage = FindControl<DataGridView>(page);
                dgvPage.Rows[0].Cells["colCheck"].Value = true;
                // Only the checked row is removed. The call returns the number deleted, and the
                // menu count drops back to (0).
                Assert.Equal(1, page.DeleteCheckedRows(false));
                Assert.EndsWith("(0)", dgvMenu[1, 0].Value.ToString());
                Assert.Equal(0, ReadTable("TbDepartment").Rows.Count);
                data.Close();
            }
        }

        [Fact]
        public void NutritionRowSavedFromEditorIsReadBack()
        {
            using (frmMain main = new frmMain())
            using (frmDataNutri nutri = new frmDataNutri(main, null))
            using (frmEditNutri edit = new frmEditNutri(nutri))
            {
                Nutrition record = new Nutrition();
                record.nNo = 7;
                record.strName = "Milk";
                record.nBaseSize = 1005;     // 100.5: the base size keeps one decimal place
                record.arrValue[2] = 25;     // total fat 2.5
                record.arrValue[15] = 35;    // salt 0.35
                // With m_blNew set, SaveData must store the record, checked below as the only row
                // of TbNutriFact.
                edit.m_blNew = true;
                edit.SetFormDataToEdit(record);
                Assert.True(edit.SaveData());
            }

            // Read after the forms are disposed, so the row must already be in the database.
            DataRow dr = ReadTable("TbNutriFact").Rows.Cast<DataRow>().Single();
            Assert.Equal(7, Convert.ToInt32(dr["Code"]));
            Assert.Equal("Milk", dr["Description"]);
            Assert.Equal(100.5, Convert.ToDouble(dr["BaseSize"]), 3);
            Assert.Equal(2.5, Convert.ToDouble(dr["TotalFat"]), 3);
            Assert.Equal(0.35, Convert.ToDouble(dr["Salt"]), 3);

            // Opened again, the page lists the stored row.
            using (frmMain main = new frmMain())
            using (frmDataNutri nutri = new frmDataNutri(main, null))
            {
                nutri.Show();
                Application.DoEvents();
                DataGridView dgv = FindControl<DataGridView>(nutri);
                // A new page loads from the database, so the one stored row is listed.
                Assert.Equal(1, dgv.Rows.Count);
                Assert.Equal("Milk", dgv.Rows[0].Cells["Description"].Value);
            }
        }

        [Fact]
        public void NutritionRowsExportedToExcelAreImportedBack()
        {
            string strFile = Path.Combine(m_strDir, "nutrition.xlsx");
            using (frmMain main = new frmMain())
            using (frmDataNutri nutri = new frmDataNutri(main, null))
            {
                nutri.Show();
                Application.DoEvents();
                // Saves one row to the database and the grid; the grid's DataSource table is then
                // edited in memory.
                Assert.True(nutri.SaveNutriData(new Dictionary<string, object>() { { "Code", 3 }, { "Description", "Cheese" }, { "TotalFat", 27.5 } }));
                DataGridView dgv = FindControl<DataGridView>(nutri);
                DataTable dt = (DataTable)dgv.DataSource;

                CDataExcelManager excel = new CDataExcelManager();
                Assert.Equal(1, excel.ExportExcel(AlteVik.AppDefines.DataType.DATA_NUTRITION, dgv, strFile));

                // The in-memory row is changed after the export, so the import must bring the
                // file's values back.
                dt.Rows[0]["Description"] = "Butter";
                dt.Rows[0]["TotalFat"] = 80.0;
                // Importing leaves one row holding Cheese and 27.5, so the imported row with code
                // 3 replaces the edited row instead of adding a second.
                Assert.Equal(1, excel.ImportExcel(AlteVik.AppDefines.DataType.DATA_NUTRITION, dgv, 1, dt, strFile));
                Assert.Equal(1, dt.Rows.Count);
                Assert.Equal("Cheese", dt.Rows[0]["Description"]);
                Assert.Equal(27.5, Convert.ToDouble(dt.Rows[0]["TotalFat"]), 3);
            }
        }

        [Fact]
        public void PageWithUnsavedEditsAsksBeforeClosing()
        {
            using (frmMain main = new frmMain())
            using (frmDataGroup page = new frmDataGroup(main, null))
            {
                // With nothing edited, the page may close without asking.
                Assert.True(page.ConfirmCloseForm());
                Assert.Empty(m_listAsked);

                // AddNewRow returns the row, so its group name is set directly; the row stays
                // unsaved.
                page.AddNewRow()["GroupName"] = "Fruit";

                // Cancel keeps the page and its edit.
                m_answer = DialogResult.Cancel;
                Assert.False(page.ConfirmCloseForm());
                Assert.Single(m_listAsked);
                Assert.Equal(1, page.DataTable.Rows.Count);

                // No drops the edit; nothing reaches the table.
                m_answer = DialogResult.No;
                Assert.True(page.ConfirmCloseForm());
                Assert.Equal(0, page.DataTable.Rows.Count);
                Assert.Equal(0, ReadTable("TbGroup").Rows.Count);

                // Yes saves it.
                page.AddNewRow()["GroupName"] = "Fruit";
                m_answer = DialogResult.Yes;
                Assert.True(page.ConfirmCloseForm());
                Assert.Equal("Fruit", ReadTable("TbGroup").Rows[0]["GroupName"]);
            }
        }
    }
}

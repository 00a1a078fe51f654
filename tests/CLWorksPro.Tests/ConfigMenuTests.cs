/*
 * Drives the config screen the way a user would, through the main window, against settings files
 * and databases built afresh for each test. The constructor copies the schema and three config
 * files into a new temp folder, points AppPath at it, builds the database files, loads the
 * configuration and then shows the main window; each step is asserted, so a failed setup fails the
 * test. ShowPage opens a page through the Config menu and PressSave clicks the main toolbar's Save
 * button. Tests then check AppInformation, the config file, LibConfig or tables read with
 * ReadTable, while DialogDriver answers the modal dialogs a button click waits on. The class is in
 * the "AppPath" xUnit collection, so its tests never run in parallel with others of that
 * collection while the static paths are changed.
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
using Zaldetor;
using AppDefines = AlteVik.AppDefines;

namespace CLWorksPro.Tests
{
    /// <summary>
    /// The config menu (frmConfig and its pages) from the main window, on settings files and
    /// databases made afresh in a program folder of its own.
    /// </summary>
    [Collection("AppPath")]
    public class ConfigMenuTests : IDisposable
    {
        /// <summary>
        /// A folder of its own for each test, since xUnit builds a new instance per test; Dispose
        /// deletes it with every file made in it.
        /// </summary>
        private readonly string m_strDir;
        private readonly frmMain m_main;

        public ConfigMenuTests()
        {
            string strBin = AppDomain.CurrentDomain.BaseDirectory;
            // The GUID in "N" form is 32 hex digits with no hyphens, so no two runs share a
            // folder.
            m_strDir = Path.Combine(Path.GetTempPath(), "clw-config-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(m_strDir, "Config"));
            File.Copy(Path.Combine(strBin, CDBCreator.SCHEMA_FILE_NAME), Path.Combine(m_strDir, CDBCreator.SCHEMA_FILE_NAME));
            // Only these three files are copied from the build's Config folder; the schema file
            // goes to the folder root.
            foreach (string strFile in new[] { "Config.cfg", "ZaldetorMenu.ini", "ZaldetorConfig.ini" })
            {
                File.Copy(Path.Combine(strBin, "Config", strFile), Path.Combine(m_strDir, "Config", strFile));
            }

            // AppPath holds static state shared by every test in the collection, so the paths are
            // reset here before the database files are created and the configuration is loaded
            // from this folder.
            AppPath.AppConfigDBPath = null;
            AppPath.AppWorkingPath = m_strDir;
            AppPath.AppDocumentPath = m_strDir;
            Assert.True(CDBCreator.CreateDatabaseFiles());
            Assert.True(AppInitialize.LoadAppConfiguration());

            // Built with a null user, unlike the frmMain(user) in the user test, which checks the
            // menus a level 1 user gets.
            m_main = new frmMain(null);
            m_main.Show();
            // Showing the window raises its Load event, and DoEvents runs the queued messages
            // before a test looks for controls.
            Application.DoEvents();
        }

        public void Dispose()
        {
            // The window is closed and disposed first; the folder and everything in it are then
            // deleted recursively.
            m_main.Close();
            m_main.Dispose();
            Directory.Delete(m_strDir, true);
        }

        /// <summary>
        /// Searches every nested control by name; Single fails the test when no control, or more
        /// than one control of type T, has that name.
        /// </summary>
        private static T Find<T>(Control parent, string strName) where T : Control
        {
            return parent.Controls.Find(strName, true).OfType<T>().Single();
        }

        /// <summary>
        /// Opens the config screen through the main window's Config menu and shows one page.
        /// </summary>
        private T ShowPage<T>(CConfigMenu.ConfigSubMenu page) where T : Form
        {
            // The Config entry is found by its integer Tag, not its text; the is-int check skips
            // items whose Tag is null or of another type before the cast.
            ToolStripMenuItem menuConfig = m_main.MainMenuStrip.Items.OfType<ToolStripMenuItem>()
                .Single(item => item.Tag is int && (int)item.Tag == CMenuCode.MENU_CONFIG);
            menuConfig.PerformClick();
            // frmConfig is hosted as a child control of the main window, so it is found through
            // Controls.Find and not among the open forms.
            frmConfig screen = m_main.Controls.Find("frmConfig", true).OfType<frmConfig>().Single();
            // The cast throws if the page loaded for this submenu is not of type T, which fails
            // the test at once.
            T frm = (T)screen.LoadSubForm(page);
            Application.DoEvents();
            return frm;
        }

        /// <summary>
        /// The main window's Save button (frmConfig hands the page its own save code).
        /// </summary>
        private void PressSave()
        {
            // Only the main window's direct children are searched for the toolbar; its Save item
            // is then taken by name.
            ToolStrip buttons = m_main.Controls.OfType<ToolStrip>().Single(t => t.Name == "toolMainButtons");
            buttons.Items["btnMainDataSave"].PerformClick();
            Application.DoEvents();
        }

        private static DataTable ReadTable(string strTable)
        {
            // Opens a connection of its own with the connection type, database type and connect
            // info the program uses, reads the whole table and closes again; the returned
            // DataTable stays usable after the close. Each call is expected to return 1.
            CDBManager manager = new CDBManager();
            int nDBID;
            Assert.Equal(1, manager.OpenDB((byte)AppDatabase.GetMainDBConnectionType(), (byte)AppDatabase.GetMainDatabaseType(),
                                           AppDatabase.AppDBConnectInfo(), out nDBID));
            DataTable dt;
            Assert.Equal(1, manager.SelectCmd(nDBID, strTable, out dt));
            manager.CloseDB(nDBID);
            return dt;
        }

        /// <summary>
        /// Answers the modal windows a step opens: each window the handler is given for is passed
        /// to it; message boxes are answered with Yes (or OK) and their count is kept.
        /// </summary>
        private class DialogDriver : IDisposable
        {
            /// <summary>
            /// A Windows Forms timer ticks on the UI thread, also inside the message loop that a
            /// modal ShowDialog runs, so it can answer a dialog while the PerformClick that opened
            /// it is still waiting.
            /// </summary>
            private readonly Timer m_timer = new Timer();
            /// <summary>
            /// Keyed by the exact runtime type of the form; calling On again for a type already
            /// present replaces its handler.
            /// </summary>
            private readonly Dictionary<Type, Action<Form>> m_handlers = new Dictionary<Type, Action<Form>>();
            /// <summary>
            /// Forms already answered, so a dialog still listed as open on a later tick is not
            /// handled a second time.
            /// </summary>
            private readonly HashSet<Form> m_done = new HashSet<Form>();
            /// <summary>
            /// Counted when a message box is answered, for tests that expect a given number of
            /// confirmations.
            /// </summary>
            public int MessageBoxes;

            public DialogDriver On<T>(Action<T> handler) where T : Form
            {
                // Wraps the typed handler in one taking Form and returns this, so handlers chain
                // onto the constructor call.
                m_handlers[typeof(T)] = frm => handler((T)frm);
                return this;
            }

            public DialogDriver()
            {
                // Polled every 100 ms from construction on, so the driver must exist before the
                // click that opens a dialog, as the using blocks in the tests ensure.
                m_timer.Interval = 100;
                m_timer.Tick += Tick;
                m_timer.Start();
            }

            private void Tick(object sender, EventArgs e)
            {
                // A snapshot, since answering a dialog closes it and would change OpenForms while
                // it is being enumerated.
                foreach (Form frm in Application.OpenForms.Cast<Form>().ToList())
                {
                    // Hidden, modeless and already answered forms are skipped; at most one form is
                    // answered per tick, because each answer returns.
                    if (!frm.Visible || !frm.Modal || m_done.Contains(frm))
                        continue;
                    Action<Form> handler;
                    // A registered handler takes precedence over the message-box rule for forms of
                    // its type.
                    if (m_handlers.TryGetValue(frm.GetType(), out handler))
                    {
                        m_done.Add(frm);
                        handler(frm);
                        return;
                    }
                    // Message boxes are told apart by class name only; any form whose type name
                    // contains MessageBox counts.
                    if (frm.GetType().Name.Contains("MessageBox"))
                    {
                        List<Button> buttons = new List<Button>();
                        Collect(frm, buttons);
                        // Yes is taken before OK, and the & mnemonic marker is removed before
                        // comparing, so "&Yes" matches. A box with neither button is left open and
                        // looked at again on the next tick.
                        Button answer = buttons.FirstOrDefault(b => b.Text.Replace("&", "") == "Yes")
                            ?? buttons.FirstOrDefault(b => b.Text.Replace("&", "") == "OK");
                        if (answer != null)
                        {
                            m_done.Add(frm);
                            MessageBoxes++;
                            answer.PerformClick();
                            return;
                        }
                    }
                }
            }

            /// <summary>
            /// Depth first through every child, so buttons inside panels are found too.
            /// </summary>
            private static void Collect(Control parent, List<Button> buttons)
            {
                foreach (Control ctrl in parent.Controls)
                {
                    if (ctrl is Button)
                        buttons.Add((Button)ctrl);
                    Collect(ctrl, buttons);
                }
            }

            public void Dispose()
            {
                // Stopped so that nothing is answered after the using block ends.
                m_timer.Stop();
                m_timer.Dispose();
            }
        }

        [Fact]
        public void ConfigScreenListsItsPagesAndKeypadPageSavesOnSave()
        {
            frmConfigKeypad page = ShowPage<frmConfigKeypad>(CConfigMenu.ConfigSubMenu.Keypad);
            // The page sits two levels inside frmConfig; the cast fails if that nesting differs.
            DataGridView list = Find<DataGridView>((frmConfig)page.Parent.Parent, "dgvDataType");
            // Langeage has no page, so it is not listed.
            Assert.Equal(new object[] { CConfigMenu.ConfigSubMenu.GerneralSet, CConfigMenu.ConfigSubMenu.PLUFieldSet,
                                        CConfigMenu.ConfigSubMenu.DatabaseSet, CConfigMenu.ConfigSubMenu.User, CConfigMenu.ConfigSubMenu.Keypad },
                         list.Rows.Cast<DataGridViewRow>().Select(r => r.Tag).ToArray());

            // After Save, rdo85 is expected to be read as KeyPad.SelfType.Self_8x5 in
            // AppInformation, with no restart needed.
            Find<RadioButton>(page, "rdo85").Checked = true;
            Find<CheckBox>(page, "checkUseDefaultDeptNoOnly").Checked = true;
            PressSave();

            Assert.Equal((int)KeyPad.SelfType.Self_8x5, AppInformation.AppKeypadResizeType);
            Assert.True(AppInformation.UseDefaultDeptOnly);
        }

        [Fact]
        public void GeneralSettingsSavedAndReadBack()
        {
            frmConfigGeneral page = ShowPage<frmConfigGeneral>(CConfigMenu.ConfigSubMenu.GerneralSet);
            // Sizes are typed as text into the combo boxes, while the two lists below are picked
            // by index.
            Find<ComboBox>(page, "cmbPriceDecimal").Text = "3";
            Find<ComboBox>(page, "cmbWeightDecimal").Text = "1";
            Find<ComboBox>(page, "cmbIngredientSize").Text = "1022";
            Find<ComboBox>(page, "cmbPLUNameSize").Text = "55";
            Find<ComboBox>(page, "cmbDateFormat").SelectedIndex = 0;
            // Index 2 is expected to come back as AppSendCountCL8000 = 1, so the stored count is
            // not the list index.
            Find<ComboBox>(page, "cmbSendCount").SelectedIndex = 2;

            PressSave();

            Assert.Equal(3, AppInformation.AppPriceDecimal);
            Assert.Equal(1, AppInformation.AppWeightDecimal);
            Assert.Equal(1022, AppInformation.AppIngredientSize);
            Assert.Equal(55, AppInformation.AppPLUNameSize);
            Assert.Equal(AppDateTimeFormat.DatePattern.ShortDatePattern, AppInformation.AppDateFormat);
            Assert.Equal(1, AppInformation.AppSendCountCL8000);
            // The saved values reach the file at AppConfigFilePath as key=value lines, not only
            // memory.
            Assert.Contains("PRICE_DECIMAL=3", File.ReadAllText(AppPath.AppConfigFilePath));

            // A page opened again shows what was saved, the price decimals among them.
            using (frmConfigGeneral again = new frmConfigGeneral())
            {
                Assert.Equal("3", Find<ComboBox>(again, "cmbPriceDecimal").Text);
                Assert.Equal("1022", Find<ComboBox>(again, "cmbIngredientSize").Text);
                Assert.True(again.OnCallFunctions(AppDefines.AppFuncCode.Save));
            }
        }

        [Fact]
        public void PluFieldLevelChangedAndReadByLibConfig()
        {
            // Field 3 (Prefix) is in use (level 2) in the shipped schema; field 1 is mandatory.
            Assert.Equal(2, LibConfig.Instance.GetFieldInfo(3).nLevel);
            frmConfigPLUField page = ShowPage<frmConfigPLUField>(CConfigMenu.ConfigSubMenu.PLUFieldSet);
            CheckedListBox fields = Find<CheckedListBox>(page, "chkListPLUField");
            // Items are found by each field's name taken from LibConfig; IndexOf gives -1 for a
            // missing name, and SetItemChecked then throws.
            fields.SetItemChecked(fields.Items.IndexOf(LibConfig.Instance.GetFieldInfo(3).strName), false);
            fields.SetItemChecked(fields.Items.IndexOf(LibConfig.Instance.GetFieldInfo(1).strName), false);

            PressSave();

            // The schema file is read again so the levels come from disk. Unchecked field 3 goes
            // from level 2 to 3, while field 1 stays at 1 although it was unchecked, and
            // GetPluFieldUse lists field 1 but not 3.
            LibConfig.Instance.LoadConfigFile(AppPath.AppPLUSchemaFile);
            Assert.Equal(3, LibConfig.Instance.GetFieldInfo(3).nLevel);
            Assert.Equal(1, LibConfig.Instance.GetFieldInfo(1).nLevel);
            List<int> listUsed;
            LibConfig.Instance.GetPluFieldUse(out listUsed);
            Assert.DoesNotContain(3, listUsed);
            Assert.Contains(1, listUsed);
        }

        [Fact]
        public void UserAddedAllowedOnlyItsMenusAtNextLoginAndDeleted()
        {
            frmConfigUser page = ShowPage<frmConfigUser>(CConfigMenu.ConfigSubMenu.User);
            // The handler fills in the add dialog while btnAdd's click waits on it; the driver is
            // created first so that its timer runs during that wait.
            using (DialogDriver driver = new DialogDriver().On<frmConfigEditUser>(dlg =>
            {
                Find<TextBox>(dlg, "txtUserID").Text = "clerk";
                Find<TextBox>(dlg, "txtPassword").Text = "pw1";
                Find<NumericUpDown>(dlg, "numLevel").Value = 1;
                CheckedListBox menus = Find<CheckedListBox>(dlg, "chkListMenu");
                // Only the items whose text is MENU_PLUDATA or Data are left checked.
                for (int i = 0; i < menus.Items.Count; i++)
                    menus.SetItemChecked(i, (string)menus.Items[i] == "MENU_PLUDATA" || (string)menus.Items[i] == "Data");
                Find<Button>(dlg, "btnOK").PerformClick();
            }))
            {
                Find<Button>(page, "btnAdd").PerformClick();
            }

            // Login is switched on through the page's box and the Save button.
            Find<CheckBox>(page, "checkUseLogin").Checked = true;
            PressSave();
            Assert.True(frmMain.GetUseLoginProperty());

            // CheckLogin returns the user for a matching ID and password and null otherwise, which
            // the delete step below relies on.
            UserInfo user = frmLogin.CheckLogin("clerk", "pw1");
            Assert.NotNull(user);
            Assert.Equal(1, user.Level);
            // The password is kept hashed, not as typed.
            Assert.NotEqual("pw1", ReadTable("TbLogin").Rows.Cast<DataRow>().Single(r => (string)r["UserID"] == "clerk")["UserPassword"]);
            // A main window for that user shows the PLU data menu and hides Config, following the
            // menus chosen in the dialog.
            using (frmMain mainOfUser = new frmMain(user))
            {
                mainOfUser.Show();
                Application.DoEvents();
                ToolStripItem[] entries = mainOfUser.MainMenuStrip.Items.Cast<ToolStripItem>().ToArray();
                Assert.True(entries.Single(item => (int)item.Tag == CMenuCode.MENU_PLUDATA).Available);
                Assert.False(entries.Single(item => (int)item.Tag == CMenuCode.MENU_CONFIG).Available);
                mainOfUser.Close();
            }
            // A user of level 1 may not change the users.
            using (frmConfigUser pageOfUser = new frmConfigUser(user))
            {
                Assert.False(Find<Button>(pageOfUser, "btnAdd").Enabled);
                Assert.False(Find<Button>(pageOfUser, "btnDelete").Enabled);
            }

            DataGridView grid = Find<DataGridView>(page, "dgvDataView");
            // The user's row is found by its UserID cell and made the only selected row, which
            // btnModify and btnDelete act on.
            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["UserID"].Value == "clerk");
            grid.ClearSelection();
            row.Selected = true;
            // Changed with the password box left as shown, the user keeps its password.
            using (DialogDriver driver = new DialogDriver().On<frmConfigEditUser>(dlg =>
            {
                Find<NumericUpDown>(dlg, "numLevel").Value = 2;
                Find<Button>(dlg, "btnOK").PerformClick();
            }))
            {
                Find<Button>(page, "btnModify").PerformClick();
            }
            Assert.Equal(2, frmLogin.CheckLogin("clerk", "pw1").Level);
            using (DialogDriver driver = new DialogDriver())
            {
                // A driver with no handlers answers the delete confirmation with Yes; exactly one
                // message box is expected.
                Find<Button>(page, "btnDelete").PerformClick();
                Assert.Equal(1, driver.MessageBoxes);
            }

            // Deleting removes both the login and the user's rows in TbMenuUseInfo.
            Assert.Null(frmLogin.CheckLogin("clerk", "pw1"));
            Assert.DoesNotContain(ReadTable("TbMenuUseInfo").Rows.Cast<DataRow>(), r => (string)r["UserID"] == "clerk");
        }

        [Fact]
        public void AdminIsNotDeleted()
        {
            frmConfigUser page = ShowPage<frmConfigUser>(CConfigMenu.ConfigSubMenu.User);
            DataGridView grid = Find<DataGridView>(page, "dgvDataView");
            grid.ClearSelection();
            grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["UserID"].Value == "admin").Selected = true;

            using (DialogDriver driver = new DialogDriver())
            {
                // The same delete path as for other users shows one message box, answered with Yes
                // or OK, yet admin still logs in with admin/admin and keeps its menu rows.
                Find<Button>(page, "btnDelete").PerformClick();
                Assert.Equal(1, driver.MessageBoxes);
            }

            Assert.NotNull(frmLogin.CheckLogin("admin", "admin"));
            Assert.Contains(ReadTable("TbMenuUseInfo").Rows.Cast<DataRow>(), r => (string)r["UserID"] == "admin");
        }

        [Fact]
        public void DatabaseSwitchedToAnotherMdbAndUsed()
        {
            // Another main database, told apart by a user only it has.
            string strOther = Path.Combine(m_strDir, "Other.mdb");
            // Built from the schema's main-database section, so it has the TbLogin table that the
            // insert below writes to.
            Assert.True(CDBCreator.CreateDBIfMissing(strOther, Path.Combine(m_strDir, CDBCreator.SCHEMA_FILE_NAME), CDBCreator.SECTION_MAIN_DB));
            CDBManager manager = new CDBManager();
            int nDBID;
            Assert.Equal(1, manager.OpenDB((byte)AppDefines.AppDBConnectionType.OleDB, (byte)AppDefines.AppDBType.MDB,
                                           new DBManager.DBDefine.ConnectInfo_OLEDB() { strDataSource = strOther }, out nDBID));
            // The row is written straight into Other.mdb over OleDB, so the main database in use
            // has no such user, as the null login below checks.
            Assert.Equal(1, manager.ExcuteCmdByQuery(nDBID, "INSERT INTO TbLogin (UserID, UserPassword, UserLevel) VALUES ('other', 'pw2', 0)"));
            manager.CloseDB(nDBID);
            string strMain = AppDatabase.GetMainDBSourcePath();
            Assert.Null(frmLogin.CheckLogin("other", "pw2"));

            frmConfigDatabase page = ShowPage<frmConfigDatabase>(CConfigMenu.ConfigSubMenu.DatabaseSet);
            // The page starts with the path in use; only the text box is changed.
            Assert.Equal(strMain, Find<TextBox>(page, "txtMDBPath").Text);
            Find<TextBox>(page, "txtMDBPath").Text = strOther;

            // The connection test says it connects, and stores nothing.
            using (DialogDriver driver = new DialogDriver())
            {
                Find<Button>(page, "btnCheckMDBConnection").PerformClick();
                Assert.Equal(1, driver.MessageBoxes);
            }
            // Until Save is pressed, GetMainDBSourcePath still gives the first database.
            Assert.Equal(strMain, AppDatabase.GetMainDBSourcePath());

            PressSave();

            // After Save, logins are checked against Other.mdb.
            Assert.Equal(strOther, AppDatabase.GetMainDBSourcePath());
            Assert.NotNull(frmLogin.CheckLogin("other", "pw2"));
            // The setting is kept in the config DB: a new start opens the other database.
            Assert.True(AppInitialize.LoadAppConfiguration());
            Assert.Equal(strOther, AppDatabase.GetMainDBSourcePath());
        }
    }
}

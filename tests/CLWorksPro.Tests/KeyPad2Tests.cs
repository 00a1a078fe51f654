/*
 * Drives the keypad editor (frmKeyPad) opened from a real frmMain, with the application pointed at
 * a new temporary working directory that holds copies of the schema and Config files and freshly
 * created databases. Private editor members are reached by reflection through Field and Call, so
 * the tests run the same handlers the editor's buttons and menus use. Each modal window the editor
 * opens is handled by Answerer, a WinForms timer that ticks on the UI thread while the modal loop
 * runs, so a blocking Call returns once the window is confirmed. Transfer tests start a scale
 * server on a free port, make the one shipped scale row point at it through UseShippedScale, send
 * a layout, clear the keys and read the layout back. Dispose stops those servers, empties the
 * scale list and deletes the directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AlteVik;
using AlteVik.AppScale;
using CL_Works_Pro;
using CommManager;
using DBManager;
using KeyPad;
using ScaleStandIn;
using Xunit;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;
using AppDefines = AlteVik.AppDefines;

namespace CLWorksPro.Tests
{
    /// <summary>
    /// The keypad editor's categories and pages, and its transfer to and from the scales.
    /// The editor's dialogs and message boxes are answered by a timer, as a user would.
    /// </summary>
    [Collection("AppPath")]
    public class KeyPad2Tests : IDisposable
    {
        private readonly string m_strDir;
        /// <summary>
        /// Stop actions of the servers a test starts, run in Dispose so a failing test still frees
        /// its port.
        /// </summary>
        private readonly List<System.Action> m_stops = new List<System.Action>();

        public KeyPad2Tests()
        {
            string strBin = AppDomain.CurrentDomain.BaseDirectory;
            m_strDir = Path.Combine(Path.GetTempPath(), "clw-keypad2-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(m_strDir, "Config"));
            // The schema and Config files are copied into the new directory before AppPath points
            // there; the databases are then created and the configuration loaded.
            File.Copy(Path.Combine(strBin, CDBCreator.SCHEMA_FILE_NAME), Path.Combine(m_strDir, CDBCreator.SCHEMA_FILE_NAME));
            foreach (string strFile in Directory.GetFiles(Path.Combine(strBin, "Config")))
                File.Copy(strFile, Path.Combine(m_strDir, "Config", Path.GetFileName(strFile)));
            // Cleared so no config database path left by another test is used.
            AppPath.AppConfigDBPath = null;
            AppPath.AppWorkingPath = m_strDir;
            AppPath.AppDocumentPath = m_strDir;
            Assert.True(CDBCreator.CreateDatabaseFiles());
            Assert.True(AppInitialize.LoadAppConfiguration());
            AppInformation.UseDefaultDeptOnly = false;
        }

        public void Dispose()
        {
            foreach (System.Action stop in m_stops)
                stop();
            ScaleManager.ClearScaleList();
            // Deletion can fail while a file is still in use; that IOException is ignored so
            // cleanup does not fail the test.
            try { Directory.Delete(m_strDir, true); } catch (IOException) { }
        }

        #region helpers
        /// <summary>
        /// Reads a private instance field by name; a wrong name gives a null FieldInfo and the
        /// GetValue call throws.
        /// </summary>
        private static object Field(object obj, string strName)
        {
            return obj.GetType().GetField(strName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
        }

        /// <summary>
        /// Takes the first method with this name and argument count, public or not, so overloads of
        /// equal length are not told apart; exceptions come back wrapped in
        /// TargetInvocationException.
        /// </summary>
        private static object Call(object obj, string strName, params object[] args)
        {
            MethodInfo method = obj.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .First(m => m.Name == strName && m.GetParameters().Length == args.Length);
            return method.Invoke(obj, args);
        }

        /// <summary>
        /// Runs one statement on the main database with the application's own connection settings,
        /// then closes the handle.
        /// </summary>
        private static void Query(string strSQL)
        {
            CDBManager manager = new CDBManager();
            int nDBID;
            Assert.Equal(1, manager.OpenDB((byte)AppDatabase.GetMainDBConnectionType(), (byte)AppDatabase.GetMainDatabaseType(),
                                           AppDatabase.AppDBConnectInfo(), out nDBID));
            Assert.Equal(1, manager.ExcuteCmdByQuery(nDBID, strSQL));
            manager.CloseDB(nDBID);
        }

        /// <summary>The layout becomes the editor's last file, so the editor opens it.</summary>
        private void UseLayout(IKeypadData data)
        {
            // The file goes into AppKeyPadPath and its path into LAST_KPD_FILE of the KEYPAD
            // section, which the editor reads when it opens.
            string strKPD = Path.Combine(AppPath.AppKeyPadPath, "layout.kpd");
            string strMsg;
            Assert.True(HandleKPDFile.SerializeKeyPadDataFile(data, strKPD, out strMsg), strMsg);
            WinAPI.SetInIValue("KEYPAD", "LAST_KPD_FILE", strKPD, AppPath.AppConfigFilePath);
        }

        /// <summary>
        /// The shipped scale row of that name (CLWorksPro.sql), moved to the stand-in's port, is
        /// the only scale in the list.
        /// </summary>
        private static void UseShippedScale(string strName, int nPort)
        {
            // Single fails if the shipped data holds no row of that name, or more than one.
            ScaleInfo scale = ScaleManager.GetScaleList().Single(s => s.strName == strName);
            scale.nTcpPort = nPort;
            // The key is built from address and port, e.g. address A with port 5000 gives
            // "A_5000", so it is rebuilt after the port changes.
            scale.strScaleKey = string.Format("{0}_{1}", scale.strIPAddress, scale.nTcpPort);
            // Replacing the whole list leaves this row as the only transfer target.
            ScaleManager.SetScaleList(new List<ScaleInfo> { scale });
        }

        /// <summary>
        /// The new-layout dialog: the tab, each combo's entry (name, then the entry's text), then
        /// the list item whose caption holds strItem. Other dialogs are left as they come.
        /// </summary>
        private static void PickLayout(Form form, string strTab, string strItem, params string[] arrCombo)
        {
            // Answerer passes keypad dialogs here as well; those are confirmed as they are.
            if (!(form is frmSelectKeyPadLayout))
                return;
            ((TabControl)Field(form, "tabKeypad")).SelectedTab = (TabPage)Field(form, strTab);
            // arrCombo holds pairs: the combo's field name, then the entry's leading text, matched
            // as "[text," so that "CL5000" selects "[CL5000," and not "[CL5000J,".
            for (int i = 0; i < arrCombo.Length; i += 2)
            {
                ComboBox cmb = (ComboBox)Field(form, arrCombo[i]);
                // If no entry matches, FindIndex gives -1 and the combo is left with nothing
                // selected.
                cmb.SelectedIndex = cmb.Items.Cast<object>().ToList().FindIndex(o => o.ToString().StartsWith("[" + arrCombo[i + 1] + ","));
            }
            // The list view's field is "lstview" plus the tab name minus its first three letters,
            // so "tabCL5000" gives "lstviewCL5000"; First throws if no caption holds strItem.
            ListView lst = (ListView)Field(form, "lstview" + strTab.Substring(3));
            lst.Items.Cast<ListViewItem>().First(x => x.Text.Contains(strItem)).Selected = true;
        }

        /// <summary>
        /// Answers every modal window the editor opens: the dialog given gets its answer and is
        /// confirmed, a message box gets Yes (or OK), the transfer window is started and closed
        /// when done.
        /// </summary>
        private class Answerer : IDisposable
        {
            /// <summary>
            /// A WinForms timer ticks on the UI thread even while a modal dialog's loop runs, which
            /// is how it reaches windows opened by a call the test is blocked in.
            /// </summary>
            private readonly Timer m_timer = new Timer() { Interval = 100 };
            /// <summary>
            /// Form instances already handled, so each window is answered only once.
            /// </summary>
            private readonly HashSet<Form> m_answered = new HashSet<Form>();
            /// <summary>
            /// Fixed when the Answerer is created: after 90 seconds a transfer still running is
            /// cancelled.
            /// </summary>
            private readonly DateTime m_deadline = DateTime.Now.AddSeconds(90);
            /// <summary>
            /// Fills a keypad or layout dialog before it is confirmed; tests replace it between
            /// steps.
            /// </summary>
            public Action<Form> Dialog;
            /// <summary>
            /// Text of every message box seen, in order; tests check its count or content.
            /// </summary>
            public List<string> Messages = new List<string>();
            /// <summary>
            /// Whether Start was pressed on the transfer window now open; reset when it closes, so
            /// the next transfer window is started again.
            /// </summary>
            private bool m_started;

            public Answerer()
            {
                m_timer.Tick += Tick;
                m_timer.Start();
            }

            private void Tick(object sender, EventArgs e)
            {
                // ToList copies OpenForms first, because clicking a button can close forms while
                // the loop runs.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    // frmMain's loading window is a plain Form
                    if (!form.Visible || form is frmMain || form is frmKeyPad || form.GetType() == typeof(Form))
                        continue;
                    if (m_answered.Contains(form))
                        continue;
                    frmTransmit wnd = form as frmTransmit;
                    if (wnd != null)
                    {
                        // On the first tick the transfer is started; on later ticks the window is
                        // closed once finished, or cancelled and closed after the deadline.
                        if (!m_started)
                        {
                            m_started = true;
                            Press(wnd, "btnStart");
                        }
                        else if (wnd.IsFinished || DateTime.Now > m_deadline)
                        {
                            if (!wnd.IsFinished)
                                Press(wnd, "btnCancel");
                            // posted: closing hands the replies on, which may show a message box
                            // that this timer answers once its tick has returned
                            wnd.BeginInvoke((System.Action)(() => Press(wnd, "btnClose")));
                            m_answered.Add(wnd);
                            m_started = false;
                        }
                        continue;
                    }
                    m_answered.Add(form);
                    // Keypad dialogs and the layout dialog get their answer from Dialog, then are
                    // confirmed through their AcceptButton.
                    if (form is frmKeyPadDialogBase || form is frmSelectKeyPadLayout)
                    {
                        if (Dialog != null)
                            Dialog(form);
                        ((Button)form.AcceptButton).PerformClick();
                    }
                    else
                    {
                        // a message box (Mono's MessageBoxForm keeps its text in msgbox_text)
                        Messages.Add(form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(form) as string ?? form.Text);
                        // the first button: OK or Yes
                        Button btn = form.Controls.OfType<Button>().FirstOrDefault();
                        // A window with no button is closed instead.
                        if (btn != null)
                            btn.PerformClick();
                        else
                            form.Close();
                    }
                }
            }

            /// <summary>
            /// Find searches nested controls too; Single fails unless exactly one control has that
            /// name.
            /// </summary>
            private static void Press(Form wnd, string strButton)
            {
                ((Button)wnd.Controls.Find(strButton, true).Single()).PerformClick();
            }

            public void Dispose()
            {
                m_timer.Dispose();
            }
        }

        /// <summary>
        /// Fills the dialog's public txtNo and txtName; null leaves the value the dialog offered,
        /// which the tests rely on to check what is offered.
        /// </summary>
        private static void Answer(Form form, string strNo, string strName)
        {
            TextBox txtNo = (TextBox)form.GetType().GetField("txtNo").GetValue(form);
            TextBox txtName = (TextBox)form.GetType().GetField("txtName").GetValue(form);
            if (strNo != null) txtNo.Text = strNo;
            if (strName != null) txtName.Text = strName;
        }

        /// <summary>
        /// Makes every row whose code equals nCode current and selected, and optionally ticks its
        /// check column; rows with other codes are not deselected.
        /// </summary>
        private static void SelectRow(DataGridView dgv, string strCodeColumn, int nCode, string strCheckColumn = null)
        {
            foreach (DataGridViewRow row in dgv.Rows)
            {
                if (Convert.ToInt32(row.Cells[strCodeColumn].Value) == nCode)
                {
                    dgv.CurrentCell = row.Cells[strCodeColumn];
                    row.Selected = true;
                    if (strCheckColumn != null)
                        row.Cells[strCheckColumn].Value = true;
                }
            }
        }
        #endregion

        [Fact]
        public void CategoryAndPageAreAddedRenamedAndDeleted()
        {
            // Department 5 is the only code the category step below can take.
            Query("INSERT INTO TbDepartment (Code, DeptName, Speedkey) VALUES (5, 'Fruit', 0)");
            UseLayout(new KeyPadDataV2(ScaleModel.CL7200, ScaleType.Pole));

            using (frmMain main = new frmMain())
            using (Answerer answerer = new Answerer())
            {
                main.Show();
                Application.DoEvents();
                frmKeyPad editor = main.ShowKeyPadScreen();
                // IsType fails unless the opened layout is a KeyPadDataV2.
                KeyPadDataV2 data = Assert.IsType<KeyPadDataV2>(Field(editor, "m_currKeyPadData"));
                DataGridView dgvCategory = (DataGridView)Field(editor, "dgvCategory");
                DataGridView dgvPage = (DataGridView)Field(editor, "dgvPage");

                // No department 7: the category is refused.
                answerer.Dialog = f => Answer(f, "7", "Nuts");
                // Call blocks while the modal dialog is open; Answerer fills and confirms it.
                Call(editor, "DoAddCategory");
                // Categories and pages are read by index, one below their code: department 7 would
                // sit at index 6, category 5 at 4 and page 2 at 1.
                Assert.Null(data.GetCategory(6));
                // The refusal shows exactly one message box.
                Assert.Single(answerer.Messages);

                // Department 5 exists: the dialog offers code 5.
                answerer.Dialog = f => Answer(f, null, "Fruit");
                Call(editor, "DoAddCategory");
                Assert.Equal("Fruit", data.GetCategory(4).Name);
                // A new category comes with its first page at index 0.
                Assert.NotNull(data.GetPage(4, 0));

                // ">>" (next category) goes from category 1 to category 5, "<<" back.
                object selecter = Field(editor, "pageCategorySelecter");
                Call(editor, "OnMoveCategoryPage", selecter, MoveType.Category, 1);
                // The current category is held as an index, so category 5 reads as 4.
                Assert.Equal(4, (int)Field(editor, "m_nCurrCategoryIndex"));
                Call(editor, "OnMoveCategoryPage", selecter, MoveType.Category, -1);
                Assert.Equal(0, (int)Field(editor, "m_nCurrCategoryIndex"));

                // The edit and add handlers act on the selected category, so it is selected before
                // each step.
                SelectRow(dgvCategory, "colCategoryCode", 5);
                answerer.Dialog = f => Answer(f, null, "Fresh fruit");
                Call(editor, "DoEditCategory");
                Assert.Equal("Fresh fruit", data.GetCategory(4).Name);

                // A page: the dialog offers page 2 of category 5.
                SelectRow(dgvCategory, "colCategoryCode", 5);
                answerer.Dialog = f => Answer(f, null, "Two");
                Call(editor, "DoAddPage");
                Assert.Equal("Two", data.GetPage(4, 1).Name);

                SelectRow(dgvCategory, "colCategoryCode", 5);
                SelectRow(dgvPage, "colPageCode", 2);
                answerer.Dialog = f => Answer(f, null, "Second");
                Call(editor, "DoEditPage");
                Assert.Equal("Second", data.GetPage(4, 1).Name);

                SelectRow(dgvCategory, "colCategoryCode", 5);
                // Reloads the page grid for category index 4 so page 2 is listed and can be
                // ticked.
                Call(editor, "RefreshPageDgv", 4);
                // Ticking the check column marks page 2 for deletion.
                SelectRow(dgvPage, "colPageCode", 2, "colPageChk");
                Call(editor, "DoDeletePage");
                Assert.Null(data.GetPage(4, 1));
                Assert.NotNull(data.GetPage(4, 0));

                // Only the ticked category is deleted; category 1 at index 0 stays.
                SelectRow(dgvCategory, "colCategoryCode", 5, "colCategoryChk");
                Call(editor, "DoDeleteCategory");
                Assert.Null(data.GetCategory(4));
                Assert.NotNull(data.GetCategory(0));
                // Closed inside the using block so the forms are shut before the Answerer timer is
                // disposed.
                main.Close();
            }
        }

        /// <summary>
        /// A CL5000J Bench layout made in the layout dialog goes to the shipped CL5000J row's scale
        /// (stand-in), its keys are cleared, and "read from scale" brings the same keys back.
        /// </summary>
        [Fact]
        public void CL5000JLayoutSentToTheShippedRowIsReadBackEqual()
        {
            Cl5kJrScale scale = new Cl5kJrScale();
            scale.Start(0);
            // Registered at once so Dispose stops the server even if an assertion below fails.
            m_stops.Add(scale.Stop);
            UseShippedScale("CL5000J", scale.Port);

            using (frmMain main = new frmMain())
            using (Answerer answerer = new Answerer())
            {
                // Bench layout from the CL5000 tab with model CL5000J in cmbSelectModel.
                answerer.Dialog = f => PickLayout(f, "tabCL5000", "Bench", "cmbSelectModel", "CL5000J");
                main.Show();
                Application.DoEvents();
                frmKeyPad editor = main.ShowKeyPadScreen();
                // Keys are indexed [row][column], matching the last two arguments of GetKeyData:
                // keys[1][3] is read back at (0, 0, 1, 3).
                CtrlKeyMain[][] keys = (CtrlKeyMain[][])Field(editor, "m_ArrCtrlSpeedKey");
                editor.ApplyDataToCtrlKey(keys[0][0], new DragDropItem(KeyItem.PLU, 101, 0, "Apple"));
                editor.ApplyDataToCtrlKey(keys[1][3], new DragDropItem(KeyItem.PLU, 202, 0, "Pear"));
                // The transfer window this opens is started and closed by Answerer.
                Assert.True(editor.OnCallFunctions(AppDefines.AppFuncCode.SEND_KEY_PAD_DATA));

                // Clearing the keys first shows that the values checked below came back from the
                // scale.
                Call(editor, "btnClearAllKey_Click", editor, EventArgs.Empty);
                // SAVE_KEY_PAD_DATA runs the read from the scale here, as the replaced
                // m_currKeyPadData checked below shows.
                Assert.True(editor.OnCallFunctions(AppDefines.AppFuncCode.SAVE_KEY_PAD_DATA));

                IKeypadData read = (IKeypadData)Field(editor, "m_currKeyPadData");
                Assert.Equal(ScaleModel.CL5000J, read.Model);
                Assert.Equal(101, read.GetKeyData(0, 0, 0, 0).NormalKeyData.KeyItemValue);
                Assert.Equal(202, read.GetKeyData(0, 0, 1, 3).NormalKeyData.KeyItemValue);
                // A key that was never set comes back empty.
                Assert.Equal(KeyItem.None, read.GetKeyData(0, 0, 1, 2).NormalKeyData.KeyItemType);
                // The whole send and read passed without any message box.
                Assert.Empty(answerer.Messages);
                main.Close();
            }
        }

        /// <summary>
        /// A CL8000 Standard layout made in the layout dialog goes to the shipped CL8000 row's scale
        /// (8000 stand-in) with each PLU's department, and comes back by "read from scale". A key
        /// that "Clear all" emptied takes a PLU again.
        /// </summary>
        [Fact]
        public void CL8000LayoutSentToTheShippedRowIsReadBackEqual()
        {
            // PLU 201 belongs to department 2, which the keypad data sent to the scale must carry.
            Query("INSERT INTO TbDepartment (Code, DeptName, Speedkey) VALUES (2, 'Fish', 2)");
            Query("INSERT INTO TbPlu (DeptNo, PluNo, ItemCode, PluType, Name1, UnitPrice) VALUES (2, 201, 201, 1, 'Salmon', 20)");
            HttpScale scale = new HttpScale();
            scale.Start(0);
            m_stops.Add(scale.Stop);
            UseShippedScale("CL8000", scale.Port);

            using (frmMain main = new frmMain())
            using (Answerer answerer = new Answerer())
            {
                // Two combo pairs: type "Standard_15in" in cmbSelectType and "Full" in
                // cmbKeypadType.
                answerer.Dialog = f => PickLayout(f, "tabCL8000", "full 7x4", "cmbSelectType", "Standard_15in", "cmbKeypadType", "Full");
                main.Show();
                Application.DoEvents();
                frmKeyPad editor = main.ShowKeyPadScreen();
                CtrlKeyMain[][] keys = (CtrlKeyMain[][])Field(editor, "m_ArrCtrlSpeedKey");
                editor.ApplyDataToCtrlKey(keys[0][0], new DragDropItem(KeyItem.PLU, 201, 0, "Salmon"));
                // The first key is cleared by "Clear all" and then set again with the same PLU.
                Call(editor, "btnClearAllKey_Click", editor, EventArgs.Empty);
                editor.ApplyDataToCtrlKey(keys[0][0], new DragDropItem(KeyItem.PLU, 201, 0, "Salmon"));
                editor.ApplyDataToCtrlKey(keys[1][2], new DragDropItem(KeyItem.PLU, 55, 0, "Bread"));
                Assert.True(editor.OnCallFunctions(AppDefines.AppFuncCode.SEND_KEY_PAD_DATA));
                // Asks the server directly which keypad it holds, apart from the editor's own
                // read.
                string strHeld = new System.Net.WebClient().DownloadString("http://127.0.0.1:" + scale.Port + "/keypads/info");
                // [^}]* stops at the object's closing brace, so departmentId 2 must sit in the
                // same JSON object as productId 201.
                Assert.Matches("\"productId\":201,[^}]*\"departmentId\":2", strHeld);

                Call(editor, "btnClearAllKey_Click", editor, EventArgs.Empty);
                Assert.True(editor.OnCallFunctions(AppDefines.AppFuncCode.SAVE_KEY_PAD_DATA));

                IKeypadData read = (IKeypadData)Field(editor, "m_currKeyPadData");
                // The read layout must keep the full type, not only the model.
                Assert.Equal(ScaleType.CL8000_Standard_15in_full_7x4, read.Type);
                Assert.Equal(201, read.GetKeyData(0, 0, 0, 0).NormalKeyData.KeyItemValue);
                Assert.Equal(55, read.GetKeyData(0, 0, 1, 2).NormalKeyData.KeyItemValue);
                // The key between the two set keys comes back empty.
                Assert.Equal(KeyItem.None, read.GetKeyData(0, 0, 1, 1).NormalKeyData.KeyItemType);
                Assert.Empty(answerer.Messages);
                main.Close();
            }
        }

        /// <summary>
        /// A CL5000 layout read from the CL5000J row: the CL5000J's reply is refused with a message
        /// and the layout being edited stays.
        /// </summary>
        [Fact]
        public void LayoutOfAnotherModelIsRefusedOnRead()
        {
            Cl5kJrScale scale = new Cl5kJrScale();
            scale.Start(0);
            m_stops.Add(scale.Stop);
            UseShippedScale("CL5000J", scale.Port);

            using (frmMain main = new frmMain())
            using (Answerer answerer = new Answerer())
            {
                // The layout is for model CL5000 while the target row is CL5000J, so the reply
                // read back is for another model.
                answerer.Dialog = f => PickLayout(f, "tabCL5000", "Bench", "cmbSelectModel", "CL5000");
                main.Show();
                Application.DoEvents();
                frmKeyPad editor = main.ShowKeyPadScreen();
                CtrlKeyMain[][] keys = (CtrlKeyMain[][])Field(editor, "m_ArrCtrlSpeedKey");
                editor.ApplyDataToCtrlKey(keys[0][0], new DragDropItem(KeyItem.PLU, 101, 0, "Apple"));
                Assert.True(editor.OnCallFunctions(AppDefines.AppFuncCode.SEND_KEY_PAD_DATA));
                // Kept by reference to check that the read leaves this very object in place.
                object before = Field(editor, "m_currKeyPadData");
                Assert.Equal(ScaleModel.CL5000, ((IKeypadData)before).Model);

                Assert.True(editor.OnCallFunctions(AppDefines.AppFuncCode.SAVE_KEY_PAD_DATA));
                // Lets the posted close of the transfer window run, with the message box it shows,
                // before the checks.
                Application.DoEvents();
                // Same checks identity, so an equal copy loaded from the reply would fail.
                Assert.Same(before, Field(editor, "m_currKeyPadData"));
                // Exactly one message box, with this text.
                Assert.Equal(new[] { "Model or Type Mismatched!" }, answerer.Messages);
                main.Close();
            }
        }
    }
}

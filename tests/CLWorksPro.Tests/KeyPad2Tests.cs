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
        private readonly List<System.Action> m_stops = new List<System.Action>();

        public KeyPad2Tests()
        {
            string strBin = AppDomain.CurrentDomain.BaseDirectory;
            m_strDir = Path.Combine(Path.GetTempPath(), "clw-keypad2-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(m_strDir, "Config"));
            File.Copy(Path.Combine(strBin, CDBCreator.SCHEMA_FILE_NAME), Path.Combine(m_strDir, CDBCreator.SCHEMA_FILE_NAME));
            foreach (string strFile in Directory.GetFiles(Path.Combine(strBin, "Config")))
                File.Copy(strFile, Path.Combine(m_strDir, "Config", Path.GetFileName(strFile)));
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
            try { Directory.Delete(m_strDir, true); } catch (IOException) { }
        }

        #region helpers
        private static object Field(object obj, string strName)
        {
            return obj.GetType().GetField(strName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
        }

        private static object Call(object obj, string strName, params object[] args)
        {
            MethodInfo method = obj.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .First(m => m.Name == strName && m.GetParameters().Length == args.Length);
            return method.Invoke(obj, args);
        }

        private static void Query(string strSQL)
        {
            CDBManager manager = new CDBManager();
            int nDBID;
            Assert.Equal(1, manager.OpenDB((byte)AppDatabase.GetMainDBConnectionType(), (byte)AppDatabase.GetMainDatabaseType(),
                                           AppDatabase.AppDBConnectInfo(), out nDBID));
            Assert.Equal(1, manager.ExcuteCmdByQuery(nDBID, strSQL));
            manager.CloseDB(nDBID);
        }

        private static CtrlKeyMain NewPLUKey(ScaleModel model, ScaleType type, int nPLU, string strName)
        {
            CtrlKeyMain key = new CtrlKeyMain(null, model, type, false);
            key.SetCtrlSubKey(true, KeyItem.PLU, nPLU, 0, strName);
            return key;
        }

        /// <summary>The layout becomes the editor's last file, so the editor opens it.</summary>
        private void UseLayout(IKeypadData data)
        {
            string strKPD = Path.Combine(AppPath.AppKeyPadPath, "layout.kpd");
            string strMsg;
            Assert.True(HandleKPDFile.SerializeKeyPadDataFile(data, strKPD, out strMsg), strMsg);
            WinAPI.SetInIValue("KEYPAD", "LAST_KPD_FILE", strKPD, AppPath.AppConfigFilePath);
        }

        private static ScaleInfo UseScale(string strModel, ScaleType type, int nPort)
        {
            ScaleInfo scale = new ScaleInfo();
            scale.ScaleCommType = ScaleNetworkType.TCPIP;
            scale.strModel = strModel;
            scale.nType = (int)type;
            scale.strName = "Scale " + nPort;
            scale.strVersion = "2.1.8,1.7,1";
            scale.strIPAddress = "127.0.0.1";
            scale.nTcpPort = nPort;
            scale.strScaleKey = string.Format("{0}_{1}", scale.strIPAddress, scale.nTcpPort);
            ScaleManager.SetScaleList(new List<ScaleInfo> { scale });
            return scale;
        }

        /// <summary>
        /// Answers every modal window the editor opens: the dialog given gets its answer and is
        /// confirmed, a message box gets Yes (or OK), the transfer window is started and closed
        /// when done.
        /// </summary>
        private class Answerer : IDisposable
        {
            private readonly Timer m_timer = new Timer() { Interval = 100 };
            private readonly HashSet<Form> m_answered = new HashSet<Form>();
            private readonly DateTime m_deadline = DateTime.Now.AddSeconds(90);
            public Action<Form> Dialog;
            public List<string> Messages = new List<string>();
            private bool m_started;

            public Answerer()
            {
                m_timer.Tick += Tick;
                m_timer.Start();
            }

            private void Tick(object sender, EventArgs e)
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!form.Visible || form is frmMain || form is frmKeyPad)
                        continue;
                    frmTransmit wnd = form as frmTransmit;
                    if (wnd != null)
                    {
                        if (!m_started)
                        {
                            m_started = true;
                            Press(wnd, "btnStart");
                        }
                        else if (wnd.IsFinished || DateTime.Now > m_deadline)
                        {
                            if (!wnd.IsFinished)
                                Press(wnd, "btnCancel");
                            Press(wnd, "btnClose");
                            m_started = false;
                        }
                        continue;
                    }
                    if (m_answered.Contains(form))
                        continue;
                    m_answered.Add(form);
                    if (form is frmKeyPadDialogBase)
                    {
                        if (Dialog != null)
                            Dialog(form);
                        ((Button)form.AcceptButton).PerformClick();
                    }
                    else
                    {
                        // a message box
                        Messages.Add(string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text)));
                        // the first button: OK or Yes
                        Button btn = form.Controls.OfType<Button>().FirstOrDefault();
                        if (btn != null)
                            btn.PerformClick();
                        else
                            form.Close();
                    }
                }
            }

            private static void Press(Form wnd, string strButton)
            {
                ((Button)wnd.Controls.Find(strButton, true).Single()).PerformClick();
            }

            public void Dispose()
            {
                m_timer.Dispose();
            }
        }

        private static void Answer(Form form, string strNo, string strName)
        {
            TextBox txtNo = (TextBox)form.GetType().GetField("txtNo").GetValue(form);
            TextBox txtName = (TextBox)form.GetType().GetField("txtName").GetValue(form);
            if (strNo != null) txtNo.Text = strNo;
            if (strName != null) txtName.Text = strName;
        }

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
            Query("INSERT INTO TbDepartment (Code, DeptName, Speedkey) VALUES (5, 'Fruit', 0)");
            UseLayout(new KeyPadDataV2(ScaleModel.CL7200, ScaleType.Pole));

            using (frmMain main = new frmMain())
            using (Answerer answerer = new Answerer())
            {
                main.Show();
                Application.DoEvents();
                frmKeyPad editor = main.ShowKeyPadScreen();
                KeyPadDataV2 data = Assert.IsType<KeyPadDataV2>(Field(editor, "m_currKeyPadData"));
                DataGridView dgvCategory = (DataGridView)Field(editor, "dgvCategory");
                DataGridView dgvPage = (DataGridView)Field(editor, "dgvPage");

                // No department 7: the category is refused.
                answerer.Dialog = f => Answer(f, "7", "Nuts");
                Call(editor, "DoAddCategory");
                Assert.Null(data.GetCategory(6));
                Assert.Single(answerer.Messages);

                // Department 5 exists: the dialog offers code 5.
                answerer.Dialog = f => Answer(f, null, "Fruit");
                Call(editor, "DoAddCategory");
                Assert.Equal("Fruit", data.GetCategory(4).Name);
                Assert.NotNull(data.GetPage(4, 0));

                // ">>" (next category) goes from category 1 to category 5, "<<" back.
                object selecter = Field(editor, "pageCategorySelecter");
                Call(editor, "OnMoveCategoryPage", selecter, MoveType.Category, 1);
                Assert.Equal(4, (int)Field(editor, "m_nCurrCategoryIndex"));
                Call(editor, "OnMoveCategoryPage", selecter, MoveType.Category, -1);
                Assert.Equal(0, (int)Field(editor, "m_nCurrCategoryIndex"));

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
                Call(editor, "RefreshPageDgv", 4);
                SelectRow(dgvPage, "colPageCode", 2, "colPageChk");
                Call(editor, "DoDeletePage");
                Assert.Null(data.GetPage(4, 1));
                Assert.NotNull(data.GetPage(4, 0));

                SelectRow(dgvCategory, "colCategoryCode", 5, "colCategoryChk");
                Call(editor, "DoDeleteCategory");
                Assert.Null(data.GetCategory(4));
                Assert.NotNull(data.GetCategory(0));
                main.Close();
            }
        }

        /// <summary>
        /// A CL5000J layout (Key records) goes to the stand-in scale and comes back by "read from
        /// scale" with the same keys.
        /// </summary>
        [Fact]
        public void LayoutSentToTheScaleIsReadBackEqual()
        {
            Cl5kJrScale scale = new Cl5kJrScale();
            scale.Start(0);
            m_stops.Add(scale.Stop);
            UseScale("CL5000J", ScaleType.Bench, scale.Port);

            KeyPadData layout = new KeyPadData(ScaleModel.CL5000J, ScaleType.Bench);
            layout.DepartmentNo = 1;
            layout.SetKeyData(NewPLUKey(ScaleModel.CL5000J, ScaleType.Bench, 101, "Apple"), 0, 0, 0, 0);
            layout.SetKeyData(NewPLUKey(ScaleModel.CL5000J, ScaleType.Bench, 202, "Pear"), 0, 0, 1, 3);
            UseLayout(layout);

            using (frmMain main = new frmMain())
            using (Answerer answerer = new Answerer())
            {
                main.Show();
                Application.DoEvents();
                frmKeyPad editor = main.ShowKeyPadScreen();
                Assert.True(editor.OnCallFunctions(AppDefines.AppFuncCode.SEND_KEY_PAD_DATA));

                // The keys are cleared in the editor, then read back from the scale.
                CtrlKeyMain[][] keys = (CtrlKeyMain[][])Field(editor, "m_ArrCtrlSpeedKey");
                Call(editor, "ClearKey", new List<CtrlKeyMain>() { keys[0][0], keys[1][3] });
                Assert.Equal(KeyItem.None, keys[0][0].NormalKey.Item);
                object before = Field(editor, "m_currKeyPadData");
                Assert.True(editor.OnCallFunctions(AppDefines.AppFuncCode.SAVE_KEY_PAD_DATA));

                IKeypadData read = (IKeypadData)Field(editor, "m_currKeyPadData");
                Assert.NotSame(before, read);
                Assert.Equal(ScaleModel.CL5000J, read.Model);
                Assert.Equal(101, read.GetKeyData(0, 0, 0, 0).NormalKeyData.KeyItemValue);
                Assert.Equal(KeyItem.PLU, read.GetKeyData(0, 0, 1, 3).NormalKeyData.KeyItemType);
                Assert.Equal(202, read.GetKeyData(0, 0, 1, 3).NormalKeyData.KeyItemValue);
                Assert.Equal(KeyItem.None, read.GetKeyData(0, 0, 1, 2).NormalKeyData.KeyItemType);
                main.Close();
            }
        }

        /// <summary>
        /// A CL8000 layout goes to the 8000 stand-in (its keypad size, then the Key8000 of the
        /// chosen category) and comes back by "read from scale" with the same key.
        /// </summary>
        [Fact]
        public void CL8000LayoutSentToTheScaleIsReadBack()
        {
            HttpScale scale = new HttpScale();
            scale.Start(0);
            m_stops.Add(scale.Stop);
            UseScale("CL8000", ScaleType.CL8000_Standard_15in_full_7x4, scale.Port).strVersion = "1.0.0.0";

            KeyPadData layout = new KeyPadData(ScaleModel.CL8000, ScaleType.CL8000_Standard_15in_full_7x4);
            layout.DepartmentNo = KeypadTools.DEFAULT_CL7200_SELF_DEPT_NO;
            layout.SetKeyData(NewPLUKey(ScaleModel.CL8000, ScaleType.CL8000_Standard_15in_full_7x4, 55, "Bread"), 1, 0, 1, 2);
            UseLayout(layout);

            using (frmMain main = new frmMain())
            using (Answerer answerer = new Answerer())
            {
                // category 2 (index 1) is the one sent
                answerer.Dialog = form => ((NumericUpDown)Field(form, "numCategory")).Value = 2;
                main.Show();
                Application.DoEvents();
                frmKeyPad editor = main.ShowKeyPadScreen();
                Assert.True(editor.OnCallFunctions(AppDefines.AppFuncCode.SEND_KEY_PAD_DATA));

                object before = Field(editor, "m_currKeyPadData");
                Assert.True(editor.OnCallFunctions(AppDefines.AppFuncCode.SAVE_KEY_PAD_DATA));

                IKeypadData read = (IKeypadData)Field(editor, "m_currKeyPadData");
                Assert.NotSame(before, read);
                Assert.Equal(ScaleModel.CL8000, read.Model);
                Assert.Equal(KeyItem.PLU, read.GetKeyData(1, 0, 1, 2).NormalKeyData.KeyItemType);
                Assert.Equal(55, read.GetKeyData(1, 0, 1, 2).NormalKeyData.KeyItemValue);
                Assert.Equal(KeyItem.None, read.GetKeyData(1, 0, 0, 0).NormalKeyData.KeyItemType);
                main.Close();
            }
        }

        [Fact]
        public void LayoutOfAnotherModelIsRefusedOnRead()
        {
            KeyPadData layout = new KeyPadData(ScaleModel.CL5000J, ScaleType.Bench);
            layout.DepartmentNo = 1;
            UseLayout(layout);
            ScaleInfo other = UseScale("CL5000", ScaleType.Bench, 20001);

            Key key = new Key() { nNo = 1 };
            key.arrPLUCategory[0].arrPLUPage[0].arrPlu[0] = 77;
            AppDefines.StRecvDataFromScale recv = new AppDefines.StRecvDataFromScale()
            {
                strScaleKey = other.strScaleKey,
                nRecvCount = 1,
                objRecvData = new List<IData>() { key },
            };

            using (frmMain main = new frmMain())
            {
                main.Show();
                Application.DoEvents();
                frmKeyPad editor = main.ShowKeyPadScreen();
                object before = Field(editor, "m_currKeyPadData");
                editor.ReceiveDataFromMain(recv);
                Assert.Same(before, Field(editor, "m_currKeyPadData"));

                // The same reply from a CL5000J is applied.
                ScaleInfo same = UseScale("CL5000J", ScaleType.Bench, 20002);
                recv.strScaleKey = same.strScaleKey;
                editor.ReceiveDataFromMain(recv);
                IKeypadData read = (IKeypadData)Field(editor, "m_currKeyPadData");
                Assert.NotSame(before, read);
                Assert.Equal(77, read.GetKeyData(0, 0, 0, 0).NormalKeyData.KeyItemValue);
                main.Close();
            }
        }
    }
}

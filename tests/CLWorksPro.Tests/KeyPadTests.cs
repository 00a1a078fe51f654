/*
 * Tests keypad layouts at two levels: the layout data classes and HandleKPDFile on their own, and
 * the frmKeyPad editor opened from a main window. Each test gets a new temp folder with the
 * schema, Config.cfg and ZaldetorMenu.ini, fresh database files and a loaded configuration, in the
 * same "AppPath" collection as the config tests. Layout files are written with
 * SerializeKeyPadDataFile and read back with DeserializeKeyPadDataFile to check that keys, merges
 * and department numbers survive the round trip. Editor tests reach its private fields and methods
 * through reflection and answer its modal dialogs with Windows Forms timers that poll the open
 * forms. Setting LAST_KPD_FILE in the config file before the editor opens decides which layout it
 * starts with.
 */
using System;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AlteVik;
using DBManager;
using CL_Works_Pro;
using KeyPad;
using Xunit;

namespace CLWorksPro.Tests
{
    /// <summary>
    /// The keypad editor's layouts: .kpd files of the older and the V2 layouts, merged keys, a
    /// key's PLU and image, and the .kpc package.
    /// </summary>
    [Collection("AppPath")]
    public class KeyPadTests : IDisposable
    {
        /// <summary>
        /// A new folder for each test; Dispose deletes it recursively.
        /// </summary>
        private readonly string m_strDir;

        public KeyPadTests()
        {
            // Unlike the config tests, ZaldetorConfig.ini is not copied. AppPath is pointed at the
            // folder before the databases are created and the configuration is loaded.
            string strBin = AppDomain.CurrentDomain.BaseDirectory;
            m_strDir = Path.Combine(Path.GetTempPath(), "clw-keypad-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(m_strDir, "Config"));
            File.Copy(Path.Combine(strBin, CDBCreator.SCHEMA_FILE_NAME), Path.Combine(m_strDir, CDBCreator.SCHEMA_FILE_NAME));
            File.Copy(Path.Combine(strBin, "Config", "Config.cfg"), Path.Combine(m_strDir, "Config", "Config.cfg"));
            File.Copy(Path.Combine(strBin, "Config", "ZaldetorMenu.ini"), Path.Combine(m_strDir, "Config", "ZaldetorMenu.ini"));
            AppPath.AppConfigDBPath = null;
            AppPath.AppWorkingPath = m_strDir;
            AppPath.AppDocumentPath = m_strDir;
            Assert.True(CDBCreator.CreateDatabaseFiles());
            Assert.True(AppInitialize.LoadAppConfiguration());
        }

        public void Dispose()
        {
            // Only the folder is removed here; each editor test disposes its own main window and
            // timers in using blocks.
            Directory.Delete(m_strDir, true);
        }

        private static CtrlKeyMain NewPLUKey(ScaleModel model, ScaleType type, int nPLU, string strName)
        {
            // A key with no data of its own, then set to a PLU; tests read nPLU back as
            // KeyItemValue and strName as the label text.
            CtrlKeyMain key = new CtrlKeyMain(null, model, type, false);
            key.SetCtrlSubKey(true, KeyItem.PLU, nPLU, 0, strName);
            return key;
        }

        [Fact]
        public void NewLayoutsOfTwoModelsSavedAndOpenedKeepTheirKeys()
        {
            KeyPadData cl5000 = new KeyPadData(ScaleModel.CL5000, ScaleType.Bench);
            cl5000.DepartmentNo = 3;
            // SetKeyData and GetKeyData take four indexes; the key written at 1,0,2,3 is not found
            // at 0,0,2,3, so the first index counts.
            cl5000.SetKeyData(NewPLUKey(ScaleModel.CL5000, ScaleType.Bench, 101, "Apple"), 1, 0, 2, 3);

            KeyPadDataV2 cl7200 = new KeyPadDataV2(ScaleModel.CL7200, ScaleType.Pole);
            // Category 1 and page 1 are the first valid codes.
            Assert.NotNull(cl7200.GetPage(0, 0));
            cl7200.SetKeyData(NewPLUKey(ScaleModel.CL7200, ScaleType.Pole, 202, "Pear"), 0, 0, 1, 1);

            string strFile5000 = Path.Combine(m_strDir, "a.kpd"), strFile7200 = Path.Combine(m_strDir, "b.kpd");
            string strMsg;
            // strMsg is passed as the assertion message, so a failed save reports why.
            Assert.True(HandleKPDFile.SerializeKeyPadDataFile(cl5000, strFile5000, out strMsg), strMsg);
            Assert.True(HandleKPDFile.SerializeKeyPadDataFile(cl7200, strFile7200, out strMsg), strMsg);

            IKeypadData loaded;
            Assert.True(HandleKPDFile.DeserializeKeyPadDataFile(strFile5000, out loaded, out strMsg), strMsg);
            // Deserializing gives back the class the file was written from: KeyPadData for the
            // older layout and KeyPadDataV2 for V2.
            KeyPadData loaded5000 = Assert.IsType<KeyPadData>(loaded);
            Assert.Equal(3, loaded5000.DepartmentNo);
            IKeyData key = loaded5000.GetKeyData(1, 0, 2, 3);
            Assert.Equal(KeyItem.PLU, key.NormalKeyData.KeyItemType);
            Assert.Equal(101, key.NormalKeyData.KeyItemValue);
            Assert.Equal("Apple", key.NormalKeyData.LabelData.Text);
            Assert.Equal(KeyItem.None, loaded5000.GetKeyData(0, 0, 2, 3).NormalKeyData.KeyItemType);

            Assert.True(HandleKPDFile.DeserializeKeyPadDataFile(strFile7200, out loaded, out strMsg), strMsg);
            KeyPadDataV2 loaded7200 = Assert.IsType<KeyPadDataV2>(loaded);
            Assert.Equal(ScaleType.Pole, loaded7200.Type);
            key = loaded7200.GetKeyData(0, 0, 1, 1);
            Assert.Equal(KeyItem.PLU, key.NormalKeyData.KeyItemType);
            Assert.Equal(202, key.NormalKeyData.KeyItemValue);
            Assert.Equal("Pear", key.NormalKeyData.LabelData.Text);
        }

        [Fact]
        public void ABrokenFileIsRefused()
        {
            string strFile = Path.Combine(m_strDir, "broken.kpd");
            // Plain text that is not a layout file; reading it must fail and leave the out value
            // null.
            File.WriteAllText(strFile, "not a keypad");
            IKeypadData loaded;
            string strMsg;
            Assert.False(HandleKPDFile.DeserializeKeyPadDataFile(strFile, out loaded, out strMsg));
            Assert.Null(loaded);
        }

        private static T FindControl<T>(Control parent) where T : Control
        {
            // Depth first; a matching control is returned before its children are searched, and
            // null means none was found.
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

        private static object Field(object obj, string strName)
        {
            // Reads a private instance field declared on the object's own runtime type; with a
            // wrong name GetField returns null and the call throws.
            return obj.GetType().GetField(strName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
        }

        private static object Call(object obj, string strName, params object[] args)
        {
            // Takes the first non-public instance method with that name and argument count whose
            // first parameter accepts the first argument, which tells overloads apart; exceptions
            // thrown inside come wrapped in TargetInvocationException.
            MethodInfo method = obj.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
                .First(m => m.Name == strName && m.GetParameters().Length == args.Length && (args.Length == 0 || m.GetParameters()[0].ParameterType.IsInstanceOfType(args[0])));
            return method.Invoke(obj, args);
        }

        /// <summary>
        /// Answers the editor's modal dialogs while they are shown: picks the first CL5000 layout
        /// in the layout dialog and confirms the department dialog.
        /// </summary>
        private static Timer AnswerNewLayoutDialogs()
        {
            // Every 100 ms, on the UI thread and so also during a modal ShowDialog, it looks for
            // the dialogs that a new layout opens. Forms are not remembered, so a dialog still
            // open on a later tick is answered again.
            Timer timer = new Timer() { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form is frmSelectKeyPadLayout)
                    {
                        // The CL5000 tab and its first list item are chosen through private
                        // fields, then the OK handler is invoked directly with the form as sender.
                        TabControl tab = (TabControl)Field(form, "tabKeypad");
                        tab.SelectedTab = (TabPage)Field(form, "tabCL5000");
                        ListView lst = (ListView)Field(form, "lstviewCL5000");
                        lst.Items[0].Selected = true;
                        Call(form, "btnOK_Click", form, EventArgs.Empty);
                    }
                    else if (form is frmSelectDeptNo)
                    {
                        ((Button)form.AcceptButton).PerformClick();
                    }
                }
            };
            timer.Start();
            return timer;
        }

        [Fact]
        public void NewLayoutFromTheEditorIsSavedAndOpenedAgain()
        {
            using (frmMain main = new frmMain())
            using (Timer timer = AnswerNewLayoutDialogs())
            {
                // The timer is already running, since with no last file the editor asks for a
                // layout and a department as it opens.
                main.Show();
                Application.DoEvents();
                // No last file: the editor starts with a new layout.
                frmKeyPad editor = main.ShowKeyPadScreen();
                // The CL5000 tab chosen by the timer gives an older-style KeyPadData.
                KeyPadData data = Assert.IsType<KeyPadData>(Field(editor, "m_currKeyPadData"));
                Assert.Equal(ScaleModel.CL5000, data.Model);

                // The editor's key controls, indexed twice; the field is read again after FileNew
                // and after Open, in case either replaces the array.
                CtrlKeyMain[][] keys = (CtrlKeyMain[][])Field(editor, "m_ArrCtrlSpeedKey");
                editor.ApplyDataToCtrlKey(keys[1][2], new DragDropItem(KeyItem.PLU, 8, 0, "Lime"));
                string strKPD = Path.Combine(AppPath.AppKeyPadPath, "new.kpd");
                // Save is private and is called by reflection with the path; it returns whether
                // writing worked.
                Assert.True((bool)Call(editor, "Save", strKPD));

                // A new layout replaces it; opening the file brings the key back.
                Assert.True(editor.OnCallFunctions(AlteVik.AppDefines.AppFuncCode.FileNew));
                keys = (CtrlKeyMain[][])Field(editor, "m_ArrCtrlSpeedKey");
                // The new layout leaves the key empty, so the value found after Open must come
                // from the file.
                Assert.Equal(KeyItem.None, keys[1][2].NormalKey.Item);
                Assert.True((bool)Call(editor, "Open", strKPD));
                keys = (CtrlKeyMain[][])Field(editor, "m_ArrCtrlSpeedKey");
                Assert.Equal(8, keys[1][2].NormalKey.Value);
                Assert.Equal("Lime", keys[1][2].NormalKey.Text);
                // A layout that was just opened counts as unchanged.
                Assert.False((bool)Field(editor, "m_blModified"));
                main.Close();
            }
        }

        private static IEnumerable<Control> AllControls(Control parent)
        {
            // A lazy pre-order walk of every nested control.
            foreach (Control ctrl in parent.Controls)
            {
                yield return ctrl;
                foreach (Control child in AllControls(ctrl))
                    yield return child;
            }
        }

        /// <summary>
        /// Answers each message box with Yes, and the jump dialog with category 2, page 3.
        /// </summary>
        private static Timer AnswerYesAndJumpDialogs()
        {
            // The jump dialog's 2 and 3 are codes; the jump test expects them as zero-based
            // indexes 1 and 2. Message boxes are matched by class name, and only a Yes button is
            // clicked, so a box without one stays open.
            Timer timer = new Timer() { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form is frmMoveToCategoryPage)
                    {
                        ((NumericUpDown)Field(form, "numCategory")).Value = 2;
                        ((NumericUpDown)Field(form, "numPage")).Value = 3;
                        ((Button)form.AcceptButton).PerformClick();
                    }
                    else if (form.Visible && form.GetType().Name.Contains("MessageBox"))
                    {
                        Button yes = AllControls(form).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Yes");
                        if (yes != null)
                            yes.PerformClick();
                    }
                }
            };
            timer.Start();
            return timer;
        }

        [Fact]
        public void OpeningAnotherLayoutSavesTheChangesToTheLayoutTheyWereMadeIn()
        {
            KeyPadData other = new KeyPadData(ScaleModel.CL5000, ScaleType.Bench);
            other.DepartmentNo = 1;
            other.SetKeyData(NewPLUKey(ScaleModel.CL5000, ScaleType.Bench, 11, "Melon"), 0, 0, 0, 0);
            // other.kpd holds Melon, PLU 11, at 0,0,0,0; both files go to the keypad folder.
            string strOther = Path.Combine(AppPath.AppKeyPadPath, "other.kpd");
            string strOwn = Path.Combine(AppPath.AppKeyPadPath, "own.kpd");
            string strMsg;
            Assert.True(HandleKPDFile.SerializeKeyPadDataFile(other, strOther, out strMsg), strMsg);

            using (frmMain main = new frmMain())
            using (Timer timer = AnswerNewLayoutDialogs())
            using (Timer answer = AnswerYesAndJumpDialogs())
            {
                main.Show();
                Application.DoEvents();
                frmKeyPad editor = main.ShowKeyPadScreen();
                // Saving under own.kpd makes it the file the editor works on, so the change below
                // belongs to it.
                Assert.True((bool)Call(editor, "Save", strOwn));

                // A change not yet saved; opening the other layout asks to save it, answered Yes.
                CtrlKeyMain[][] keys = (CtrlKeyMain[][])Field(editor, "m_ArrCtrlSpeedKey");
                editor.ApplyDataToCtrlKey(keys[1][2], new DragDropItem(KeyItem.PLU, 8, 0, "Lime"));
                // Opening asks whether to save the change; the timer answers Yes, so own.kpd gets
                // the change before other.kpd replaces the layout.
                Assert.True((bool)Call(editor, "Open", strOther));
                keys = (CtrlKeyMain[][])Field(editor, "m_ArrCtrlSpeedKey");
                Assert.Equal(11, keys[0][0].NormalKey.Value);
                main.Close();
            }

            IKeypadData loaded;
            Assert.True(HandleKPDFile.DeserializeKeyPadDataFile(strOther, out loaded, out strMsg), strMsg);
            // keys[1][2] is stored at 0,0,1,2. other.kpd keeps Melon and has no key there, while
            // own.kpd holds the Lime key with value 8 there.
            Assert.Equal(11, loaded.GetKeyData(0, 0, 0, 0).NormalKeyData.KeyItemValue);
            Assert.Equal(KeyItem.None, loaded.GetKeyData(0, 0, 1, 2).NormalKeyData.KeyItemType);
            Assert.True(HandleKPDFile.DeserializeKeyPadDataFile(strOwn, out loaded, out strMsg), strMsg);
            Assert.Equal(8, loaded.GetKeyData(0, 0, 1, 2).NormalKeyData.KeyItemValue);
        }

        [Fact]
        public void JumpToCategoryAndPageMovesInAnOlderCL7200SelfLayout()
        {
            // An older KeyPadData with a CL7200 self type. Saved as LAST_KPD_FILE, it lets the
            // editor open it without the new-layout dialogs, so only the jump timer runs.
            KeyPadData data = new KeyPadData(ScaleModel.CL7200, ScaleType.CL7200_Self_6x3);
            data.DepartmentNo = 1;
            string strKPD = Path.Combine(AppPath.AppKeyPadPath, "self.kpd");
            string strMsg;
            Assert.True(HandleKPDFile.SerializeKeyPadDataFile(data, strKPD, out strMsg), strMsg);
            WinAPI.SetInIValue("KEYPAD", "LAST_KPD_FILE", strKPD, AppPath.AppConfigFilePath);

            using (frmMain main = new frmMain())
            using (Timer timer = AnswerYesAndJumpDialogs())
            {
                main.Show();
                Application.DoEvents();
                frmKeyPad editor = main.ShowKeyPadScreen();
                Assert.IsType<KeyPadData>(Field(editor, "m_currKeyPadData"));

                // The category/page label of the selector opens the jump dialog.
                Call(editor, "OnMoveToCategoryPage", Field(editor, "pageCategorySelecter"), MoveType.Page);
                Assert.Equal(1, (int)Field(editor, "m_nCurrCategoryIndex"));
                Assert.Equal(2, (int)Field(editor, "m_nCurrPageIndex"));
                main.Close();
            }
        }

        [Fact]
        public void KeypadMenuOpensTheLastLayoutAndSavesAMergeAndUnmerge()
        {
            KeyPadData data = new KeyPadData(ScaleModel.CL5000, ScaleType.Bench);
            data.DepartmentNo = 1;
            data.SetKeyData(NewPLUKey(ScaleModel.CL5000, ScaleType.Bench, 11, "Melon"), 0, 0, 0, 0);
            string strKPD = Path.Combine(AppPath.AppKeyPadPath, "last.kpd");
            string strMsg;
            Assert.True(HandleKPDFile.SerializeKeyPadDataFile(data, strKPD, out strMsg), strMsg);
            WinAPI.SetInIValue("KEYPAD", "LAST_KPD_FILE", strKPD, AppPath.AppConfigFilePath);

            using (frmMain main = new frmMain())
            {
                main.Show();
                Application.DoEvents();
                // The keypad menu is found by its Tag; its first drop-down item opens the editor
                // inside the main window, where FindControl looks for it.
                ToolStripMenuItem menuKeyPad = main.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(x => x.Tag is int && (int)x.Tag == CMenuCode.MENU_SPEEDKEY);
                menuKeyPad.DropDownItems[0].PerformClick();
                Application.DoEvents();
                frmKeyPad editor = FindControl<frmKeyPad>(main);
                Assert.NotNull(editor);

                CtrlKeyMain[][] keys = (CtrlKeyMain[][])Field(editor, "m_ArrCtrlSpeedKey");
                Assert.Equal(11, keys[0][0].NormalKey.Value);
                Assert.Equal("Melon", keys[0][0].NormalKey.Text);

                // Merge the two keys on the left of the first row, save, and read the file.
                Call(editor, "DoMerge", new List<CtrlKeyMain>() { keys[0][0], keys[0][1] });
                Assert.Equal(KeypadTools.dicMergyFigure[MergyFigure.NxDN], keys[0][0].MergeData);
                Assert.True(keys[0][1].IsMerged);
                Assert.True(editor.OnCallFunctions(AlteVik.AppDefines.AppFuncCode.Save));
                IKeypadData loaded;
                Assert.True(HandleKPDFile.DeserializeKeyPadDataFile(strKPD, out loaded, out strMsg), strMsg);
                Assert.Equal((byte)MergyFigure.NxDN, ((KeyPadData)loaded).KeyData[0][0].KeySize);
                Assert.Equal(11, ((KeyPadData)loaded).KeyData[0][0].Value);

                // UnMerge gets only the owning key, yet it puts both keys back to NxN, in the
                // controls and in the saved file.
                Call(editor, "UnMerge", new List<CtrlKeyMain>() { keys[0][0] });
                Assert.Equal(KeypadTools.dicMergyFigure[MergyFigure.NxN], keys[0][0].MergeData);
                Assert.False(keys[0][1].IsMerged);
                Assert.True(editor.OnCallFunctions(AlteVik.AppDefines.AppFuncCode.Save));
                Assert.True(HandleKPDFile.DeserializeKeyPadDataFile(strKPD, out loaded, out strMsg), strMsg);
                Assert.Equal((byte)MergyFigure.NxN, ((KeyPadData)loaded).KeyData[0][0].KeySize);
                Assert.Equal((byte)MergyFigure.NxN, ((KeyPadData)loaded).KeyData[0][1].KeySize);
                main.Close();
            }
        }

        [Fact]
        public void MergedKeyIsStoredAndUnmergedKeyIsStoredBack()
        {
            KeyPadDataV2 data = new KeyPadDataV2(ScaleModel.CL7200, ScaleType.Pole);
            CtrlKeyMain owner = NewPLUKey(ScaleModel.CL7200, ScaleType.Pole, 5, "Big");
            CtrlKeyMain covered = new CtrlKeyMain(null, ScaleModel.CL7200, ScaleType.Pole, false);

            // Setting MergeData alone makes the owner a merge block and hides the covered key.
            owner.MergeData = KeypadTools.dicMergyFigure[MergyFigure.DNxDN];
            covered.MergeData = KeypadTools.dicMergyFigure[MergyFigure.Merged];
            Assert.True(owner.IsMergeBlock);
            Assert.True(covered.IsMerged);
            Assert.False(covered.Visible);
            // KeySize is stored per key; GetKey takes three indexes, so the key set at 0,0,0,1 is
            // read at 0,0,1.
            data.SetKeyData(owner, 0, 0, 0, 0);
            data.SetKeyData(covered, 0, 0, 0, 1);
            Assert.Equal((byte)MergyFigure.DNxDN, data.GetKey(0, 0, 0).KeySize);
            Assert.Equal((byte)MergyFigure.Merged, data.GetKey(0, 0, 1).KeySize);

            // The key read back shows the merged block.
            CtrlKeyMain shown = new CtrlKeyMain(data.GetKeyData(0, 0, 0, 0), ScaleModel.CL7200, ScaleType.Pole, false);
            Assert.Equal(KeypadTools.dicMergyFigure[MergyFigure.DNxDN], shown.MergeData);

            // Un-merged by giving both keys NxN and storing them again.
            owner.MergeData = KeypadTools.dicMergyFigure[MergyFigure.NxN];
            covered.MergeData = KeypadTools.dicMergyFigure[MergyFigure.NxN];
            Assert.False(owner.IsMergeBlock);
            data.SetKeyData(owner, 0, 0, 0, 0);
            data.SetKeyData(covered, 0, 0, 0, 1);
            Assert.Equal((byte)MergyFigure.NxN, data.GetKey(0, 0, 0).KeySize);
            Assert.Equal((byte)MergyFigure.NxN, data.GetKey(0, 0, 1).KeySize);
        }

        [Fact]
        public void InsertAndDeleteKeyShiftTheKeysOfAV2Page()
        {
            KeyPadDataV2 data = new KeyPadDataV2(ScaleModel.CL7200, ScaleType.Pole);
            data.SetKeyData(NewPLUKey(ScaleModel.CL7200, ScaleType.Pole, 7, "Seven"), 0, 0, 0, 0);

            // Inserting at index 0 puts an empty key with value 0 there and moves 7 from index 0
            // to 1; deleting index 0 moves it back.
            data.InsertKeyData(0, 0, 0, 0, true);
            Assert.Equal(0, data.GetKey(0, 0, 0).KeyValue);
            Assert.Equal(7, data.GetKey(0, 0, 1).KeyValue);

            data.DeleteKeyData(0, 0, 0, 0);
            Assert.Equal(7, data.GetKey(0, 0, 0).KeyValue);
        }

        [Fact]
        public void PageMovedToItsOwnCodeKeepsItsKeys()
        {
            KeyPadDataV2 data = new KeyPadDataV2(ScaleModel.CL7200, ScaleType.Pole);
            data.SetKeyData(NewPLUKey(ScaleModel.CL7200, ScaleType.Pole, 7, "Seven"), 0, 0, 0, 0);

            // Codes start at 1 while GetKey takes zero-based indexes, so moving the page to codes
            // 1,1,1, which are its own, returns true and leaves the key at index 0.
            Assert.True(data.MovePageData(1, 1, 1));
            Assert.Equal(7, data.GetKey(0, 0, 0).KeyValue);
        }

        [Fact]
        public void KeyMadeInAnEmptyCategoryGetsItsCategoryAndPage()
        {
            KeyPadDataV2 data = new KeyPadDataV2(ScaleModel.CL7200, ScaleType.Pole);

            // Category index 1 had no data; making key 3 there creates the category with code 2,
            // one more than its index.
            data.InitKeyData(1, 0, 3);
            Assert.Equal(2u, data.GetCategory(1).Code);
            Assert.NotNull(data.GetKey(1, 0, 3));
        }

        [Fact]
        public void DroppedPLUGetsItsImageOnEveryKeyAndInThePLUTable()
        {
            CDBManager manager = new CDBManager();
            int nDBID;
            Assert.Equal(1, manager.OpenDB((byte)AppDatabase.GetMainDBConnectionType(), (byte)AppDatabase.GetMainDatabaseType(),
                                           AppDatabase.AppDBConnectInfo(), out nDBID));
            // A PLU row with department 1 and number 12; the connection stays open so PictureFile
            // can be read at the end.
            Assert.Equal(1, manager.ExcuteCmdByQuery(nDBID, "INSERT INTO TbPlu (DeptNo, PluNo, Name1) VALUES (1, 12, 'Kiwi')"));

            KeyPadDataV2 data = new KeyPadDataV2(ScaleModel.CL7200, ScaleType.Pole);
            string strKPD = Path.Combine(AppPath.AppKeyPadPath, "pole.kpd");
            string strMsg;
            // An empty V2 layout, saved and set as the last file so that the editor opens it.
            Assert.True(HandleKPDFile.SerializeKeyPadDataFile(data, strKPD, out strMsg), strMsg);
            WinAPI.SetInIValue("KEYPAD", "LAST_KPD_FILE", strKPD, AppPath.AppConfigFilePath);

            string strSource = Path.Combine(m_strDir, "kiwi.png");
            // A blank 20x20 PNG serves as the source image.
            using (Bitmap bmp = new Bitmap(20, 20))
                bmp.Save(strSource, System.Drawing.Imaging.ImageFormat.Png);

            using (frmMain main = new frmMain())
            {
                main.Show();
                Application.DoEvents();
                frmKeyPad editor = main.ShowKeyPadScreen();
                CtrlKeyMain[][] keys = (CtrlKeyMain[][])Field(editor, "m_ArrCtrlSpeedKey");

                // A PLU dropped on two keys, then an image added to one of them.
                editor.ApplyDataToCtrlKey(keys[0][0], new DragDropItem(KeyItem.PLU, 12, 0, "Kiwi"));
                editor.ApplyDataToCtrlKey(keys[1][1], new DragDropItem(KeyItem.PLU, 12, 0, "Kiwi"));
                Assert.Equal(KeyItem.PLU, keys[0][0].NormalKey.Item);
                Assert.Equal(12, keys[1][1].NormalKey.Value);

                string strImage, strError;
                // The image is copied into AppImagePath under its own file name, kiwi.png.
                Assert.True(frmKeyPad.CopyKeyImageToImageFolder(strSource, out strImage, out strError), strError);
                Assert.Equal(Path.Combine(AppPath.AppImagePath, "kiwi.png"), strImage);
                // Only keys[0][0] is passed, yet keys[1][1], which has the same PLU number, gets
                // the image too.
                Call(editor, "SetImageLocationToSamePLUNoCtrlKey", new List<CtrlKeyMain>() { keys[0][0] }, strImage);
                Assert.Equal(strImage, keys[0][0].BackgroundImageLocation);
                Assert.Equal(strImage, keys[1][1].BackgroundImageLocation);

                Assert.True(editor.OnCallFunctions(AlteVik.AppDefines.AppFuncCode.Save));
                main.Close();
            }

            IKeypadData loaded;
            Assert.True(HandleKPDFile.DeserializeKeyPadDataFile(strKPD, out loaded, out strMsg), strMsg);
            Assert.Equal(12, loaded.GetKeyData(0, 0, 1, 1).NormalKeyData.KeyItemValue);

            System.Data.DataTable tbl;
            Assert.Equal(1, manager.SelectCmdByQuery(nDBID, "SELECT PictureFile FROM TbPlu WHERE DeptNo = 1 AND PluNo = 12", out tbl));
            // The PLU table stores the bare file name, not the full path of the copy.
            Assert.Equal("kiwi.png", tbl.Rows[0]["PictureFile"].ToString());
        }

        [Fact]
        public void KpcExportIsImportedBack()
        {
            KeyPadDataV2 data = new KeyPadDataV2(ScaleModel.CL7200, ScaleType.Pole);
            data.SetKeyData(NewPLUKey(ScaleModel.CL7200, ScaleType.Pole, 303, "Plum"), 0, 0, 0, 2);
            string strKPD = Path.Combine(m_strDir, "shop.kpd");
            string strKPC = Path.Combine(m_strDir, "package.kpc");
            string strMsg;
            Assert.True(HandleKPDFile.SerializeKeyPadDataFile(data, strKPD, out strMsg), strMsg);

            // The package is made from the layout object together with its .kpd path.
            Assert.True(HandleKPDFile.ExportKPCFile(data, strKPD, strKPC, out strMsg), strMsg);
            Assert.True(File.Exists(strKPC));

            // The workspace is opened on the package, used for the import and then closed, in this
            // order.
            Assert.True(HandleKPDFile.InitWorkSpace(strKPC, out strMsg), strMsg);
            Assert.True(HandleKPDFile.ImportKPCFile(strKPC, out strMsg), strMsg);
            Assert.True(HandleKPDFile.CloseWorkspace(out strMsg), strMsg);

            // The imported layout is placed in the keypad folder under the package's name,
            // package.kpd, not shop.kpd.
            string strImported = Path.Combine(AppPath.AppKeyPadPath, "package.kpd");
            IKeypadData loaded;
            Assert.True(HandleKPDFile.DeserializeKeyPadDataFile(strImported, out loaded, out strMsg), strMsg);
            IKeyData key = loaded.GetKeyData(0, 0, 0, 2);
            Assert.Equal(303, key.NormalKeyData.KeyItemValue);
            Assert.Equal("Plum", key.NormalKeyData.LabelData.Text);
        }
    }
}

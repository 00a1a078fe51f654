/*
 * Builds the keypad editor and links it to the main window. The constructor stores the main form,
 * creates the controls and calls InitData. InitData loads the PLU, department, tare and category
 * tables from the main database, fills the combos and grid, and starts watching the keypad folder.
 * OnCallFunctions maps the main window's menu codes to open, save, import, export and scale
 * transfer. The key-editing helpers act on the normal or shift side chosen by IsNormalSelected,
 * and each sets m_blModified, which ConfirmCloseForm checks. The scale-data methods convert Key
 * and Key8000 tables to and from KeyPadData by splitting a flat key index into page and button.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AlteVik;
using AlteVik.AppDefines;
using DBManager;
using KeyPad;
using static Zaldetor.Scale.Data.Structure;

namespace CL_Works_Pro
{
    /// <summary>
    /// 키패드 편집기: 생성자, 컨트롤 만들기와 이벤트 연결, 메인 화면과 주고받는 멤버.
    /// </summary>
    public partial class frmKeyPad
    {
        #region Fields
        private frmMain m_frmMain;
        private CDBManager m_MainDB = new CDBManager();
        /// <summary>
        /// Set to true by ClearKey, SetKeyFont, SetKeyBackColor and SetKeyTextAlignment.
        /// ConfirmCloseForm reads it and clears it only when the user chooses not to save.
        /// </summary>
        private bool m_blModified;
        /// <summary>
        /// Zero-based index. UpdateCategoryStatusInfor shows it plus one, and GetCurrentDeptNo uses
        /// it to pick the category of a KeyPadDataV2.
        /// </summary>
        private int m_nCurrCategoryIndex;
        private int m_nCurrPageIndex;
        private List<CtrlKeyMain> m_lstSelectedKey = new List<CtrlKeyMain>();
        /// <summary>
        /// Passed to ApplyFontScale after each font change. It starts at 1.
        /// </summary>
        private float CurrentScaleFactor = 1f;
        private frmSelectKeyPadLayout frmSelectKpd;
        private static readonly Point ZERO_POSITION = new Point(0, 0);
        private static readonly Point CTRL_KEY_ARRAY_DRAW_START_POSITION = new Point(5, 5);
        private Size keyPadSize;
        private CtrlKeyClipboardData m_clipboardCtrlKey = new CtrlKeyClipboardData();
        private DelegateNormalShiftRadioButtonCheckedChanged m_dlgtOnNorShiftCheckedChanged;
        private CtrlKeyMain m_currentMainKey;
        private bool m_blIsDrag;
        private Point m_ptStartPoint;
        private Rectangle m_recSelection;
        /// <summary>
        /// Last fallback of GetCurrentDeptNo, used when neither the loaded data nor its current
        /// category gives a number above zero. SetCurrentDeptNo overwrites it.
        /// </summary>
        private int m_nCurrentDeptNo = KeypadTools.DEFAULT_DEPT_NO;
        // 엑셀에서 PLU 번호 가져오기 (파일 이름)
        private GarveLor.CExcelInfor m_clExcelInfo = new GarveLor.CExcelInfor();

        /// <summary>
        /// 마지막으로 열거나 저장한 키패드 파일 (설정 파일 [KEYPAD] LAST_KPD_FILE)
        /// </summary>
        private string LastKPDFile
        {
            // Read from the config INI on every access. A missing key yields an empty string,
            // which File.Exists rejects in the Save paths below.
            get { return WinAPI.GetInIStrValue("KEYPAD", "LAST_KPD_FILE", string.Empty, AppPath.AppConfigFilePath); }
            // A null value is written as an empty string.
            set { WinAPI.SetInIValue("KEYPAD", "LAST_KPD_FILE", value ?? string.Empty, AppPath.AppConfigFilePath); }
        }

        /// <summary>
        /// 일반 면이 선택되어 있는지 (시프트 면이 아니면)
        /// </summary>
        private bool IsNormalSelected
        {
            // True when the radio buttons are not built yet, when Normal is checked, or when the
            // Shift button is hidden. So a keypad without a shift side always edits the normal
            // side, and rdoShift is never touched while rdoNormal is null.
            get { return rdoNormal == null || rdoNormal.Checked || !rdoShift.Visible; }
        }
        #endregion

        public frmKeyPad(frmMain main)
        {
            m_frmMain = main;
            InitializeComponent();
            // The handler delegate is assigned after InitializeComponent and before InitData.
            // LoadCaption runs last and replaces the designer texts.
            m_dlgtOnNorShiftCheckedChanged = CL5kNormalShift_CheckedChanged;
            InitData();
            LoadCaption();
        }

        /// <summary>
        /// 주 DB 의 PLU/부서/용기/카테고리 표, 기능 목록, 검색 종류, 키패드 파일 목록을 채운다.
        /// </summary>
        private void InitData()
        {
            // The folder must exist before fileSystemWatcher.Path is set at the end of this
            // method, because setting a watcher path to a missing directory throws
            // ArgumentException.
            if (!Directory.Exists(AppPath.AppKeyPadPath))
                Directory.CreateDirectory(AppPath.AppKeyPadPath);
            // The four tables load only when OpenMainDB returns 1. The grid below is bound to
            // m_tblPLUData either way.
            if (OpenMainDB() == 1)
            {
                LoadPLUDataFromDB(out m_tblPLUData);
                LoadDeptDataFromDB(out m_tblDeptData);
                LoadTareDataFromDB(out m_tblTareData);
                LoadCategoryNameFromDB(out m_tblCategoryData);
                // Runs after LoadPLUDataFromDB because it takes the loaded PLU table as input.
                SetPluListWithImgToKeyPadBuff(m_tblPLUData);
            }

            cmbSearchType.DataSource = Enum.GetValues(typeof(SearchType));
            // The function combo lists each KeyItem that has a code range in dicFunctionCodeRange.
            // Each entry's value is the KeyItem and its display text is that item's ToString.
            List<KeyItem> lstItems = KeypadTools.dicFunctionCodeRange.Keys.ToList();
            cmbFunction.DisplayMember = "Value";
            cmbFunction.ValueMember = "Key";
            cmbFunction.DataSource = lstItems.Select(x => new KeyValuePair<KeyItem, string>(x, x.ToString())).ToList();
            dgvItemList.DataSource = m_tblPLUData;

            // Watches the keypad folder for files matching the keypad extension. GetFileList fills
            // the file list once at startup.
            fileSystemWatcher.Path = AppPath.AppKeyPadPath;
            fileSystemWatcher.Filter = KeypadTools.KEYPAD_FILE_EXTENSION_FILTER;
            fileSystemWatcher.EnableRaisingEvents = true;
            GetFileList();
        }

        #region IDataTransaction
        /// <summary>
        /// 메인 화면의 메뉴와 단추: 새로, 열기, 저장, 다른 이름으로 저장, 가져오기, 내보내기, 저울로 보내기, 저울에서 읽기.
        /// </summary>
        public bool OnCallFunctions(AppFuncCode functions)
        {
            // Download and Upload are renamed to SEND_KEY_PAD_DATA and SAVE_KEY_PAD_DATA. Those
            // two codes and CANCEL_KEY_PAD_EDIT are also accepted directly. Any other code returns
            // false.
            switch (functions)
            {
                case AppFuncCode.FileNew:
                    DrawNewKeyPad();
                    return true;
                case AppFuncCode.FileOpen:
                    return Open();
                case AppFuncCode.Save:
                    // The last file is reused only if it still exists on disk. Otherwise an empty
                    // path is passed to Save.
                    return Save(File.Exists(LastKPDFile) ? LastKPDFile : string.Empty);
                case AppFuncCode.SaveAs:
                    return Save();
                case AppFuncCode.Import:
                    return Import();
                case AppFuncCode.Export:
                    return Export();
                case AppFuncCode.Download:
                    return SendDataToMain(AppFuncCode.SEND_KEY_PAD_DATA);
                case AppFuncCode.Upload:
                    return SendDataToMain(AppFuncCode.SAVE_KEY_PAD_DATA);
                case AppFuncCode.SEND_KEY_PAD_DATA:
                case AppFuncCode.SAVE_KEY_PAD_DATA:
                case AppFuncCode.CANCEL_KEY_PAD_EDIT:
                    return SendDataToMain(functions);
            }
            return false;
        }

        public void LoadCaption()
        {
            // Each caption is looked up by key in the keypad form category, with the English text
            // given as the third argument.
            this.Text = AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "TITLE", "Keypad");
            tabFile.Text = AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "TAB_FILE", "File");
            tabEdit.Text = AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "TAB_EDIT", "Edit");
            tabCategoryPage.Text = AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "TAB_CATEGORY_PAGE", "Category / Page");
            tabPLU.Text = AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "TAB_PLU", "PLU");
            tabFunction.Text = AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "TAB_FUNCTION", "Function");
            rdoNormal.Text = AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "NORMAL", "Normal");
            rdoShift.Text = AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "SHIFT", "Shift");
            rdoShowPLU.Text = AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "SHOW_PLU", "PLU No.");
            rdoProductNo.Text = AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "SHOW_DEPT", "Dept No.");
            lblKeyTypeTitle.Text = AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "KEY_TYPE", "Type");
            lblKeyValueTitle.Text = AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "KEY_VALUE", "Value");
            lblKeyTextTitle.Text = AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "KEY_TEXT", "Text");
            lblProductNoTitle.Text = AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "PRODUCT_NO", "Product No.");
            chkIndexCategory.Text = AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "INDEX_CATEGORY", "Index category");
            chkUseSubCategory.Text = AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "USE_SUB_CATEGORY", "Use sub category");
            btnPLUAutoAssignment.Text = AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "PLU_AUTO_ASSIGNMENT", "PLU auto assignment");
        }

        /// <summary>
        /// 바뀐 내용이 있으면 저장할지 묻는다; 취소면 닫지 않는다.
        /// </summary>
        public bool ConfirmCloseForm()
        {
            // With no changes the method returns true at once, so the form closes without a
            // prompt.
            if (!m_blModified)
                return true;
            switch (MessageBox.Show(this, AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "MSG_CONFIRM_SAVE", "Save changes?"), "CL-Works Pro", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
            {
                case DialogResult.Yes:
                    // On Yes, whether the form closes follows the result of Save.
                    return Save(File.Exists(LastKPDFile) ? LastKPDFile : string.Empty);
                case DialogResult.No:
                    // On No, the changes are dropped. The flag is cleared so a second check does
                    // not ask again. Cancel and any other answer keep the form open.
                    m_blModified = false;
                    return true;
                default:
                    return false;
            }
        }
        #endregion

        #region Loading
        private void ShowLoading(string strMessage)
        {
            // The loading dialog starts only while this form is visible, but HideLoading stops it
            // whenever a main form exists.
            if (m_frmMain != null && this.Visible)
                m_frmMain.StartLoadingDlg(strMessage);
        }

        private void HideLoading()
        {
            if (m_frmMain != null)
                m_frmMain.StopLoadingDlg();
        }
        #endregion

        #region Keys
        private CtrlKeyMain[][] GetGroupCtrlKeyArray(KeyGroup group)
        {
            // Any group other than Function or Extension maps to the speed-key array.
            switch (group)
            {
                case KeyGroup.Function:
                    return m_ArrCtrlFunctionKey;
                case KeyGroup.Extension:
                    return m_ArrCtrlExtensionKey;
                default:
                    return m_ArrCtrlSpeedKey;
            }
        }

        private int GetCurrentDeptNo()
        {
            // Department lookup order: the KeyPadData's own number if above zero, then the current
            // category's number in a KeyPadDataV2, then m_nCurrentDeptNo. A KeyPadData with
            // DepartmentNo 0 falls through to the later checks.
            KeyPadData data = m_currKeyPadData as KeyPadData;
            if (data != null && data.DepartmentNo > 0)
                return data.DepartmentNo;
            KeyPadDataV2 dataV2 = m_currKeyPadData as KeyPadDataV2;
            if (dataV2 != null)
            {
                var category = dataV2.GetCategory(m_nCurrCategoryIndex);
                if (category != null && category.DepartmentNo > 0)
                    return category.DepartmentNo;
            }
            return m_nCurrentDeptNo;
        }

        private void SetCurrentDeptNo(int nDeptNo)
        {
            m_nCurrentDeptNo = nDeptNo;
            // Sets the indicator on every non-null key of all three arrays. An array that is not
            // built yet is skipped.
            foreach (CtrlKeyMain[][] arr in new[] { m_ArrCtrlSpeedKey, m_ArrCtrlFunctionKey, m_ArrCtrlExtensionKey })
            {
                if (arr == null) continue;
                foreach (CtrlKeyMain[] row in arr)
                    foreach (CtrlKeyMain key in row)
                        if (key != null) key.SetIndicatorDeptNo(nDeptNo);
            }
        }

        /// <summary>
        /// 선택한 키의 종류, 값, 글자, 상품 번호를 편집 칸에 보인다.
        /// </summary>
        private void GetDisplayDataFromCtrlKey(CtrlKeyMain key)
        {
            if (key == null)
                return;
            m_currentMainKey = key;
            // The shift half of the key is shown when the shift side is active.
            CtrlKeyMain.CtrlKeySub sub = IsNormalSelected ? key.NormalKey : key.ShiftKey;
            lblKeyType.Text = sub.Item.ToString();
            // An empty key (KeyItem.None) shows no value instead of its stored number.
            lblKeyValue.Text = sub.Item == KeyItem.None ? string.Empty : sub.Value.ToString();
            lblKeyText.Text = sub.Text;
            txtKeyText.Text = sub.Text;
            // 상품 번호 칸을 바꿔도 키에 쓰지 않게 한다
            txtProductNo.Tag = true;
            txtProductNo.Text = key.ProductNo == 0 ? string.Empty : key.ProductNo.ToString();
            // The Tag is reset straight after, so only this one assignment is flagged. A product
            // number of 0 shows as an empty box.
            txtProductNo.Tag = null;
        }

        private void ClickKey(object sender, EventArgs e)
        {
            CtrlKeyMain key = sender as CtrlKeyMain;
            if (key == null)
                return;
            // Only Ctrl on its own passes false as the third argument. Ctrl with Shift counts as a
            // plain click.
            SelectKey(GetIndexOf(key), key.Group, Control.ModifierKeys != Keys.Control);
        }

        private void DoubleClickKey(object sender, EventArgs e)
        {
            CtrlKeyMain key = sender as CtrlKeyMain;
            if (key == null)
                return;
            // A double-click always passes true, then opens the name editor for that key.
            SelectKey(GetIndexOf(key), key.Group, true);
            EditKeyName(key);
        }

        /// <summary>
        /// 키보드: Delete 지우기, Ctrl+X/C/V 잘라내기/복사/붙여넣기, Ctrl+A 모두 선택.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Delete is checked first and needs no modifier. The other shortcuts need Ctrl.
            if (e.KeyCode == Keys.Delete)
                btnClearKey_Click(sender, e);
            else if (e.Control && e.KeyCode == Keys.X)
                btnCut_Click(sender, e);
            else if (e.Control && e.KeyCode == Keys.C)
                btnCopy_Click(sender, e);
            else if (e.Control && e.KeyCode == Keys.V)
                btnPaste_Click(sender, e);
            else if (e.Control && e.KeyCode == Keys.A)
                SelectAllKey();
        }

        private void ClearKey(List<CtrlKeyMain> lstKey)
        {
            // An empty list changes nothing and leaves m_blModified unchanged.
            if (lstKey.Count == 0) return;
            m_blModified = true;
            foreach (CtrlKeyMain key in lstKey)
            {
                // On the normal side, Clear is called on the whole key. On the shift side, only
                // the shift sub-key is reset to KeyItem.None with zero values and empty text.
                if (IsNormalSelected)
                    key.Clear();
                else
                    key.SetCtrlSubKey(false, KeyItem.None, 0, 0, string.Empty);
            }
            // The editor boxes then show the last key in the list.
            GetDisplayDataFromCtrlKey(lstKey.Last());
        }

        private void SetKeyFont(List<CtrlKeyMain> lstKey)
        {
            if (lstKey.Count == 0) return;
            // The dialog starts from the last selected key's font and colour. The chosen font goes
            // to the active side's label of each key, but the colour is set on the key as a whole.
            CtrlKeyMain.CtrlKeySub first = IsNormalSelected ? lstKey.Last().NormalKey : lstKey.Last().ShiftKey;
            FontDialog dlg = new FontDialog() { Font = first.Label.Font, Color = lstKey.Last().ForeColor, ShowColor = true };
            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;
            m_blModified = true;
            foreach (CtrlKeyMain key in lstKey)
            {
                CtrlKeyMain.CtrlKeySub sub = IsNormalSelected ? key.NormalKey : key.ShiftKey;
                sub.Label.Font = dlg.Font;
                key.ForeColor = dlg.Color;
                // The new font is rescaled by CurrentScaleFactor.
                key.ApplyFontScale(CurrentScaleFactor);
            }
        }

        private void SetKeyBackColor(List<CtrlKeyMain> lstKey)
        {
            if (lstKey.Count == 0) return;
            ColorDialog dlg = new ColorDialog() { Color = lstKey.Last().BackgroundColor };
            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;
            m_blModified = true;
            foreach (CtrlKeyMain key in lstKey)
                key.BackgroundColor = dlg.Color;
        }

        /// <summary>
        /// 정렬 단추의 상태대로 키 글자를 정렬한다.
        /// </summary>
        private void SetKeyTextAlignment(List<CtrlKeyMain> lstKey, bool blShift)
        {
            if (lstKey.Count == 0) return;
            // Each axis becomes index 0, 1 or 2. With neither Left nor Right checked the
            // horizontal index is 1 (centre), and Left wins if both are checked. For example, Top
            // plus Right gives arrAlign[0, 2], which is TopRight.
            int nHoriz = btnLeft.Checked ? 0 : (btnRight.Checked ? 2 : 1);
            int nVert = btnTop.Checked ? 0 : (btnBottom.Checked ? 2 : 1);
            ContentAlignment[,] arrAlign = {
                { ContentAlignment.TopLeft, ContentAlignment.TopCenter, ContentAlignment.TopRight },
                { ContentAlignment.MiddleLeft, ContentAlignment.MiddleCenter, ContentAlignment.MiddleRight },
                { ContentAlignment.BottomLeft, ContentAlignment.BottomCenter, ContentAlignment.BottomRight } };
            m_blModified = true;
            foreach (CtrlKeyMain key in lstKey)
            {
                // blShift forces the shift side even while Normal is selected.
                CtrlKeyMain.CtrlKeySub sub = (blShift || !IsNormalSelected) ? key.ShiftKey : key.NormalKey;
                sub.Label.TextAlign = arrAlign[nVert, nHoriz];
                key.Invalidate();
            }
        }

        private void LoadCaptionByKeypadType(ScaleType type)
        {
            lblCategory.Text = AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "CATEGORY", "Category");
            // The CL7200_Self_Alphabet_8x4 type labels this box Alphabet; every other type uses
            // Page.
            lblPage.Text = AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, type == ScaleType.CL7200_Self_Alphabet_8x4 ? "ALPHABET" : "PAGE",
                type == ScaleType.CL7200_Self_Alphabet_8x4 ? "Alphabet" : "Page");
            lblCategory2.Text = lblCategory.Text;
        }

        private void UpdateCategoryStatusInfor()
        {
            // Indices are zero-based, so category index 0 is shown as 1.
            lblSelectedCategory.Text = lblSelectedCategory2.Text = (m_nCurrCategoryIndex + 1).ToString();
        }

        private void UpdatePageStatusInfor()
        {
            lblSelectedPage.Text = (m_nCurrPageIndex + 1).ToString();
        }

        private void ShowImageNameBuffer(List<ImageMappingInfo> lstInfo)
        {
            lstImageName.Items.Clear();
            // Each line reads department|PLU|picture file.
            foreach (ImageMappingInfo info in lstInfo)
                lstImageName.Items.Add(string.Format("{0}|{1}|{2}", info.nDeptNo, info.nPLUNo, info.strPictureFile));
        }
        #endregion

        #region Images
        private bool CheckImageFile(string strFile)
        {
            // Rejects an empty name, a missing file or a wrong extension before trying to load the
            // image. The loaded image is disposed at once because only whether it loads is tested.
            if (string.IsNullOrEmpty(strFile) || !File.Exists(strFile) || !strFile.ValidateImageFileExtension())
                return false;
            Image img = KeypadTools.GetImageFromFile(strFile);
            if (img == null)
                return false;
            img.Dispose();
            return true;
        }

        public static string GetImageFileLocation(string strFileName)
        {
            // Only the file name is kept, so any folder in the input is replaced by the PLU image
            // folder. Empty input returns empty.
            return string.IsNullOrEmpty(strFileName) ? string.Empty : Path.Combine(AppPath.AppImagePath, Path.GetFileName(strFileName));
        }

        private string GetCategoryImageFileLocation(string strFileName)
        {
            return string.IsNullOrEmpty(strFileName) ? string.Empty : Path.Combine(AppPath.AppCategoryImagePath, Path.GetFileName(strFileName));
        }

        /// <summary>
        /// 이미지를 PLU 이미지 폴더에 복사한다. strNewFile = 복사한 파일, strThumbOrErr = 실패하면 오류 글.
        /// </summary>
        public static bool CopyKeyImageToImageFolder(string strFile, out string strNewFile, out string strThumbOrErr)
        {
            return CopyImageToFolder(strFile, AppPath.AppImagePath, out strNewFile, out strThumbOrErr);
        }

        private static bool CopyCategoryImageToCategoryImageFolder(string strFile, out string strNewFile, out string strThumbOrErr)
        {
            return CopyImageToFolder(strFile, AppPath.AppCategoryImagePath, out strNewFile, out strThumbOrErr);
        }

        private static bool CopyImageToFolder(string strFile, string strFolder, out string strNewFile, out string strThumbOrErr)
        {
            // strNewFile starts as the source path, so on failure the caller still holds the
            // original name while strThumbOrErr holds the exception message.
            strNewFile = strFile;
            strThumbOrErr = string.Empty;
            try
            {
                if (!Directory.Exists(strFolder))
                    Directory.CreateDirectory(strFolder);
                string strDest = Path.Combine(strFolder, Path.GetFileName(strFile));
                // The copy is skipped when source and target resolve to the same path (compared
                // case-insensitively), because File.Copy onto itself throws. An existing file of
                // the same name in the folder is overwritten.
                if (!string.Equals(Path.GetFullPath(strFile), Path.GetFullPath(strDest), StringComparison.OrdinalIgnoreCase))
                    File.Copy(strFile, strDest, true);
                strNewFile = strDest;
                return true;
            }
            catch (Exception ex)
            {
                strThumbOrErr = ex.Message;
                return false;
            }
        }
        #endregion

        /// <summary>
        /// 엑셀 객체를 놓는다 (COM 객체면 참조를 풀고, 아니면 그냥 놓는다).
        /// </summary>
        private void releaseObject(object obj)
        {
            try
            {
                // Null and non-COM objects are left alone. Any exception during release is
                // swallowed.
                if (obj != null && System.Runtime.InteropServices.Marshal.IsComObject(obj))
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
            }
            catch (Exception)
            {
            }
        }

        #region Scale data
        /// <summary>
        /// 저울에서 읽은 Key 를 키 세트 키패드로 옮긴다 (기능 페이지의 PLU 표시 칸은 PLU 번호, 그 외는 기능 코드).
        /// </summary>
        private IKeypadData Cl5kSeriseAndCl7kSelfSetKeyData(Key key, ScaleModel model)
        {
            // Without loaded data the Bench type is used. The department carries over from a
            // current KeyPadData, or falls back to the default.
            ScaleType type = m_currKeyPadData != null ? m_currKeyPadData.Type : ScaleType.Bench;
            KeyPadData data = new KeyPadData(model, type);
            KeyPadData curr = m_currKeyPadData as KeyPadData;
            data.DepartmentNo = curr != null ? curr.DepartmentNo : KeypadTools.DEFAULT_DEPT_NO;
            // A null key or a PLUCountPerPage of zero returns the empty key set. The zero check
            // also guards the divisions below.
            if (key == null || data.PLUCountPerPage == 0)
                return data;
            for (int i = 0; i < data.KeyData.Length && i < key.arrPLUCategory.Length; i++)
            {
                for (int j = 0; j < data.KeyData[i].Length; j++)
                {
                    // The flat key index j splits into page and button. For example, with 36 keys
                    // per page, j = 40 gives page 1, button 4.
                    int nPage = j / data.PLUCountPerPage, nBtn = j % data.PLUCountPerPage;
                    // Keys beyond the function page table are left as created.
                    if (nPage >= key.arrFunctionPage.Length || nBtn >= key.arrFunctionPage[nPage].arrFunction.Length)
                        continue;
                    uint nFunc = key.arrFunctionPage[nPage].arrFunction[nBtn];
                    KeyPadData.KeyRecord rec = data.KeyData[i][j];
                    // A function slot of 0 or PLU_KEY_FLAG means the key takes its PLU from the
                    // category table. A PLU number of 0 makes the key empty.
                    if (nFunc == KeypadTools.PLU_KEY_FLAG || nFunc == 0)
                    {
                        uint nPLU = key.arrPLUCategory[i].arrPLUPage[nPage].arrPlu[nBtn];
                        rec.Item = nPLU == 0 ? KeyItem.None : KeyItem.PLU;
                        rec.Value = (int)nPLU;
                    }
                    else
                    {
                        rec.Value = (int)nFunc;
                        // Any other code is matched to the KeyItem whose range X..Y contains it.
                        // With no match, FirstOrDefault yields default(KeyItem).
                        rec.Item = KeypadTools.dicFunctionCodeRange.FirstOrDefault(x => nFunc >= x.Value.X && nFunc <= x.Value.Y).Key;
                    }
                    rec.ProductNo = key.arrPLUCategory[i].arrPLUPage[nPage].arrProductNo[nBtn];
                    // Every non-empty key marks its category and page as used under the key
                    // "i_page".
                    if (rec.Item != KeyItem.None)
                        data.dicUseCateogry[string.Format("{0}_{1}", i, nPage)] = true;
                }
            }
            return data;
        }

        /// <summary>
        /// CL8000 에서 읽은 Key8000: 카테고리 사용 여부와 키패드 항목(페이지)의 PLU 키를 옮긴다.
        /// </summary>
        private IKeypadData LordedorSetKeyData(Key8000 key, ScaleModel model)
        {
            // Without loaded data the type defaults to CL8000_Self_7x4. The CL7200 self-service
            // default department is always used.
            ScaleType type = m_currKeyPadData != null ? m_currKeyPadData.Type : ScaleType.CL8000_Self_7x4;
            KeyPadData data = new KeyPadData(model, type);
            data.DepartmentNo = KeypadTools.DEFAULT_CL7200_SELF_DEPT_NO;
            if (key == null)
                return data;
            for (int i = 0; i < key.arrPLUCategory.Length; i++)
            {
                // Categories not in use are skipped. A used category is marked under page 0 even
                // if it ends up with no keys.
                if (key.arrPLUCategory[i] == null || !key.arrPLUCategory[i].blUseCategory)
                    continue;
                data.dicUseCateogry[string.Format("{0}_0", i)] = true;
                Key8000KeypadItem[] arrItem = key.arrPLUCategory[i].arrKeypadItem;
                if (arrItem == null || i >= data.KeyData.Length || data.PLUCountPerPage == 0)
                    continue;
                for (int j = 0; j < data.KeyData[i].Length; j++)
                {
                    int nPage = j / data.PLUCountPerPage, nBtn = j % data.PLUCountPerPage;
                    // Only non-zero PLU slots become keys; the other slots stay as created.
                    if (nPage >= arrItem.Length || arrItem[nPage] == null || arrItem[nPage].arrPlu[nBtn] == 0)
                        continue;
                    KeyPadData.KeyRecord rec = data.KeyData[i][j];
                    rec.Item = KeyItem.PLU;
                    rec.Value = (int)arrItem[nPage].arrPlu[nBtn];
                    rec.Text = arrItem[nPage].arrPluName[nBtn];
                    // Font size and colour codes are cast to byte.
                    rec.FontSize = (byte)arrItem[nPage].arrDesign[nBtn].nFontSize;
                    rec.FontColor = (byte)arrItem[nPage].arrDesign[nBtn].nFontColorCode;
                    rec.BackColor = (byte)arrItem[nPage].arrDesign[nBtn].nBackColorCode;
                    data.dicUseCateogry[string.Format("{0}_{1}", i, nPage)] = true;
                }
            }
            return data;
        }

        /// <summary>
        /// CL8000 으로 보낼 Key8000: 보낼 카테고리 표시, 그 카테고리의 PLU 키 (키패드 항목 = 페이지, 키마다 그 PLU 의 부서/이미지 = imgNames),
        /// 기능 페이지의 PLU 칸 표시.
        /// </summary>
        private static void SetTransmissionKeyPadData8000(IKeypadData data, ref Key8000 rtnData, Plu_ImageName[] imgNames, int nKeySet)
        {
            // Only a KeyPadData is converted; any other IKeypadData leaves rtnData unchanged.
            KeyPadData keyPadData = data as KeyPadData;
            if (keyPadData == null)
                return;
            rtnData.m_blSendPlu = true;
            for (int i = 0; i < rtnData.arrPLUCategory.Length; i++)
            {
                // nKeySet equal to IMAGE_LIST_MAX_INDEX means all key sets; otherwise only
                // category nKeySet is flagged. The flag is OR-ed, so a category already in use
                // stays in use, and it is also set when any used-key entry starts with "i_".
                if (nKeySet == IMAGE_LIST_MAX_INDEX || nKeySet == i)
                    rtnData.arrPLUCategory[i].blUseCategory |= keyPadData.dicUseCateogry.Keys.Any(x => x.StartsWith(i + "_"));
                Key8000KeypadItem[] arrItem = rtnData.arrPLUCategory[i].arrKeypadItem;
                // Categories not in use, and those beyond the keypad's rows, keep their scale
                // values.
                if (!rtnData.arrPLUCategory[i].blUseCategory || arrItem == null || i >= keyPadData.KeyData.Length || keyPadData.PLUCountPerPage == 0)
                    continue;
                for (int j = 0; j < keyPadData.KeyData[i].Length; j++)
                {
                    int nPage = j / keyPadData.PLUCountPerPage, nBtn = j % keyPadData.PLUCountPerPage;
                    KeyPadData.KeyRecord rec = keyPadData.KeyData[i][j];
                    // Only PLU keys are written, so function keys and empty keys leave the
                    // existing rtnData slots as they were.
                    if (rec.Item != KeyItem.PLU || nPage >= arrItem.Length || nBtn >= arrItem[nPage].arrPlu.Length)
                        continue;
                    arrItem[nPage].arrPlu[nBtn] = (uint)rec.Value;
                    arrItem[nPage].arrPluName[nBtn] = rec.Text;
                    arrItem[nPage].arrDesign[nBtn].nFontSize = rec.FontSize;
                    arrItem[nPage].arrDesign[nBtn].nFontColorCode = rec.FontColor;
                    arrItem[nPage].arrDesign[nBtn].nBackColorCode = rec.BackColor;
                    // The image entry is looked up by PLU number. Without a match, the slot keeps
                    // its previous image name.
                    Plu_ImageName img = imgNames == null ? null : imgNames.FirstOrDefault(n => n.nPLU == (uint)rec.Value);
                    if (img != null)
                        arrItem[nPage].arrImgName[nBtn] = img;
                }
            }
            // Finally, every function slot still at 0 on any function page is set to PLU_KEY_FLAG.
            // That is the same code the Key reader above treats as a PLU key.
            foreach (KeyFunctionPage page in rtnData.arrFunctionPage)
                for (int j = 0; j < page.arrFunction.Length; j++)
                    if (page.arrFunction[j] == 0)
                        page.arrFunction[j] = KeypadTools.PLU_KEY_FLAG;
        }
        #endregion
    }
}

/*
 * Handles the keypad editor's file, database and drag-and-drop work: loading and saving keypad
 * layout files, copying key controls into the keypad data model, and filling and formatting the
 * PLU and function lists. Edits on the visible keys stay in the key controls until
 * ApplyAllCtrlKeyData writes them into m_currKeyPadData, so saving and page switching call it
 * before serializing or redrawing. Items dragged from the PLU or function grids, keypad files and
 * image files are handled in OnDragDrop, after the drag-enter handlers decide which drops are
 * allowed. Zoom changes resize the speed, function and extension key panels in a fixed order,
 * because each later panel is placed from the earlier ones.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using AlteVik;
using AlteVik.AppDefines;
using DBManager;
using KeyPad;
using SerializeableKeyPad;

namespace CL_Works_Pro
{
    public partial class frmKeyPad : Form, IDataTransaction
    {
        #region frmKeyPad 초기화
        /// <summary>
        /// Records the file name of a category image in the V2 keypad data. nCategoryCode is
        /// one-based: code 3 becomes index 2, and code 0 or less becomes negative and is ignored.
        /// Only the file name part is stored, so "C:\img\fruit.png" is saved as "fruit.png". An
        /// empty location or a null slot at that index leaves the data unchanged.
        /// </summary>
        private void SetCategoryImageToKeyPadDataV2(int nCategoryCode, string strImageLocation)
        {
            var data = m_currKeyPadData as KeyPadDataV2;
            nCategoryCode--;
            if(nCategoryCode >= 0 && data.KeypadData.CategoryData[nCategoryCode] != null && string.IsNullOrEmpty(strImageLocation) == false)
            {
                data.KeypadData.CategoryData[nCategoryCode].ImageName = Path.GetFileName(strImageLocation);
            }
        }
        #endregion

        #region 핸들 키 패드
        /// <summary>
        /// Copies every key control of a jagged row/column array into the keypad data for one
        /// category and page. It passes row index i and column index j so each control lands in the
        /// matching slot. Each inner array is walked by its own length, so rows may differ in
        /// length. A null array or null data returns without changes.
        /// </summary>
        private void CtrlKeyToKeyData(CtrlKeyMain[][] arrCtrlKey, ref IKeypadData data, int nCategoryIdx, int nPageIdx, int nSpeedKeyIndex = 0)
        {
            if (arrCtrlKey == null || data == null)
                return;
            for (int i = 0; i < arrCtrlKey.Length; i++)
            {
                for (int j = 0; j < arrCtrlKey[i].Length; j++)
                    data.SetKeyData(arrCtrlKey[i][j], nCategoryIdx, nPageIdx, i, j);
            }
        }

        /// <summary>
        /// Writes the current layout to a keypad file and returns whether serialization succeeded.
        /// It returns false without writing when no speed-key controls exist or the path is empty.
        /// </summary>
        private bool SaveKeyPadFile(string strKPDFile)
        {
            bool blRst = false;
            string strMsg = string.Empty; 
            if (m_ArrCtrlSpeedKey == null || string.IsNullOrEmpty(strKPDFile))
                return blRst;
            // Flushes the visible category and page from the key controls into m_currKeyPadData.
            // Without it, edits made on the shown page since the last page switch would not reach
            // the file.
            ApplyAllCtrlKeyData(m_nCurrCategoryIndex, m_nCurrPageIndex);
            blRst = HandleKPDFile.SerializeKeyPadDataFile(m_currKeyPadData, strKPDFile, out strMsg);
            // On failure the serializer's message is dropped, the modified flag stays set and
            // LastKPDFile keeps its old value.
            if (blRst == false)
                return blRst;
            // Only after a successful write is the layout marked unmodified and the path
            // remembered as the file that later saves and reloads use.
            m_blModified = false;
            LastKPDFile = strKPDFile;
            ShowKeypadFileInfo(strKPDFile, m_currKeyPadData);

            return blRst;
        }
        #endregion

        #region File 관련 함수
        /// <summary>
        /// Reads a keypad file, redraws the editor for it and adjusts controls for the model and
        /// type. Returns true only when both reading and drawing succeed.
        /// </summary>
        private bool LoadKeyPadFile(string strKPDFile)
        {
            // The key-text controls are shown first because some types hide them below. Without
            // this, opening another type after one of those would leave them hidden.
            btnChangingKeyText.Show();
            txtKeyText.Show();
            // A missing file or an empty path returns false before the loading indicator appears,
            // and no message is shown.
            if (string.IsNullOrEmpty(strKPDFile) || File.Exists(strKPDFile) == false)
                return false;
            string strMsg = string.Empty;

            this.ShowLoading("");
            // The layout being edited is kept when the file cannot be read.
            IKeypadData loadedData;
            if (HandleKPDFile.DeserializeKeyPadDataFile(strKPDFile, out loadedData, out strMsg) == false)
            {
                HideLoading();
                MessageBox.Show(this, AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "MSG_OPEN_FAILED", "Open Failed!"),
                                    "CL-Works Pro",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                return false;
            }
            // From here the loaded data replaces the current layout. If drawing then fails, the
            // method returns false while m_currKeyPadData already holds the new file's data.
            m_currKeyPadData = loadedData;

            if (DrawKeyPadDataFile(m_currKeyPadData))
            {
                ShowKeypadFileInfo(strKPDFile, m_currKeyPadData);
                LastKPDFile = strKPDFile;
                // The speed key at ZERO_POSITION is selected so the editor starts with a key in
                // focus for the new layout.
                SelectKey(ZERO_POSITION, KeyGroup.Speed, true);
               keyPadSize = (Size)KeypadInfo.Get(m_currKeyPadData.Model, m_currKeyPadData.Type, "KEYPAD_SIZE");

                // The category grid and category navigation exist only for the V2 data format.
                // Older KeyPadData layouts skip this block.
                if (m_currKeyPadData is KeyPadDataV2)
                {
                    InitCategoryDgv();
                    dgvCategory.Update();
                    MoveToNormalCategory();

                    var data = m_currKeyPadData as KeyPadDataV2;
                    // The current category index may point at a null slot in the loaded file. In
                    // that case the category and page display is not refreshed.
                    if (data.KeypadData.CategoryData[m_nCurrCategoryIndex] != null)
                        ShowCurrentCategoryAndPage();

                    chkIndexCategory.CheckState = CheckState.Unchecked;
                    tabLeft.SelectedTab = tabEdit;

                    // The 8x4 alphabet self-service type shows the sub-category checkbox, sets the
                    // application-wide default-department-only flag and hides key-text editing.
                    // The Pole type hides both the checkbox and key-text editing.
                    if (m_currKeyPadData.Model == ScaleModel.CL7200 && m_currKeyPadData.Type == ScaleType.CL7200_Self_Alphabet_8x4)
                    {
                        chkUseSubCategory.Visible = true;
                        AppInformation.UseDefaultDeptOnly = true;
                        btnChangingKeyText.Hide();
                        txtKeyText.Hide();
                    }
                    else if (m_currKeyPadData.Model == ScaleModel.CL7200 && m_currKeyPadData.Type == ScaleType.Pole)
                    {
                        chkUseSubCategory.Visible = false;
                        btnChangingKeyText.Hide();
                        txtKeyText.Hide();
                    }
                    LoadCaptionByKeypadType(m_currKeyPadData.Type);
                    ScaleType keypadType = data.Type;
                    // Only the 8x4 alphabet type enables the main menu's Delete and DeleteCheck
                    // buttons here. Other types leave those buttons as they were.
                    switch (keypadType)
                    {
                        case ScaleType.CL7200_Self_Alphabet_8x4:
                            m_frmMain.SetMenuButtonEnable(CMainMenu.MainMenuCode.Delete, true);
                            m_frmMain.SetMenuButtonEnable(CMainMenu.MainMenuCode.DeleteCheck, true);
                            
                            break;
                    }
                }
                return true;
            }
            return false;   
        }

        /// <summary>
        /// Shows model, type name and file path on the main form's status bar. Placeholders 0 to 2
        /// are localized captions and 3 to 5 are the values, giving for example "Model [ CL7200 ]
        /// |    Type [ ... ]    |    File [ path ]    |". The type is shown through
        /// KeypadTools.dicScaleTypeName rather than by its enum name.
        /// </summary>
        private void ShowKeypadFileInfo(string strFileName, IKeypadData data)
        {
            string strMsg = string.Format(@"{0} [ {3} ]    |    {1} [ {4} ]    |    {2} [ {5} ]    |",
                AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "SCALE_MODEL", "Model"),
                AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "SCALE_TYPE", "Type"),
                AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "KPD_FILE", "File"),
                data.Model,
                KeypadTools.dicScaleTypeName[data.Type],
                strFileName);
            m_frmMain.ShowMessageOnStatus(strMsg);
        }
        #endregion

        #region CategoryName
        /// <summary>
        /// Opens the main database with the application's connection settings and stores the
        /// connection id in m_nDBID. Each Load...FromDB method below passes that id to SelectCmd.
        /// The OpenDB result is returned unchanged.
        /// </summary>
        private int OpenMainDB()
        {
            return m_MainDB.OpenDB((byte)AppDatabase.GetMainDBConnectionType(), (byte)AppDatabase.GetMainDatabaseType(), AppDatabase.AppDBConnectInfo(), out m_nDBID);
        }

        private void LoadPLUDataFromDB(out DataTable tbl)
        {
            // A SelectCmd result of 1 counts as success. Any other result shows a read error, and
            // tbl holds whatever SelectCmd assigned to it.
            if (m_MainDB.SelectCmd(m_nDBID, (int)PluDataType.TbItemNo, (int)PluFieldType.ALL, null, out tbl) != 1)
                MessageBox.Show(this, "[PLU] " + AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "ERROR_DB_READ", "Read Database is failed."), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void LoadDeptDataFromDB(out DataTable tbl)
        {
            // Department rows are read with only the number, first name and PLU code fields.
            if (m_MainDB.SelectCmd(m_nDBID, (int)FuncDataType.DeptData, (int)DeptDataFieldType.DeptNo_Name1_PluCode, null, out tbl) != 1)
                MessageBox.Show(this, "[DEPT]" + AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "ERROR_DB_READ", "Read Database is failed."), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void LoadTareDataFromDB(out DataTable tbl)
        {
            // Tare rows are read with only the id and first name fields.
            if (m_MainDB.SelectCmd(m_nDBID, (int)FuncDataType.TareData, (int)TareDataFieldType.TareID_Name1, null, out tbl) != 1)
                MessageBox.Show(this, "[TARE]" + AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "ERROR_DB_READ", "Read Database is failed."), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void LoadCategoryNameFromDB(out DataTable tbl)
        {
            // Category names are selected by table name rather than by a data-type code like the
            // other lists.
            if (m_MainDB.SelectCmd(m_nDBID, "TbCategoryName", out tbl) != 1)
                MessageBox.Show(this, "[Category]" + AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "ERROR_DB_READ", "Read Database is failed."), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        #endregion

        #region Misc
        /// <summary>
        /// Turns a hex string into bytes, two characters per byte, reading from the even offsets.
        /// For example, "0A1F" is read at offsets 0 and 2 and yields 0x0A and 0x1F. The length must
        /// be even, because for an odd length the last Substring call runs past the end and throws.
        /// Any non-hex pair makes Convert.ToByte throw.
        /// </summary>
        public static byte[] StringToByteArray(string hex)
        {
            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }
        #endregion

        #region Normal Button 변수
        /// <summary>
        /// Forwards the normal/shift radio change to the handler stored in
        /// m_dlgtOnNorShiftCheckedChanged. The two methods below have that delegate's signature, so
        /// the behaviour depends on which one is assigned.
        /// </summary>
        private void rdoNormalShift_CheckedChanged(object sender, EventArgs e)
        {
            m_dlgtOnNorShiftCheckedChanged(sender);
        }
        /// <summary>
        /// With an empty selection nothing happens. Otherwise the last selected key is selected
        /// again, so its display is refreshed for the new normal or shift state.
        /// </summary>
        void CL5kNormalShift_CheckedChanged(object sender)
        {
            if (m_lstSelectedKey.Count == 0)
            {
                return;
            }
            SelectKey(GetIndexOf(m_lstSelectedKey.Last()), m_lstSelectedKey.Last().Group, true);
        }

        /// <summary>
        /// Treats normal and shift as two pages: normal shows page 0 and shift shows page 1.
        /// </summary>
        void CL7200UNormalShift_CheckedChanged(object sender)
        {
            ApplyAllCtrlKeyData(m_nCurrCategoryIndex, m_nCurrPageIndex); //category-page 이동하기 전에 data 저장.
            if (rdoNormal.Checked == true)
                m_nCurrPageIndex = 0;
            else
                m_nCurrPageIndex = 1;
            // The new page is loaded for category 0 at the current zoom. Key labels show PLU
            // numbers when rdoShowPLU is checked and department numbers otherwise.
            LoadCurrentPage(KeyGroup.Speed, m_currKeyPadData, 0, m_nCurrPageIndex, CurrentScaleFactor, rdoShowPLU.Checked ? ValueIndicatorDataType.PLUNo : ValueIndicatorDataType.DeptNo, 0);
        }
        #endregion

        /// <summary>
        /// Builds the function-list table for one key item kind through KeypadTools. The
        /// double-click handler calls it again to refresh the grid after a caption edit.
        /// </summary>
        private DataTable GetFunctions(KeyItem item)
        {
            return KeypadTools.GetFunctionTable(item);
        }

        #region dgvList DataBinding
        /// <summary>
        /// Formats the item grid whenever its data source changes. PluNo is moved to the first
        /// display position, and only the PluNo and Name1 columns stay visible with localized
        /// headers. All other columns are hidden, but their cell values stay readable, which
        /// dgvItemList_MouseDown relies on for ShortKeyNo.
        /// </summary>
        private void dgvItemList_DataSourceChanged(object sender, EventArgs e)
        {
            DataGridView dgvList = sender as DataGridView;
            if (dgvList.Columns.Contains("PluNo"))
            {
                dgvList.Columns["PluNo"].DisplayIndex = 0;
            }
            foreach (DataGridViewColumn col in dgvList.Columns)
            {
                switch (col.DataPropertyName)
                {
                    case "PluNo":
                        col.HeaderText = AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "PLU_NO", "PluNo");
                        col.MinimumWidth = 50;
                        col.Width = 80;
                        break;
                    case "Name1":
                        col.HeaderText = AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "NAME", "Name1");
                        col.MinimumWidth = 50;
                        col.Width = 320;
                        break;
                    default:
                        col.Visible = false;
                        break;
                }
            }
        }
        #endregion
        #region dgvList Event
        private void dgvItemList_MouseDown(object sender, MouseEventArgs e)
        {
            // Only a left press on a data row starts a drag. Header rows give RowIndex -1 and are
            // ignored.
            if (e.Button == MouseButtons.Left)
            {
                DataGridView dgvList = sender as DataGridView;
                DataGridView.HitTestInfo info = dgvList.HitTest(e.X, e.Y);
                if (info.RowIndex >= 0)
                {
                    // The dragged item carries the PLU number, short key number and name of the
                    // pressed row, converted with 0 or an empty string passed as the default.
                    DragDropItem item = new DragDropItem(KeyItem.PLU,
                                        dgvList.Rows[info.RowIndex].Cells["PluNo"].Value.ToType<int>(0),
                                        dgvList.Rows[info.RowIndex].Cells["ShortKeyNo"].Value.ToType<int>(0),
                                        dgvList.Rows[info.RowIndex].Cells["Name1"].Value.ToType<string>(""));

                    // DoDragDrop does not return until the drop ends. The receiving key control
                    // gets the item in OnDragDrop.
                    dgvList.DoDragDrop(item, DragDropEffects.Move);
                }
            }
        }

        /// <summary>
        /// Dragging from the function list is split over three handlers. A press on a data row sets
        /// m_blDgvFunctionListDraggin, leaving that cell while it is set starts the drag, and
        /// releasing inside a data row clears it. A click that stays inside the cell never starts a
        /// drag, so double-clicks can reach the caption editor.
        /// </summary>
        private void dgvFunctionList_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            m_blDgvFunctionListDraggin = true;
        }

        private void dgvFunctionList_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            DataGridView dgvData = sender as DataGridView;
            if (m_blDgvFunctionListDraggin == true)
            {
                // The item's kind comes from the function category selected in cmbFunction, and
                // its value from the hidden code column. The third argument is fixed at 88888.
                DragDropItem item = new DragDropItem((KeyItem)cmbFunction.SelectedValue,
                                (dgvData.Rows[e.RowIndex].Cells[KeypadTools.FIELD_CODE] as DataGridViewCell).Value.ToType<int>(0),
                                88888,
                                dgvData.Rows[e.RowIndex].Cells[KeypadTools.FIELD_NAME].Value.ToType<string>(""));

                dgvData.DoDragDrop(item, DragDropEffects.Move);
            }
        }

        private void dgvFunctionList_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            m_blDgvFunctionListDraggin = false;
        }

        /// <summary>
        /// Only for General functions does a double-click open the caption editor for that function
        /// code. Other function kinds ignore it.
        /// </summary>
        private void dgvFunctionList_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            DataGridView dgvData = sender as DataGridView;
            if ((KeyItem)cmbFunction.SelectedValue == KeyItem.General)
            {
                // The code is formatted as four upper-case hex digits to form the caption key,
                // then parsed back to an integer for renaming. For example, code 26 gives "001A"
                // and then 26 again.
                string strCaptionIndex = string.Format("{0:X4}", (dgvData.Rows[e.RowIndex].Cells[KeypadTools.FIELD_CODE] as DataGridViewCell).Value.ToType<int>(0));
                int nCaptionCode = strCaptionIndex.ConvertHexStringTo<int>(0);
                string strCaption = AppFunctions.GetCaption(AppCaptionCategory.KeypadFunction,
                    strCaptionIndex, string.Empty);
                frmEditFunctionKeyCaption frm = new frmEditFunctionKeyCaption(strCaptionIndex, strCaption);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // After a caption change the list is rebuilt, the user may save, the file is
                    // reloaded from LastKPDFile, and only then are the function keys renamed.
                    // Renaming before the reload would be lost when the loaded data replaces the
                    // current layout. If the save is declined, unsaved edits are replaced by the
                    // file's contents.
                    dgvFunctionList.DataSource = GetFunctions(KeyItem.General);
                    AskSaveFile();
                    LoadKeyPadFile(LastKPDFile);
                    SetAllfunctionKeyName(nCaptionCode);
                }
            }
        }

        /// <summary>
        /// Asks whether to save only when the layout is marked modified. Yes saves to LastKPDFile,
        /// while No and Cancel both return without saving.
        /// </summary>
        private void AskSaveFile()
        {
            if(m_blModified)
            {               
                switch (MessageBox.Show(this, AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "MSG_CONFIRM_SAVE", "Save changes?"),
                                            "CL-Works Pro",
                                            MessageBoxButtons.YesNoCancel,
                                            MessageBoxIcon.Question))
                {
                    case DialogResult.Yes:
                        {
                            Save(LastKPDFile);
                        }
                        break;
                    case DialogResult.No:
                        break;
                    case DialogResult.Cancel:
                        break;
                }
            }
        }

        /// <summary>
        /// Renames every V2 function key whose value equals code. The name is looked up under the
        /// code in four hex digits plus "_NEW", for example "001A_NEW" for 26. If that caption is
        /// missing, KeypadTools' current caption for the code is used. Layouts other than
        /// KeyPadDataV2 are left unchanged.
        /// </summary>
        private void SetAllfunctionKeyName(int code)
        {
            string strNewName = KeypadTools.GetFunctionCaption(KeyItem.General, code);
            if (m_currKeyPadData is KeyPadDataV2)
            {
                foreach (var category in (m_currKeyPadData as KeyPadDataV2).KeypadData.CategoryData)
                {
                    // A null category, page or key ends the loop at that level, so entries after
                    // the first null in a list are not visited.
                    if(category == null)
                    {
                        break;
                    }
                    foreach (var page in category.PageData)
                    {
                        if(page == null)
                        {
                            break;
                        }
                        foreach (var key in page.KeyData)
                        {
                            if(key == null)
                            {
                                break;
                            }
                            if (key.KeyType == (int)KeyPadDataV2.KeyType.Function)
                            {
                                if (key.KeyValue == code)
                                {
                                    key.SpeedKeyName = AppFunctions.GetCaption(AppCaptionCategory.KeypadFunction,
                                                    string.Format("{0:X4}_NEW", code), strNewName);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hides the code column of the function list. The value stays in the cells, where the drag
        /// and double-click handlers read it.
        /// </summary>
        private void dgvFunctionList_DataSourceChanged(object sender, EventArgs e)
        {
            DataGridView dgvList = sender as DataGridView;
            if(dgvList.Columns.Contains(KeypadTools.FIELD_CODE))
            {
                dgvList.Columns[KeypadTools.FIELD_CODE].Visible = false;
            }
        }
        #endregion

        #region CtrlKeyMain Drag & Drop Event
        /// <summary>
        /// Applies a dragged list item to the target key, then selects that key so its details are
        /// shown. For older KeyPadData layouts on a CL7200 self-service or CL8000 model, focus then
        /// moves to the product number box so the value can be typed straight away.
        /// </summary>
        private void DragAndDropItem(CtrlKeyMain key, DragDropItem item)
        {
            ApplyDataToCtrlKey(key, item);
            SelectKey(GetIndexOf(key), key.Group, true);
            if(m_currKeyPadData is KeyPadData)
            {                
                if ((m_currKeyPadData as KeyPadData).IsCL7200Self || (m_currKeyPadData as KeyPadData).Model == ScaleModel.CL8000)
                {
                    txtProductNo.Select();
                }
            }
        }

        /// <summary>
        /// Dispatches a dropped file by its extension: a keypad file extension opens the file, and
        /// an image extension sets the key image. The keypad test is a substring match on the
        /// extension, not an equality check. A file with no extension shows an error, while any
        /// other unrecognized extension is ignored without a message.
        /// </summary>
        private void DragDropFile(CtrlKeyMain key, string strFile)
        {
            string strExtension = Path.GetExtension(strFile);
            if (string.IsNullOrEmpty(strExtension) == false)
            {
                if (strExtension.Contains(KeypadTools.KEYPAD_FILE_EXTENSION))
                {
                    DragDropKeypadFile(strFile);
                    return;
                }
                else if (strExtension.ValidateImageFileExtension())
                {
                    DragDropImageFile(key, strFile);
                    return;
                }
            }
            else
            {
                MessageBox.Show(this, AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "MSG_INVALID_FILE", "Invalid File") + Environment.NewLine + strFile, "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void DragDropKeypadFile(string strFile)
        {
            Open(strFile);
        }

        /// <summary>
        /// An image that CheckImageFile refuses gets an error box, and nothing changes. Otherwise
        /// the layout is marked modified. For PLU and category keys, the image is copied into the
        /// matching image folder and strFile is replaced by the copy's path; other key kinds keep
        /// the dropped path. The path then goes to SetImageLocationToSamePLUNoCtrlKey, and the key
        /// is reselected to refresh its display.
        /// </summary>
        private void DragDropImageFile(CtrlKeyMain key, string strFile)
        {
            if(CheckImageFile(strFile) == false)
            {
                MessageBox.Show(AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "MSG_WRONG_IMAGE_ADD", "Wrong image is added in the Keypad"),
                    Application.ProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }
            string strFile_Small = string.Empty;
            m_blModified = true;
            switch (key.NormalKey.Item)
            {
                case KeyItem.PLU:
                    CopyKeyImageToImageFolder(strFile, out strFile, out strFile_Small );
                    break;
                case KeyItem.Category:
                    CopyCategoryImageToCategoryImageFolder(strFile, out strFile, out strFile_Small);
                    break;
            }

            SetImageLocationToSamePLUNoCtrlKey(key, strFile);
            SelectKey(GetIndexOf(key), key.Group, true);
        }
        #endregion

        #region Keypad Files Drag & Drop Handling
        /// <summary>
        /// Central drop handler for key controls and panels. It returns after any error message.
        /// </summary>
        private void OnDragDrop(object sender, DragEventArgs e)
        {
            // Clears the category-grid drag flag first, so that state ends with every drop
            // whatever the outcome.
            m_blDgvCategoryDragging = false;
            if (sender is CtrlKeyMain)
            {
                // On a key control, an internal list item takes priority over files. Only a single
                // dropped file is processed, and several files are ignored without a message.
                if (e.Data.GetDataPresent(typeof(DragDropItem)))
                {
                    DragAndDropItem(sender as CtrlKeyMain, e.Data.GetData(typeof(DragDropItem)) as DragDropItem);
                }
                else if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    string[] strFiles = e.Data.GetData(DataFormats.FileDrop) as string[];
                    if (strFiles != null && strFiles.Length == 1)
                    {
                        DragDropFile(sender as CtrlKeyMain, strFiles[0]);
                    }
                }
                else
                {
                    MessageBox.Show(this, AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "MSG_INVALID_ITEM", "Invalid Item"), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            else if (sender is Panel)
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    string[] strFiles = e.Data.GetData(DataFormats.FileDrop) as string[];
                    if (strFiles != null && strFiles.Length == 1)
                    {
                        // For a panel the key argument is null. OnPanelDragEnter admits only
                        // keypad files, and the keypad-file branch of DragDropFile does not use
                        // the key.
                        DragDropFile(sender as CtrlKeyMain, strFiles[0]);
                    }
                }
                else
                {
                    MessageBox.Show(this, AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "MSG_INVALID_ITEM", "Invalid Item"), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            else
            {
                MessageBox.Show(this, AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "MSG_INVALID_OBJ", "Invalid Object"), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// Allows a drop on a panel only for exactly one file with the keypad file extension. Any
        /// other data gets DragDropEffects.None, so the panel's drop handler is not raised for it.
        /// </summary>
        private void OnPanelDragEnter(object sender, DragEventArgs e)
        {
            DragDropEffects dde = DragDropEffects.None;
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] strFiles = e.Data.GetData(DataFormats.FileDrop) as string[];
                if (strFiles != null && strFiles.Length == 1 &&
                        Path.GetExtension(strFiles[0]).Contains(KeypadTools.KEYPAD_FILE_EXTENSION))
                    dde = DragDropEffects.Move;
            }
            e.Effect = dde;
        }

        /// <summary>
        /// Decides which drops a key control accepts: any internal list item, or exactly one file.
        /// That file must be a keypad file, or an image dropped on a key whose normal item is a PLU
        /// or category. This matches DragDropImageFile, which copies images only for those two
        /// kinds.
        /// </summary>
        private void OnKeyDragEnter(object sender, DragEventArgs e)
        {
            DragDropEffects dde = DragDropEffects.None;
            if (e.Data.GetDataPresent(typeof(DragDropItem)))
            {
                dde = DragDropEffects.Move;
            }
            else if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] strFiles = e.Data.GetData(DataFormats.FileDrop) as string[];
                if (strFiles != null && strFiles.Length == 1)
                {
                    if (Path.GetExtension(strFiles[0]).Contains(KeypadTools.KEYPAD_FILE_EXTENSION) ||
                        (Path.GetExtension(strFiles[0]).ValidateImageFileExtension() && ((sender as CtrlKeyMain).NormalKey.Item == KeyItem.PLU || (sender as CtrlKeyMain).NormalKey.Item == KeyItem.Category)))
                        dde = DragDropEffects.Move;
                }
            }
            e.Effect = dde;
        }
        #endregion


        #region ctrl key array 재설정
        /// <summary>
        /// Rebuilds all key panels for a zoom factor; for example, 1.25 shows "125%". The resizing
        /// runs between SuspendPanelLayout and ResumePanelLayout. The speed-key panel comes first
        /// because the function and extension panels are placed from its location and width. Hidden
        /// function or extension panels are not resized.
        /// </summary>
        private void RefreshAllCtrlKeyArray(float nScaleFactor)
        {
            lblZoomFactor.Text = string.Format("{0}%", nScaleFactor * 100);
            SuspendPanelLayout();
            SetValueOnAllSpeedKey(nScaleFactor);

            if (pnlFunctionKey.Visible)
                SetValueOnAllFunctionKey(nScaleFactor);
            if (pnlExtensionKey.Visible)
                SetValueOnAllExtensionKey(nScaleFactor);  
            ResumePanelLayout();
        }

        private void SetValueOnAllSpeedKey(float nScaleFactor)
        {
            // Sizes come from KeypadInfo for the current model and type, with new Size(0, 0)
            // passed as the default.
            Size scaleKeypadSize = KeypadInfo.Get(m_currKeyPadData.Model, m_currKeyPadData.Type, "KEYPAD_SIZE").ToType<Size>(new Size(0, 0));
            // KEYPAD_SIZE's Width is used as the number of keys across and its Height as the
            // number down.
            int nRowCount = scaleKeypadSize.Width;
            int nColCount = scaleKeypadSize.Height;

            Size keySize = KeypadInfo.Get(m_currKeyPadData.Model, m_currKeyPadData.Type, "KEY_SIZE").ToType<Size>(new Size(0, 0));
            Size keyMargin = KeypadInfo.Get(m_currKeyPadData.Model, m_currKeyPadData.Type, "MARGIN").ToType<Size>(new Size(0, 0));

            // Models other than CL7200 and CL8000 get an extra, unscaled strip of
            // PRINT_LOWER_MARGIN_HEIGHT below the keys.
            int nLowerMargin = (m_currKeyPadData.Model != ScaleModel.CL7200 && m_currKeyPadData.Model != ScaleModel.CL8000) ? PRINT_LOWER_MARGIN_HEIGHT : 0;

            RefreshCtrlKeyArray(m_ArrCtrlSpeedKey, keySize, keyMargin, nScaleFactor);

            // Each panel dimension is twice the start offset plus one key and one margin per key,
            // multiplied by the zoom. With offset 5, key width 60, margin 4, 8 keys across and
            // zoom 1.5, the width is (10 + 64 × 8) × 1.5 = 783.
            ResizePanel(ref pnlSpeedKey, new Point(6, 6),
                new Size((int)Math.Round((CTRL_KEY_ARRAY_DRAW_START_POSITION.X * 2 + (keySize.Width + keyMargin.Width) * (nRowCount)) * nScaleFactor),
                        (int)Math.Round((CTRL_KEY_ARRAY_DRAW_START_POSITION.Y * 2 + (keySize.Height + keyMargin.Height) * (nColCount)) * nScaleFactor) + nLowerMargin));
        }

        /// <summary>
        /// Sizes the function-key panel from the fixed CTRL_FUNCTION_KEY_ARRAY_SIZE grid. It places
        /// the panel to the right of the speed-key panel, top-aligned, with a gap of
        /// DEFAULT_KEYPAD_MARGIN.
        /// </summary>
        private void SetValueOnAllFunctionKey(float nScaleFactor)
        {
            Size keySize = KeypadInfo.Get(m_currKeyPadData.Model, m_currKeyPadData.Type, "KEY_SIZE").ToType<Size>(new Size(0, 0));
            Size keyMargin = KeypadInfo.Get(m_currKeyPadData.Model, m_currKeyPadData.Type, "MARGIN").ToType<Size>(new Size(0, 0));

            int nRowCount = KeypadTools.CTRL_FUNCTION_KEY_ARRAY_SIZE.Width;
            int nColCount = KeypadTools.CTRL_FUNCTION_KEY_ARRAY_SIZE.Height;

            RefreshCtrlKeyArray(m_ArrCtrlFunctionKey, keySize, keyMargin, nScaleFactor);

            ResizePanel(ref pnlFunctionKey, new Point(pnlSpeedKey.Location.X + pnlSpeedKey.Width + KeypadTools.DEFAULT_KEYPAD_MARGIN, pnlSpeedKey.Location.Y),
                new Size((int)Math.Round((CTRL_KEY_ARRAY_DRAW_START_POSITION.X * 2 + (keySize.Width + keyMargin.Width) * (nRowCount)) * nScaleFactor),
                       (int)Math.Round((CTRL_KEY_ARRAY_DRAW_START_POSITION.Y * 2 + (keySize.Height + keyMargin.Height) * (nColCount)) * nScaleFactor)));
        }

        /// <summary>
        /// Places the extension-key panel to the right of the speed-key panel and below the
        /// function-key panel. It uses the function panel's current height whether or not that
        /// panel is visible.
        /// </summary>
        private void SetValueOnAllExtensionKey(float nScaleFactor)
        {
            Size keySize = KeypadInfo.Get(m_currKeyPadData.Model, m_currKeyPadData.Type, "KEY_SIZE").ToType<Size>(new Size(0, 0));
            Size keyMargin = KeypadInfo.Get(m_currKeyPadData.Model, m_currKeyPadData.Type, "MARGIN").ToType<Size>(new Size(0, 0));

            int nRowCount = KeypadTools.CTRL_EXTENSION_KEY_ARRAY_SIZE.Width;
            int nColCount = KeypadTools.CTRL_EXTENSION_KEY_ARRAY_SIZE.Height;

            RefreshCtrlKeyArray(m_ArrCtrlExtensionKey, keySize, keyMargin, nScaleFactor);

            ResizePanel(ref pnlExtensionKey, new Point(pnlSpeedKey.Location.X + pnlSpeedKey.Width + KeypadTools.DEFAULT_KEYPAD_MARGIN, pnlSpeedKey.Location.Y + pnlFunctionKey.Height + KeypadTools.DEFAULT_KEYPAD_MARGIN),
                new Size((int)Math.Round((CTRL_KEY_ARRAY_DRAW_START_POSITION.X * 2 + (keySize.Width + keyMargin.Width) * (nRowCount)) * nScaleFactor),
                        (int)Math.Round((CTRL_KEY_ARRAY_DRAW_START_POSITION.Y * 2 + (keySize.Height + keyMargin.Height) * (nColCount)) * nScaleFactor)));
        }

        /// <summary>
        /// Rebuilds the panels at CurrentScaleFactor whenever the zoom bar moves.
        /// </summary>
        private void trackBarZoom_Scroll(object sender, EventArgs e)
        {
            RefreshAllCtrlKeyArray(CurrentScaleFactor);
        }

        /// <summary>
        /// Right-clicking a key that is not selected selects it before the menu opens, so menu
        /// actions apply to the key under the cursor. Right-clicking a key that is already selected
        /// keeps a multi-key selection. Menu items are then enabled for the current selection.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            CtrlKeyMain ctrlKeyMain = (sender as ContextMenuStrip).SourceControl as CtrlKeyMain;
            if ((m_lstSelectedKey.Contains(ctrlKeyMain)) == false)
            {
                SelectKey(GetIndexOf(ctrlKeyMain), ctrlKeyMain.Group, true);
            }
            SetEditButtonAndMenu(m_currKeyPadData, m_lstSelectedKey);
        }
        #endregion
    }
}

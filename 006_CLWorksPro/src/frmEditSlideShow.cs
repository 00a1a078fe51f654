/*
 * Runs a dialog for editing a list of image and video files. Incoming names become paths under the
 * app's image or video folder, and the grid shows them by file name next to a checkbox column.
 * Files picked in an open-file dialog are added, and checked rows are deleted. m_lstFiles is the
 * shared state: the constructor fills it, Add and Delete change it alongside the grid, and callers
 * can read it because it is public. Pressing OK copies the listed files with a known extension
 * into the image or video folder and ends the dialog with an OK result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using AlteVik;
using AppDefines = AlteVik.AppDefines;
using AppStyle = AlteVik.AppStyle;

namespace CL_Works_Pro
{
    public partial class frmEditSlideShow : Form
    {
        /// <summary>
        /// The three filters are joined in this order in btnAdd_Click, so "All Files" is the third
        /// entry.
        /// </summary>
        private const string ALL_FILE_FILTER = "All Files (*.*)|*.*";
        private const string IMAGE_FILE_FILTER = "Image Files (*.jpg, *.jpeg, *.png, *.bmp)|*.jpg; *.jpeg; *.png; *.bmp";
        private const string VIDEO_FILE_FILTER = "Video Files (*.avi, *.wmv, *.mp4, *.mkv, *.m4v, *.mov, *webm)|*.avi; *.wmv; *.mp4; *.mkv; *.m4v; *.mov; *.webm";

        /// <summary>
        /// Holds full paths, kept in the same order as the rows added to the grid;
        /// DeleteCheckedFiles removes entries by row index.
        /// </summary>
        public List<string> m_lstFiles = new List<string>();

        /// <summary>
        /// Extensions are lowered before lookup, so any letter case of the spellings listed here
        /// matches.
        /// </summary>
        private List<string> m_lstImageExtensionList = new List<string>(new string[] { "jpg", "jpeg", "png", "bmp", "gif", "JPG", "PNG", "BMP", "GIF" });
        /// <summary>
        /// Looked up with a lowered extension, so only the lowercase spellings here can match.
        /// </summary>
        private List<string> m_lstMovieExtensionList = new List<string>(new string[] { "AVI", "WMV", "MP4", "MKV", "M4V", "MOV", "avi", "wmv", "mp4", "mkv", "m4v", "mov", "webm" });

        /// <summary>
        /// Filled by LoadCaption and read by InitGridView for the file column header.
        /// </summary>
        private Dictionary<CaptionNum, string> m_mapCaption = new Dictionary<CaptionNum, string>();

        /// <summary>
        /// Column names used to reach cells by name in DeleteCheckedFiles and the cell click
        /// handler.
        /// </summary>
        private const string COLUMN_CHECKK = "colChk";
        private const string COLUMN_FILE = "colFile";

        /// <summary>
        /// OpenFileDialog.FilterIndex is 1-based, so 3 selects the third filter, "All Files".
        /// </summary>
        private const int FILTER_INDEX_ALL = 3;

        public enum CaptionNum
        {
            /// <summary>
            /// Key into m_mapCaption for the file column header text.
            /// </summary>
            capList_File = 1,
        }
        private enum GridColSlideShow
        {
            /// <summary>
            /// Stored as the file column's Tag.
            /// </summary>
            FILE = 1,
        }

        #region * Initialize Variable

        public frmEditSlideShow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the grid data from bare file names: each name is resolved into the image or video
        /// folder, and names with an unknown extension are dropped.
        /// </summary>
        public frmEditSlideShow(List<string> lstFilePath)
        {
            InitializeComponent();

            m_lstFiles = SetCommonFolderFilePathToListByFileName(lstFilePath);
        }

        #endregion

        #region * Event
        /// <summary>
        /// Grid setup waits for Load rather than the constructor; the constructor only fills
        /// m_lstFiles.
        /// </summary>
        private void frmImageMovieFileList_Load(object sender, EventArgs e)
        {
            InitCtrl();
        }

        #endregion

        #region * Void
        /// <summary>
        /// Order matters: LoadCaption fills m_mapCaption, InitGridView reads it, and only then can
        /// rows be added to the columns it creates.
        /// </summary>
        private void InitCtrl()
        {
            LoadCaption();
            InitGridView();
            RefreshDgvOfSlideShow(m_lstFiles);

            // For these two country codes, every control on the form is switched to right-to-left
            // layout.
            if (AppInformation.AppCountryCode == AppDefines.AppCountryCodeName.IR || AppInformation.AppCountryCode == AppDefines.AppCountryCodeName.AR)
            {
                AppFunctions.SetRTLToAllControl(Controls);
            }
        }
        /// <summary>
        /// Each third argument is the fallback text passed to GetCaption. The caption map uses
        /// Dictionary.Add, so a second call on the same form throws for the duplicate key.
        /// </summary>
        public void LoadCaption()
        {
            this.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.SlideShowForm, "SLIDESHOW", "Movie & Slide Show");
            m_mapCaption.Add(CaptionNum.capList_File, AppFunctions.GetCaption(AppDefines.AppCaptionCategory.SlideShowForm, "FILE", "File"));

            this.btnAdd.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.SlideShowForm, "ADD", "Add");
            this.btnDelete.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.SlideShowForm, "DELETE", "Delete");
            this.btnOK.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.SlideShowForm, "OK", "OK");
            this.btnCancel.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.SlideShowForm, "CANCEL", "Cancel");
        }

        /// <summary>
        /// Rebuilds both columns from scratch, so any designer-defined columns are discarded.
        /// </summary>
        private void InitGridView()
        {
            this.dgvSlideShowFileList.Columns.Clear();
            this.dgvSlideShowFileList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvSlideShowFileList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvSlideShowFileList.AllowUserToResizeRows = false;

            DataGridViewColumn clmRow = null;

            #region * Check
            // Cell column 0; the header checkbox, the click handler and GetCheckedData all address
            // it by index 0.
            clmRow = new DataGridViewCheckBoxColumn();
            clmRow.Name = COLUMN_CHECKK;
            clmRow.HeaderText = "";
            clmRow.MinimumWidth = 30;
            clmRow.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.dgvSlideShowFileList.Columns.Add(clmRow);

            // Row index -1 asks for the header cell, so the checkbox is placed over column 0's
            // header.
            Rectangle rect = this.dgvSlideShowFileList.GetCellDisplayRectangle(0, -1, true);
            CheckBox headerCheckBox = new CheckBox();
            // With AutoCheck off, a click leaves the state alone; CheckBoxHeader_Click reads the
            // old state and UpdateStatusInfor sets the new one.
            headerCheckBox.AutoCheck = false;
            headerCheckBox.Name = "checkboxHeader";
            headerCheckBox.Size = new Size(18, 18);

            headerCheckBox.BackColor = this.dgvSlideShowFileList.ColumnHeadersDefaultCellStyle.BackColor;

            // Nudges the box into the header: for a 30 x 30 header cell at (0,0), it lands at X =
            // 0 + 6 + 1 = 7 and Y = 0 + 10 = 10.
            rect.Y = rect.Location.Y + (rect.Height / 3);
            rect.X = rect.Location.X + (rect.Width / 5) + 1;
            headerCheckBox.Location = rect.Location;

            headerCheckBox.Click += new EventHandler(CheckBoxHeader_Click);
            this.dgvSlideShowFileList.Controls.Add(headerCheckBox);
            #endregion

            #region * File
            clmRow = new DataGridViewTextBoxColumn();
            clmRow.ValueType = typeof(string);

            clmRow.Name = COLUMN_FILE;
            clmRow.HeaderText = m_mapCaption[CaptionNum.capList_File];
            clmRow.Tag = (int)GridColSlideShow.FILE;
            clmRow.SortMode = DataGridViewColumnSortMode.NotSortable;
            clmRow.DisplayIndex = 1;
            clmRow.Width = 250;

            this.dgvSlideShowFileList.Columns.Add(clmRow);
            #endregion
            // Keeps the checkbox column in view when the grid scrolls horizontally.
            this.dgvSlideShowFileList.Columns[COLUMN_CHECKK].Frozen = true;

            this.dgvSlideShowFileList.ColumnHeadersHeight = 35;
        }
        /// <summary>
        /// Caps the combined length of all file names, each counted with one extra character, below
        /// 2000. For example, with "a.jpg" already listed the total starts at 6, and picking
        /// "b.png" makes it 12.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            var dlgOpenFile = new OpenFileDialog();

            int nFilesNameLength = 0;
            int nLimitFolderLength = 0;
            string strLastFile = string.Empty;

            dlgOpenFile.Multiselect = true;
            dlgOpenFile.Filter = string.Format("{0}|{1}|{2}", IMAGE_FILE_FILTER, VIDEO_FILE_FILTER, ALL_FILE_FILTER);
            dlgOpenFile.FilterIndex = FILTER_INDEX_ALL;

            // Counts the names already in the list, so the cap covers old and new files together.
            foreach (string str in m_lstFiles)
            {
                nFilesNameLength += Path.GetFileName(str).Length + 1;
            }

            if (dlgOpenFile.ShowDialog() == DialogResult.OK)
            {
                // Counts how many of the picked files, in order, fit under the cap. The count is
                // passed to SetSelectedFilesToList as the most files it may accept.
                foreach (var strShortName in dlgOpenFile.SafeFileNames)
                {
                    if (nFilesNameLength + strShortName.Length + 1 < 2000)
                    {
                        nFilesNameLength += strShortName.Length + 1;
                        strLastFile = strShortName;
                        nLimitFolderLength++;
                    }
                    else
                    {
                        // Names the last file that fitted, or, if none fitted, tells the user
                        // nothing more can be added. Either way the remaining picks are not
                        // counted.
                        if (strLastFile != string.Empty)
                        {
                            MessageBox.Show(this, string.Format(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.SlideShowForm, "MSG_ADD_UP_TO", "Add up to '{0}'."), strLastFile), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            break;
                        }
                        else
                        {
                            MessageBox.Show(this, AppFunctions.GetCaption(AppDefines.AppCaptionCategory.SlideShowForm, "MSG_CANT_ADD", "Can't add anymore"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            break;
                        }
                    }
                }

                // Files are appended after the existing entries, so the new rows appear at the end
                // of the grid.
                m_lstFiles.AddRange(SetSelectedFilesToList(dlgOpenFile, nLimitFolderLength));

                RefreshDgvOfSlideShow(m_lstFiles);
            }
        }

        /// <summary>
        /// Rebuilds every row from the list, with an unchecked box and only the file name. On an
        /// empty list the grid keeps its current rows, and empty entries get no row.
        /// </summary>
        public void RefreshDgvOfSlideShow(List<string> lstFiles)
        {
            if (lstFiles.Count > 0)
            {
                this.dgvSlideShowFileList.Rows.Clear();

                foreach (string strFilePath in lstFiles)
                {
                    if (!String.IsNullOrEmpty(strFilePath))
                    {
                        this.dgvSlideShowFileList.Rows.Add(new object[] {
                        false,
                        Path.GetFileName(strFilePath)});
                    }
                }
            }
        }
        /// <summary>
        /// Accepts files in dialog order until nLimitNumber of them have been accepted. Rejected
        /// files do not use up the count, and files past the limit are neither added nor reported.
        /// </summary>
        private List<string> SetSelectedFilesToList(OpenFileDialog dlgOpenFile, int nLimitNumber)
        {
            List<string> lstTempStrOfSelectedFile = new List<string>();

            char cChar = ',';

            string strUnSupportedFileName = string.Empty;

            int nLimitNumberTemp = 0;

            foreach (string strFullPath in dlgOpenFile.FileNames)
            {
                if (!String.IsNullOrEmpty(strFullPath) && nLimitNumberTemp < nLimitNumber)
                {
                    // Names containing a comma are rejected along with unknown extensions. The
                    // extension match ignores case (see the extension lists).
                    if (Path.GetFileName(strFullPath).IndexOf(cChar) == -1 && IsValidFile(strFullPath))
                    {
                        lstTempStrOfSelectedFile.Add(strFullPath);
                        nLimitNumberTemp++;
                    }
                    else
                    {
                        // Builds one comma-separated list of rejected names for a single error
                        // message.
                        strUnSupportedFileName += string.IsNullOrEmpty(strUnSupportedFileName) ? Path.GetFileName(strFullPath) : string.Format(", {0}", Path.GetFileName(strFullPath));
                    }
                }
            }

            if (!String.IsNullOrEmpty(strUnSupportedFileName))
            {
                MessageBox.Show(string.Format("{0}\nFile : {1}", AppFunctions.GetCaption(AppDefines.AppCaptionCategory.SlideShowForm, "MSG_NOT_SUPPORT", "The file is not supported."), strUnSupportedFileName), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return lstTempStrOfSelectedFile;
        }

        /// <summary>
        /// Uses the header state from before the click: Unchecked or Indeterminate checks every
        /// row, and Checked clears every row. For 3 rows with 1 checked (Indeterminate), a click
        /// checks all 3, and UpdateStatusInfor then sets Checked.
        /// </summary>
        private void CheckBoxHeader_Click(object sender, EventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            CheckState cs = checkBox.CheckState;

            switch (cs)
            {
                case CheckState.Unchecked:
                case CheckState.Indeterminate:
                    foreach (DataGridViewRow row in this.dgvSlideShowFileList.Rows)
                    {
                        row.Cells[0].Value = true;
                        row.DefaultCellStyle.BackColor = AppStyle.GridStyle.CheckedRowColor;
                    }
                    break;
                case CheckState.Checked:
                    foreach (DataGridViewRow row in this.dgvSlideShowFileList.Rows)
                    {
                        row.Cells[0].Value = false;
                        row.DefaultCellStyle.BackColor = Color.Empty;
                    }
                    break;
            }

            // Pushes the new cell values to the display before the header state is recomputed from
            // them.
            this.dgvSlideShowFileList.RefreshEdit();
            UpdateStatusInfor();
        }

        /// <summary>
        /// Sets the header checkbox from the count of checked rows: none gives Unchecked, some
        /// gives Indeterminate, and all gives Checked. An empty grid counts as none.
        /// </summary>
        private void UpdateStatusInfor()
        {
            int nGetCheckedData = GetCheckedData();
            int nRowsCount = this.dgvSlideShowFileList.Rows.Count;

            if (nGetCheckedData == 0)
            {
                ((CheckBox)this.dgvSlideShowFileList.Controls["CheckBoxHeader"]).CheckState = CheckState.Unchecked;
            }
            else if (nGetCheckedData < nRowsCount)
            {
                ((CheckBox)this.dgvSlideShowFileList.Controls["CheckBoxHeader"]).CheckState = CheckState.Indeterminate;
            }
            else if (nGetCheckedData == nRowsCount)
            {
                ((CheckBox)this.dgvSlideShowFileList.Controls["CheckBoxHeader"]).CheckState = CheckState.Checked;
            }
        }
        /// <summary>
        /// Counts rows whose checkbox cell holds true; a null value, as in a cell never set, counts
        /// as unchecked.
        /// </summary>
        private int GetCheckedData()
        {
            int nIdx = 0;

            foreach (DataGridViewRow cells in this.dgvSlideShowFileList.Rows)
            {
                DataGridViewCheckBoxCell CheckCell = cells.Cells[0] as DataGridViewCheckBoxCell;
                if (CheckCell.Value != null)
                {
                    if ((bool)CheckCell.Value == true)
                    {
                        nIdx += 1;
                    }
                }
            }

            return nIdx;
        }
        /// <summary>
        /// Splits on '.' and treats the last part as the extension. For example, "clip.MP4" gives
        /// "mp4", which is found in the movie list, so the path becomes the video folder combined
        /// with "clip.MP4". Names without a dot, or with an unlisted extension, are left out.
        /// </summary>
        private List<string> SetCommonFolderFilePathToListByFileName(List<string> lstFilePath)
        {
            List<string> lstFilePathByCommonFolder = new List<string>();

            if (lstFilePath.Count > 0)
            {
                char cChar = '.';
                string[] strArr = null;

                foreach (string strFilePath in lstFilePath)
                {
                    if (!string.IsNullOrEmpty(strFilePath))
                    {
                        strArr = AlteVik.Extensions.SplitCSVString(strFilePath, cChar);

                        // Fewer than two parts means there is no extension to test.
                        if (strArr.Length >= 2 && strArr[strArr.Length - 1] != null)
                        {
                            if (m_lstImageExtensionList.Contains(strArr[strArr.Length - 1].ToLowerInvariant()))
                            {
                                lstFilePathByCommonFolder.Add(Path.Combine(AppPath.AppImagePath, strFilePath));
                            }
                            else if (m_lstMovieExtensionList.Contains(strArr[strArr.Length - 1].ToLowerInvariant()))
                            {
                                lstFilePathByCommonFolder.Add(Path.Combine(AppPath.AppVideoPath, strFilePath));
                            }
                        }
                    }
                }
            }

            return lstFilePathByCommonFolder;
        }

        /// <summary>
        /// Uses the same split-and-lower extension test as SetCommonFolderFilePathToListByFileName,
        /// but only returns whether either list matches.
        /// </summary>
        private bool IsValidFile(string strFile)
        {
            bool isValidFile = false;
            char cChar = '.';
            string[] strArr = null;

            if (!string.IsNullOrEmpty(strFile))
            {
                strArr = AlteVik.Extensions.SplitCSVString(strFile, cChar);

                if (strArr.Length >= 2 && strArr[strArr.Length - 1] != null)
                {
                    if (m_lstImageExtensionList.Contains(strArr[strArr.Length - 1].ToLowerInvariant()) || m_lstMovieExtensionList.Contains(strArr[strArr.Length - 1].ToLowerInvariant()))
                    {
                        isValidFile = true;
                    }
                }
            }

            return isValidFile;
        }

        /// <summary>
        /// Images are copied by frmKeyPad and videos by CopyVideoToCommonImageFolder. The results
        /// and error texts are not checked, so a failed copy stops neither the loop nor the OK
        /// result.
        /// </summary>
        private void CopyFilesOfListToCommonFolder(List<string> lstFiles)
        {
            string strFile = string.Empty;
            string strVideoFile = string.Empty;
            string strErrMsg = string.Empty;
            string[] strArr = null;

            char cChar = '.';

            foreach (string strReceivedFile in lstFiles)
            {
                strArr = AlteVik.Extensions.SplitCSVString(strReceivedFile, cChar);

                if (strArr.Length >= 2 && strArr[1] != null)
                {
                    if (m_lstImageExtensionList.Contains(strArr[strArr.Length - 1].ToLowerInvariant()))
                    {
                        frmKeyPad.CopyKeyImageToImageFolder(strReceivedFile, out strFile, out strErrMsg);
                    }
                    else if (m_lstMovieExtensionList.Contains(strArr[strArr.Length - 1].ToLowerInvariant()))
                    {
                        CopyVideoToCommonImageFolder(strReceivedFile, out strVideoFile, out strErrMsg);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true without copying when the source file does not exist. File.Copy does not
        /// overwrite, so a file of the same name already in the video folder makes it throw. That
        /// error is caught and returned as false with its message.
        /// </summary>
        public static bool CopyVideoToCommonImageFolder(string strVideoFile, out string strNewVideoFile, out string strErrMsg)
        {
            bool bRes = true;
            string strVideoFolder = AppPath.AppVideoPath;

            strNewVideoFile = String.Empty;
            strErrMsg = String.Empty;

            if (File.Exists(strVideoFile))
            {
                try
                {
                    // Creates the video folder on first use so the copy has a target.
                    if (!Directory.Exists(strVideoFolder))
                    {
                        Directory.CreateDirectory(strVideoFolder);
                    }

                    strNewVideoFile = Path.Combine(strVideoFolder, Path.GetFileName(strVideoFile));
                    File.Copy(strVideoFile, strNewVideoFile);
                }
                catch (Exception e)
                {
                    bRes = false;
                    strErrMsg = e.Message;
                }
            }

            return bRes;
        }
        #endregion *Void


        #region * Event
        /// <summary>
        /// Setting DialogResult closes the modal dialog; the caller can then read m_lstFiles.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            CopyFilesOfListToCommonFolder(m_lstFiles);

            this.DialogResult = DialogResult.OK;
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            DeleteCheckedFiles();
        }

        /// <summary>
        /// Walks from the last row up, so removing a row does not shift the rows still to be
        /// visited. The same index is removed from m_lstFiles, which fed the rows in the same
        /// order.
        /// </summary>
        private void DeleteCheckedFiles()
        {
            for (int i = this.dgvSlideShowFileList.Rows.Count - 1; i >= 0; i--)
            {
                // ToType falls back to false when the cell value cannot be read as a bool, as with
                // a never-set null cell.
                if (AlteVik.Extensions.ToType<bool>(this.dgvSlideShowFileList.Rows[i].Cells[COLUMN_CHECKK].Value, false) && this.dgvSlideShowFileList.Rows[i].Cells[COLUMN_FILE].Value.ToString() != null)
                {
                    m_lstFiles.RemoveAt(i);
                    this.dgvSlideShowFileList.Rows.RemoveAt(i);
                }
            }
        }
        /// <summary>
        /// The grid is read-only and edits are made only from code, so the checkbox value is
        /// toggled here by hand. A null value counts as false, so the first click checks the box.
        /// </summary>
        private void dgvImageFileList_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Row index -1 is the header row, which the header checkbox handles instead.
            if (e.ColumnIndex == 0 && e.RowIndex != -1)
            {
                DataGridViewCheckBoxCell CheckCell = this.dgvSlideShowFileList.Rows[e.RowIndex].Cells[COLUMN_CHECKK] as DataGridViewCheckBoxCell;
                CheckCell.Value = !(CheckCell.Value != null && (bool)CheckCell.Value);

                if ((bool)CheckCell.Value)
                {
                    this.dgvSlideShowFileList.Rows[e.RowIndex].DefaultCellStyle.BackColor = AppStyle.GridStyle.CheckedRowColor;
                    // Checking a row also selects it, but unchecking leaves the selection as it
                    // was.
                    this.dgvSlideShowFileList.Rows[e.RowIndex].Selected = true;
                }
                else
                {
                    this.dgvSlideShowFileList.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.Empty;
                }

                // Commits the value before UpdateStatusInfor counts checked rows.
                this.dgvSlideShowFileList.EndEdit();
                UpdateStatusInfor();
            }
        }
        #endregion *Event
    }
}

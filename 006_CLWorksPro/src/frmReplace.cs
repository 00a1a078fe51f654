/*
 * Shows text-replacement rules, each a pair of source and target text tied to a numeric code, and
 * lets the user add, modify and delete them. At construction, MakeListDataFromIni reads INI
 * sections "001" to "300" into m_lstDgvData, and InitializeDgv copies that list into the grid.
 * Later edits touch only the grid. On OK, the grid is the sole source for saving: every DATA value
 * is blanked first, then rewritten per code. Adding and editing go through the frmReplaceData
 * dialog, whose m_* fields are read back only when it returns OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AlteVik;
using AppDefines = AlteVik.AppDefines;

namespace CL_Works_Pro
{
    public class frmReplace : Form
    {
        /// <summary>
        /// Positional column indexes. They must match the order in which InitializeComponent adds
        /// colID, colFieldName, colSourceText and colTargetText.
        /// </summary>
        private const int COLUMN_ID = 0;
        private const int COLUMN_FIELD_NAME = 1;
        private const int COLUMN_SOURCE_TEXT = 2;
        private const int COLUMN_TARGET_TEXT = 3;
        
        private const int MAX_PLU_CODE_NO = 300;
        /// <summary>
        /// One slot per code plus slot 0, so the array can be indexed directly by codes 1 to 300.
        /// </summary>
        private const int REPLACE_DATA_ARRAY_LENGTH = MAX_PLU_CODE_NO + 1;
        private const string COLUMN_REPLACE_ID = "colID";
        private const string COLUMN_REPLACE_FIELD_NAME = "colFieldName";
        private const string COLUMN_REPLACE_SOURCE_TEXT = "colSourceText";
        private const string COLUMN_REPLACE_TARGET_TEXT = "colTargetText";

        private IContainer components;
        private DataGridView DgvPLUList;
        private Button btnOK;
        private Button btnCancel;
        private Button btnAdd;
        private Button btnDelete;
        private Button btnModify;
        private DataGridViewTextBoxColumn colID;
        private DataGridViewTextBoxColumn colFieldName;
        private DataGridViewTextBoxColumn colSourceText;
        private DataGridViewTextBoxColumn colTargetText;

        /// <summary>
        /// Maps a code to its display name. It is used to fill the Field Name column and is passed
        /// on to each frmReplaceData dialog.
        /// </summary>
        private Dictionary<int, string> m_dicPLUFieldInfo = new Dictionary<int, string>();
        private List<DgvData> m_lstDgvData = new List<DgvData>();

        public frmReplace(Dictionary<int, string> dicPLUFieldInfo)
        {
            InitializeComponent();

            m_dicPLUFieldInfo = dicPLUFieldInfo;
            new frmReplaceData(dicPLUFieldInfo);

            LoadCaption();
            InitializeDgv();
        }

        /// <summary>
        /// Header and button texts come from AppFunctions.GetCaption by key, with the English
        /// literal passed as the third argument.
        /// </summary>
        private void LoadCaption()
        {
            this.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReplaceForm, "TITLE_REPLACE", "Replace");
            btnAdd.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReplaceForm, "BTN_ADD", "Add");
            btnModify.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReplaceForm, "BTN_MODIFY", "Modify");
            btnDelete.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReplaceForm, "BTN_DELETE", "Delete");
            btnOK.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReplaceForm, "BTN_OK", "OK");
            btnCancel.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReplaceForm, "BTN_CANCEL", "Cancel");

            DgvPLUList.Columns[COLUMN_REPLACE_ID].HeaderText = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReplaceForm, "COLUMN_ID", "ID");
            DgvPLUList.Columns[COLUMN_REPLACE_FIELD_NAME].HeaderText = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReplaceForm, "COLUMN_FIELD_NAME", "Field Name");
            DgvPLUList.Columns[COLUMN_REPLACE_SOURCE_TEXT].HeaderText = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReplaceForm, "COLUMN_SOURCE_TEXT", "Source Text");
            DgvPLUList.Columns[COLUMN_REPLACE_TARGET_TEXT].HeaderText = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ReplaceForm, "COLUMN_TARGET_TEXT", "Target Text");
        }

        private void InitializeDgv()
        {
            DgvPLUList.Rows.Clear();
            MakeListDataFromIni();
            foreach (DgvData data in m_lstDgvData)
            {
                AddNewDataToDgv(data.nCode, data.strFieldName, data.strSrcTxt, data.strTarTxt);
            }
        }

        /// <summary>
        /// Each section's DATA is a '|'-separated list of "source&lt;&gt;target" pairs. For
        /// example, section "007" with ID 12 and DATA "A&lt;&gt;B|C&lt;&gt;D" yields two rows for
        /// code 12. If the code is missing from the dictionary, TryGetValue leaves the field name
        /// null.
        /// </summary>
        private void MakeListDataFromIni()
        {
            for (int i = 1; i <= MAX_PLU_CODE_NO; i++)
            {
                // Format D3 zero-pads the loop index, so 7 becomes section "007".
                int nCode = WinAPI.GetInIIntValue(string.Format("{0:D3}", i), "ID", null, AppPath.AppImportReplaceFilePath);
                string strReplaceData = WinAPI.GetInIStrValue(string.Format("{0:D3}", i), "DATA", null, AppPath.AppImportReplaceFilePath);
                string strFieldName = string.Empty;

                string[] pDataArray = strReplaceData.SplitCSVString('|');
                // A section whose first entry is empty is treated as having no pairs and adds no
                // rows.
                if (!string.IsNullOrEmpty(pDataArray[0]))
                {
                    for (int j = 0; j < pDataArray.Length; j++)
                    {
                        m_dicPLUFieldInfo.TryGetValue(nCode, out strFieldName);
                        string[] separator = { "<>" };
                        string[] strArray = pDataArray[j].Split(separator, StringSplitOptions.None);
                        // Pieces without a "<>" separator are dropped. Any text after a second
                        // "<>" is ignored.
                        if (strArray.Length >= 2)
                        {
                            DgvData dgvData = new DgvData(nCode, strFieldName, strArray[0], strArray[1]);
                            m_lstDgvData.Add(dgvData);
                        }
                    }
                }
            }
        }

        public void AddNewDataToDgv(int nID, string strField, string strSourceText, string strTargetText)
        {
            DgvPLUList.Rows.Add(new object[] { nID, strField, strSourceText, strTargetText });
        }

        /// <summary>
        /// Overwrites the currently selected row rather than searching for nID. Nothing changes if
        /// that row's ID cell is empty.
        /// </summary>
        public void ModifyDataOfDgvData(int nID, string FieldName, string strSourceText, string strTargetText)
        {
            int index = DgvPLUList.CurrentRow.Index;
            if (!string.IsNullOrEmpty(DgvPLUList.Rows[index].Cells[COLUMN_ID].Value.ToString()))
            {
                DgvPLUList[COLUMN_ID, index].Value = nID;
                DgvPLUList[COLUMN_FIELD_NAME, index].Value = FieldName;
                DgvPLUList[COLUMN_SOURCE_TEXT, index].Value = strSourceText;
                DgvPLUList[COLUMN_TARGET_TEXT, index].Value = strTargetText;
            }
        }

        /// <summary>
        /// Opens the same edit dialog as Modify, prefilled from the clicked row's code and texts.
        /// </summary>
        private void DgvPLUList_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (DgvPLUList.CurrentCell == null)
            {
                return;
            }

            int index = DgvPLUList.CurrentCell.RowIndex;
            int nCode = Convert.ToInt32(DgvPLUList[COLUMN_ID, index].Value);
            string strSrcTxt = DgvPLUList[COLUMN_SOURCE_TEXT, index].Value.ToString();
            string strTarTxt = DgvPLUList[COLUMN_TARGET_TEXT, index].Value.ToString();

            frmReplaceData frm = new frmReplaceData(m_dicPLUFieldInfo, nCode, strSrcTxt, strTarTxt);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                ModifyDataOfDgvData(frm.m_nID, frm.m_strFieldName, frm.m_strSourceText, frm.m_strTargetText);
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            frmReplaceData frm = new frmReplaceData(m_dicPLUFieldInfo);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                AddNewDataToDgv(frm.m_nID, frm.m_strFieldName, frm.m_strSourceText, frm.m_strTargetText);
            }
        }

        private void btnModify_Click(object sender, EventArgs e)
        {
            // The grid is read-only, allows one selection and has no new-row line, so the current
            // row is always an existing rule.
            if (DgvPLUList.CurrentCell != null && DgvPLUList.CurrentCell.RowIndex >= 0)
            {
                int index = DgvPLUList.CurrentCell.RowIndex;
                int nCode = Convert.ToInt32(DgvPLUList[COLUMN_ID, index].Value);
                string strSrcTxt = DgvPLUList[COLUMN_SOURCE_TEXT, index].Value.ToString();
                string strTarTxt = DgvPLUList[COLUMN_TARGET_TEXT, index].Value.ToString();

                frmReplaceData frm = new frmReplaceData(m_dicPLUFieldInfo, nCode, strSrcTxt, strTarTxt);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    ModifyDataOfDgvData(frm.m_nID, frm.m_strFieldName, frm.m_strSourceText, frm.m_strTargetText);
                }
            }
        }

        /// <summary>
        /// MultiSelect is off, so this removes at most one row.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in DgvPLUList.SelectedRows)
            {
                DgvPLUList.Rows.RemoveAt(row.Index);
            }
        }

        /// <summary>
        /// Order matters here. The INI is cleared first, so codes that no longer have rows end up
        /// with an empty DATA. Then the grid is packed per code and written back.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            string[] arrTemp = new string[REPLACE_DATA_ARRAY_LENGTH];
            InitReplaceIni();
            arrTemp = InsertDgvDataToArray(arrTemp);
            WriteDataToIni(arrTemp);

            DialogResult = DialogResult.OK;
        }

        private void InitReplaceIni()
        {
            for (int i = 1; i <= MAX_PLU_CODE_NO; i++)
            {
                WinAPI.SetInIValue(string.Format("{0:D3}", i), "DATA", "", AppPath.AppImportReplaceFilePath);
            }
        }

        /// <summary>
        /// Concatenates all rows sharing a code into that code's slot. Appending to a null slot
        /// starts from an empty string. For example, rows (5, "A", "B") and (5, "C", "D") give
        /// arrTemp[5] = "A&lt;&gt;B|C&lt;&gt;D|".
        /// </summary>
        private string[] InsertDgvDataToArray(string[] arrTemp)
        {
            string[] arrReplaceData = arrTemp;
            string strSourceText = string.Empty;
            string strTargetText = string.Empty;
            int nCode = 0;

            for (int i = 0; i < DgvPLUList.Rows.Count; i++)
            {
                // Rows with an empty field name are not saved. This includes rows loaded for a
                // code that is absent from m_dicPLUFieldInfo.
                if (!string.IsNullOrEmpty(Convert.ToString(DgvPLUList[COLUMN_FIELD_NAME, i].Value)))
                {
                    nCode = Convert.ToInt32(DgvPLUList[COLUMN_ID, i].Value);
                    // Codes must lie in 1 to 300 to fit the array. Code 0 is skipped, so slot 0
                    // stays null.
                    if (nCode != 0)
                    {
                        strSourceText = DgvPLUList[COLUMN_SOURCE_TEXT, i].Value.ToString();
                        strTargetText = DgvPLUList[COLUMN_TARGET_TEXT, i].Value.ToString();
                        arrReplaceData[nCode] += string.Format("{0}<>{1}|", strSourceText, strTargetText);
                    }
                }
            }
            return arrTemp;
        }

        /// <summary>
        /// Only slots filled by InsertDgvDataToArray are non-null. Each one loses its trailing '|',
        /// so "A&lt;&gt;B|C&lt;&gt;D|" is written as "A&lt;&gt;B|C&lt;&gt;D" to section "005". Null
        /// slots keep the empty value written by InitReplaceIni.
        /// </summary>
        private void WriteDataToIni(string[] arrTemp)
        {
            string[] arrReplaceData = arrTemp;

            for (int i = 0; i <= MAX_PLU_CODE_NO; i++)
            {
                if (arrReplaceData[i] != null)
                {
                    arrReplaceData[i] = arrReplaceData[i].Remove(arrReplaceData[i].Length - 1, 1);
                    WinAPI.SetInIValue(string.Format("{0:D3}", i), "DATA", arrReplaceData[i], AppPath.AppImportReplaceFilePath);
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid is read-only and full-row-select, and users cannot add or delete rows in it
        /// directly. All changes therefore go through the Add, Modify, Delete and double-click
        /// handlers. Cancel is the form's CancelButton, so Esc closes the form with
        /// DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmReplace));
            this.DgvPLUList = new DataGridView();
            this.colID = new DataGridViewTextBoxColumn();
            this.colFieldName = new DataGridViewTextBoxColumn();
            this.colSourceText = new DataGridViewTextBoxColumn();
            this.colTargetText = new DataGridViewTextBoxColumn();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.btnAdd = new Button();
            this.btnDelete = new Button();
            this.btnModify = new Button();
            ((ISupportInitialize)(this.DgvPLUList)).BeginInit();
            this.SuspendLayout();
            // 
            // DgvPLUList
            // 
            this.DgvPLUList.AllowUserToAddRows = false;
            this.DgvPLUList.AllowUserToDeleteRows = false;
            this.DgvPLUList.AllowUserToResizeRows = false;
            this.DgvPLUList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.DgvPLUList.BackgroundColor = Color.White;
            this.DgvPLUList.BorderStyle = BorderStyle.None;
            this.DgvPLUList.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
            this.DgvPLUList.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.DgvPLUList.ColumnHeadersHeight = 30;
            this.DgvPLUList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.DgvPLUList.Columns.AddRange(new DataGridViewColumn[] {
                this.colID,
                this.colFieldName,
                this.colSourceText,
                this.colTargetText});
            this.DgvPLUList.Location = new Point(16, 24);
            this.DgvPLUList.MultiSelect = false;
            this.DgvPLUList.Name = "DgvPLUList";
            this.DgvPLUList.ReadOnly = true;
            this.DgvPLUList.RowHeadersVisible = false;
            this.DgvPLUList.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToDisplayedHeaders;
            this.DgvPLUList.RowTemplate.Height = 23;
            this.DgvPLUList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.DgvPLUList.Size = new Size(509, 243);
            this.DgvPLUList.TabIndex = 63;
            this.DgvPLUList.CellDoubleClick += new DataGridViewCellEventHandler(this.DgvPLUList_CellDoubleClick);
            // 
            // colID
            // 
            this.colID.HeaderText = "ID";
            this.colID.Name = COLUMN_REPLACE_ID;
            this.colID.ReadOnly = true;
            this.colID.Width = 40;
            // 
            // colFieldName
            // 
            this.colFieldName.HeaderText = "Field Name";
            this.colFieldName.Name = COLUMN_REPLACE_FIELD_NAME;
            this.colFieldName.ReadOnly = true;
            this.colFieldName.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colFieldName.Width = 190;
            // 
            // colSourceText
            // 
            this.colSourceText.HeaderText = "Source Text";
            this.colSourceText.Name = COLUMN_REPLACE_SOURCE_TEXT;
            this.colSourceText.ReadOnly = true;
            this.colSourceText.Width = 130;
            // 
            // colTargetText
            // 
            this.colTargetText.HeaderText = "Target Text";
            this.colTargetText.Name = COLUMN_REPLACE_TARGET_TEXT;
            this.colTargetText.ReadOnly = true;
            this.colTargetText.Width = 130;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnOK.Location = new Point(531, 215);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(86, 23);
            this.btnOK.TabIndex = 67;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(531, 244);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(86, 23);
            this.btnCancel.TabIndex = 68;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new Point(531, 25);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(86, 23);
            this.btnAdd.TabIndex = 69;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new Point(531, 80);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(86, 23);
            this.btnDelete.TabIndex = 70;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            // 
            // btnModify
            // 
            this.btnModify.Location = new Point(531, 54);
            this.btnModify.Name = "btnModify";
            this.btnModify.Size = new Size(86, 23);
            this.btnModify.TabIndex = 71;
            this.btnModify.Text = "Modify";
            this.btnModify.UseVisualStyleBackColor = true;
            this.btnModify.Click += new EventHandler(this.btnModify_Click);
            // 
            // frmReplace
            // 
            this.AutoScaleDimensions = new SizeF(7F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(621, 290);
            this.Controls.Add(this.btnModify);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.DgvPLUList);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new Size(637, 1500);
            this.MinimizeBox = false;
            this.Name = "frmReplace";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Replace";
            ((ISupportInitialize)(this.DgvPLUList)).EndInit();
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Immutable holder for one rule as read from the INI: its code, its display name and its
    /// source and target text.
    /// </summary>
    public class DgvData
    {
        public int nCode { get; private set; }
        public string strFieldName { get; private set; }
        public string strSrcTxt { get; private set; }
        public string strTarTxt { get; private set; }

        public DgvData(int nCode, string strFieldName, string strSrcTxt, string strTarTxt)
        {
            this.nCode = nCode;
            this.strFieldName = strFieldName;
            this.strSrcTxt = strSrcTxt;
            this.strTarTxt = strTarTxt;
        }
    }
}

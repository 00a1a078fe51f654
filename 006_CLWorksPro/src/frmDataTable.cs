using AlteVik;
using AppDefines = AlteVik.AppDefines;
using CommManager;
using DBManager;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static Zaldetor.Scale.Data;

namespace CL_Works_Pro
{
    /// <summary>
    /// The page shared by the data menu's tables (department, group, tax ...): a grid of the
    /// table's rows to add, edit, delete and search, saved through CDBManager, and sent to the
    /// scales as the records CommManager's Make*Data builders make of the rows.
    /// Each page names only its table, key and name columns, caption category and builder.
    /// </summary>
    public class frmDataTable : Form, AppDefines.IDataTransaction
    {
        /// <summary>
        /// The questions and notices of the page go through here (MessageBox.Show by default).
        /// </summary>
        public static Func<string, MessageBoxButtons, MessageBoxIcon, DialogResult> ShowMessage =
            (text, buttons, icon) => MessageBox.Show(text, "CL-Works Pro", buttons, icon);

        protected frmMain frmMainFrame;
        private Action<int> m_setSubMenuCount;

        protected CDBManager m_MainDBManager = new CDBManager();
        protected int m_nDBID;
        protected DataTable m_dtData;

        private readonly string m_strTableName;
        private readonly string[] m_arrKeyColumns;
        private readonly string m_strCodeColumn;
        private readonly string m_strNameColumn;
        private readonly AppDefines.AppCaptionCategory m_captionCategory;
        private readonly AppDefines.DataType m_sendDataType;
        private readonly Func<DataRow, IData> m_makeSendData;

        protected DataGridView dgvDataView;
        protected ComboBox cmbSearchType;
        protected TextBox txtSearchValue;
        protected Button btnSearch;
        protected Button btnShowAll;
        protected Button btnAdd;
        protected Button btnDelete;
        protected Button btnSave;
        protected Button btnSend;
        protected Label lblStatus;
        private FlowLayoutPanel pnlTool;

        /// <param name="fMain">the main window (sends to the scales)</param>
        /// <param name="setSubMenuCount">shows the row count in the host's menu (frmData.SetSubMenuItemCount)</param>
        /// <param name="strTableName">the table the page edits</param>
        /// <param name="strKeyColumns">the key columns, comma separated; the last is a number, and a new row takes its lowest free value</param>
        /// <param name="strNameColumn">the column searched by name</param>
        /// <param name="captionCategory">the caption section of the page's texts</param>
        /// <param name="sendDataType">the kind of data the rows are sent to the scales as</param>
        /// <param name="makeSendData">the record sent to the scales for one row; null: the page sends nothing</param>
        public frmDataTable(frmMain fMain, Action<int> setSubMenuCount, string strTableName, string strKeyColumns,
                            string strNameColumn, AppDefines.AppCaptionCategory captionCategory,
                            AppDefines.DataType sendDataType, Func<DataRow, IData> makeSendData)
        {
            frmMainFrame = fMain;
            m_setSubMenuCount = setSubMenuCount;
            m_strTableName = strTableName;
            m_arrKeyColumns = strKeyColumns.Split(',');
            m_strCodeColumn = m_arrKeyColumns[m_arrKeyColumns.Length - 1];
            m_strNameColumn = strNameColumn;
            m_captionCategory = captionCategory;
            m_sendDataType = sendDataType;
            m_makeSendData = makeSendData;

            InitializeComponent();

            m_MainDBManager.OpenDB((byte)AppDatabase.GetMainDBConnectionType()
                                  , (byte)AppDatabase.GetMainDatabaseType()
                                  , AppDatabase.AppDBConnectInfo()
                                  , out m_nDBID);
            LoadData();
            LoadCaption();
        }

        /// <summary>The page's table name.</summary>
        public string TableName
        {
            get { return m_strTableName; }
        }

        /// <summary>The page's rows as shown and edited (not yet saved changes included).</summary>
        public DataTable DataTable
        {
            get { return m_dtData; }
        }

        private void InitializeComponent()
        {
            this.dgvDataView = new DataGridView();
            this.pnlTool = new FlowLayoutPanel();
            this.cmbSearchType = new ComboBox();
            this.txtSearchValue = new TextBox();
            this.btnSearch = new Button();
            this.btnShowAll = new Button();
            this.btnAdd = new Button();
            this.btnDelete = new Button();
            this.btnSave = new Button();
            this.btnSend = new Button();
            this.lblStatus = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDataView)).BeginInit();
            this.SuspendLayout();

            this.cmbSearchType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbSearchType.Width = 120;
            this.cmbSearchType.SelectedIndexChanged += (s, e) => this.txtSearchValue.Text = "";
            this.txtSearchValue.Width = 160;
            this.txtSearchValue.KeyPress += new KeyPressEventHandler(this.txtSearchValue_KeyPress);
            foreach (Button btn in new Button[] { btnSearch, btnShowAll, btnAdd, btnDelete, btnSave, btnSend })
            {
                btn.AutoSize = true;
            }
            this.btnSearch.Click += (s, e) => ProcSearchData(false);
            this.btnShowAll.Click += (s, e) => { this.txtSearchValue.Text = ""; ProcSearchData(true); };
            this.btnAdd.Click += (s, e) => AddNewRow();
            this.btnDelete.Click += (s, e) => DeleteCheckedRows(false);
            this.btnSave.Click += (s, e) => SaveData();
            this.btnSend.Click += (s, e) => SendToScale();
            this.lblStatus.AutoSize = true;
            this.lblStatus.Padding = new Padding(0, 6, 0, 0);

            this.pnlTool.Dock = DockStyle.Top;
            this.pnlTool.Height = 34;
            this.pnlTool.Controls.AddRange(new Control[] { cmbSearchType, txtSearchValue, btnSearch, btnShowAll, btnAdd, btnDelete, btnSave, btnSend, lblStatus });

            this.dgvDataView.Dock = DockStyle.Fill;
            this.dgvDataView.AllowUserToAddRows = false;
            this.dgvDataView.AllowUserToDeleteRows = false;
            this.dgvDataView.AutoGenerateColumns = true;
            this.dgvDataView.RowHeadersVisible = false;
            this.dgvDataView.BackgroundColor = Color.White;
            this.dgvDataView.DataError += (s, e) =>
            {
                ShowMessage(e.Exception.Message, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.ThrowException = false;
            };
            this.dgvDataView.CellValueChanged += (s, e) => UpdateStatusInfor();
            this.dgvDataView.DataBindingComplete += (s, e) => SetColumnCaptions();

            this.Controls.Add(this.dgvDataView);
            this.Controls.Add(this.pnlTool);
            this.ClientSize = new Size(900, 550);
            this.Name = GetType().Name;
            this.Text = m_strTableName;
            ((System.ComponentModel.ISupportInitialize)(this.dgvDataView)).EndInit();
            this.ResumeLayout(false);
        }

        #region 데이터 작업

        /// <summary>
        /// Reads the whole table into the grid. A check column stands before the table's columns.
        /// </summary>
        private void LoadData()
        {
            DataTable dtData = null;
            if (m_nDBID > 0 && m_MainDBManager.SelectCmd(m_nDBID, m_strTableName, out dtData) == 1 && dtData != null)
            {
                m_dtData = dtData;
            }
            else
            {
                m_dtData = new DataTable(m_strTableName);
            }

            dgvDataView.Columns.Clear();
            DataGridViewCheckBoxColumn colCheck = new DataGridViewCheckBoxColumn();
            colCheck.Name = "colCheck";
            colCheck.HeaderText = "";
            colCheck.Width = 30;
            dgvDataView.Columns.Add(colCheck);
            dgvDataView.DataSource = m_dtData;
            UpdateStatusInfor();
        }

        /// <summary>
        /// Adds a row with the lowest free code, and puts the cursor on it.
        /// Numbers start at 0 and texts empty, so that the row can be saved at once.
        /// </summary>
        public DataRow AddNewRow()
        {
            ProcSearchData(true);
            DataRow drNew = m_dtData.NewRow();
            foreach (DataColumn col in m_dtData.Columns)
            {
                if (col.AutoIncrement)
                    continue;
                if (col.DataType == typeof(string))
                    drNew[col] = string.Empty;
                else if (col.DataType == typeof(bool))
                    drNew[col] = false;
                else if (col.DataType == typeof(DateTime))
                    drNew[col] = DateTime.Today;
                else if (col.DataType.IsValueType)
                    drNew[col] = Convert.ChangeType(0, col.DataType);
            }
            if (m_dtData.Columns.Contains(m_strCodeColumn))
            {
                drNew[m_strCodeColumn] = Convert.ChangeType(GetEmptyDataNo(), m_dtData.Columns[m_strCodeColumn].DataType);
            }
            m_dtData.Rows.Add(drNew);

            foreach (DataGridViewRow row in dgvDataView.Rows)
            {
                if (row.DataBoundItem is DataRowView && ((DataRowView)row.DataBoundItem).Row == drNew)
                {
                    dgvDataView.ClearSelection();
                    row.Selected = true;
                    dgvDataView.FirstDisplayedScrollingRowIndex = row.Index;
                    if (m_strNameColumn != null && dgvDataView.Columns.Contains(m_strNameColumn))
                        dgvDataView.CurrentCell = row.Cells[m_strNameColumn];
                    break;
                }
            }
            UpdateStatusInfor();
            return drNew;
        }

        /// <summary>
        /// The smallest positive code that no live row uses (1, 2, 4 gives 3).
        /// </summary>
        private int GetEmptyDataNo()
        {
            int nNextNo = 1;
            var result = from drRow in m_dtData.AsEnumerable()
                         where drRow.RowState != DataRowState.Deleted && drRow[m_strCodeColumn] != DBNull.Value
                         let nCode = Convert.ToInt32(drRow[m_strCodeColumn])
                         orderby nCode
                         select nCode;
            foreach (int num in result)
            {
                if (nNextNo < num)
                    break;
                else if (nNextNo == num)
                    nNextNo = num + 1;
            }
            return nNextNo;
        }

        /// <summary>
        /// True while the grid holds edits not yet saved to the database.
        /// </summary>
        public bool HasUnsavedData()
        {
            CommitCurrentEdit();
            return m_dtData.GetChanges() != null;
        }

        private void CommitCurrentEdit()
        {
            if (dgvDataView.IsCurrentCellInEditMode)
                dgvDataView.EndEdit();
            BindingContext[m_dtData].EndCurrentEdit();
        }

        /// <summary>
        /// Writes the added, edited and deleted rows to the table. A key used twice is refused.
        /// </summary>
        public bool SaveData()
        {
            CommitCurrentEdit();
            if (m_dtData.GetChanges() == null)
                return true;

            if (m_arrKeyColumns.All(col => m_dtData.Columns.Contains(col)))
            {
                var dup = (from drRow in m_dtData.AsEnumerable()
                           where drRow.RowState != DataRowState.Deleted
                           group drRow by string.Join("-", m_arrKeyColumns.Select(col => Convert.ToString(drRow[col]))) into g
                           where g.Count() > 1
                           select g.Key).FirstOrDefault();
                if (dup != null)
                {
                    ShowMessage(string.Format(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "CODE_DUPLICATE", "The code {0} is used twice."), dup),
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }

            if (m_MainDBManager.ExcuteCmd(m_nDBID, m_strTableName, m_dtData) != 1)
            {
                ShowMessage(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "SAVE_FAIL", "Saving the data failed."),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            m_dtData.AcceptChanges();
            UpdateStatusInfor();
            UpdateSubMenuCount();
            return true;
        }

        /// <summary>
        /// Deletes the checked rows (all rows when blAll) after the user confirms, and saves.
        /// </summary>
        /// <returns>the number of rows deleted</returns>
        public int DeleteCheckedRows(bool blAll)
        {
            CommitCurrentEdit();
            List<DataRow> listDelete = new List<DataRow>();
            foreach (DataGridViewRow row in dgvDataView.Rows)
            {
                if (blAll || Convert.ToBoolean(row.Cells["colCheck"].Value))
                    listDelete.Add(((DataRowView)row.DataBoundItem).Row);
            }
            if (listDelete.Count == 0)
            {
                ShowMessage(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "CHECK_DELDATA", "Please check data to delete."),
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                return 0;
            }
            if (ShowMessage(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "CONFIRM_DELETE", "Data will be deleted from the Database. Are you sure you want to delete the Data?"),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
            {
                return 0;
            }
            foreach (DataRow dr in listDelete)
            {
                dr.Delete();
            }
            return SaveData() ? listDelete.Count : 0;
        }

        /// <summary>
        /// Filters the rows by code (exact) or name (part of it); blAll shows every row again.
        /// </summary>
        public void ProcSearchData(bool blAll)
        {
            CommitCurrentEdit();
            if (blAll)
            {
                m_dtData.DefaultView.RowFilter = "";
                UpdateStatusInfor();
                return;
            }
            string strSearch = txtSearchValue.Text;
            if (string.IsNullOrEmpty(strSearch))
                return;

            string strFilter;
            if (cmbSearchType.SelectedIndex == 0 || m_strNameColumn == null)
            {
                int nCode;
                if (!int.TryParse(strSearch, out nCode))
                    return;
                strFilter = string.Format("{0} = {1}", m_strCodeColumn, nCode);
            }
            else
            {
                strFilter = string.Format("Convert({0}, 'System.String') like '%{1}%'", m_strNameColumn,
                                          strSearch.Replace("'", "''").Replace("[", "[[]").Replace("%", "[%]").Replace("*", "[*]"));
            }
            m_dtData.DefaultView.RowFilter = strFilter;
            UpdateStatusInfor();
        }

        /// <summary>
        /// Sends every row of the table to the scales, after saving pending edits.
        /// </summary>
        public bool SendToScale()
        {
            if (m_makeSendData == null)
                return false;
            if (HasUnsavedData() && !SaveData())
                return false;

            List<IData> listSend = new List<IData>();
            foreach (DataRow dr in m_dtData.Rows)
            {
                if (dr.RowState != DataRowState.Deleted)
                    listSend.Add(m_makeSendData(dr));
            }
            if (listSend.Count == 0)
                return false;
            // CommManager reads the array as the record's own type (Depart[], Group[] ...).
            Array arrSend = Array.CreateInstance(listSend[0].GetType(), listSend.Count);
            for (int i = 0; i < listSend.Count; i++)
                arrSend.SetValue(listSend[i], i);
            frmMainFrame.SendTransDataToScale(TransType.Download, m_sendDataType, MakeSendObject(arrSend));
            return true;
        }

        /// <summary>
        /// What the rows' records are sent to the scales as: the records themselves, unless a page
        /// sends more with them.
        /// </summary>
        protected virtual object MakeSendObject(Array arrSend)
        {
            return arrSend;
        }

        private void UpdateSubMenuCount()
        {
            if (m_setSubMenuCount != null)
                m_setSubMenuCount(m_dtData.AsEnumerable().Count(dr => dr.RowState != DataRowState.Deleted));
        }

        private void UpdateStatusInfor()
        {
            int nTotal = m_dtData.AsEnumerable().Count(dr => dr.RowState != DataRowState.Deleted);
            lblStatus.Text = string.Format("{0} / {1}", m_dtData.DefaultView.Count, nTotal);
        }

        private void txtSearchValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (cmbSearchType.SelectedIndex == 0 && !char.IsDigit(e.KeyChar) && e.KeyChar != '\b' && e.KeyChar != '\r')
            {
                e.Handled = true;
            }
            if (e.KeyChar == '\r')
            {
                ProcSearchData(txtSearchValue.Text == "");
            }
        }

        #endregion

        #region IDataTransaction

        /// <summary>
        /// The main window's buttons: Save, Download (to the scales), Delete (checked rows), DeleteAll.
        /// </summary>
        public virtual bool OnCallFunctions(AppDefines.AppFuncCode functions)
        {
            switch (functions)
            {
                case AppDefines.AppFuncCode.Save:
                    return SaveData();
                case AppDefines.AppFuncCode.Download:
                    return SendToScale();
                case AppDefines.AppFuncCode.Delete:
                    return DeleteCheckedRows(false) > 0;
                case AppDefines.AppFuncCode.DeleteAll:
                    return DeleteCheckedRows(true) > 0;
            }
            return true;
        }

        public bool SendDataToMain(AppDefines.AppFuncCode functions)
        {
            return true;
        }

        public void ReceiveDataFromMain(AppDefines.StRecvDataFromScale recvData)
        {
        }

        public void LoadCaption()
        {
            AppDefines.AppCaptionCategory cmn = AppDefines.AppCaptionCategory.CommonCaption;
            cmbSearchType.Items.Clear();
            cmbSearchType.Items.Add(AppFunctions.GetCaption(cmn, "CODE", "Code"));
            if (m_strNameColumn != null)
                cmbSearchType.Items.Add(AppFunctions.GetCaption(cmn, "NAME", "Name"));
            cmbSearchType.SelectedIndex = cmbSearchType.Items.Count - 1;
            btnSearch.Text = AppFunctions.GetCaption(cmn, "SEARCH", "Search");
            btnShowAll.Text = AppFunctions.GetCaption(cmn, "SHOW_ALL", "Show all");
            btnAdd.Text = AppFunctions.GetCaption(cmn, "ADD", "Add");
            btnDelete.Text = AppFunctions.GetCaption(cmn, "DELETE", "Delete");
            btnSave.Text = AppFunctions.GetCaption(cmn, "SAVE", "Save");
            btnSend.Text = AppFunctions.GetCaption(cmn, "SEND", "Send to scales");
            btnSend.Visible = m_makeSendData != null;
            SetColumnCaptions();
        }

        private void SetColumnCaptions()
        {
            foreach (DataGridViewColumn col in dgvDataView.Columns)
            {
                if (col.DataPropertyName != null && col.DataPropertyName != string.Empty)
                    col.HeaderText = AppFunctions.GetCaption(m_captionCategory, col.DataPropertyName, col.DataPropertyName);
            }
        }

        /// <summary>
        /// Asks before unsaved edits are left: Yes saves them, No drops them, Cancel stays.
        /// </summary>
        public bool ConfirmCloseForm()
        {
            if (!HasUnsavedData())
                return true;

            switch (ShowMessage(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "CONFIRM_SAVE", "The data has been changed. Do you want to save it?"),
                                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
            {
                case DialogResult.Yes:
                    return SaveData();
                case DialogResult.No:
                    m_dtData.RejectChanges();
                    UpdateStatusInfor();
                    return true;
                default:
                    return false;
            }
        }

        #endregion
    }
}

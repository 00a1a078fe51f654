/*
 * A grid editor for the scale list. LoadScaleList reads every TbScale row into a DataTable, adds
 * an in-memory GroupID column filled from each scale's first TbScaleGroupMember row, and binds it
 * to the grid. Add and Delete change only that table; row events set m_blChanged, which
 * ConfirmCloseForm checks. SaveScaleList gives new rows IDs, writes TbScale, then replaces the
 * changed group memberships and makes ScaleManager reload its list. Reboot briefly narrows
 * ScaleManager's scale list to the selected scale while it sends.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AlteVik;
using AlteVik.AppDefines;
using AlteVik.AppScale;
using CL_Works_Pro;
using CommManager;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;

namespace ScaleConfig
{
    /// <summary>
    /// 저울 목록 편집 (frmScaleSetForm): the scales of TbScale that ScaleManager reads (name, model,
    /// type, communication type, IP address and port or serial port settings, versions) and the
    /// group each belongs to (TbScaleGroupMember). ConfirmDataFn saves them and reloads
    /// ScaleManager's list; btnReboot sends the reboot record to the selected scale.
    /// </summary>
    public class ScaleConfig : UserControl
    {
        private const string TABLE_SCALE = "TbScale";
        private const string TABLE_MEMBER = "TbScaleGroupMember";
        /// <summary>
        /// Column added only to the loaded table, so the grid can show a group combo next to each
        /// scale; 0 means no group.
        /// </summary>
        private const string COL_GROUP = "GroupID";

        private DataGridView dgvScale;
        private FlowLayoutPanel pnlButtons;
        private Button btnAdd;
        private Button btnDelete;
        public Button btnReboot;

        /// <summary>
        /// Null until LoadScaleList has read TbScale; Save and Add do nothing while it is null.
        /// </summary>
        private DataTable m_dtScale;
        /// <summary>
        /// Set by the table's RowChanged and RowDeleted handlers, cleared after a load and after a
        /// successful save.
        /// </summary>
        private bool m_blChanged = false;

        /// <summary>메세지 출력 (저장 결과를 Main 화면 상태줄에 보낸다)</summary>
        public Action<string> OnSendMessage;

        /// <summary>
        /// The database is read here, so creating the control already needs the main database.
        /// </summary>
        public ScaleConfig()
        {
            InitializeComponent();
            LoadScaleList();
        }

        #region Commands
        /// <summary>
        /// Only ConfirmDataFn and Save are handled, and both save; any other code returns false.
        /// The status message is sent only after a successful save.
        /// </summary>
        public bool OnCallFunctions(AppFuncCode functions)
        {
            bool blResult = false;
            switch (functions)
            {
                case AppFuncCode.ConfirmDataFn:
                case AppFuncCode.Save:
                    blResult = SaveScaleList();
                    if (blResult && OnSendMessage != null)
                    {
                        OnSendMessage(AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "SAVE_SUCCESS", "Saved."));
                    }
                    break;
            }
            return blResult;
        }

        /// <summary>
        /// 변경 내용이 있으면 저장 여부를 묻는다. Cancel keeps the page open.
        /// </summary>
        public bool ConfirmCloseForm()
        {
            // Pushes a cell that is still being edited into the table, so that edit is counted
            // before the flag is read.
            dgvScale.EndEdit();
            if (!m_blChanged)
            {
                return true;
            }
            DialogResult result = MessageBox.Show(
                AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "MSG_SAVE_CHANGES", "Save the changes?"),
                Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            // Cancel keeps the page; Yes lets it close only if the save succeeds; No closes
            // without saving and leaves the table as edited.
            if (result == DialogResult.Cancel)
            {
                return false;
            }
            if (result == DialogResult.Yes)
            {
                return SaveScaleList();
            }
            return true;
        }
        #endregion Commands

        #region Load / Save
        /// <summary>
        /// Returns null when OpenDB returns anything but 1. Otherwise the caller must pass nDBID to
        /// CloseDB.
        /// </summary>
        private static DBManager.CDBManager OpenMainDB(out int nDBID)
        {
            DBManager.CDBManager dbManager = new DBManager.CDBManager();
            if (1 != dbManager.OpenDB((byte)AppDatabase.GetMainDBConnectionType(),
                (byte)AppDatabase.GetMainDatabaseType(), AppDatabase.AppDBConnectInfo(), out nDBID))
            {
                return null;
            }
            return dbManager;
        }

        /// <summary>
        /// TbScale 의 모든 저울 (모든 통신 방식) 과 각 저울의 첫 그룹을 읽는다.
        /// </summary>
        public void LoadScaleList()
        {
            int nDBID;
            DataTable dtScale = null;
            DataTable dtMember = null;
            DBManager.CDBManager dbManager = OpenMainDB(out nDBID);
            if (dbManager != null)
            {
                dbManager.SelectCmd(nDBID, TABLE_SCALE, out dtScale);
                dbManager.SelectCmd(nDBID, TABLE_MEMBER, out dtMember);
                dbManager.CloseDB(nDBID);
            }
            // When the database can't be opened or TbScale can't be read, m_dtScale and the grid
            // stay as they were.
            if (dtScale == null)
            {
                return;
            }

            dtScale.Columns.Add(COL_GROUP, typeof(int));
            foreach (DataRow dr in dtScale.Rows)
            {
                // Only the first member row is used. A scale in groups 2 and 5 shows group 2, and
                // a scale in no group gets 0.
                DataRow drMember = dtMember == null ? null : dtMember.Rows.Cast<DataRow>()
                    .FirstOrDefault(m => Convert.ToInt32(m["AutoScaleID"]) == Convert.ToInt32(dr["AutoScaleID"]));
                dr[COL_GROUP] = drMember == null ? 0 : Convert.ToInt32(drMember["GroupID"]);
            }
            // Marks the filled GroupID values as original. Rows then start Unchanged, and
            // SaveScaleList can compare the edited group with this loaded one.
            dtScale.AcceptChanges();
            // 새 저울의 기본값 (TCP/IP, 모델 종류 없음)
            dtScale.Columns["CommType"].DefaultValue = (int)ScaleNetworkType.TCPIP;
            // These defaults fill every column of a row made by NewRow, so a new scale starts as
            // TCP/IP at 57600 baud, 8 data bits and 1 stop bit.
            dtScale.Columns["ModelType"].DefaultValue = 0;
            dtScale.Columns["Category"].DefaultValue = 0;
            dtScale.Columns["Country"].DefaultValue = "0";
            dtScale.Columns["Speed"].DefaultValue = 57600;
            dtScale.Columns["Parity"].DefaultValue = 0;
            dtScale.Columns["DataBit"].DefaultValue = 8;
            dtScale.Columns["StopBit"].DefaultValue = 1;
            dtScale.Columns[COL_GROUP].DefaultValue = 0;

            m_dtScale = dtScale;
            // The handlers are attached only after the table is filled, so loading itself doesn't
            // count as a change.
            m_dtScale.RowChanged += (s, e) => m_blChanged = true;
            m_dtScale.RowDeleted += (s, e) => m_blChanged = true;
            InitGridColumns();
            m_blChanged = false;
        }

        /// <summary>
        /// 저울 목록을 TbScale 에, 바뀐 그룹을 TbScaleGroupMember 에 저장하고 ScaleManager 가 목록을 다시 읽게 한다.
        /// </summary>
        public bool SaveScaleList()
        {
            if (m_dtScale == null)
            {
                return false;
            }
            // Both calls commit the open grid edit and the current row's edit, so RowState shows
            // it before the rows are scanned.
            dgvScale.EndEdit();
            BindingContext[m_dtScale].EndCurrentEdit();

            int nDBID;
            DBManager.CDBManager dbManager = OpenMainDB(out nDBID);
            // Without a connection nothing is written; the changed flag stays set.
            if (dbManager == null)
            {
                return false;
            }

            // A new scale gets the next AutoScaleID here, so its group row can name it.
            int nNextID = m_dtScale.Rows.Cast<DataRow>()
                .Where(r => r.RowState != DataRowState.Deleted && r["AutoScaleID"] != DBNull.Value)
                .Select(r => Convert.ToInt32(r["AutoScaleID"])).DefaultIfEmpty(0).Max();
            DataTable dtAll;
            // New IDs start above the larger of the table's highest ID and the database's highest.
            // Example: the table holds 1, 2 and 5 while the database's maximum is 7, so two new
            // rows get 8 and 9. If the query fails, only the table's maximum is used.
            if (1 == dbManager.SelectCmdByQuery(nDBID, "SELECT MAX(AutoScaleID) AS MaxID FROM TbScale", out dtAll)
                && dtAll.Rows.Count > 0 && dtAll.Rows[0]["MaxID"] != DBNull.Value)
            {
                nNextID = Math.Max(nNextID, Convert.ToInt32(dtAll.Rows[0]["MaxID"]));
            }

            // (scale, old group, new group) of each added, changed or deleted scale
            List<int[]> lstGroupChange = new List<int[]>();
            // Rows still lists deleted rows. Their current values can't be read, so the Deleted
            // case below reads the Original version.
            foreach (DataRow dr in m_dtScale.Rows)
            {
                switch (dr.RowState)
                {
                    case DataRowState.Added:
                        if (dr["AutoScaleID"] == DBNull.Value)
                        {
                            // The ID is set before the write, so the group change below can name
                            // the new scale.
                            dr["AutoScaleID"] = ++nNextID;
                        }
                        lstGroupChange.Add(new int[] { Convert.ToInt32(dr["AutoScaleID"]), 0, ToInt(dr[COL_GROUP]) });
                        break;
                    case DataRowState.Modified:
                        // Original is the group loaded into the row. Only a real move is recorded;
                        // choosing the same group again adds nothing.
                        int nOld = ToInt(dr[COL_GROUP, DataRowVersion.Original]);
                        int nNew = ToInt(dr[COL_GROUP]);
                        if (nOld != nNew)
                        {
                            lstGroupChange.Add(new int[] { Convert.ToInt32(dr["AutoScaleID"]), nOld, nNew });
                        }
                        break;
                    case DataRowState.Deleted:
                        // -1 as the old group tells the member update to drop the scale from every
                        // group, whatever GroupID is shown.
                        lstGroupChange.Add(new int[] { Convert.ToInt32(dr["AutoScaleID", DataRowVersion.Original]), -1, 0 });
                        break;
                }
            }

            // TbScale is written first. Group rows are touched only when that write returned 1 and
            // at least one group changed.
            bool blResult = 1 == dbManager.ExcuteCmd(nDBID, TABLE_SCALE, m_dtScale);

            DataTable dtMember;
            if (blResult && lstGroupChange.Count > 0 && 1 == dbManager.SelectCmd(nDBID, TABLE_MEMBER, out dtMember))
            {
                // Example: scale 8 moves from group 2 to 3. Its group-2 rows are deleted, then a
                // row for group 3 and scale 8 is added if no live one exists.
                foreach (int[] change in lstGroupChange)
                {
                    // -1: the scale was deleted, so it leaves every group
                    foreach (DataRow dr in dtMember.Rows.Cast<DataRow>().Where(m => Convert.ToInt32(m["AutoScaleID"]) == change[0]
                        && (change[1] == -1 || Convert.ToInt32(m["GroupID"]) == change[1])).ToList())
                    {
                        dr.Delete();
                    }
                    // Group 0 adds no member row. The check skips rows that are already deleted,
                    // so no pair is added twice.
                    if (change[2] > 0 && !dtMember.Rows.Cast<DataRow>().Any(m => m.RowState != DataRowState.Deleted
                        && Convert.ToInt32(m["AutoScaleID"]) == change[0] && Convert.ToInt32(m["GroupID"]) == change[2]))
                    {
                        // The values are given in column order: group first, then scale ID.
                        dtMember.Rows.Add(change[2], change[0]);
                    }
                }
                blResult = 1 == dbManager.ExcuteCmd(nDBID, TABLE_MEMBER, dtMember);
            }
            // The connection is closed whether the writes succeeded or not.
            dbManager.CloseDB(nDBID);

            if (blResult)
            {
                // The list is cleared before it is rebuilt from the database by group, so later
                // sends use the saved scales.
                m_blChanged = false;
                // 저울 목록을 다시 읽는다 (다음 전송부터 바뀐 목록을 쓴다)
                ScaleManager.ClearScaleList();
                ScaleManager.InitScaleInfoAndDicScaleListByGroup();
            }
            return blResult;
        }

        /// <summary>
        /// Null and DBNull both count as 0, the value meaning no group.
        /// </summary>
        private static int ToInt(object obValue)
        {
            return obValue == null || obValue == DBNull.Value ? 0 : Convert.ToInt32(obValue);
        }
        #endregion Load / Save

        #region Grid
        /// <summary>
        /// Columns are rebuilt on every load. The DataSource is set last, so only these columns,
        /// bound by field name, are shown.
        /// </summary>
        private void InitGridColumns()
        {
            dgvScale.Columns.Clear();
            dgvScale.AutoGenerateColumns = false;

            AddTextColumn("ID", "ID", "ID", 40);
            AddTextColumn("ScaleName", "SCALE_NAME", "Name", 120);
            // The model's key is both the value and the text. A Model value that isn't a key
            // raises the grid's DataError, which InitializeComponent suppresses.
            AddComboColumn("Model", "MODEL", "Model",
                ScaleManager.GetDicScaleModel().Keys.Select(k => new KeyValuePair<object, string>(k, k)));
            // The keys are converted to the column's own type. Without that, a combo item would
            // not equal the stored cell value and would show as unmatched.
            AddComboColumn("ModelType", "TYPE", "Type",
                ScaleManager.GetDicScaleType().Select(p => new KeyValuePair<object, string>(ToColumnType("ModelType", p.Key), p.Value)));
            AddComboColumn("CommType", "COMM_TYPE", "Comm.",
                new ScaleNetworkType[] { ScaleNetworkType.SerialPort, ScaleNetworkType.TCPIP, ScaleNetworkType.FTP, ScaleNetworkType.HTTP }
                .Select(t => new KeyValuePair<object, string>(ToColumnType("CommType", (int)t), t.ToString())));
            AddTextColumn("IPAddress", "IP_ADDRESS", "IP address", 100);
            AddTextColumn("TCPPort", "TCP_PORT", "Port", 60);
            AddTextColumn("SerialPort", "SERIAL_PORT", "COM port", 70);
            AddTextColumn("Speed", "SPEED", "Speed", 60);
            AddTextColumn("Parity", "PARITY", "Parity", 45);
            AddTextColumn("DataBit", "DATA_BIT", "Data bits", 45);
            AddTextColumn("StopBit", "STOP_BIT", "Stop bits", 45);
            AddTextColumn("Ver1", "VERSION1", "Ver.1", 50);
            AddTextColumn("Ver2", "VERSION2", "Ver.2", 50);
            AddTextColumn("Ver3", "VERSION3", "Ver.3", 40);
            AddTextColumn("Ver4", "VERSION4", "Ver.4", 40);
            AddTextColumn("Country", "COUNTRY", "Country", 50);
            AddTextColumn("Vender", "VENDOR", "Vendor", 60);

            // The first item is 0 with a blank caption, matching the 0 stored for scales in no
            // group. The group dictionary is refreshed before it is read.
            List<KeyValuePair<object, string>> lstGroup = new List<KeyValuePair<object, string>>();
            lstGroup.Add(new KeyValuePair<object, string>(0, ""));
            ScaleManager.InitDicScaleGroup();
            lstGroup.AddRange(ScaleManager.GetDicScaleGroup().Select(p => new KeyValuePair<object, string>(p.Key, p.Value)));
            AddComboColumn(COL_GROUP, "GROUP", "Group", lstGroup);

            dgvScale.DataSource = m_dtScale;
        }

        /// <summary>콤보 값은 열의 자료형이어야 한다 (SQLite 가 돌려준 Int64 등).</summary>
        private object ToColumnType(string strColumn, int nValue)
        {
            // Example: if the column is Int64, 1 becomes a boxed long 1. A boxed int 1 would not
            // match it as a combo value.
            return Convert.ChangeType(nValue, m_dtScale.Columns[strColumn].DataType);
        }

        private void AddTextColumn(string strField, string strCaption, string strDefault, int nWidth)
        {
            DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
            col.Name = strField;
            col.DataPropertyName = strField;
            // The caption comes from the ScaleSetForm category; strDefault is the fallback text.
            col.HeaderText = AppFunctions.GetCaption(AppCaptionCategory.ScaleSetForm, strCaption, strDefault);
            col.Width = nWidth;
            dgvScale.Columns.Add(col);
        }

        private void AddComboColumn(string strField, string strCaption, string strDefault, IEnumerable<KeyValuePair<object, string>> items)
        {
            DataGridViewComboBoxColumn col = new DataGridViewComboBoxColumn();
            col.Name = strField;
            col.DataPropertyName = strField;
            col.HeaderText = AppFunctions.GetCaption(AppCaptionCategory.ScaleSetForm, strCaption, strDefault);
            // Key is the stored cell value and Value is the text shown; every combo column is 90
            // pixels wide.
            col.DataSource = items.ToList();
            col.ValueMember = "Key";
            col.DisplayMember = "Value";
            col.Width = 90;
            dgvScale.Columns.Add(col);
        }
        #endregion Grid

        #region Events
        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (m_dtScale == null)
            {
                return;
            }
            // NewRow fills in the column defaults set in LoadScaleList. The name uses the count of
            // rows in the table, so with 3 rows the new scale is named "Scale 4".
            DataRow dr = m_dtScale.NewRow();
            dr["ScaleName"] = "Scale " + (m_dtScale.Rows.Count + 1);
            dr["Model"] = "CL5000J";
            m_dtScale.Rows.Add(dr);
        }

        /// <summary>
        /// The row is only marked deleted (an unsaved row is removed); the database changes on the
        /// next save.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            DataRowView drv = dgvScale.CurrentRow == null ? null : dgvScale.CurrentRow.DataBoundItem as DataRowView;
            if (drv != null)
            {
                drv.Row.Delete();
            }
        }

        /// <summary>
        /// 선택한 저울에 재부팅 (Reboot_scale) 을 보낸다: 전송하는 동안만 저울 목록을 그 저울 하나로 둔다.
        /// </summary>
        private void btnReboot_Click(object sender, EventArgs e)
        {
            DataRowView drv = dgvScale.CurrentRow == null ? null : dgvScale.CurrentRow.DataBoundItem as DataRowView;
            frmMain main = FindMainFrame();
            // A row added since the last save is skipped, and so is any scale missing from
            // ScaleManager's list, which holds the last saved scales.
            if (drv == null || main == null || drv.Row.RowState == DataRowState.Added)
            {
                return;
            }
            int nAutoScaleID = Convert.ToInt32(drv.Row["AutoScaleID"]);
            // A copy, so the full list can be put back after the send.
            List<ScaleInfo> lstAll = new List<ScaleInfo>(ScaleManager.GetScaleList());
            ScaleInfo scale = lstAll.FirstOrDefault(s => s.nAutoScaleId == nAutoScaleID);
            if (scale == null)
            {
                return;
            }
            // SendTransDataToScale targets ScaleManager's current list, so only this scale gets
            // the reboot record; finally restores the full list even if the send throws.
            ScaleManager.SetScaleList(new List<ScaleInfo>() { scale });
            try
            {
                main.SendTransDataToScale(TransType.Download, DataType.DATA_SCALESET, new IData[] { new Reboot_scale() });
            }
            finally
            {
                ScaleManager.SetScaleList(lstAll);
            }
        }

        /// <summary>
        /// Walks up the parent chain; returns null when the control isn't hosted under frmMain.
        /// </summary>
        private frmMain FindMainFrame()
        {
            Control ctrl = this.Parent;
            while (ctrl != null && !(ctrl is frmMain))
            {
                ctrl = ctrl.Parent;
            }
            return ctrl as frmMain;
        }
        #endregion Events

        /// <summary>
        /// Grid errors are swallowed, such as a cell value missing from its combo. The button panel
        /// is added last, so it docks to the bottom first and the grid fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.dgvScale = new DataGridView();
            this.pnlButtons = new FlowLayoutPanel();
            this.btnAdd = new Button();
            this.btnDelete = new Button();
            this.btnReboot = new Button();
            this.SuspendLayout();

            this.dgvScale.Name = "dgvScale";
            this.dgvScale.Dock = DockStyle.Fill;
            this.dgvScale.AllowUserToAddRows = false;
            this.dgvScale.AllowUserToDeleteRows = false;
            this.dgvScale.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvScale.MultiSelect = false;
            this.dgvScale.RowHeadersWidth = 24;
            this.dgvScale.DataError += (s, e) => { e.ThrowException = false; };

            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(100, 28);
            this.btnAdd.Text = AppFunctions.GetCaption(AppCaptionCategory.ScaleSetForm, "BTN_ADD", "Add");
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(100, 28);
            this.btnDelete.Text = AppFunctions.GetCaption(AppCaptionCategory.ScaleSetForm, "BTN_DELETE", "Delete");
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            this.btnReboot.Name = "btnReboot";
            this.btnReboot.Size = new Size(100, 28);
            this.btnReboot.Text = AppFunctions.GetCaption(AppCaptionCategory.ScaleSetForm, "BTN_REBOOT", "Reboot");
            this.btnReboot.Click += new EventHandler(this.btnReboot_Click);

            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Dock = DockStyle.Bottom;
            this.pnlButtons.Height = 36;
            this.pnlButtons.Controls.Add(this.btnAdd);
            this.pnlButtons.Controls.Add(this.btnDelete);
            this.pnlButtons.Controls.Add(this.btnReboot);

            this.Controls.Add(this.dgvScale);
            this.Controls.Add(this.pnlButtons);
            this.Name = "ScaleConfig";
            this.Size = new Size(1009, 454);
            this.ResumeLayout(false);
        }
    }
}

/*
 * Edits scale groups and the scales that belong to each one, holding every change in memory until
 * it is saved. The constructor reads the group, membership and scale tables from the main
 * database, binds the group table to the grid and lists every scale as a checkable item. Selecting
 * a group runs ShowMembers, which ticks the scales that have a membership row for it. Ticking or
 * unticking adds or deletes membership rows, and the buttons add or delete groups. SaveData writes
 * both tables in one database session and then rebuilds ScaleManager's group dictionaries.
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

namespace CL_Works_Pro
{
    /// <summary>
    /// 저울 그룹 (frmScale): the groups of TbScaleGroup and, for the selected group, its member
    /// scales (TbScaleGroupMember). ConfirmDataFn saves both and reloads ScaleManager's groups.
    /// </summary>
    public class frmScaleGroup : Form, IDataTransaction
    {
        /// <summary>
        /// Used only to stop the main frame's loading dialog once the form loads; it may be null.
        /// </summary>
        private frmMain m_frmMainFrame;
        private DataTable m_dtGroup;
        private DataTable m_dtMember;
        private DataTable m_dtScale;
        /// <summary>
        /// Set by group row events and by membership ticks, and cleared after loading and after a
        /// successful save; ConfirmCloseForm asks the user only when it is true.
        /// </summary>
        private bool m_blChanged = false;
        /// <summary>
        /// True while ShowMembers sets tick states in code, so lstMember_ItemCheck ignores those
        /// ticks instead of adding or deleting membership rows.
        /// </summary>
        private bool m_blLoadingMember = false;

        private DataGridView dgvGroup;
        private CheckedListBox lstMember;
        private FlowLayoutPanel pnlButtons;
        private Button btnAddGroup;
        private Button btnDeleteGroup;
        private Label lblMember;
        private SplitContainer splitMain;

        public frmScaleGroup(frmMain fMain)
        {
            m_frmMainFrame = fMain;
            InitializeComponent();
            LoadCaption();
            LoadData();
        }

        #region Implement IDataTransaction
        /// <summary>
        /// Only ConfirmDataFn and Save are handled; any other code returns false.
        /// </summary>
        public bool OnCallFunctions(AppFuncCode functions)
        {
            bool blResult = false;
            switch (functions)
            {
                case AppFuncCode.ConfirmDataFn:
                case AppFuncCode.Save:
                    blResult = SaveData();
                    if (blResult)
                    {
                        frmMain.ShowSavedScreen();
                    }
                    break;
            }
            return blResult;
        }

        public bool SendDataToMain(AppFuncCode functions)
        {
            return true;
        }

        public void ReceiveDataFromMain(StRecvDataFromScale recvData)
        {
        }

        public void LoadCaption()
        {
            this.Text = AppFunctions.GetCaption(AppCaptionCategory.ScaleSetForm, "SCALE_GROUP", "Scale Group");
            btnAddGroup.Text = AppFunctions.GetCaption(AppCaptionCategory.ScaleSetForm, "BTN_ADD_GROUP", "Add group");
            btnDeleteGroup.Text = AppFunctions.GetCaption(AppCaptionCategory.ScaleSetForm, "BTN_DELETE_GROUP", "Delete group");
            lblMember.Text = AppFunctions.GetCaption(AppCaptionCategory.ScaleSetForm, "GROUP_MEMBER", "Scales in the group");
        }

        public bool ConfirmCloseForm()
        {
            // Commits a pending cell edit first, so the RowChanged handler can raise m_blChanged
            // before it is tested.
            dgvGroup.EndEdit();
            if (!m_blChanged)
            {
                return true;
            }
            DialogResult result = MessageBox.Show(
                AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "MSG_SAVE_CHANGES", "Save the changes?"),
                Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (result == DialogResult.Cancel)
            {
                return false;
            }
            // No closes without saving; Yes closes only if the save returns true, so a failed save
            // keeps the form open.
            return result == DialogResult.No || SaveData();
        }
        #endregion Implement IDataTransaction

        #region Data
        /// <summary>
        /// Returns null when OpenDB does not return 1; otherwise nDBID names the open connection
        /// for SelectCmd, ExcuteCmd and CloseDB.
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

        private void LoadData()
        {
            int nDBID;
            DBManager.CDBManager dbManager = OpenMainDB(out nDBID);
            if (dbManager == null)
            {
                // On failure the tables stay null, and SaveData then returns false at its null
                // check.
                return;
            }
            dbManager.SelectCmd(nDBID, "TbScaleGroup", out m_dtGroup);
            dbManager.SelectCmd(nDBID, "TbScaleGroupMember", out m_dtMember);
            dbManager.SelectCmd(nDBID, "TbScale", out m_dtScale);
            dbManager.CloseDB(nDBID);
            if (m_dtGroup == null || m_dtMember == null || m_dtScale == null)
            {
                return;
            }

            m_dtGroup.RowChanged += (s, e) => m_blChanged = true;
            m_dtGroup.RowDeleted += (s, e) => m_blChanged = true;

            // Columns are built by hand so only ID and GroupName appear; ID is read-only because
            // btnAddGroup assigns it.
            dgvGroup.AutoGenerateColumns = false;
            dgvGroup.Columns.Clear();
            DataGridViewTextBoxColumn colID = new DataGridViewTextBoxColumn();
            colID.Name = "ID";
            colID.DataPropertyName = "ID";
            colID.HeaderText = AppFunctions.GetCaption(AppCaptionCategory.ScaleSetForm, "GROUP_ID", "No.");
            colID.ReadOnly = true;
            colID.Width = 50;
            dgvGroup.Columns.Add(colID);
            DataGridViewTextBoxColumn colName = new DataGridViewTextBoxColumn();
            colName.Name = "GroupName";
            colName.DataPropertyName = "GroupName";
            colName.HeaderText = AppFunctions.GetCaption(AppCaptionCategory.ScaleSetForm, "GROUP_NAME", "Group name");
            colName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dgvGroup.Columns.Add(colName);
            dgvGroup.DataSource = m_dtGroup;

            lstMember.Items.Clear();
            foreach (DataRow dr in m_dtScale.Rows)
            {
                // The text shows the serial port when CommType matches the SerialPort enum value,
                // and the IP address otherwise; for example, a serial scale named A on COM3 shows
                // as "A (COM3)".
                lstMember.Items.Add(new ScaleItem(Convert.ToInt32(dr["AutoScaleID"]),
                    string.Format("{0} ({1})", dr["ScaleName"], dr["CommType"].ToString() == ((int)ScaleNetworkType.SerialPort).ToString() ? dr["SerialPort"] : dr["IPAddress"])));
            }
            ShowMembers();
            // Clears any flag raised while the tables were loaded and bound, so a freshly opened
            // form counts as unchanged.
            m_blChanged = false;
        }

        /// <summary>현재 그룹의 번호 (없으면 0)</summary>
        private int GetCurrentGroupID()
        {
            DataRowView drv = dgvGroup.CurrentRow == null ? null : dgvGroup.CurrentRow.DataBoundItem as DataRowView;
            // Returns 0 when there is no current row, the row is marked deleted or its ID is null;
            // 0 means no group is selected.
            return (drv == null || drv.Row.RowState == DataRowState.Deleted || drv.Row["ID"] == DBNull.Value) ? 0 : Convert.ToInt32(drv.Row["ID"]);
        }

        private void ShowMembers()
        {
            int nGroupID = GetCurrentGroupID();
            m_blLoadingMember = true;
            for (int i = 0; i < lstMember.Items.Count; i++)
            {
                int nScaleID = ((ScaleItem)lstMember.Items[i]).AutoScaleID;
                // An item is ticked when any membership row that is not deleted pairs this group
                // with this scale; each item scans the whole membership table.
                lstMember.SetItemChecked(i, m_dtMember.Rows.Cast<DataRow>().Any(m => m.RowState != DataRowState.Deleted
                    && Convert.ToInt32(m["GroupID"]) == nGroupID && Convert.ToInt32(m["AutoScaleID"]) == nScaleID));
            }
            // Disabling the list while no group is selected stops memberships from being made for
            // group 0.
            lstMember.Enabled = nGroupID > 0;
            m_blLoadingMember = false;
        }

        private bool SaveData()
        {
            if (m_dtGroup == null)
            {
                return false;
            }
            dgvGroup.EndEdit();
            // Pushes a pending grid edit into its DataRow so that ExcuteCmd writes the edited
            // value.
            BindingContext[m_dtGroup].EndCurrentEdit();

            int nDBID;
            DBManager.CDBManager dbManager = OpenMainDB(out nDBID);
            if (dbManager == null)
            {
                return false;
            }
            // The membership table is written only if the group table write returns 1, because &&
            // stops at the first failure.
            bool blResult = 1 == dbManager.ExcuteCmd(nDBID, "TbScaleGroup", m_dtGroup)
                && 1 == dbManager.ExcuteCmd(nDBID, "TbScaleGroupMember", m_dtMember);
            dbManager.CloseDB(nDBID);

            if (blResult)
            {
                m_blChanged = false;
                // ScaleManager's group dictionaries are rebuilt only after both tables were
                // written.
                ScaleManager.InitDicScaleGroup();
                ScaleManager.InitDicScaleListByGroup();
            }
            return blResult;
        }
        #endregion Data

        #region Events
        private void btnAddGroup_Click(object sender, EventArgs e)
        {
            if (m_dtGroup == null)
            {
                return;
            }
            // The number is given here, so the members can name the group before it is saved.
            int nID = m_dtGroup.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted)
                .Select(r => Convert.ToInt32(r["ID"])).DefaultIfEmpty(0).Max() + 1;
            // With live IDs 1, 2 and 5, nID is 6, and with no live rows DefaultIfEmpty(0) makes it
            // 1. Rows marked deleted are skipped, so if ID 3 of 1 to 3 is deleted before saving,
            // the next new group takes 3 again.
            DataRow dr = m_dtGroup.NewRow();
            dr["ID"] = nID;
            dr["GroupName"] = AppFunctions.GetCaption(AppCaptionCategory.ScaleSetForm, "NEW_GROUP", "Group") + " " + nID;
            m_dtGroup.Rows.Add(dr);
            // Selects the new group, which is taken to be the grid's last row; ShowMembers then
            // shows an enabled list with nothing ticked.
            dgvGroup.CurrentCell = dgvGroup.Rows[dgvGroup.Rows.Count - 1].Cells["GroupName"];
            ShowMembers();
        }

        private void btnDeleteGroup_Click(object sender, EventArgs e)
        {
            // The ID is read before the row is deleted, because GetCurrentGroupID returns 0 for a
            // deleted row.
            int nGroupID = GetCurrentGroupID();
            DataRowView drv = dgvGroup.CurrentRow == null ? null : dgvGroup.CurrentRow.DataBoundItem as DataRowView;
            if (drv == null)
            {
                return;
            }
            // ToList copies the matches first, because deleting an added row removes it from Rows
            // while the sequence is being enumerated.
            foreach (DataRow dr in m_dtMember.Rows.Cast<DataRow>().Where(m => m.RowState != DataRowState.Deleted
                && Convert.ToInt32(m["GroupID"]) == nGroupID).ToList())
            {
                dr.Delete();
            }
            // Deleting the row raises RowDeleted, which marks the form changed; ShowMembers then
            // refreshes the list for whichever row becomes current.
            drv.Row.Delete();
            ShowMembers();
        }

        private void dgvGroup_SelectionChanged(object sender, EventArgs e)
        {
            ShowMembers();
        }

        private void lstMember_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            int nGroupID = GetCurrentGroupID();
            // ItemCheck fires before the tick changes, so e.NewValue holds the state the item is
            // about to take.
            if (m_blLoadingMember || nGroupID == 0)
            {
                return;
            }
            int nScaleID = ((ScaleItem)lstMember.Items[e.Index]).AutoScaleID;
            List<DataRow> lstRows = m_dtMember.Rows.Cast<DataRow>().Where(m => m.RowState != DataRowState.Deleted
                && Convert.ToInt32(m["GroupID"]) == nGroupID && Convert.ToInt32(m["AutoScaleID"]) == nScaleID).ToList();
            if (e.NewValue == CheckState.Checked && lstRows.Count == 0)
            {
                // Adding happens only when no matching row exists, so a pair is never stored
                // twice. Rows.Add fills columns in table order, so GroupID and AutoScaleID must be
                // the first two columns.
                m_dtMember.Rows.Add(nGroupID, nScaleID);
            }
            else if (e.NewValue != CheckState.Checked)
            {
                // Unticking deletes every row that matches the pair.
                lstRows.ForEach(r => r.Delete());
            }
            // Membership edits raise no handler on the group table, so the flag is set here.
            m_blChanged = true;
        }

        private void frmScaleGroup_Load(object sender, EventArgs e)
        {
            if (m_frmMainFrame != null)
            {
                m_frmMainFrame.StopLoadingDlg();
            }
        }
        #endregion Events

        /// <summary>목록의 저울 하나 (AutoScaleID 와 보이는 이름)</summary>
        private class ScaleItem
        {
            public readonly int AutoScaleID;
            private readonly string m_strText;

            public ScaleItem(int nAutoScaleID, string strText)
            {
                AutoScaleID = nAutoScaleID;
                m_strText = strText;
            }

            /// <summary>
            /// CheckedListBox shows each item by ToString, so this text is what appears in the
            /// list.
            /// </summary>
            public override string ToString()
            {
                return m_strText;
            }
        }

        /// <summary>
        /// The grid allows users neither to add nor to delete rows, so group rows change only
        /// through the two buttons, and CheckOnClick toggles a tick with a single click.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitMain = new SplitContainer();
            this.dgvGroup = new DataGridView();
            this.lstMember = new CheckedListBox();
            this.lblMember = new Label();
            this.pnlButtons = new FlowLayoutPanel();
            this.btnAddGroup = new Button();
            this.btnDeleteGroup = new Button();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            this.SuspendLayout();

            this.dgvGroup.Name = "dgvGroup";
            this.dgvGroup.Dock = DockStyle.Fill;
            this.dgvGroup.AllowUserToAddRows = false;
            this.dgvGroup.AllowUserToDeleteRows = false;
            this.dgvGroup.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvGroup.MultiSelect = false;
            this.dgvGroup.RowHeadersVisible = false;
            this.dgvGroup.SelectionChanged += new EventHandler(this.dgvGroup_SelectionChanged);

            this.lblMember.Name = "lblMember";
            this.lblMember.Dock = DockStyle.Top;
            this.lblMember.Height = 22;
            this.lstMember.Name = "lstMember";
            this.lstMember.Dock = DockStyle.Fill;
            this.lstMember.CheckOnClick = true;
            this.lstMember.ItemCheck += new ItemCheckEventHandler(this.lstMember_ItemCheck);

            this.splitMain.Name = "splitMain";
            this.splitMain.Dock = DockStyle.Fill;
            this.splitMain.Panel1.Controls.Add(this.dgvGroup);
            this.splitMain.Panel2.Controls.Add(this.lstMember);
            this.splitMain.Panel2.Controls.Add(this.lblMember);

            this.btnAddGroup.Name = "btnAddGroup";
            this.btnAddGroup.Size = new Size(110, 28);
            this.btnAddGroup.Click += new EventHandler(this.btnAddGroup_Click);
            this.btnDeleteGroup.Name = "btnDeleteGroup";
            this.btnDeleteGroup.Size = new Size(110, 28);
            this.btnDeleteGroup.Click += new EventHandler(this.btnDeleteGroup_Click);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Dock = DockStyle.Bottom;
            this.pnlButtons.Height = 36;
            this.pnlButtons.Controls.Add(this.btnAddGroup);
            this.pnlButtons.Controls.Add(this.btnDeleteGroup);

            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.LightSteelBlue;
            this.ClientSize = new Size(664, 485);
            this.Controls.Add(this.splitMain);
            this.Controls.Add(this.pnlButtons);
            this.Name = "frmScaleGroup";
            this.Load += new EventHandler(this.frmScaleGroup_Load);
            this.splitMain.Panel1.ResumeLayout(false);
            this.splitMain.Panel2.ResumeLayout(false);
            this.splitMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

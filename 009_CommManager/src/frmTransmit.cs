/*
 * A status window with one grid row per scale passed in, keyed by the row Tag holding strScaleKey,
 * that reports its buttons through OnAction. Start clears every row, marks the checked rows that
 * match a ScaleInfo as Working and gives that list to the Start handler. After that, the handler
 * side reports progress per scale with SetState. Each SetState or Cancel recounts the checked rows
 * from the SendState kept in the state cell's Tag. That recount sets CompleteCount and switches
 * the buttons between working mode (only Cancel enabled) and idle mode. IsFinished reads that
 * button state, so it reflects the last recount.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AlteVik;
using AlteVik.AppDefines;
using AlteVik.AppScale;

namespace CommManager
{
    /// <summary>
    /// The handler gets the button pressed and, for Start only, the scales selected; Cancel and
    /// Close pass null as the list.
    /// </summary>
    public delegate void StatusWndActionHandler(Action action, List<ScaleInfo> lstScaleInfo);

    /// <summary>
    /// 전송 상태창: 저울마다 한 줄 (선택, 이름, 주소, 상태, 메시지, 받은 수).
    /// [Start] 선택한 저울로 전송, [Cancel] 전송 취소, [Close] 창 닫기.
    /// </summary>
    public class frmTransmit : Form
    {
        private DataGridView dgvScaleList;
        private Button btnStart;
        private Button btnCancel;
        private Button btnClose;
        private CheckBox chkSelectAll;
        private Label lblTitle;

        /// <summary>
        /// The list given to the constructor; Start looks scales up in it by key, so a checked row
        /// with no matching entry is not sent.
        /// </summary>
        private List<ScaleInfo> m_lstScaleInfo;

        /// <summary>
        /// Start / Cancel / Close 동작
        /// </summary>
        public event StatusWndActionHandler OnAction;

        /// <summary>
        /// Cells are addressed by these column names; COL_SELECT is the only column left editable,
        /// and only while no transfer is running.
        /// </summary>
        public const string COL_SELECT = "colSelect";
        public const string COL_NAME = "colName";
        public const string COL_ADDRESS = "colAddress";
        public const string COL_STATE = "colState";
        public const string COL_MESSAGE = "colMessage";
        public const string COL_RECV = "colRecv";

        /// <summary>
        /// Each scale becomes one row, checked by default, shown as "name (model)", with empty
        /// state and message and 0 received. A serial scale shows its port name and any other shows
        /// "address:port".
        /// </summary>
        public frmTransmit(string strTitle, List<ScaleInfo> lstScaleInfo)
        {
            m_lstScaleInfo = lstScaleInfo;
            InitializeComponent();
            this.Text = strTitle;
            this.lblTitle.Text = strTitle;
            foreach (ScaleInfo scale in lstScaleInfo)
            {
                string strAddress = scale.ScaleCommType == ScaleNetworkType.SerialPort
                    ? scale.strSerialPort
                    : string.Format("{0}:{1}", scale.strIPAddress, scale.nTcpPort);
                int nRow = dgvScaleList.Rows.Add(true, string.Format("{0} ({1})", scale.strName, scale.strModel), strAddress, "", "", 0);
                // The key in the Tag is how FindRow, GetState and Start map a row back to its
                // ScaleInfo.
                dgvScaleList.Rows[nRow].Tag = scale.strScaleKey;
            }
            // Starts in idle mode: Start, Close and the check boxes enabled, Cancel disabled.
            SetButtons(false);
        }

        private void InitializeComponent()
        {
            this.dgvScaleList = new DataGridView();
            this.btnStart = new Button();
            this.btnCancel = new Button();
            this.btnClose = new Button();
            this.chkSelectAll = new CheckBox();
            this.lblTitle = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.dgvScaleList)).BeginInit();
            this.SuspendLayout();

            this.lblTitle.Location = new Point(12, 9);
            this.lblTitle.Size = new Size(560, 20);
            this.lblTitle.Name = "lblTitle";

            this.chkSelectAll.Location = new Point(12, 32);
            this.chkSelectAll.Size = new Size(200, 20);
            this.chkSelectAll.Name = "chkSelectAll";
            this.chkSelectAll.Checked = true;
            this.chkSelectAll.Text = AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "SELECT_ALL", "Select All");
            this.chkSelectAll.CheckedChanged += new EventHandler(this.chkSelectAll_CheckedChanged);

            this.dgvScaleList.Name = "dgvScaleList";
            this.dgvScaleList.Location = new Point(12, 56);
            this.dgvScaleList.Size = new Size(660, 250);
            this.dgvScaleList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgvScaleList.AllowUserToAddRows = false;
            this.dgvScaleList.AllowUserToDeleteRows = false;
            this.dgvScaleList.RowHeadersVisible = false;
            this.dgvScaleList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DataGridViewCheckBoxColumn colSelect = new DataGridViewCheckBoxColumn();
            colSelect.Name = COL_SELECT;
            colSelect.HeaderText = "";
            colSelect.Width = 30;
            this.dgvScaleList.Columns.Add(colSelect);
            this.dgvScaleList.Columns.Add(COL_NAME, AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "SCALE_NAME", "Scale"));
            this.dgvScaleList.Columns.Add(COL_ADDRESS, AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "SCALE_ADDRESS", "Address"));
            this.dgvScaleList.Columns.Add(COL_STATE, AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "SEND_STATE", "State"));
            this.dgvScaleList.Columns.Add(COL_MESSAGE, AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "SEND_MESSAGE", "Message"));
            this.dgvScaleList.Columns.Add(COL_RECV, AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "RECV_COUNT", "Received"));
            this.dgvScaleList.Columns[COL_NAME].Width = 150;
            this.dgvScaleList.Columns[COL_ADDRESS].Width = 130;
            this.dgvScaleList.Columns[COL_STATE].Width = 80;
            this.dgvScaleList.Columns[COL_MESSAGE].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dgvScaleList.Columns[COL_RECV].Width = 70;
            for (int i = 1; i < this.dgvScaleList.Columns.Count; i++)
            {
                this.dgvScaleList.Columns[i].ReadOnly = true;
            }

            this.btnStart.Name = "btnStart";
            this.btnStart.Text = AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "BTN_START", "Start");
            this.btnStart.Location = new Point(354, 316);
            this.btnStart.Size = new Size(100, 30);
            this.btnStart.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnStart.Click += new EventHandler(this.btnStart_Click);

            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "BTN_CANCEL", "Cancel");
            this.btnCancel.Location = new Point(463, 316);
            this.btnCancel.Size = new Size(100, 30);
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);

            this.btnClose.Name = "btnClose";
            this.btnClose.Text = AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "BTN_CLOSE", "Close");
            this.btnClose.Location = new Point(572, 316);
            this.btnClose.Size = new Size(100, 30);
            this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);

            this.ClientSize = new Size(684, 358);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.chkSelectAll);
            this.Controls.Add(this.dgvScaleList);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnClose);
            this.Name = "frmTransmit";
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.dgvScaleList)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// 선택된 저울 수
        /// </summary>
        public int SelectedCount { get; private set; }

        /// <summary>
        /// 완료된 저울 수
        /// </summary>
        public int CompleteCount { get; private set; }

        /// <summary>
        /// Linear search that returns the first row whose Tag equals the key, or null if none does;
        /// strScaleKey must not be null because Equals is called on it.
        /// </summary>
        private DataGridViewRow FindRow(string strScaleKey)
        {
            foreach (DataGridViewRow row in dgvScaleList.Rows)
            {
                if (strScaleKey.Equals(row.Tag as string))
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// Working and any other value fall to the default, so only Complete and Fail get their own
        /// captions.
        /// </summary>
        private string GetStateText(SendState state)
        {
            switch (state)
            {
                case SendState.Complete:
                    return AppFunctions.GetCaption(AppCaptionCategory.CommManager, "STATE_COMPLETE", "Complete");
                case SendState.Fail:
                    return AppFunctions.GetCaption(AppCaptionCategory.CommManager, "STATE_FAIL", "Fail");
                default:
                    return AppFunctions.GetCaption(AppCaptionCategory.CommManager, "STATE_WORKING", "Working");
            }
        }

        /// <summary>
        /// 저울 한 줄의 상태와 메시지를 바꾼다.
        /// </summary>
        public void SetState(string strScaleKey, SendState state, string strMessage, DataType dataType, TransType transType, int nRecvCount)
        {
            // An unknown key is ignored, so reports for scales that are not listed change nothing.
            DataGridViewRow row = FindRow(strScaleKey);
            if (row == null)
            {
                return;
            }
            row.Cells[COL_STATE].Value = GetStateText(state);
            // The enum is kept in the Tag because the visible text is a localized caption;
            // GetState and UpdateResult read only the Tag.
            row.Cells[COL_STATE].Tag = state;
            row.Cells[COL_MESSAGE].Value = strMessage;
            row.Cells[COL_RECV].Value = nRecvCount;
            // Fail shows red, Complete blue, and Working the default text colour.
            row.DefaultCellStyle.ForeColor = state == SendState.Fail ? Color.Red : (state == SendState.Complete ? Color.Blue : SystemColors.ControlText);
            // Recounting after every report is what brings the buttons back to idle once the last
            // Working row ends.
            UpdateResult();
        }

        /// <summary>
        /// 저울 한 줄의 현재 상태 (아직 시작하지 않았으면 null)
        /// </summary>
        public SendState? GetState(string strScaleKey)
        {
            DataGridViewRow row = FindRow(strScaleKey);
            // A null Tag means the row was never started, or Start cleared it because it was not
            // checked.
            if (row == null || row.Cells[COL_STATE].Tag == null)
            {
                return null;
            }
            return (SendState)row.Cells[COL_STATE].Tag;
        }

        /// <summary>
        /// Only checked rows that have a state are counted. For example, checked rows in Complete,
        /// Fail and Working give CompleteCount 1 and keep working mode. Once the Working row turns
        /// Fail or Complete, idle mode returns. Fail rows count as neither complete nor working.
        /// </summary>
        private void UpdateResult()
        {
            int nComplete = 0;
            bool isWorking = false;
            foreach (DataGridViewRow row in dgvScaleList.Rows)
            {
                if (Convert.ToBoolean(row.Cells[COL_SELECT].Value) == false || row.Cells[COL_STATE].Tag == null)
                {
                    continue;
                }
                SendState state = (SendState)row.Cells[COL_STATE].Tag;
                if (state == SendState.Complete)
                {
                    nComplete++;
                }
                else if (state == SendState.Working)
                {
                    isWorking = true;
                }
            }
            CompleteCount = nComplete;
            SetButtons(isWorking);
        }

        /// <summary>
        /// 진행 중인 저울이 하나도 없으면 true
        /// </summary>
        public bool IsFinished
        {
            // True whenever Start is enabled, which SetButtons ties to no Working row at the last
            // recount or initial idle state.
            get { return btnStart.Enabled; }
        }

        /// <summary>
        /// In working mode the select column turns read-only and select-all is disabled, so the
        /// checked set that UpdateResult counts cannot change during a transfer.
        /// </summary>
        private void SetButtons(bool isWorking)
        {
            btnStart.Enabled = !isWorking;
            btnCancel.Enabled = isWorking;
            btnClose.Enabled = !isWorking;
            chkSelectAll.Enabled = !isWorking;
            dgvScaleList.Columns[COL_SELECT].ReadOnly = isWorking;
        }

        /// <summary>
        /// Sets every row's check box to match, including rows with results from an earlier run.
        /// </summary>
        private void chkSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dgvScaleList.Rows)
            {
                row.Cells[COL_SELECT].Value = chkSelectAll.Checked;
            }
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            // Commits a check box click still in edit, so its value is seen in the loop below.
            dgvScaleList.EndEdit();
            List<ScaleInfo> lstSelected = new List<ScaleInfo>();
            foreach (DataGridViewRow row in dgvScaleList.Rows)
            {
                // Every row is cleared, checked or not, so results of an earlier run do not
                // linger.
                row.Cells[COL_STATE].Value = "";
                row.Cells[COL_STATE].Tag = null;
                row.Cells[COL_MESSAGE].Value = "";
                row.Cells[COL_RECV].Value = 0;
                if (Convert.ToBoolean(row.Cells[COL_SELECT].Value) == true)
                {
                    // A checked row whose key has no ScaleInfo stays blank and is left out of the
                    // list sent.
                    ScaleInfo scale = m_lstScaleInfo.Find(s => s.strScaleKey == (row.Tag as string));
                    if (scale != null)
                    {
                        lstSelected.Add(scale);
                        row.Cells[COL_STATE].Value = GetStateText(SendState.Working);
                        row.Cells[COL_STATE].Tag = SendState.Working;
                    }
                }
            }
            SelectedCount = lstSelected.Count;
            CompleteCount = 0;
            // With nothing selected, it returns without raising OnAction and the buttons stay
            // idle.
            if (lstSelected.Count == 0)
            {
                return;
            }
            // Working mode is set before the handler runs; the recount after it restores idle mode
            // if the handler already finished every row.
            SetButtons(true);
            if (OnAction != null)
            {
                OnAction(Action.Start, lstSelected);
            }
            // Takes in any SetState calls the handler made while it ran.
            UpdateResult();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The handler is told first; then every row still Working is marked Fail with the
            // canceled message.
            if (OnAction != null)
            {
                OnAction(Action.Cancel, null);
            }
            foreach (DataGridViewRow row in dgvScaleList.Rows)
            {
                if (row.Cells[COL_STATE].Tag != null && (SendState)row.Cells[COL_STATE].Tag == SendState.Working)
                {
                    row.Cells[COL_STATE].Value = GetStateText(SendState.Fail);
                    row.Cells[COL_STATE].Tag = SendState.Fail;
                    row.Cells[COL_MESSAGE].Value = AppFunctions.GetCaption(AppCaptionCategory.CommManager, "SEND_CANCEL", "Canceled");
                }
            }
            // No Working row remains after the loop, so this returns the window to idle mode.
            UpdateResult();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // With a handler attached, closing is left to it; the form closes itself only when
            // nothing is subscribed.
            if (OnAction != null)
            {
                OnAction(Action.Close, null);
            }
            else
            {
                this.Close();
            }
        }
    }
}

/*
 * Edits parameters of an 8000-series scale in a grid bound to an in-memory DataTable.
 * OnCallFunctions sends Upload and Download to SendDataToMain, which commits pending edits and
 * asks the main frame to send a transaction to the scale. Upload requests every parameter record,
 * and ReceiveDataFromMain merges received records into the table by code. Download turns the
 * checked rows that have a code into Parameter8000 records, each carrying the reboot box's state.
 * The constructor must build the controls first, then the table, then the captions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AlteVik;
using AlteVik.AppDefines;
using CommManager;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;

namespace CL_Works_Pro
{
    /// <summary>
    /// 8000 저울 파라미터 (frmScale): Upload reads the scale's parameters (code, menu, field name,
    /// value) into the grid; Download sends the checked rows as Parameter8000 records over the
    /// HTTP path, asking the scale to reboot afterwards when "Reboot" is ticked.
    /// </summary>
    public class frmParameter8000 : Form, IDataTransaction
    {
        private const string COL_CHECK = "V";
        private const string COL_CODE = "Code";
        private const string COL_MENU = "Menu";
        private const string COL_CAPTION = "Caption";
        private const string COL_VALUE = "Value";

        private frmMain m_frmMainFrame;
        private DataTable m_dtParameter;

        private DataGridView dgvParameter;
        private CheckBox chkReboot;
        private Panel pnlBottom;

        public frmParameter8000(frmMain fMain)
        {
            m_frmMainFrame = fMain;
            InitializeComponent();
            // LoadCaption indexes grid columns that exist only after InitTable binds the table, so
            // this order must hold.
            InitTable();
            LoadCaption();
        }

        #region Implement IDataTransaction
        public bool OnCallFunctions(AppFuncCode functions)
        {
            switch (functions)
            {
                case AppFuncCode.Download:
                case AppFuncCode.Upload:
                    return SendDataToMain(functions);
            }
            // Any other function code is reported as not handled.
            return false;
        }

        public bool SendDataToMain(AppFuncCode functions)
        {
            // Both edits are committed so a value still being typed in a cell is in the rows read
            // below.
            dgvParameter.EndEdit();
            BindingContext[m_dtParameter].EndCurrentEdit();
            int nResult = 0;
            if (functions == AppFuncCode.Download)
            {
                List<IData> lstSend = new List<IData>();
                foreach (DataRow dr in m_dtParameter.Rows)
                {
                    // Rows whose check cell is DBNull or false are skipped, and so are rows with
                    // no code.
                    if (dr[COL_CHECK] is bool && (bool)dr[COL_CHECK] && dr[COL_CODE] != DBNull.Value)
                    {
                        Parameter8000 param = new Parameter8000();
                        // The column is typed uint, so this only converts the boxed value.
                        param.nId = Convert.ToUInt32(dr[COL_CODE]);
                        param.strValue = dr[COL_VALUE].ToString();
                        param.strMenu = dr[COL_MENU].ToString();
                        param.strCaption = dr[COL_CAPTION].ToString();
                        // The reboot flag is the same on every record in the batch.
                        param.blRebootScale = chkReboot.Checked;
                        lstSend.Add(param);
                    }
                }
                if (lstSend.Count == 0)
                {
                    MessageBox.Show(AppFunctions.GetCaption(AppCaptionCategory.ParameterForm, "MSG_NO_CHECKED", "No parameter is checked."),
                        Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                // Zero records never reach the scale, because the empty case returned above.
                nResult = m_frmMainFrame.SendTransDataToScale(TransType.Download, DataType.PARAM, lstSend.ToArray());
            }
            else if (functions == AppFuncCode.Upload)
            {
                // No payload is needed, since UploadAll asks for the whole parameter set.
                nResult = m_frmMainFrame.SendTransDataToScale(TransType.UploadAll, DataType.PARAM, null);
            }
            // Only a result of exactly 1 counts as success.
            return nResult == 1;
        }

        /// <summary>
        /// 저울에서 읽은 파라미터: a row per code, its value replaced when the code is already listed.
        /// </summary>
        public void ReceiveDataFromMain(StRecvDataFromScale recvData)
        {
            IEnumerable<IData> records = recvData.objRecvData as IEnumerable<IData>;
            if (records == null)
            {
                return;
            }
            foreach (Parameter8000 param in records.OfType<Parameter8000>())
            {
                // This is a linear scan per record. If two rows share a code, only the first is
                // updated.
                DataRow dr = m_dtParameter.Rows.Cast<DataRow>().FirstOrDefault(r => r[COL_CODE] != DBNull.Value && Convert.ToUInt32(r[COL_CODE]) == param.nId);
                if (dr == null)
                {
                    dr = m_dtParameter.NewRow();
                    // Received rows start unchecked, while rows typed into the grid default to
                    // checked through the column default. For example, after uploading three
                    // parameters, a Download with nothing ticked shows the warning and sends
                    // nothing.
                    dr[COL_CHECK] = false;
                    dr[COL_CODE] = param.nId;
                    m_dtParameter.Rows.Add(dr);
                }
                dr[COL_MENU] = param.strMenu;
                dr[COL_CAPTION] = param.strCaption;
                dr[COL_VALUE] = param.strValue;
            }
        }

        public void LoadCaption()
        {
            this.Text = AppFunctions.GetCaption(AppCaptionCategory.ParameterForm, "PARAMETER_8000", "Parameter 8000");
            chkReboot.Text = AppFunctions.GetCaption(AppCaptionCategory.ParameterForm, "REBOOT_SCALE", "Reboot the scale after sending");
            dgvParameter.Columns[COL_CODE].HeaderText = AppFunctions.GetCaption(AppCaptionCategory.ParameterForm, "CODE", "Code");
            dgvParameter.Columns[COL_MENU].HeaderText = AppFunctions.GetCaption(AppCaptionCategory.ParameterForm, "MENU", "Menu");
            dgvParameter.Columns[COL_CAPTION].HeaderText = AppFunctions.GetCaption(AppCaptionCategory.ParameterForm, "CAPTION", "Caption");
            dgvParameter.Columns[COL_VALUE].HeaderText = AppFunctions.GetCaption(AppCaptionCategory.ParameterForm, "VALUE", "Value");
        }

        public bool ConfirmCloseForm()
        {
            return true;
        }
        #endregion Implement IDataTransaction

        private void InitTable()
        {
            m_dtParameter = new DataTable("Parameter8000");
            // This default makes a newly added grid row selected for sending.
            m_dtParameter.Columns.Add(COL_CHECK, typeof(bool)).DefaultValue = true;
            m_dtParameter.Columns.Add(COL_CODE, typeof(uint));
            m_dtParameter.Columns.Add(COL_MENU, typeof(string)).DefaultValue = string.Empty;
            m_dtParameter.Columns.Add(COL_CAPTION, typeof(string)).DefaultValue = string.Empty;
            m_dtParameter.Columns.Add(COL_VALUE, typeof(string)).DefaultValue = string.Empty;
            dgvParameter.DataSource = m_dtParameter;
            dgvParameter.Columns[COL_CHECK].HeaderText = "";
            dgvParameter.Columns[COL_CHECK].Width = 30;
            // Only Code and Value can be edited, so Menu and Caption sent back are the text last
            // received or left empty.
            dgvParameter.Columns[COL_MENU].ReadOnly = true;
            dgvParameter.Columns[COL_CAPTION].ReadOnly = true;
            dgvParameter.Columns[COL_VALUE].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }

        private void frmParameter8000_Load(object sender, EventArgs e)
        {
            if (m_frmMainFrame != null)
            {
                // The form's Load ends the main frame's loading dialog once the form is shown.
                m_frmMainFrame.StopLoadingDlg();
            }
        }

        /// <summary>
        /// The DataError handler swallows grid conversion errors. For example, text typed into the
        /// uint Code column is rejected without an exception dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.dgvParameter = new DataGridView();
            this.chkReboot = new CheckBox();
            this.pnlBottom = new Panel();
            this.SuspendLayout();

            this.dgvParameter.Name = "dgvParameter";
            this.dgvParameter.Dock = DockStyle.Fill;
            this.dgvParameter.AllowUserToAddRows = true;
            this.dgvParameter.RowHeadersWidth = 24;
            this.dgvParameter.DataError += (s, e) => { e.ThrowException = false; };

            this.chkReboot.Name = "chkReboot";
            this.chkReboot.Location = new Point(8, 6);
            this.chkReboot.Size = new Size(400, 22);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Dock = DockStyle.Bottom;
            this.pnlBottom.Height = 32;
            this.pnlBottom.Controls.Add(this.chkReboot);

            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.LightSteelBlue;
            this.ClientSize = new Size(664, 485);
            this.Controls.Add(this.dgvParameter);
            this.Controls.Add(this.pnlBottom);
            this.Name = "frmParameter8000";
            this.Load += new EventHandler(this.frmParameter8000_Load);
            this.ResumeLayout(false);
        }
    }
}

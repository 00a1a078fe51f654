/*
 * Edits one sale screen record: two phrases, a font size and an optional start/end period. For
 * Download, SendDataToMain builds the record from the controls and passes it to the main frame's
 * SendTransDataToScale. For Upload it asks for all records of that type and sends none.
 * ReceiveDataFromMain then fills the controls from the first such record it is given. The two date
 * helpers convert between DateTime and the scale's byte array, which stores the year as an offset
 * from 2000.
 */
using System;
using System.Collections.Generic;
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
    /// 8000 저울 판매 화면 설정 (frmScale, IL only): the sale and advertising phrases, the font size
    /// and the period of the SparSaleScreenSetting record. Download sends it to the 8000 scales
    /// (HTTP path), Upload reads it back from the scale.
    /// </summary>
    public class frmSparSaleScreenSetting : Form, IDataTransaction
    {
        private frmMain m_frmMainFrame;

        private Label lblSalePhrase;
        private TextBox txtSalePhrase;
        private Label lblAdvertisePhrase;
        private TextBox txtAdvertisePhrase;
        private Label lblFontSize;
        private NumericUpDown numFontSize;
        private CheckBox chkPeriod;
        private DateTimePicker dtpStart;
        private DateTimePicker dtpEnd;

        public frmSparSaleScreenSetting(frmMain fMain)
        {
            m_frmMainFrame = fMain;
            InitializeComponent();
            LoadCaption();
        }

        #region Implement IDataTransaction
        /// <summary>
        /// Only Download and Upload are handled; every other function code returns false without
        /// doing anything.
        /// </summary>
        public bool OnCallFunctions(AppFuncCode functions)
        {
            switch (functions)
            {
                case AppFuncCode.Download:
                case AppFuncCode.Upload:
                    return SendDataToMain(functions);
            }
            return false;
        }

        public bool SendDataToMain(AppFuncCode functions)
        {
            int nResult = 0;
            if (functions == AppFuncCode.Download)
            {
                SparSaleScreenSetting setting = new SparSaleScreenSetting();
                // Id and number are fixed at 1, so only one record, numbered 1, is ever built
                // here.
                setting.nId = 1;
                setting.nNo = 1;
                // 기간 사용: 1, 사용 안함: 0 (빈 날짜는 보내지 않는다)
                setting.nPeriodType = chkPeriod.Checked ? 1u : 0u;
                if (chkPeriod.Checked)
                {
                    setting.arrStartDate = ToScaleDate(dtpStart.Value);
                    setting.arrEndDate = ToScaleDate(dtpEnd.Value);
                }
                // The control holds 0 to 200 (default Minimum, Maximum 200), so the decimal always
                // fits the uint cast.
                setting.nFontSize = (uint)numFontSize.Value;
                setting.strSalePhrase = txtSalePhrase.Text;
                setting.strAdvertisePhrase = txtAdvertisePhrase.Text;
                nResult = m_frmMainFrame.SendTransDataToScale(TransType.Download, DataType.SPAR_SCREEN_SETTING, new IData[] { setting });
            }
            else if (functions == AppFuncCode.Upload)
            {
                // Upload sends no record and returns only the send result; the controls change
                // only when ReceiveDataFromMain gets data.
                nResult = m_frmMainFrame.SendTransDataToScale(TransType.UploadAll, DataType.SPAR_SCREEN_SETTING, null);
            }
            // A send result of 1 counts as success; any other value gives false.
            return nResult == 1;
        }

        public void ReceiveDataFromMain(StRecvDataFromScale recvData)
        {
            IEnumerable<IData> records = recvData.objRecvData as IEnumerable<IData>;
            // Anything that is not a record list, or a list with no SparSaleScreenSetting, leaves
            // the form unchanged; records after the first are ignored.
            SparSaleScreenSetting setting = records == null ? null : records.OfType<SparSaleScreenSetting>().FirstOrDefault();
            if (setting == null)
            {
                return;
            }
            txtSalePhrase.Text = setting.strSalePhrase;
            txtAdvertisePhrase.Text = setting.strAdvertisePhrase;
            // A font size above the control's Maximum is clamped, so 250 shows as 200 instead of
            // making NumericUpDown.Value throw.
            numFontSize.Value = Math.Min(numFontSize.Maximum, setting.nFontSize);
            // Checking the box here also enables the date pickers through its CheckedChanged
            // handler; a stored date that FromScaleDate rejects leaves its picker's old value.
            chkPeriod.Checked = setting.nPeriodType != 0;
            DateTime dt;
            if (FromScaleDate(setting.arrStartDate, out dt))
            {
                dtpStart.Value = dt;
            }
            if (FromScaleDate(setting.arrEndDate, out dt))
            {
                dtpEnd.Value = dt;
            }
        }

        public void LoadCaption()
        {
            this.Text = AppFunctions.GetCaption(AppCaptionCategory.SparSaleScreenSettings, "SPAR_SALE_SCREEN_SETTING", "Spar Sale Screen Setting");
            lblSalePhrase.Text = AppFunctions.GetCaption(AppCaptionCategory.SparSaleScreenSettings, "SALE_PHRASE", "Sale phrase");
            lblAdvertisePhrase.Text = AppFunctions.GetCaption(AppCaptionCategory.SparSaleScreenSettings, "ADVERTISE_PHRASE", "Advertising phrase");
            lblFontSize.Text = AppFunctions.GetCaption(AppCaptionCategory.SparSaleScreenSettings, "FONT_SIZE", "Font size");
            chkPeriod.Text = AppFunctions.GetCaption(AppCaptionCategory.SparSaleScreenSettings, "PERIOD", "Period");
        }

        public bool ConfirmCloseForm()
        {
            return true;
        }
        #endregion Implement IDataTransaction

        /// <summary>{년-2000, 월, 일}</summary>
        private static byte[] ToScaleDate(DateTime dt)
        {
            // Only the first three bytes are written and the rest stay 0; a year of 2025 is stored
            // as 25.
            byte[] arrDate = new byte[(int)Zaldetor.Scale.SCROLLMSG_DATE.SCROLLMSG_MAX_DATE];
            arrDate[0] = (byte)(dt.Year - 2000);
            arrDate[1] = (byte)dt.Month;
            arrDate[2] = (byte)dt.Day;
            return arrDate;
        }

        private static bool FromScaleDate(byte[] arrDate, out DateTime dt)
        {
            dt = DateTime.Today;
            // || stops at the first failed test, so DaysInMonth only runs with a month of 1 to 12
            // and cannot throw. Day 30 of month 2 with year byte 24 fails because
            // DaysInMonth(2024, 2) is 29. On failure dt stays Today and the callers skip it.
            if (arrDate == null || arrDate.Length < 3 || arrDate[1] < 1 || arrDate[1] > 12 || arrDate[2] < 1
                || arrDate[2] > DateTime.DaysInMonth(2000 + arrDate[0], arrDate[1]))
            {
                return false;
            }
            dt = new DateTime(2000 + arrDate[0], arrDate[1], arrDate[2]);
            return true;
        }

        private void frmSparSaleScreenSetting_Load(object sender, EventArgs e)
        {
            if (m_frmMainFrame != null)
            {
                m_frmMainFrame.StopLoadingDlg();
            }
        }

        private void InitializeComponent()
        {
            this.lblSalePhrase = new Label();
            this.txtSalePhrase = new TextBox();
            this.lblAdvertisePhrase = new Label();
            this.txtAdvertisePhrase = new TextBox();
            this.lblFontSize = new Label();
            this.numFontSize = new NumericUpDown();
            this.chkPeriod = new CheckBox();
            this.dtpStart = new DateTimePicker();
            this.dtpEnd = new DateTimePicker();
            ((System.ComponentModel.ISupportInitialize)(this.numFontSize)).BeginInit();
            this.SuspendLayout();

            this.lblSalePhrase.Name = "lblSalePhrase";
            this.lblSalePhrase.Location = new Point(16, 20);
            this.lblSalePhrase.Size = new Size(150, 20);
            this.txtSalePhrase.Name = "txtSalePhrase";
            this.txtSalePhrase.Location = new Point(170, 18);
            this.txtSalePhrase.Size = new Size(450, 21);
            this.lblAdvertisePhrase.Name = "lblAdvertisePhrase";
            this.lblAdvertisePhrase.Location = new Point(16, 52);
            this.lblAdvertisePhrase.Size = new Size(150, 20);
            this.txtAdvertisePhrase.Name = "txtAdvertisePhrase";
            this.txtAdvertisePhrase.Location = new Point(170, 50);
            this.txtAdvertisePhrase.Size = new Size(450, 60);
            this.txtAdvertisePhrase.Multiline = true;
            this.lblFontSize.Name = "lblFontSize";
            this.lblFontSize.Location = new Point(16, 122);
            this.lblFontSize.Size = new Size(150, 20);
            this.numFontSize.Name = "numFontSize";
            this.numFontSize.Location = new Point(170, 120);
            this.numFontSize.Size = new Size(80, 21);
            this.numFontSize.Maximum = 200;
            this.numFontSize.Value = 20;
            this.chkPeriod.Name = "chkPeriod";
            this.chkPeriod.Location = new Point(16, 154);
            this.chkPeriod.Size = new Size(150, 22);
            this.chkPeriod.CheckedChanged += (s, e) => { dtpStart.Enabled = dtpEnd.Enabled = chkPeriod.Checked; };
            this.dtpStart.Name = "dtpStart";
            this.dtpStart.Location = new Point(170, 154);
            this.dtpStart.Size = new Size(140, 21);
            this.dtpStart.Format = DateTimePickerFormat.Short;
            this.dtpStart.Enabled = false;
            this.dtpEnd.Name = "dtpEnd";
            this.dtpEnd.Location = new Point(320, 154);
            this.dtpEnd.Size = new Size(140, 21);
            this.dtpEnd.Format = DateTimePickerFormat.Short;
            this.dtpEnd.Enabled = false;

            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.LightSteelBlue;
            this.ClientSize = new Size(664, 485);
            this.Controls.AddRange(new Control[] { this.lblSalePhrase, this.txtSalePhrase, this.lblAdvertisePhrase, this.txtAdvertisePhrase,
                this.lblFontSize, this.numFontSize, this.chkPeriod, this.dtpStart, this.dtpEnd });
            this.Name = "frmSparSaleScreenSetting";
            this.Load += new EventHandler(this.frmSparSaleScreenSetting_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numFontSize)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

/*
 * Shows a date and time that can be sent to a scale, and shows the date and time read back from
 * it. A one-second timer keeps the text box on the local clock while the checkbox is checked.
 * Unchecking the box stops the timer and lets the user edit the text. The host drives transfers
 * through OnCallFunctions. Download parses the text box, packs the value into a DateInfo byte
 * array and hands it to the main form. Upload asks the main form for DATE_INFO. Data passed in
 * through ReceiveDataFromMain is unpacked from the same byte layout, shown, and the box is
 * unchecked so the timer stops.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AlteVik;
using CommManager;
using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;
using AppDefines = AlteVik.AppDefines;

namespace CL_Works_Pro
{
    public class frmDateTimeSynchronization : Form, AlteVik.AppDefines.IDataTransaction
    {
        #region Private Field
        /// <summary>
        /// The scale's year byte counts from this base in both directions, so 2024 is stored as 24
        /// and 24 is read back as 2024.
        /// </summary>
        private const int TWO_THOUSAND_YEAR = 2000;
        private System.ComponentModel.IContainer components;
        private TextBox txtDateTime;
        private CheckBox chkCurrentTime;
        private Label lblCurrentDateTime;
        private GroupBox groupBox1;
        #endregion



        #region Private Property
        /// <summary>
        ///   <para>Property : m_frmMain</para>  
        ///   <para>Type : frmMain</para>  
        /// </summary>
        private frmMain m_frmMain {get; set;}
        #endregion

        /// <summary>
        /// This is a Windows Forms timer, so its Tick handler runs on the UI thread and can write
        /// to txtDateTime directly.
        /// </summary>
        private readonly Timer m_tmrCurrentTime = new Timer();

        public frmDateTimeSynchronization(frmMain main)
        {
            // A null main leaves m_frmMain unset, and both the download and upload paths call
            // through it.
            if (main != null)
            {
                m_frmMain = main;
            }
            this.InitializeComponent();
        }

        private void frmScaleDateTimeSync_Load(object sender, EventArgs e)
        {
            // Text : Form load event 처리
            this.InitCtrl();
        }
       
        private void InitCtrl()
        {
            // Text : 컨트롤 초기화
            this.txtDateTime.Font = new System.Drawing.Font("굴림", 15F);
            // The checkbox starts checked, so the text box begins read-only while the timer
            // overwrites it every second.
            this.txtDateTime.Enabled = false;
            this.SetLocalCurrentDateTimeToTextBox(DateTime.Now);
            this.StartCurrentTimeTimer();
            this.LoadCaption();
            if (AppInformation.AppCountryCode == AppDefines.AppCountryCodeName.AR ||
                AppInformation.AppCountryCode == AppDefines.AppCountryCodeName.IR)
            {
                // Only the AR and IR country codes switch the controls to right-to-left layout.
                AppFunctions.SetRTLToAllControl(this.Controls);
            }
        }
        #region IDataTransaction 멤버
        /// <summary>
        /// Always reports true. Download sends the edited time, Upload requests the scale's time,
        /// and any other code is ignored.
        /// </summary>
        public bool OnCallFunctions(AppDefines.AppFuncCode functions)
        {
            // Text : 상위에서 적용할 함수를 호출
            bool bSendData = true;

            switch (functions)
            {
                case AppDefines.AppFuncCode.Download: // down
                    this.StartDateTimeSyncDownload();
                    break;
                case AppDefines.AppFuncCode.Upload: // up
                    this.StartDateTimeSyncUploadAll();
                    break;
                default:
                    break;
            }
            return bSendData;
        }

        public bool SendDataToMain(AppDefines.AppFuncCode functions)
        {
            // Text : 상위로 보편적으로 적용될 데이터를 전달
            return true;
        }

        public void ReceiveDataFromMain(AppDefines.StRecvDataFromScale recvData)
        {
            // Text : 상위로 부터 적용될 데이터를 전달
            List<IData> dataList ;
            DateInfo dateInfo;
            // A null payload or any other type fails this test and leaves the display unchanged.
            // Only the first list element is read.
            if (recvData.objRecvData is List<Zaldetor.Scale.Data.IData>)
            {
                dataList = recvData.objRecvData as List<Zaldetor.Scale.Data.IData>;
                if (dataList.Count > 0)
                {
                    dateInfo = (DateInfo)dataList[0];

                    DateTime inputDate;
                    // Bytes {24,3,5,14,7,9} build the string "2024/3/5 14:7:9", which is parsed
                    // with the current culture. An impossible value such as month 13 fails the
                    // parse and the display is left unchanged.
                    if (DateTime.TryParse(string.Format("{0}/{1}/{2} {3}:{4}:{5}", dateInfo.arrSystemDate[0] + TWO_THOUSAND_YEAR,
                                                             dateInfo.arrSystemDate[1],
                                                             dateInfo.arrSystemDate[2],
                                                             dateInfo.arrSystemDate[3],
                                                             dateInfo.arrSystemDate[4],
                                                             dateInfo.arrSystemDate[5]), out inputDate))
                    {
                        SetLocalCurrentDateTimeToTextBox(inputDate);
                        // Unchecking raises CheckedChanged, which stops the timer so the next tick
                        // does not overwrite the received time, and it enables editing.
                        chkCurrentTime.CheckState = CheckState.Unchecked;
                    }
                }
            }
        }

        public void LoadCaption()
        {
            // Text : 캡션 로딩
            this.lblCurrentDateTime.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.DateTimeSync, "LABEL_CURRENT_DATE_TIME", "Current Date/Time");
        }

        public bool ConfirmCloseForm()
        {
            // Text : 폼 종료전 확인
            return true;
        }
        private void StartDateTimeSyncDownload()
        {
            // Text : 날짜와 시간 동기화 다운로드 시작

            DateInfo dateSend = null;

            DateTime dtNowDateTime;
            // The text normally comes from SetLocalCurrentDateTimeToTextBox in the current
            // culture's short date format, so it parses back under that same culture. Edited text
            // that does not parse shows the format message.
            if (DateTime.TryParse(this.txtDateTime.Text, out dtNowDateTime))
            {
                if (this.MakeDownloadDateTimeSyncData(dtNowDateTime, out dateSend))
                {
                    // 다운로드 데이터 전송
                    m_frmMain.SendTransDataToScale(TransType.DOWNLOAD_DATA, AppDefines.DataType.DATE_INFO, dateSend);


                    // Returns right after a successful send, so only the two failure branches
                    // reach a message box.
                    return;
                }
                else
                {
                    MessageBox.Show(this, AppFunctions.GetCaption(AppDefines.AppCaptionCategory.DateTimeSync, "MSG_CHECK_DATE_TIME_FORMAT",
                                                          "Check DateTime Format"),
                                                          AppDefines.AppInfo.ProductName,
                                                          MessageBoxButtons.OK,
                                                          MessageBoxIcon.Error );
                }
            }
            else
            {
                MessageBox.Show(this, AppFunctions.GetCaption(AppDefines.AppCaptionCategory.DateTimeSync, "MSG_CHECK_DATE_TIME_FORMAT",
                                                      "Check DateTime Format"),
                                                      AppDefines.AppInfo.ProductName,
                                                      MessageBoxButtons.OK,
                                                      MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sends an upload-all request for DATE_INFO with no payload. The date travels only in the
        /// download direction.
        /// </summary>
        private void StartDateTimeSyncUploadAll()
        {
            // Text : 날짜와 시간 동기화 업로드 시작
            m_frmMain.SendTransDataToScale(TransType.UPLOAD_ALL_DATA, AppDefines.DataType.DATE_INFO, null);
        }
        /// <summary>
        /// Each field is turned into a string and parsed back as a byte, so any value outside 0–255
        /// fails. For example, year 1999 gives -1 and year 2256 gives 256, and both return false.
        /// On failure dateInfo is still returned, with only nNo set.
        /// </summary>
        private bool MakeDownloadDateTimeSyncData(DateTime dtNowDateTime, out DateInfo dateInfo)
        {
            dateInfo = new DateInfo();
            bool ret = true;

            byte byteYear   = 0;
            byte byteMonth  = 0;
            byte byteDay    = 0;
            byte byteHour   = 0; 
            byte byteMinute = 0;
            byte byteSecond = 0;


            dateInfo.nNo = 1;

            if ( byte.TryParse(( dtNowDateTime.Year - TWO_THOUSAND_YEAR).ToString(), out byteYear))
            {
                if ( byte.TryParse((dtNowDateTime.Month).ToString(), out byteMonth))
                {
                    if ( byte.TryParse((dtNowDateTime.Day).ToString(), out byteDay))
                    {
                        if ( byte.TryParse((dtNowDateTime.Hour).ToString(), out byteHour))
                        {
                            if ( byte.TryParse((dtNowDateTime.Minute).ToString(), out byteMinute))
                            {
                                if ( byte.TryParse((dtNowDateTime.Second).ToString(), out byteSecond))
                                {
                                    // The array order is year offset, month, day, hour, minute,
                                    // second. This is the same order ReceiveDataFromMain reads.
                                    dateInfo.arrSystemDate[0] = byteYear;
                                    dateInfo.arrSystemDate[1] = byteMonth;
                                    dateInfo.arrSystemDate[2] = byteDay;
                                    dateInfo.arrSystemDate[3] = byteHour;
                                    dateInfo.arrSystemDate[4] = byteMinute;
                                    dateInfo.arrSystemDate[5] = byteSecond;

                                    return ret;
                                }
                            }
                        }
                    }

                }
            }
            ret = false;

            return ret;
        }
        #endregion

        private void chkCurrentTime_CheckedChanged(object sender, EventArgs e)
        {
            // Indeterminate falls to default and leaves the timer and text box as they are.
            CheckState chk = (sender as CheckBox).CheckState;
            switch (chk)
            {
                case CheckState.Unchecked:
                    StopCurrentTimeTimer();
                    this.txtDateTime.Enabled = true;
                    break;
                case CheckState.Checked:
                    StartCurrentTimeTimer();
                    this.txtDateTime.Enabled = false;
                    break;
                default:
                    break;
            }
        }

        #region Timer
        private void StartCurrentTimeTimer()
        {
            // Text : 현재 Time정보를 Update 시키기 위한 Timer init method
            this.m_tmrCurrentTime.Interval = 1000;					// One second
            // Removing the handler before adding it keeps a single subscription when the timer is
            // started again. That happens on load and on each re-check, and a double subscription
            // would make each tick update the text twice.
            this.m_tmrCurrentTime.Tick -= new EventHandler(tmrCurrentTimeTimer_Tick);
            this.m_tmrCurrentTime.Tick += new EventHandler(tmrCurrentTimeTimer_Tick);
            this.m_tmrCurrentTime.Start();
        }

        private void StopCurrentTimeTimer()
        {
            // Text : 현재 Time정보를 Update를 정지시키는 Method
            this.m_tmrCurrentTime.Stop();
        }

        private void tmrCurrentTimeTimer_Tick(object sender, EventArgs e)
        {
            this.SetLocalCurrentDateTimeToTextBox(DateTime.Now);

        }
        /// <summary>
        /// Local 시간을 TextBox 컨트롤에 입력하여 준다.
        /// </summary>
        /// <param name="dtDateTime"></param>
        private void SetLocalCurrentDateTimeToTextBox(DateTime dtDateTime)
        {
            // SpecifyKind only relabels the value and does not convert it. The output is the
            // culture's short date followed by unpadded hour, minute and second, for example "…
            // 14:7:9".
            DateTime localDateTime = DateTime.SpecifyKind(dtDateTime, DateTimeKind.Local);
            this.txtDateTime.Text = string.Format("{0} {1}:{2}:{3}", localDateTime.ToShortDateString(),
                                                localDateTime.Hour,
                                                localDateTime.Minute,
                                                localDateTime.Second
                                                );
        }
        #endregion
        private void txtDateTime_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // The text box is multiline, so Enter is suppressed to keep a line break out of
                // the text that is later parsed.
                e.SuppressKeyPress = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The timer is created directly rather than through components, so it is stopped and
            // disposed here by hand.
            if (disposing)
            {
                this.m_tmrCurrentTime.Stop();
                this.m_tmrCurrentTime.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The checkbox starts Checked, which matches InitCtrl starting the timer,
        /// and Load is wired to frmScaleDateTimeSync_Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtDateTime = new System.Windows.Forms.TextBox();
            this.chkCurrentTime = new System.Windows.Forms.CheckBox();
            this.lblCurrentDateTime = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtDateTime
            // 
            this.txtDateTime.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.txtDateTime.Location = new System.Drawing.Point(37, 80);
            this.txtDateTime.Multiline = true;
            this.txtDateTime.Name = "txtDateTime";
            this.txtDateTime.Size = new System.Drawing.Size(244, 27);
            this.txtDateTime.TabIndex = 3;
            this.txtDateTime.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDateTime_KeyDown);
            // 
            // chkCurrentTime
            // 
            this.chkCurrentTime.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.chkCurrentTime.AutoSize = true;
            this.chkCurrentTime.Checked = true;
            this.chkCurrentTime.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkCurrentTime.Location = new System.Drawing.Point(37, 51);
            this.chkCurrentTime.Name = "chkCurrentTime";
            this.chkCurrentTime.Size = new System.Drawing.Size(15, 14);
            this.chkCurrentTime.TabIndex = 4;
            this.chkCurrentTime.UseVisualStyleBackColor = true;
            this.chkCurrentTime.CheckedChanged += new System.EventHandler(this.chkCurrentTime_CheckedChanged);
            // 
            // lblCurrentDateTime
            // 
            this.lblCurrentDateTime.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblCurrentDateTime.AutoSize = true;
            this.lblCurrentDateTime.Location = new System.Drawing.Point(55, 52);
            this.lblCurrentDateTime.Name = "lblCurrentDateTime";
            this.lblCurrentDateTime.Size = new System.Drawing.Size(110, 12);
            this.lblCurrentDateTime.TabIndex = 5;
            this.lblCurrentDateTime.Text = "Current Date/Time";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblCurrentDateTime);
            this.groupBox1.Controls.Add(this.chkCurrentTime);
            this.groupBox1.Controls.Add(this.txtDateTime);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(322, 152);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            // 
            // frmDateTimeSynchronization
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(837, 526);
            this.Controls.Add(this.groupBox1);
            this.Name = "frmDateTimeSynchronization";
            this.Text = "frmDateTimeSynchronization";
            this.Load += new System.EventHandler(this.frmScaleDateTimeSync_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }

}

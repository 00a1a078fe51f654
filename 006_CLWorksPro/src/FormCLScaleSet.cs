using System;

using System.Windows.Forms;
using System.Drawing;

using AlteVik;
using AlteVik.AppDefines;

namespace CL_Works_Pro
{
    /// <summary>
    /// ZALDETOR-671 / Indicator Controller Program For ZALDETOR-671
    /// Class Name    : CL-Works Pro
    /// File Name     : FormCLScaleSet.cs
    /// Description   : CL-10 Form : 저울 Config(Slave Station No<SlaveMode>, Set Time Condition, Local CL receiver<IPAddress,port>, 
    ///                               Send cycle<통신속도, Data Transmission Cycle>, Serial(ComPort), Max Weight, Unit Weight, Reboot)
    /// </summary>

    #region Class FormCLScaleSet 저울 Config
    public class frmScaleSetForm : Form, IDataTransaction
    {
        #region Definition
        /// <summary>
        /// 사용되는 컨트롤에 대한 정의
        /// </summary>
        private ScaleConfig.ScaleConfig ucScaleConfig;
        #endregion

        #region Property ( Data )
        /// <summary>
        /// Main화면 폼
        /// </summary>
        private frmMain m_frmMainFrame { get; set; }
        #endregion

        #region Method
        /// <summary>
        /// 초기화 함수
        /// </summary>
        public frmScaleSetForm(frmMain fMain)
        {
            // m_frmMainFrame is set before InitializeComponent and InitControl because InitControl
            // reads its m_blUseLogin and needs ucScaleConfig to exist.
            this.m_frmMainFrame = fMain;
            InitializeComponent();
            this.InitControl();
        }

        /// <summary>
        /// The reboot button is enabled only when the main form has login use turned on; in every
        /// other case it is disabled.
        /// </summary>
        private void InitControl()
        {
            // 로그인 설정시 로그아웃 후 재부팅 버튼 사용
            if (m_frmMainFrame.m_blUseLogin == true)
            {
                ucScaleConfig.btnReboot.Enabled = true;
                return;
            }

            // 로그인 설정 불가시 재부팅 버튼 사용 금지
            if(m_frmMainFrame.m_blUseLogin == false)
            {
                ucScaleConfig.btnReboot.Enabled = false;
            }

            return;
        }

        /// <summary>
        /// 작업 지시
        /// </summary>
        public Boolean OnCallFunctions(AppFuncCode functions)
        {
            Boolean rtn = false;

            // 메세지를 출력하는 Action을 저울 설정 컨트롤로 전달한다.
            ucScaleConfig.OnSendMessage = OnSendMessage;

            // The message action is assigned on every call, just before the call is handed on, so
            // the control always reports through this form's main frame.
            rtn = ucScaleConfig.OnCallFunctions(functions);

            // 설정 사항이 변경되었을 경우 Main 화면을 활성화해준다.
            if(functions == AppFuncCode.ConfirmDataFn && rtn == true)
            {
                // Only a successful ConfirmDataFn switches the main window to the saved screen;
                // other function codes and failed calls leave it as it is.
                frmMain.ShowSavedScreen();
            }

            return rtn;
        }
        /// <summary>
        /// 메인 Form에 필요한 값을 보낸다.
        /// </summary>
        /// <param name="functions"></param>
        public Boolean SendDataToMain(AppFuncCode functions)
        {
            // Main Form으로 보낼 Parameter 없다
            return true;
        }
        /// <summary>
        /// Main Form에 데이타 받아 처리한다.
        /// </summary>
        public void ReceiveDataFromMain(StRecvDataFromScale recvData)
        {
            // Main Form에서 보낸 Parameter 없다
        }
        /// <summary>
        /// 컨트롤 문자열 설정
        /// </summary>
        public void LoadCaption()
        {

        }

        public bool ConfirmCloseForm()
        {
            // Whether this form may close is decided entirely by the scale config control.
            return ucScaleConfig.ConfirmCloseForm();
        }

        private void OnSendMessage(string strMessage)
        {
            m_frmMainFrame.ShowMessageOnStatus(AppFunctions.GetCaption(AppCaptionCategory.CommonCaption,"SAVE_SUCCESS","Saved."));
        }
        #endregion

        #region Component Designer
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ucScaleConfig = new ScaleConfig.ScaleConfig();
            this.SuspendLayout();
            // 
            // ucScaleConfig
            // 
            this.ucScaleConfig.BackColor = System.Drawing.Color.LightSteelBlue;
            this.ucScaleConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucScaleConfig.Location = new System.Drawing.Point(0, 0);
            this.ucScaleConfig.Name = "ucScaleConfig";
            this.ucScaleConfig.Size = new System.Drawing.Size(1009, 454);
            this.ucScaleConfig.TabIndex = 0;
            // 
            // frmScaleSetForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.ClientSize = new System.Drawing.Size(1009, 454);
            this.Controls.Add(this.ucScaleConfig);
            this.Name = "frmScaleSetForm";
            this.Text = "frmConfigScaleForm";
            this.ResumeLayout(false);
        }
        #endregion
    }
    #endregion
}

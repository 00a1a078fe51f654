/*
 * Shows the keypad resize choice and two options read from AppInformation, and writes the user's
 * picks back there when the host calls OnCallFunctions with F4. The constructor builds the
 * controls, fills them from the stored values, then applies captions, in that order. The other
 * IDataTransaction members only return true or do nothing.
 */
using AlteVik;
using AlteVik.AppDefines;
using System;
using System.Windows.Forms;
using AppDefines = AlteVik.AppDefines;

namespace CL_Works_Pro
{
    public partial class frmConfigKeypad : Form, AppDefines.IDataTransaction
    {
        public frmConfigKeypad()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because it sets Checked on controls that only
            // exist once that call has created them.
            Initialization();
            LoadCaption();
        }
        
        private void Initialization()
        {
            // The stored int is cast to SelfType; a value matching no case leaves every radio
            // button unchecked, as there is no default branch.
            switch((KeyPad.SelfType)AppInformation.AppKeypadResizeType)
            {
                case KeyPad.SelfType.None:
                    rdoNone.Checked = true;
                    break;
                
                case KeyPad.SelfType.Self_6x3:
                    rdo63.Checked = true;
                    break;

                case KeyPad.SelfType.Self_7x4:
                    rdo74.Checked = true;
                    break;

                case KeyPad.SelfType.Self_8x5:
                    rdo85.Checked = true;
                    break;

                case KeyPad.SelfType.Self_9x6:
                    rdo96.Checked = true;
                    break;
            }

            checkUseDefaultDeptNoOnly.Checked = AppInformation.UseDefaultDeptOnly;
            chkUseAutoImageResizing.Checked = AppInformation.UseAutoImageResizing_CL7200_U;
        }

        public void LoadCaption()
        {
            AppFunctions.SetCaption(AppDefines.AppCaptionCategory.KeypadSetForm, this);
        }
        public bool OnCallFunctions(AppDefines.AppFuncCode functions)
        {
            bool bStatus = false;

            // Only F4 saves; any other code returns false without touching the settings.
            switch (functions)
            {
                case AppDefines.AppFuncCode.F4:
                    bStatus = ProcSaveGeneralSetting();
                    break;
            }
            return bStatus;
        }
        public bool SendDataToMain(AppDefines.AppFuncCode functions)
        {
            return true;
        }
        public void ReceiveDataFromMain(AppDefines.StRecvDataFromScale recvData)
        {
        }

        public bool ConfirmCloseForm()
        {
            return true;
        }

        private bool ProcSaveGeneralSetting()
        {
            bool bResult = true;
            try
            {
                // The first checked button in this order decides the type; if none is checked the
                // stored type stays as it was, while the two flags below are still written.
                if (rdoNone.Checked)
                    AppInformation.AppKeypadResizeType = (int)KeyPad.SelfType.None;
                else if (rdo63.Checked)
                    AppInformation.AppKeypadResizeType = (int)KeyPad.SelfType.Self_6x3;
                else if (rdo74.Checked)
                    AppInformation.AppKeypadResizeType = (int)KeyPad.SelfType.Self_7x4;
                else if (rdo85.Checked)
                    AppInformation.AppKeypadResizeType = (int)KeyPad.SelfType.Self_8x5;
                else if (rdo96.Checked)
                    AppInformation.AppKeypadResizeType = (int)KeyPad.SelfType.Self_9x6;

                AppInformation.UseDefaultDeptOnly = checkUseDefaultDeptNoOnly.Checked;
                AppInformation.UseAutoImageResizing_CL7200_U = chkUseAutoImageResizing.Checked;
                
            }
            catch (Exception ex)
            {
                // A throw part way leaves earlier assignments in place; the user sees the message
                // and the caller gets false.
                MessageBox.Show(ex.Message, "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                bResult = false;
            }

            return bResult;
        }
    }
}

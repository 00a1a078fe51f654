/*
 * Shows one embedded page at a time in the right-hand panel, chosen from the left-hand menu grid.
 * The constructor fills the grid with captions. Entering a row raises RowEnter, which turns the
 * row index into a ScaleSubMenu value and loads the matching page into pnlConfigMain without a
 * border. The loaded page is kept in m_frmScaleSubMenu and receives the main form's function
 * calls, incoming data and close checks. A flag stops a nested load while one is already running.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AlteVik;
using AlteVik.AppDefines;
using static CL_Works_Pro.CScaleMenu;

namespace CL_Works_Pro
{
    /// <summary>
    /// Scale Setting 화면
    /// </summary>
    public partial class frmScale : Form, AlteVik.AppDefines.IDataTransaction
    {
        /// <summary>
        /// The main form is passed to every sub-page constructor and told which menu to enable. It
        /// also closes the loading dialog once this form loads.
        /// </summary>
        private frmMain frmMainFrame = null;
        /// <summary>
        /// The page now on screen, or null before the first load. It is cast to Form or
        /// IDataTransaction at each use.
        /// </summary>
        private object m_frmScaleSubMenu = null;

        #region Constructors and Destructor
        public frmScale(frmMain fMain)
        {
            if (frmMainFrame == null)
            {
                frmMainFrame = fMain;
            }
            // The controls must exist before the caption and grid rows are set.
            InitializeComponent();

            LoadCaption();
            // InitDataType reads frmMainFrame.m_userInfo, so frmMainFrame has to be assigned
            // before this call.
            InitDataType();
        }
        #endregion Constructors and Destructor
        #region Implement IDataTransaction
        /// <summary>
        /// MainForm에서 Message가 들어왔을 경우 처리
        /// </summary>
        /// <param name="functions"></param>
        /// <returns></returns>
        public bool OnCallFunctions(AppFuncCode functions)
        {
            // With no page loaded, the call is reported as not handled.
            bool bResult = false;
            if (m_frmScaleSubMenu != null)
            {
                bResult = ((IDataTransaction)m_frmScaleSubMenu).OnCallFunctions(functions);
            }

            return bResult;
        }

        /// <summary>
        /// MainForm으로 Message를 넘길때 처리
        /// </summary>
        /// <param name="functions"></param>
        /// <returns></returns>
        public bool SendDataToMain(AppFuncCode functions)
        {
            // Nothing is sent; success is always reported.
            return true;
        }

        /// <summary>
        /// MainForm으로 정보가 왔을때 처리
        /// </summary>
        /// <param name="recvData"></param>
        public void ReceiveDataFromMain(StRecvDataFromScale recvData)
        {
            // Data arriving before any page is loaded is dropped.
            if (m_frmScaleSubMenu != null)
            {
                ((IDataTransaction)m_frmScaleSubMenu).ReceiveDataFromMain(recvData);
            }
        }
        #endregion Implement IDataTransaction

        /// <summary>
        /// 화면에 보이는 Caption 변경
        /// </summary>
        public void LoadCaption()
        {
            lblSubTitle.Text = AppFunctions.GetCaption(AppCaptionCategory.ScaleSetForm, "SCALE", "Scale");
        }

        /// <summary>
        /// Form을 닫을때 호출하는 함수
        /// </summary>
        /// <returns></returns>
        public bool ConfirmCloseForm()
        {
            // With no page loaded, closing is always allowed.
            bool bConfirm = true;
            // 해당 폼으로 변환
            Form frmSub = m_frmScaleSubMenu as Form;
            if (frmSub != null)
            {
                bConfirm = ((IDataTransaction)frmSub).ConfirmCloseForm();
            }

            return bConfirm;
        }

        #region Functions
        /// <summary>
        /// 서브메뉴에 따라 개별 화면 Load
        /// </summary>
        /// <param name="enumCode"></param>
        public void LoadSubForm(ScaleSubMenu enumCode)
        {
            // A page that shows the loading window while it loads (frmParameter) hands the focus
            // back to the grid, which raises RowEnter for the old row: that must not load a page.
            if (m_blLoadingSubForm)
            {
                return;
            }
            m_blLoadingSubForm = true;
            try
            {
                LoadSubFormCore(enumCode);
            }
            finally
            {
                // Reset in finally, so a page whose constructor throws does not block every later
                // selection.
                m_blLoadingSubForm = false;
            }
        }

        private bool m_blLoadingSubForm = false;

        private void LoadSubFormCore(ScaleSubMenu enumCode)
        {
            Form frmSub = m_frmScaleSubMenu as Form;
            Form frmSelect = null;

            if (frmSub != null)
            {
                // Tag holds the ScaleSubMenu value set when the page was loaded, so choosing the
                // same menu again keeps the current page and its unsaved state.
                if ((ScaleSubMenu)frmSub.Tag == enumCode)
                {
                    return;
                }

                // The old page is closed and removed from the panel before the new one is built,
                // so only one page is ever hosted.
                frmSub.Close();
                pnlConfigMain.Controls.Clear();
                frmSub = null;
            }

            // A value with no case here leaves frmSelect null, and no new page is shown.
            switch (enumCode)
            {
                case ScaleSubMenu.ScaleSet: //Scale Config
                    frmSelect = new frmScaleSetForm(frmMainFrame);
                    break;
                case ScaleSubMenu.DataSync: //Data sync
                    frmSelect = new frmMultiDown(frmMainFrame);
                    break;
                case ScaleSubMenu.Parameter:
                    frmSelect = new frmParameter(frmMainFrame);
                    break;
                case ScaleSubMenu.DateTimeSync: //Date Time Sync
                    frmSelect = new frmDateTimeSynchronization(frmMainFrame);
                    break;
                case ScaleSubMenu.Parameter8000: // Parameter 8000
                    frmSelect = new frmParameter8000(frmMainFrame);
                    break;
                case ScaleSubMenu.SparSaleScreenSettings:
                    frmSelect = new frmSparSaleScreenSetting(frmMainFrame);
                    break;
                case ScaleSubMenu.ScaleGroup:
                    frmSelect = new frmScaleGroup(frmMainFrame);
                    break;
            }

            if (frmSelect != null)
            {
                frmMainFrame.SetMenuEnable(enumCode);
                frmSelect.Tag = enumCode;
                // A Form must have TopLevel false before it can be added to another control's
                // Controls. The border is removed so the page looks like part of the panel.
                frmSelect.TopLevel = false;
                frmSelect.FormBorderStyle = FormBorderStyle.None;
                pnlConfigMain.Controls.Add(frmSelect);
                frmSelect.Dock = DockStyle.Fill;
                frmSelect.Size = pnlConfigMain.Size;
                frmSelect.Show();
                frmSelect.Refresh();
                // The page is recorded only after it is shown, so forwarded calls reach a page
                // that is displayed.
                m_frmScaleSubMenu = frmSelect;
            }
        }

        /// <summary>
        /// DataGridView 설정
        /// </summary>
        private void InitDataType()
        {
            dgvDataType.Rows.Clear();

            dgvDataType.Rows.Add();
            // Cells[1] is colText, the only visible column. The row order here must match the
            // numeric order of ScaleSubMenu, because RowEnter casts the row index plus one.
            dgvDataType.Rows[dgvDataType.RowCount - 1].Cells[1].Value = AppFunctions.GetCaption(AppCaptionCategory.ScaleSetForm, "SCALE", "Scale");

            dgvDataType.Rows.Add();
            dgvDataType.Rows[dgvDataType.RowCount - 1].Cells[1].Value = AppFunctions.GetCaption(AppCaptionCategory.ScaleSetForm, "SCALE_GROUP", "Scale Group");

            dgvDataType.Rows.Add();
            dgvDataType.Rows[dgvDataType.RowCount - 1].Cells[1].Value = AppFunctions.GetCaption(AppCaptionCategory.MultiDownForm, "DATA_SYNC", "Data Sync");

            dgvDataType.Rows.Add();
            dgvDataType.Rows[dgvDataType.RowCount - 1].Cells[1].Value = AppFunctions.GetCaption(AppCaptionCategory.DateTimeSync, "DATE_TIME_SYNC", "Date/Time Sync");

            dgvDataType.Rows.Add();
            dgvDataType.Rows[dgvDataType.RowCount - 1].Cells[1].Value = AppFunctions.GetCaption(AppCaptionCategory.SparSaleScreenSettings, "SPAR_SALE_SCREEN_SETTING", "Spar Sale Screen Setting");
            // The Spar row is always added to keep the later row indices in line with the enum,
            // but it is only visible for the IL country code.
            if (AppInformation.AppCountryCode == AppCountryCodeName.IL)
                dgvDataType.Rows[dgvDataType.RowCount - 1].Visible = true;
            else
                dgvDataType.Rows[dgvDataType.RowCount - 1].Visible = false;

            // The Parameter rows come last and are added only when the user has the
            // Scale_Parameter flag, so leaving them out shifts no earlier row.
            if (frmMainFrame.m_userInfo != null)
            {
                if (frmMainFrame.m_userInfo.GetMenuItemFlag("Scale_Parameter") == true)
                {
                    dgvDataType.Rows.Add();
                    dgvDataType.Rows[dgvDataType.RowCount - 1].Cells[1].Value = AppFunctions.GetCaption(AppCaptionCategory.ParameterForm, "PARAMETER", "Parameter");

                    //Parameter 8000
                    dgvDataType.Rows.Add();
                    dgvDataType.Rows[dgvDataType.RowCount - 1].Cells[1].Value = AppFunctions.GetCaption(AppCaptionCategory.ParameterForm, "PARAMETER_8000", "Parameter 8000");
                }
            }
            

            // Selects the first row so the grid starts on Scale.
            dgvDataType.Rows[0].Selected = true;
        }
        #endregion Functions

        #region Events
        /// <summary>
        /// Form이 닫혀질때 child form 닫음
        /// </summary>
        private void frmScale_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing this form also closes the embedded page, which runs that page's own closing
            // logic.
            Form frmSub = m_frmScaleSubMenu as Form;
            if (frmSub != null)
            {
                frmSub.Close();
            }
        }

        /// <summary>
        /// Datatype 선택되었을때 처리
        /// </summary>
        private void dgvDataType_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Example: entering row 2 (Data Sync) passes (ScaleSubMenu)3 to LoadSubForm.
            LoadSubForm((ScaleSubMenu)(e.RowIndex + 1));
        }

        private void frmScale_Load(object sender, EventArgs e)
        {
            if (frmMainFrame != null)
            {
                // Closes the main form's loading dialog once this form has loaded.
                frmMainFrame.StopLoadingDlg();
            }
        }
        #endregion Events
    }
}

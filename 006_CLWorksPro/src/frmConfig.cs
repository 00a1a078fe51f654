/*
 * A configuration form that lists, in the left grid, each config submenu that has a save code.
 * Entering a row builds that page and embeds it borderless in the right panel. The page is kept in
 * m_frmConfigSubMenu, with its ConfigSubMenu in Tag. Commands from the main form go to that page,
 * with Save turned into the page's own code. Closing and switching pages first ask the page to
 * confirm.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AlteVik;
using AlteVik.AppDefines;
using static CL_Works_Pro.CConfigMenu;

namespace CL_Works_Pro
{
    /// <summary>
    /// Config 화면 (MENU_CONFIG): 왼쪽 목록에서 설정 페이지를 고르면 오른쪽에 띄운다 (frmScale 과 같은 방식).
    /// </summary>
    public class frmConfig : Form, AlteVik.AppDefines.IDataTransaction
    {
        private frmMain frmMainFrame = null;
        /// <summary>
        /// The page shown now, or null. When set, it is a Form that implements IDataTransaction and
        /// carries its ConfigSubMenu in Tag.
        /// </summary>
        private object m_frmConfigSubMenu = null;

        /// <summary>
        /// 페이지가 있는 서브메뉴와 그 페이지의 저장 코드. 메인 버튼의 Save 는 이 코드로 바뀌어 페이지에 간다.
        /// (Langeage 는 페이지가 없어 목록에 없다.)
        /// </summary>
        private static readonly Dictionary<ConfigSubMenu, AppFuncCode> m_dicSaveCode = new Dictionary<ConfigSubMenu, AppFuncCode>()
        {
            { ConfigSubMenu.GerneralSet, AppFuncCode.Save },
            { ConfigSubMenu.PLUFieldSet, AppFuncCode.Save },
            { ConfigSubMenu.DatabaseSet, AppFuncCode.AppFunc_ConfigDatabase },
            { ConfigSubMenu.User, AppFuncCode.ConfirmDataFn },
            { ConfigSubMenu.Keypad, AppFuncCode.F4 },
        };

        private Panel pnlDataType;
        private Label lblSubTitle;
        private DataGridView dgvDataType;
        private DataGridViewTextBoxColumn colText;
        private Label lblBar;
        private Panel pnlConfigMain;

        /// <summary>
        /// Captions and the menu rows are set up here; the first page is opened in the Load
        /// handler.
        /// </summary>
        public frmConfig(frmMain fMain)
        {
            frmMainFrame = fMain;
            InitializeComponent();

            LoadCaption();
            InitDataType();
        }

        #region Implement IDataTransaction
        /// <summary>
        /// 메인 Form 의 명령을 띄운 페이지에 넘긴다. Save 는 페이지가 기다리는 저장 코드로 바꾼다.
        /// </summary>
        public bool OnCallFunctions(AppFuncCode functions)
        {
            bool bResult = false;
            Form frmSub = m_frmConfigSubMenu as Form;

            if (frmSub != null)
            {
                // Example: on the User page, Save is sent as ConfirmDataFn. Other codes pass
                // through unchanged, and with no page shown the result is false.
                if (functions == AppFuncCode.Save)
                {
                    functions = m_dicSaveCode[(ConfigSubMenu)frmSub.Tag];
                }
                bResult = ((IDataTransaction)frmSub).OnCallFunctions(functions);
            }

            return bResult;
        }

        /// <summary>
        /// Nothing is sent; this always reports success.
        /// </summary>
        public bool SendDataToMain(AppFuncCode functions)
        {
            return true;
        }

        public void ReceiveDataFromMain(StRecvDataFromScale recvData)
        {
            // Data from a scale goes only to the page shown now, and is dropped when no page is
            // open.
            if (m_frmConfigSubMenu != null)
            {
                ((IDataTransaction)m_frmConfigSubMenu).ReceiveDataFromMain(recvData);
            }
        }

        public void LoadCaption()
        {
            this.Text = AppFunctions.GetCaption(AppCaptionCategory.ConfigMain, "CONFIG", "Config");
            lblSubTitle.Text = this.Text;
        }

        /// <summary>
        /// With no page open the form may close; otherwise the page decides.
        /// </summary>
        public bool ConfirmCloseForm()
        {
            IDataTransaction frmSub = m_frmConfigSubMenu as IDataTransaction;
            return (frmSub == null) || frmSub.ConfirmCloseForm();
        }
        #endregion Implement IDataTransaction

        #region Functions
        private static string GetSubMenuCaption(ConfigSubMenu enumCode)
        {
            switch (enumCode)
            {
                case ConfigSubMenu.GerneralSet:
                    return AppFunctions.GetCaption(AppCaptionCategory.ConfigMain, "GENERAL", "General");
                case ConfigSubMenu.PLUFieldSet:
                    return AppFunctions.GetCaption(AppCaptionCategory.ConfigMain, "PLU_FIELD", "PLU Field");
                case ConfigSubMenu.DatabaseSet:
                    return AppFunctions.GetCaption(AppCaptionCategory.ConfigMain, "DATABASE", "Database");
                case ConfigSubMenu.User:
                    return AppFunctions.GetCaption(AppCaptionCategory.ConfigMain, "USER", "User");
                case ConfigSubMenu.Keypad:
                    return AppFunctions.GetCaption(AppCaptionCategory.ConfigMain, "KEYPAD", "Keypad");
            }
            // This is reached only by a code with no case above, which then shows its enum name.
            return enumCode.ToString();
        }

        /// <summary>
        /// 페이지가 있는 서브메뉴만 목록에 넣는다. 행의 Tag 가 서브메뉴 코드.
        /// </summary>
        private void InitDataType()
        {
            dgvDataType.Rows.Clear();
            // Rows follow the enum's order, and the Tag on each row is what the RowEnter handler
            // reads back.
            foreach (ConfigSubMenu enumCode in Enum.GetValues(typeof(ConfigSubMenu)))
            {
                if (!m_dicSaveCode.ContainsKey(enumCode))
                {
                    continue;
                }
                int nRow = dgvDataType.Rows.Add(GetSubMenuCaption(enumCode));
                dgvDataType.Rows[nRow].Tag = enumCode;
            }
        }

        private Form CreateSubForm(ConfigSubMenu enumCode)
        {
            switch (enumCode)
            {
                case ConfigSubMenu.GerneralSet:
                    return new frmConfigGeneral();
                case ConfigSubMenu.PLUFieldSet:
                    return new frmConfigPLUField();
                case ConfigSubMenu.DatabaseSet:
                    return new frmConfigDatabase();
                case ConfigSubMenu.User:
                    // The User page gets the main form's user info, or null when there is no main
                    // form.
                    return new frmConfigUser(frmMainFrame != null ? frmMainFrame.m_userInfo : null);
                case ConfigSubMenu.Keypad:
                    return new frmConfigKeypad();
            }
            return null;
        }

        /// <summary>
        /// 서브메뉴의 페이지를 띄운다. 떠 있는 페이지가 닫기를 거부하면 그대로 둔다.
        /// </summary>
        public Form LoadSubForm(ConfigSubMenu enumCode)
        {
            Form frmSub = m_frmConfigSubMenu as Form;

            if (frmSub != null)
            {
                // Entering the row of the page already shown keeps that page.
                if ((ConfigSubMenu)frmSub.Tag == enumCode)
                {
                    return frmSub;
                }
                // If the page refuses to close, the old page is returned and stays shown.
                if (!((IDataTransaction)frmSub).ConfirmCloseForm())
                {
                    return frmSub;
                }
                frmSub.Close();
                // The panel is cleared before disposing, so it holds no disposed control.
                pnlConfigMain.Controls.Clear();
                frmSub.Dispose();
                m_frmConfigSubMenu = null;
            }

            Form frmSelect = CreateSubForm(enumCode);
            if (frmSelect != null)
            {
                // Tag is set first, because Save and the same-page check read it. TopLevel must be
                // false before a Form can be added to a panel.
                frmSelect.Tag = enumCode;
                frmSelect.TopLevel = false;
                frmSelect.FormBorderStyle = FormBorderStyle.None;
                pnlConfigMain.Controls.Add(frmSelect);
                frmSelect.Dock = DockStyle.Fill;
                frmSelect.Size = pnlConfigMain.Size;
                frmSelect.Show();
                frmSelect.Refresh();
                m_frmConfigSubMenu = frmSelect;
            }
            return frmSelect;
        }
        #endregion Functions

        #region Events
        private void dgvDataType_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            LoadSubForm((ConfigSubMenu)dgvDataType.Rows[e.RowIndex].Tag);
        }

        /// <summary>
        /// Opens the first listed page if no row entry has opened one already, then hides the main
        /// form's loading dialog.
        /// </summary>
        private void frmConfig_Load(object sender, EventArgs e)
        {
            if (m_frmConfigSubMenu == null && dgvDataType.Rows.Count > 0)
            {
                LoadSubForm((ConfigSubMenu)dgvDataType.Rows[0].Tag);
            }
            if (frmMainFrame != null)
            {
                frmMainFrame.StopLoadingDlg();
            }
        }

        private void frmConfig_FormClosing(object sender, FormClosingEventArgs e)
        {
            Form frmSub = m_frmConfigSubMenu as Form;
            if (frmSub != null)
            {
                // Only closes the page; whether unsaved changes are kept is left to
                // ConfirmCloseForm.
                frmSub.Close();
            }
        }
        #endregion Events

        /// <summary>
        /// pnlDataType is added last, so it docks leftmost; the 1-pixel bar sits to its right and
        /// pnlConfigMain fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            this.pnlDataType = new Panel();
            this.lblSubTitle = new Label();
            this.dgvDataType = new DataGridView();
            this.colText = new DataGridViewTextBoxColumn();
            this.lblBar = new Label();
            this.pnlConfigMain = new Panel();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDataType)).BeginInit();
            this.pnlDataType.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblSubTitle
            // 
            this.lblSubTitle.Dock = DockStyle.Top;
            this.lblSubTitle.Font = new Font(this.Font, FontStyle.Bold);
            this.lblSubTitle.Name = "lblSubTitle";
            this.lblSubTitle.Padding = new Padding(10, 0, 0, 0);
            this.lblSubTitle.Size = new Size(220, 35);
            this.lblSubTitle.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // colText
            // 
            this.colText.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.colText.Name = "colText";
            this.colText.ReadOnly = true;
            // 
            // dgvDataType
            // 
            this.dgvDataType.AllowUserToAddRows = false;
            this.dgvDataType.AllowUserToDeleteRows = false;
            this.dgvDataType.AllowUserToResizeColumns = false;
            this.dgvDataType.AllowUserToResizeRows = false;
            this.dgvDataType.BackgroundColor = Color.White;
            this.dgvDataType.BorderStyle = BorderStyle.None;
            this.dgvDataType.CellBorderStyle = DataGridViewCellBorderStyle.None;
            this.dgvDataType.ColumnHeadersVisible = false;
            this.dgvDataType.Columns.Add(this.colText);
            this.dgvDataType.Dock = DockStyle.Fill;
            this.dgvDataType.MultiSelect = false;
            this.dgvDataType.Name = "dgvDataType";
            this.dgvDataType.ReadOnly = true;
            this.dgvDataType.RowHeadersVisible = false;
            dataGridViewCellStyle1.BackColor = Color.White;
            dataGridViewCellStyle1.ForeColor = Color.DimGray;
            dataGridViewCellStyle1.SelectionBackColor = Color.FromArgb(81, 132, 210);
            this.dgvDataType.RowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvDataType.RowTemplate.Height = 25;
            this.dgvDataType.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvDataType.RowEnter += new DataGridViewCellEventHandler(this.dgvDataType_RowEnter);
            // 
            // pnlDataType
            // 
            this.pnlDataType.BackColor = Color.FromArgb(229, 232, 237);
            this.pnlDataType.Controls.Add(this.dgvDataType);
            this.pnlDataType.Controls.Add(this.lblSubTitle);
            this.pnlDataType.Dock = DockStyle.Left;
            this.pnlDataType.Name = "pnlDataType";
            this.pnlDataType.Size = new Size(220, 485);
            // 
            // lblBar
            // 
            this.lblBar.BackColor = Color.FromArgb(102, 102, 102);
            this.lblBar.Dock = DockStyle.Left;
            this.lblBar.Name = "lblBar";
            this.lblBar.Size = new Size(1, 485);
            // 
            // pnlConfigMain
            // 
            this.pnlConfigMain.BackColor = Color.White;
            this.pnlConfigMain.Dock = DockStyle.Fill;
            this.pnlConfigMain.Name = "pnlConfigMain";
            // 
            // frmConfig
            // 
            this.ClientSize = new Size(885, 489);
            this.Controls.Add(this.pnlConfigMain);
            this.Controls.Add(this.lblBar);
            this.Controls.Add(this.pnlDataType);
            this.Name = "frmConfig";
            this.Load += new EventHandler(this.frmConfig_Load);
            this.FormClosing += new FormClosingEventHandler(this.frmConfig_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dgvDataType)).EndInit();
            this.pnlDataType.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

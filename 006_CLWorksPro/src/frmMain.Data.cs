using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AppDefines = AlteVik.AppDefines;

namespace CL_Works_Pro
{
    /// <summary>
    /// The main window's buttons that act on the shown screen (save, send, delete).
    /// </summary>
    public class CMainMenu
    {
        public enum MainMenuCode
        {
            DataSave,
            Upload,
            Delete,
            DeleteCheck,
        }
    }

    /// <summary>
    /// frmMain's part for the data menu: the main buttons (SetMenuButtonEnable) that hand their
    /// command to the shown screen through OnCallFunctions.
    /// </summary>
    public partial class frmMain
    {
        private ToolStrip toolMainButtons;
        private Dictionary<CMainMenu.MainMenuCode, ToolStripButton> m_dicMainButtons;

        /// <summary>
        /// The command each main button sends to the shown screen: DataSave saves, Upload sends the
        /// screen's data to the scales, DeleteCheck deletes the checked rows, Delete all rows.
        /// </summary>
        private static readonly Dictionary<CMainMenu.MainMenuCode, AppDefines.AppFuncCode> m_dicMainButtonFunc =
            new Dictionary<CMainMenu.MainMenuCode, AppDefines.AppFuncCode>()
            {
                { CMainMenu.MainMenuCode.DataSave, AppDefines.AppFuncCode.Save },
                { CMainMenu.MainMenuCode.Upload, AppDefines.AppFuncCode.Download },
                { CMainMenu.MainMenuCode.Delete, AppDefines.AppFuncCode.DeleteAll },
                { CMainMenu.MainMenuCode.DeleteCheck, AppDefines.AppFuncCode.Delete },
            };

        private void InitMainButtons()
        {
            if (toolMainButtons != null)
                return;
            toolMainButtons = new ToolStrip();
            toolMainButtons.Name = "toolMainButtons";
            toolMainButtons.GripStyle = ToolStripGripStyle.Hidden;
            m_dicMainButtons = new Dictionary<CMainMenu.MainMenuCode, ToolStripButton>();
            foreach (CMainMenu.MainMenuCode code in Enum.GetValues(typeof(CMainMenu.MainMenuCode)))
            {
                ToolStripButton btn = new ToolStripButton();
                btn.Name = "btnMain" + code;
                btn.Text = AlteVik.AppFunctions.GetCaption(AppDefines.AppCaptionCategory.MainFrame, "BTN_" + code.ToString().ToUpper(), GetMainButtonText(code));
                btn.Tag = code;
                btn.Click += (s, e) => OnMainButtonClick((CMainMenu.MainMenuCode)((ToolStripButton)s).Tag);
                toolMainButtons.Items.Add(btn);
                m_dicMainButtons.Add(code, btn);
            }
            this.Controls.Add(toolMainButtons);
            // The button bar stands under the menu bar: docked controls are laid out from the last
            // added, so the menu (added before) must be docked after it.
            if (this.MainMenuStrip != null)
                this.MainMenuStrip.SendToBack();
            this.pnlScreen.BringToFront();
        }

        private static string GetMainButtonText(CMainMenu.MainMenuCode code)
        {
            switch (code)
            {
                case CMainMenu.MainMenuCode.DataSave:
                    return "Save";
                case CMainMenu.MainMenuCode.Upload:
                    return "Send to scales";
                case CMainMenu.MainMenuCode.Delete:
                    return "Delete all";
                default:
                    return "Delete checked";
            }
        }

        /// <summary>
        /// Enables or disables one of the main buttons (a screen disables those it has no use for).
        /// </summary>
        public void SetMenuButtonEnable(CMainMenu.MainMenuCode code, bool blEnable)
        {
            InitMainButtons();
            m_dicMainButtons[code].Enabled = blEnable;
        }

        /// <summary>
        /// The data menu's entry is put in the menu bar when the window is created (before Load,
        /// where the user's menu rights are applied), unless the menu already has one.
        /// </summary>
        protected override void OnCreateControl()
        {
            AddDataMenuEntry();
            AddConfigMenuEntry();
            AddKeyPadMenuEntry();
            AddPLUMenuEntry();
            AddReportMenuEntry();
            AddStoreMenuEntry();
            AddScaleMenuEntry();
            base.OnCreateControl();
        }

        private void AddDataMenuEntry()
        {
            ToolStripMenuItem menuData = AddMenuEntry(CMenuCode.MENU_PLUDATA, "menuData", "MENU_PLUDATA", "Data");
            if (menuData != null)
                menuData.Click += (s, e) => ShowDataScreen();
        }

        /// <summary>
        /// Shows the data menu's screen (frmData, MENU_PLUDATA) in the screen panel, after the
        /// shown screen agreed to close. frmData stops the loading window when its first page is up.
        /// </summary>
        public frmData ShowDataScreen()
        {
            frmData frm = ShowScreen(CMenuCode.MENU_PLUDATA, () => new frmData(this));
            if (frm != null)
                m_statusItems[CStatusItemIndex.STATUS_MENU_NAME].Text =
                    AlteVik.AppFunctions.GetCaption(AppDefines.AppCaptionCategory.DataMain, "TITLE", "Data");
            return frm;
        }

        private Form m_dlgLoading;

        /// <summary>
        /// Shows a small "loading" window over the main window while a screen loads its data
        /// (the screen calls StopLoadingDlg when it is ready).
        /// </summary>
        public void StartLoadingDlg(string strMessage)
        {
            StopLoadingDlg();
            m_dlgLoading = new Form();
            m_dlgLoading.FormBorderStyle = FormBorderStyle.FixedSingle;
            m_dlgLoading.ControlBox = false;
            m_dlgLoading.ShowInTaskbar = false;
            m_dlgLoading.StartPosition = FormStartPosition.Manual;
            m_dlgLoading.ClientSize = new System.Drawing.Size(260, 60);
            m_dlgLoading.Location = new System.Drawing.Point(this.Left + (this.Width - 260) / 2, this.Top + (this.Height - 60) / 2);
            Label lblMessage = new Label();
            lblMessage.Dock = DockStyle.Fill;
            lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            lblMessage.Text = string.IsNullOrEmpty(strMessage)
                ? AlteVik.AppFunctions.GetCaption(AppDefines.AppCaptionCategory.MainFrame, "LOADING", "Loading...")
                : strMessage;
            m_dlgLoading.Controls.Add(lblMessage);
            if (this.Visible)
                m_dlgLoading.Show(this);
            else
                m_dlgLoading.Show();
            m_dlgLoading.Refresh();
        }

        public void StopLoadingDlg()
        {
            if (m_dlgLoading != null)
            {
                m_dlgLoading.Close();
                m_dlgLoading.Dispose();
                m_dlgLoading = null;
            }
        }

        private void OnMainButtonClick(CMainMenu.MainMenuCode code)
        {
            AppDefines.IDataTransaction screen = GetCurrentScreen();
            if (screen != null)
            {
                screen.OnCallFunctions(m_dicMainButtonFunc[code]);
            }
        }
    }
}

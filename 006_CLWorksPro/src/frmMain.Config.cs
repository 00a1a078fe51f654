using System;
using System.Windows.Forms;
using AppDefines = AlteVik.AppDefines;

namespace CL_Works_Pro
{
    /// <summary>
    /// frmMain's part for the config menu (MENU_CONFIG): the menu entry and the config screen.
    /// </summary>
    public partial class frmMain
    {
        /// <summary>
        /// Puts the config menu's entry in the menu bar (called with the data menu's entry, before
        /// Load applies the user's menu rights), unless the menu already has one.
        /// </summary>
        private void AddConfigMenuEntry()
        {
            int nIndex = 0;
            foreach (ToolStripItem item in this.menuMain.Items)
            {
                if (item.Tag is int && (int)item.Tag == CMenuCode.MENU_CONFIG)
                    return;
                // The entries stand in the order of their menu codes.
                if (item.Tag is int && (int)item.Tag < CMenuCode.MENU_CONFIG)
                    nIndex = this.menuMain.Items.IndexOf(item) + 1;
            }
            ToolStripMenuItem menuConfig = new ToolStripMenuItem();
            menuConfig.Name = "menuConfig";
            menuConfig.Tag = CMenuCode.MENU_CONFIG;
            menuConfig.Text = AlteVik.AppFunctions.GetCaption(AppDefines.AppCaptionCategory.MainFrame, "MENU_CONFIG", "Config");
            menuConfig.Click += (s, e) => ShowConfigScreen();
            this.menuMain.Items.Insert(nIndex, menuConfig);
        }

        /// <summary>
        /// Shows the config screen (frmConfig) in the screen panel, after the shown screen agreed to
        /// close. Only the Save button is used there: frmConfig hands each page its own save code.
        /// </summary>
        public frmConfig ShowConfigScreen()
        {
            foreach (Control ctrl in this.pnlScreen.Controls)
            {
                frmConfig screenConfig = ctrl as frmConfig;
                if (screenConfig != null)
                    return screenConfig;
                AppDefines.IDataTransaction screen = ctrl as AppDefines.IDataTransaction;
                if (screen != null && !screen.ConfirmCloseForm())
                    return null;
            }
            foreach (Control ctrl in new System.Collections.ArrayList(this.pnlScreen.Controls))
            {
                this.pnlScreen.Controls.Remove(ctrl);
                ctrl.Dispose();
            }

            SetMenuButtonEnable(CMainMenu.MainMenuCode.DataSave, true);
            SetMenuButtonEnable(CMainMenu.MainMenuCode.Upload, false);
            SetMenuButtonEnable(CMainMenu.MainMenuCode.Delete, false);
            SetMenuButtonEnable(CMainMenu.MainMenuCode.DeleteCheck, false);

            StartLoadingDlg("");
            frmConfig frm = new frmConfig(this);
            frm.TopLevel = false;
            frm.FormBorderStyle = FormBorderStyle.None;
            frm.Dock = DockStyle.Fill;
            frm.Tag = CMenuCode.MENU_CONFIG;
            m_currentScreen = frm;
            this.pnlScreen.Controls.Add(frm);
            frm.FormClosed += (s, e) =>
            {
                if (m_currentScreen == frm)
                    m_currentScreen = null;
            };
            frm.Show();
            StopLoadingDlg();
            m_statusItems[CStatusItemIndex.STATUS_MENU_NAME].Text = frm.Text;
            return frm;
        }
    }
}

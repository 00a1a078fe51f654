using System;
using System.Windows.Forms;
using AlteVik;
using AppDefines = AlteVik.AppDefines;

namespace CL_Works_Pro
{
    /// <summary>
    /// frmMain's part for the PLU menu (MENU_PLU): hosts the PLU screen and shows its counts in
    /// the status bar.
    /// </summary>
    public partial class frmMain
    {
        /// <summary>
        /// Puts the PLU menu's entry in the menu bar (called with the data menu's entry, before
        /// Load applies the user's menu rights), unless the menu already has one.
        /// </summary>
        private void AddPLUMenuEntry()
        {
            int nIndex = 0;
            foreach (ToolStripItem item in this.menuMain.Items)
            {
                if (item.Tag is int && (int)item.Tag == CMenuCode.MENU_PLU)
                    return;
                // The entries stand in the order of their menu codes.
                if (item.Tag is int && (int)item.Tag < CMenuCode.MENU_PLU)
                    nIndex = this.menuMain.Items.IndexOf(item) + 1;
            }
            ToolStripMenuItem menuPLU = new ToolStripMenuItem();
            menuPLU.Name = "menuPLU";
            menuPLU.Tag = CMenuCode.MENU_PLU;
            menuPLU.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.MainFrame, "MENU_PLU", "PLU");
            menuPLU.Click += (s, e) => ShowPLUScreen();
            this.menuMain.Items.Insert(nIndex, menuPLU);
        }

        /// <summary>
        /// Shows the PLU screen in the screen panel (after the shown screen agreed to close).
        /// </summary>
        public frmPLU ShowPLUScreen()
        {
            foreach (Control ctrl in this.pnlScreen.Controls)
            {
                frmPLU screenPLU = ctrl as frmPLU;
                if (screenPLU != null)
                    return screenPLU;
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
            SetMenuButtonEnable(CMainMenu.MainMenuCode.Delete, true);
            SetMenuButtonEnable(CMainMenu.MainMenuCode.DeleteCheck, true);

            frmPLU frm = new frmPLU(this);
            m_currentScreen = frm;
            this.pnlScreen.Controls.Add(frm);
            frm.FormClosed += (s, e) =>
            {
                if (m_currentScreen == frm)
                    m_currentScreen = null;
            };
            frm.Show();
            m_statusItems[CStatusItemIndex.STATUS_MENU_NAME].Text = frm.Text;
            return frm;
        }

        /// <summary>
        /// The PLU count and the shown PLU in the status bar.
        /// </summary>
        public void ShowPLUStatus(int nTotal, string strSelected)
        {
            m_statusItems[CStatusItemIndex.STATUS_TOTAL_CAPTION].Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.MainFrame, "STATUS_TOTAL", "Total :");
            m_statusItems[CStatusItemIndex.STATUS_TOTAL_VALUE].Text = nTotal.ToString();
            m_statusItems[CStatusItemIndex.STATUS_SELECT_CAPTION].Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.MainFrame, "STATUS_SELECT", "Selected :");
            m_statusItems[CStatusItemIndex.STATUS_SELECT_VALUE].Text = strSelected;
        }
    }
}

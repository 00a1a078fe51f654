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
            ToolStripMenuItem menuPLU = AddMenuEntry(CMenuCode.MENU_PLU, "menuPLU", "MENU_PLU", "PLU");
            if (menuPLU != null)
                menuPLU.Click += (s, e) => ShowPLUScreen();
        }

        /// <summary>
        /// Shows the PLU screen in the screen panel (after the shown screen agreed to close).
        /// </summary>
        public frmPLU ShowPLUScreen()
        {
            return ShowScreen(CMenuCode.MENU_PLU, () =>
            {
                SetMenuButtonEnable(CMainMenu.MainMenuCode.DataSave, true);
                SetMenuButtonEnable(CMainMenu.MainMenuCode.Upload, false);
                SetMenuButtonEnable(CMainMenu.MainMenuCode.Delete, true);
                SetMenuButtonEnable(CMainMenu.MainMenuCode.DeleteCheck, true);
                return new frmPLU(this);
            });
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

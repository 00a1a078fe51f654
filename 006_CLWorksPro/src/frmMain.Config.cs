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
            ToolStripMenuItem menuConfig = AddMenuEntry(CMenuCode.MENU_CONFIG, "menuConfig", "MENU_CONFIG", "Config");
            if (menuConfig != null)
                menuConfig.Click += (s, e) => ShowConfigScreen();
        }

        /// <summary>
        /// Shows the config screen (frmConfig) in the screen panel, after the shown screen agreed to
        /// close. Only the Save button is used there: frmConfig hands each page its own save code.
        /// </summary>
        public frmConfig ShowConfigScreen()
        {
            return ShowScreen(CMenuCode.MENU_CONFIG, () =>
            {
                SetMenuButtonEnable(CMainMenu.MainMenuCode.DataSave, true);
                SetMenuButtonEnable(CMainMenu.MainMenuCode.Upload, false);
                SetMenuButtonEnable(CMainMenu.MainMenuCode.Delete, false);
                SetMenuButtonEnable(CMainMenu.MainMenuCode.DeleteCheck, false);
                return new frmConfig(this);
            });
        }
    }
}

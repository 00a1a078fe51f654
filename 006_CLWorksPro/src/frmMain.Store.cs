using System;
using System.Windows.Forms;
using AppDefines = AlteVik.AppDefines;

namespace CL_Works_Pro
{
    /// <summary>
    /// frmMain's part for the store menu (MENU_STOREDATA): the menu entry and the store screen.
    /// </summary>
    public partial class frmMain
    {
        /// <summary>
        /// Puts the store menu's entry in the menu bar (called with the data menu's entry, before
        /// Load applies the user's menu rights), unless the menu already has one.
        /// </summary>
        private void AddStoreMenuEntry()
        {
            ToolStripMenuItem menuStore = AddMenuEntry(CMenuCode.MENU_STOREDATA, "menuStore", "MENU_STOREDATA", "Store");
            if (menuStore != null)
                menuStore.Click += (s, e) => ShowStoreScreen();
        }

        /// <summary>
        /// Shows the store menu's screen (frmStore, MENU_STOREDATA) in the screen panel, after the
        /// shown screen agreed to close. frmStore stops the loading window when its first page is up.
        /// </summary>
        public frmStore ShowStoreScreen()
        {
            return ShowScreen(CMenuCode.MENU_STOREDATA, () =>
            {
                SetMenuButtonEnable(CMainMenu.MainMenuCode.DataSave, true);
                SetMenuButtonEnable(CMainMenu.MainMenuCode.Upload, true);
                SetMenuButtonEnable(CMainMenu.MainMenuCode.Delete, true);
                SetMenuButtonEnable(CMainMenu.MainMenuCode.DeleteCheck, true);
                return new frmStore(this);
            });
        }
    }
}

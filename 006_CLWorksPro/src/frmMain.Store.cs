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
            int nIndex = 0;
            foreach (ToolStripItem item in this.menuMain.Items)
            {
                if (item.Tag is int && (int)item.Tag == CMenuCode.MENU_STOREDATA)
                    return;
                // The entries stand in the order of their menu codes.
                if (item.Tag is int && (int)item.Tag < CMenuCode.MENU_STOREDATA)
                    nIndex = this.menuMain.Items.IndexOf(item) + 1;
            }
            ToolStripMenuItem menuStore = new ToolStripMenuItem();
            menuStore.Name = "menuStore";
            menuStore.Tag = CMenuCode.MENU_STOREDATA;
            menuStore.Text = AlteVik.AppFunctions.GetCaption(AppDefines.AppCaptionCategory.MainFrame, "MENU_STOREDATA", "Store");
            menuStore.Click += (s, e) => ShowStoreScreen();
            this.menuMain.Items.Insert(nIndex, menuStore);
        }

        /// <summary>
        /// Shows the store menu's screen (frmStore, MENU_STOREDATA) in the screen panel, after the
        /// shown screen agreed to close. frmStore stops the loading window when its first page is up.
        /// </summary>
        public frmStore ShowStoreScreen()
        {
            foreach (Control ctrl in this.pnlScreen.Controls)
            {
                frmStore screenStore = ctrl as frmStore;
                if (screenStore != null)
                    return screenStore;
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
            SetMenuButtonEnable(CMainMenu.MainMenuCode.Upload, true);
            SetMenuButtonEnable(CMainMenu.MainMenuCode.Delete, true);
            SetMenuButtonEnable(CMainMenu.MainMenuCode.DeleteCheck, true);

            StartLoadingDlg("");
            frmStore frm = new frmStore(this);
            frm.TopLevel = false;
            frm.FormBorderStyle = FormBorderStyle.None;
            frm.Dock = DockStyle.Fill;
            frm.Tag = CMenuCode.MENU_STOREDATA;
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

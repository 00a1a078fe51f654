using System;
using System.Windows.Forms;
using AlteVik;
using AppDefines = AlteVik.AppDefines;

namespace CL_Works_Pro
{
    /// <summary>
    /// frmMain's part for the report menu (MENU_REPORT): hosts the sales report screen.
    /// </summary>
    public partial class frmMain
    {
        /// <summary>
        /// Puts the report menu's entry in the menu bar (called with the data menu's entry, before
        /// Load applies the user's menu rights), unless the menu already has one.
        /// </summary>
        private void AddReportMenuEntry()
        {
            int nIndex = 0;
            foreach (ToolStripItem item in this.menuMain.Items)
            {
                if (item.Tag is int && (int)item.Tag == CMenuCode.MENU_REPORT)
                    return;
                // The entries stand in the order of their menu codes.
                if (item.Tag is int && (int)item.Tag < CMenuCode.MENU_REPORT)
                    nIndex = this.menuMain.Items.IndexOf(item) + 1;
            }
            ToolStripMenuItem menuReport = new ToolStripMenuItem();
            menuReport.Name = "menuReport";
            menuReport.Tag = CMenuCode.MENU_REPORT;
            menuReport.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.MainFrame, "MENU_REPORT", "Report");
            menuReport.Click += (s, e) => ShowReportScreen();
            // The main buttons send to the scales; the report is read from them from here.
            ToolStripMenuItem menuUpload = new ToolStripMenuItem();
            menuUpload.Name = "menuReportUpload";
            menuUpload.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.MainFrame, "MENU_REPORT_UPLOAD", "Upload report from scales...");
            menuUpload.Click += (s, e) =>
            {
                frmReport frm = ShowReportScreen();
                if (frm != null)
                    frm.OnCallFunctions(AppDefines.AppFuncCode.Upload);
            };
            menuReport.DropDownItems.Add(menuUpload);
            this.menuMain.Items.Insert(nIndex, menuReport);
        }

        /// <summary>
        /// Shows the report screen in the screen panel (after the shown screen agreed to close).
        /// </summary>
        public frmReport ShowReportScreen()
        {
            foreach (Control ctrl in this.pnlScreen.Controls)
            {
                frmReport screenReport = ctrl as frmReport;
                if (screenReport != null)
                    return screenReport;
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
            SetMenuButtonEnable(CMainMenu.MainMenuCode.Delete, false);
            SetMenuButtonEnable(CMainMenu.MainMenuCode.DeleteCheck, false);

            frmReport frm = new frmReport(this);
            frm.TopLevel = false;
            frm.FormBorderStyle = FormBorderStyle.None;
            frm.Dock = DockStyle.Fill;
            frm.Tag = CMenuCode.MENU_REPORT;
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
    }
}

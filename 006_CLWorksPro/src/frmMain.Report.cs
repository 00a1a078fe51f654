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
        /// Puts the report menu's entry in the menu bar: the entry shows the report screen, its
        /// item reads the reports from the scales (the main buttons only send to the scales).
        /// </summary>
        private void AddReportMenuEntry()
        {
            ToolStripMenuItem menuReport = AddMenuEntry(CMenuCode.MENU_REPORT, "menuReport", "MENU_REPORT", "Report");
            if (menuReport == null)
                return;
            menuReport.Click += (s, e) => ShowReportScreen();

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
        }

        /// <summary>
        /// Shows the report screen in the screen panel (after the shown screen agreed to close).
        /// </summary>
        public frmReport ShowReportScreen()
        {
            frmReport frm = ShowScreen(CMenuCode.MENU_REPORT, () => new frmReport(this));
            if (frm != null)
            {
                SetMenuButtonEnable(CMainMenu.MainMenuCode.DataSave, true);
                SetMenuButtonEnable(CMainMenu.MainMenuCode.Upload, false);
                SetMenuButtonEnable(CMainMenu.MainMenuCode.Delete, false);
                SetMenuButtonEnable(CMainMenu.MainMenuCode.DeleteCheck, false);
            }
            return frm;
        }
    }
}

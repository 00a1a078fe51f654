using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AppDefines = AlteVik.AppDefines;

namespace CL_Works_Pro
{
    /// <summary>
    /// frmMain's part for the scale menu (MENU_SCALESET): the menu entry with the commands of the
    /// scale pages, the scale screen (frmScale) hosted in the screen panel, and SetMenuEnable.
    /// </summary>
    public partial class frmMain
    {
        private ToolStripMenuItem menuScale;
        // The command entries of the scale menu, by the command they send to the shown page.
        private Dictionary<AppDefines.AppFuncCode, ToolStripMenuItem> m_dicScaleMenuItems;

        private void AddScaleMenuEntry()
        {
            ToolStripMenuItem menuNew = AddMenuEntry(CMenuCode.MENU_SCALESET, "menuScale", "MENU_SCALESET", "Scale");
            if (menuNew == null)
                return;
            menuScale = menuNew;
            ToolStripMenuItem itemScreen = new ToolStripMenuItem();
            itemScreen.Name = "MENU_SCALE_SETTING";
            itemScreen.Text = AlteVik.AppFunctions.GetCaption(AppDefines.AppCaptionCategory.MainFrame, "MENU_SCALE_SETTING", "Scale settings");
            itemScreen.Click += (s, e) => ShowScaleScreen();
            menuScale.DropDownItems.Add(itemScreen);
            menuScale.DropDownItems.Add(new ToolStripSeparator());

            m_dicScaleMenuItems = new Dictionary<AppDefines.AppFuncCode, ToolStripMenuItem>();
            AddScaleMenuItem("MENU_SCALE_SAVE", "Save", AppDefines.AppFuncCode.ConfirmDataFn);
            AddScaleMenuItem("MENU_SCALE_SEND", "Send to scales", AppDefines.AppFuncCode.Download);
            AddScaleMenuItem("MENU_SCALE_READ", "Read from scale", AppDefines.AppFuncCode.Upload);
            menuScale.DropDownItems.Add(new ToolStripSeparator());
            AddScaleMenuItem("MENU_PARAMETER_OPEN", "Open values...", AppDefines.AppFuncCode.F4);
            AddScaleMenuItem("MENU_PARAMETER_SAVE", "Save values", AppDefines.AppFuncCode.F5);
            AddScaleMenuItem("MENU_PARAMETER_SAVE_AS", "Save values as...", AppDefines.AppFuncCode.F6);
            AddScaleMenuItem("MENU_PARAMETER_SEND", "Send checked parameters", AppDefines.AppFuncCode.F9);
            AddScaleMenuItem("MENU_PARAMETER_READ", "Read checked parameters", AppDefines.AppFuncCode.F10);
        }

        private void AddScaleMenuItem(string strKey, string strDefault, AppDefines.AppFuncCode func)
        {
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Name = strKey;
            item.Text = AlteVik.AppFunctions.GetCaption(AppDefines.AppCaptionCategory.MainFrame, strKey, strDefault);
            item.Enabled = false;
            item.Click += (s, e) =>
            {
                AppDefines.IDataTransaction screen = GetCurrentScreen();
                if (screen is frmScale)
                    screen.OnCallFunctions(func);
            };
            menuScale.DropDownItems.Add(item);
            m_dicScaleMenuItems.Add(func, item);
        }

        /// <summary>
        /// Shows the scale screen (frmScale) in the screen panel, after the shown screen agreed to
        /// close. frmScale stops the loading window when it is loaded.
        /// </summary>
        public frmScale ShowScaleScreen()
        {
            frmScale frm = ShowScreen(CMenuCode.MENU_SCALESET, () =>
            {
                // The main buttons act on data screens; the scale pages take their commands from
                // the scale menu (SetMenuEnable).
                SetMenuButtonEnable(CMainMenu.MainMenuCode.DataSave, false);
                SetMenuButtonEnable(CMainMenu.MainMenuCode.Upload, false);
                SetMenuButtonEnable(CMainMenu.MainMenuCode.Delete, false);
                SetMenuButtonEnable(CMainMenu.MainMenuCode.DeleteCheck, false);
                frmScale screen = new frmScale(this);
                screen.FormClosed += (s, e) => SetMenuEnable(0);
                return screen;
            });
            if (frm != null)
                m_statusItems[CStatusItemIndex.STATUS_MENU_NAME].Text =
                    AlteVik.AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ScaleSetForm, "SCALE", "Scale");
            return frm;
        }

        /// <summary>
        /// Enables the scale menu's commands that the page of the given scale sub menu answers
        /// (called by frmScale when it shows a page; 0 disables them all).
        /// </summary>
        public void SetMenuEnable(CScaleMenu.ScaleSubMenu enumCode)
        {
            if (m_dicScaleMenuItems == null)
                return;
            List<AppDefines.AppFuncCode> lstEnable = new List<AppDefines.AppFuncCode>();
            switch (enumCode)
            {
                case CScaleMenu.ScaleSubMenu.ScaleSet:
                case CScaleMenu.ScaleSubMenu.ScaleGroup:
                    lstEnable.Add(AppDefines.AppFuncCode.ConfirmDataFn);
                    break;
                case CScaleMenu.ScaleSubMenu.DataSync:
                    lstEnable.Add(AppDefines.AppFuncCode.Download);
                    break;
                case CScaleMenu.ScaleSubMenu.DateTimeSync:
                case CScaleMenu.ScaleSubMenu.Parameter8000:
                case CScaleMenu.ScaleSubMenu.SparSaleScreenSettings:
                    lstEnable.Add(AppDefines.AppFuncCode.Download);
                    lstEnable.Add(AppDefines.AppFuncCode.Upload);
                    break;
                case CScaleMenu.ScaleSubMenu.Parameter:
                    lstEnable.AddRange(new AppDefines.AppFuncCode[] { AppDefines.AppFuncCode.F4,
                        AppDefines.AppFuncCode.F5, AppDefines.AppFuncCode.F6, AppDefines.AppFuncCode.F9, AppDefines.AppFuncCode.F10 });
                    break;
            }
            foreach (KeyValuePair<AppDefines.AppFuncCode, ToolStripMenuItem> pair in m_dicScaleMenuItems)
            {
                pair.Value.Enabled = lstEnable.Contains(pair.Key);
            }
        }
    }
}

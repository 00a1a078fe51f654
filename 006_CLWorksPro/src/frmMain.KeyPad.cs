/*
 * Adds frmMain's keypad menu. Every item first shows the editor through ShowKeyPadScreen, and
 * items with a function code then pass that code to the editor's OnCallFunctions. Also provides a
 * static "Saved" notice that closes itself after one second, placed over the instance recorded
 * when the menu is added, plus a setter for the status-bar message field.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AppDefines = AlteVik.AppDefines;

namespace CL_Works_Pro
{
    /// <summary>
    /// frmMain's part for the keypad menu (MENU_SPEEDKEY): the menu entry with the editor's file
    /// commands, the editor hosted in the screen panel, the "saved" notice and the status message.
    /// </summary>
    public partial class frmMain
    {
        /// <summary>
        /// Set in AddKeyPadMenuEntry so that the static ShowSavedScreen can reach the window. While
        /// it is null, the notice is skipped.
        /// </summary>
        private static frmMain s_mainInstance;
        /// <summary>
        /// Only one notice exists at a time; a new one closes the old one first.
        /// </summary>
        private static Form s_dlgSaved;

        private void AddKeyPadMenuEntry()
        {
            // Recorded before the null check, so the notice works even when no menu entry is
            // added.
            s_mainInstance = this;
            ToolStripMenuItem menuKeyPad = AddMenuEntry(CMenuCode.MENU_SPEEDKEY, "menuKeyPad", "MENU_SPEEDKEY", "Keypad");
            // A null entry means none was added, so no sub-items are built.
            if (menuKeyPad == null)
                return;
            // With no function code, this item only shows the editor.
            AddKeyPadMenuItem(menuKeyPad, "MENU_KEYPAD_EDIT", "Keypad editor", null);
            menuKeyPad.DropDownItems.Add(new ToolStripSeparator());
            AddKeyPadMenuItem(menuKeyPad, "MENU_KEYPAD_NEW", "New...", AppDefines.AppFuncCode.FileNew);
            AddKeyPadMenuItem(menuKeyPad, "MENU_KEYPAD_OPEN", "Open...", AppDefines.AppFuncCode.FileOpen);
            AddKeyPadMenuItem(menuKeyPad, "MENU_KEYPAD_SAVE", "Save", AppDefines.AppFuncCode.Save);
            AddKeyPadMenuItem(menuKeyPad, "MENU_KEYPAD_SAVE_AS", "Save as...", AppDefines.AppFuncCode.SaveAs);
            menuKeyPad.DropDownItems.Add(new ToolStripSeparator());
            AddKeyPadMenuItem(menuKeyPad, "MENU_KEYPAD_IMPORT", "Import (.kpc)...", AppDefines.AppFuncCode.Import);
            AddKeyPadMenuItem(menuKeyPad, "MENU_KEYPAD_EXPORT", "Export (.kpc)...", AppDefines.AppFuncCode.Export);
            menuKeyPad.DropDownItems.Add(new ToolStripSeparator());
            AddKeyPadMenuItem(menuKeyPad, "MENU_KEYPAD_SEND", "Send to scale", AppDefines.AppFuncCode.SEND_KEY_PAD_DATA);
            AddKeyPadMenuItem(menuKeyPad, "MENU_KEYPAD_READ", "Read from scale", AppDefines.AppFuncCode.SAVE_KEY_PAD_DATA);
        }

        private void AddKeyPadMenuItem(ToolStripMenuItem menuParent, string strKey, string strDefault, AppDefines.AppFuncCode? func)
        {
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.Name = strKey;
            item.Text = AlteVik.AppFunctions.GetCaption(AppDefines.AppCaptionCategory.MainFrame, strKey, strDefault);
            item.Click += (s, e) =>
            {
                // ShowScreen gives null when the editor is not shown, e.g. when the current screen
                // refused to close; the command is then skipped.
                frmKeyPad frm = ShowKeyPadScreen();
                if (frm != null && func.HasValue)
                    frm.OnCallFunctions(func.Value);
            };
            menuParent.DropDownItems.Add(item);
        }

        /// <summary>
        /// Shows the keypad editor in the screen panel (after the shown screen agreed to close).
        /// </summary>
        public frmKeyPad ShowKeyPadScreen()
        {
            frmKeyPad frm = ShowScreen(CMenuCode.MENU_SPEEDKEY, () => new frmKeyPad(this));
            // The status-bar menu name changes only when the editor is actually shown.
            if (frm != null)
                m_statusItems[CStatusItemIndex.STATUS_MENU_NAME].Text =
                    AlteVik.AppFunctions.GetCaption(AppDefines.AppCaptionCategory.KeyPadForm, "TITLE", "Keypad");
            return frm;
        }

        /// <summary>
        /// A short "Saved" notice over the main window; it closes itself after a second.
        /// </summary>
        public static void ShowSavedScreen()
        {
            // Closing any earlier notice first means repeated saves restart the display instead of
            // stacking windows.
            CloseSavedScreen();
            // No notice appears without a main window or while it is hidden.
            if (s_mainInstance == null || !s_mainInstance.Visible)
                return;
            s_dlgSaved = new Form();
            s_dlgSaved.FormBorderStyle = FormBorderStyle.None;
            s_dlgSaved.ShowInTaskbar = false;
            s_dlgSaved.StartPosition = FormStartPosition.Manual;
            s_dlgSaved.ClientSize = new Size(200, 50);
            // Centred on the main window: with Left 100 and Width 1000, x = 100 + (1000 - 200) / 2
            // = 500.
            s_dlgSaved.Location = new Point(s_mainInstance.Left + (s_mainInstance.Width - 200) / 2, s_mainInstance.Top + (s_mainInstance.Height - 50) / 2);
            s_dlgSaved.Controls.Add(new Label()
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                BorderStyle = BorderStyle.FixedSingle,
                Text = AlteVik.AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "SAVED", "Saved."),
            });
            // A one-shot timer: on its first tick it stops, disposes itself and closes the notice.
            Timer timer = new Timer() { Interval = 1000 };
            timer.Tick += (s, e) => { timer.Stop(); timer.Dispose(); CloseSavedScreen(); };
            s_dlgSaved.Show(s_mainInstance);
            timer.Start();
        }

        public static void CloseSavedScreen()
        {
            if (s_dlgSaved != null)
            {
                s_dlgSaved.Close();
                s_dlgSaved.Dispose();
                s_dlgSaved = null;
            }
        }

        /// <summary>
        /// A message in the status bar's message field.
        /// </summary>
        public void ShowMessageOnStatus(string strMessage)
        {
            // Uses the STATUS_SELECT_VALUE status field.
            m_statusItems[CStatusItemIndex.STATUS_SELECT_VALUE].Text = strMessage;
        }
    }
}

using System;
using System.Windows.Forms;
using AppDefines = AlteVik.AppDefines;

namespace CL_Works_Pro
{
    /// <summary>
    /// The program's main window: one menu entry per screen, a panel that hosts the chosen
    /// screen, and a status bar with the slots of CStatusItemIndex.
    /// </summary>
    public partial class frmMain : Form
    {
        private MenuStrip menuMain;
        private Panel pnlScreen;
        private StatusStrip statusMain;
        private ToolStripStatusLabel[] m_statusItems;

        public frmMain()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.menuMain = new MenuStrip();
            this.pnlScreen = new Panel();
            this.statusMain = new StatusStrip();
            this.SuspendLayout();

            this.pnlScreen.Dock = DockStyle.Fill;
            this.pnlScreen.Name = "pnlScreen";

            m_statusItems = new ToolStripStatusLabel[CStatusItemIndex.STATUS_SELECT_VALUE + 1];
            for (int i = 0; i < m_statusItems.Length; i++)
            {
                m_statusItems[i] = new ToolStripStatusLabel();
                m_statusItems[i].Name = "statusItem" + i;
                this.statusMain.Items.Add(m_statusItems[i]);
            }
            m_statusItems[CStatusItemIndex.STATUS_MENU_NAME].Spring = true;
            m_statusItems[CStatusItemIndex.STATUS_MENU_NAME].TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.menuMain.Name = "menuMain";
            this.Controls.Add(this.pnlScreen);
            this.Controls.Add(this.statusMain);
            this.Controls.Add(this.menuMain);
            this.MainMenuStrip = this.menuMain;
            this.ClientSize = new System.Drawing.Size(1024, 700);
            this.Name = "frmMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "CL-Works Pro";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Puts a menu's entry in the menu bar, the entries standing in the order of their menu
        /// codes (called before Load applies the user's menu rights). Returns null when the bar
        /// already has an entry with that code.
        /// </summary>
        private ToolStripMenuItem AddMenuEntry(int nMenuCode, string strName, string strCaptionKey, string strDefault)
        {
            int nIndex = 0;
            foreach (ToolStripItem item in this.menuMain.Items)
            {
                if (item.Tag is int && (int)item.Tag == nMenuCode)
                    return null;
                if (item.Tag is int && (int)item.Tag < nMenuCode)
                    nIndex = this.menuMain.Items.IndexOf(item) + 1;
            }
            ToolStripMenuItem menu = new ToolStripMenuItem();
            menu.Name = strName;
            menu.Tag = nMenuCode;
            menu.Text = AlteVik.AppFunctions.GetCaption(AppDefines.AppCaptionCategory.MainFrame, strCaptionKey, strDefault);
            this.menuMain.Items.Insert(nIndex, menu);
            return menu;
        }

        /// <summary>
        /// Shows a menu's screen in the screen panel (TopLevel=false, no border, Dock=Fill, Tag =
        /// menu code), after the shown screen agreed to close; a screen of the same kind that is
        /// shown already is kept. createScreen makes the screen; the loading window is up meanwhile.
        /// </summary>
        private T ShowScreen<T>(int nMenuCode, Func<T> createScreen) where T : Form, AppDefines.IDataTransaction
        {
            foreach (Control ctrl in this.pnlScreen.Controls)
            {
                T shown = ctrl as T;
                if (shown != null)
                    return shown;
                AppDefines.IDataTransaction screen = ctrl as AppDefines.IDataTransaction;
                if (screen != null && !screen.ConfirmCloseForm())
                    return null;
            }
            foreach (Control ctrl in new System.Collections.ArrayList(this.pnlScreen.Controls))
            {
                this.pnlScreen.Controls.Remove(ctrl);
                ctrl.Dispose();
            }

            StartLoadingDlg("");
            T frm = createScreen();
            frm.TopLevel = false;
            frm.FormBorderStyle = FormBorderStyle.None;
            frm.Dock = DockStyle.Fill;
            frm.Tag = nMenuCode;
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

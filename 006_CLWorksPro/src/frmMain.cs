using System;
using System.Windows.Forms;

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
    }
}

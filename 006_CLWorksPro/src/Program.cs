using System;
using System.Windows.Forms;

namespace CL_Works_Pro
{
    static class Program
    {
        /// <summary>
        /// The program's start: runs the main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMain());
        }
    }
}

using AlteVik;
using System;
using System.Windows.Forms;

namespace CL_Works_Pro
{
    static class Program
    {
        /// <summary>
        /// The program's start: sets the app folders, loads the configuration (config DB -> main
        /// DB, PLU fields, scale list), shows the login when login is on, and runs the main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Config, Caption and Original ship beside the program; the settings, databases and
            // user files (Config, Data, Image ...) live under the same folder.
            AppPath.AppWorkingPath = Application.StartupPath;
            AppPath.AppDocumentPath = Application.StartupPath;

            // The database files are made from the schema when they are missing.
            DBManager.CDBCreator.CreateDatabaseFiles();

            // When the main DB cannot be loaded (it says why), the main window still opens so that
            // the database can be set in the Config menu.
            bool blLoaded = AppInitialize.LoadAppConfiguration();

            // The scale communication starts with the configuration it was given.
            frmMain.InitCommLibrary();

            UserInfo user = null;
            if (blLoaded && frmMain.GetUseLoginProperty())
            {
                using (frmLogin dlgLogin = new frmLogin())
                {
                    if (dlgLogin.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                    user = dlgLogin.User;
                }
            }

            Application.Run(new frmMain(user));
        }
    }
}

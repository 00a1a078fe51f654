/*
 * Runs the program's start-up path against a private program folder. Each test gets a fresh
 * temporary folder holding the schema and two config files copied from the build output, with the
 * static AppPath values pointing at it and database files created from the schema. The tests then
 * write to those databases or caption files, call the start-up, login and window code, and check
 * what it loaded. AppPath is shared static state, so the class sits in the "AppPath" collection
 * and the assembly runs no tests in parallel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AlteVik;
using AlteVik.AppScale;
using CL_Works_Pro;
using DBManager;
using Xunit;
using AppDefines = AlteVik.AppDefines;

// WinForms on Mono is not safe across threads: test classes that make forms must not run in
// parallel (the test host crashes when two of them open windows at once).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CLWorksPro.Tests
{
    /// <summary>
    /// The program's start through AlteVik (configuration, login, menus) and its settings and
    /// caption files, in a fresh program folder with database files made from the schema.
    /// </summary>
    [Collection("AppPath")]
    public class AlteVikTests : IDisposable
    {
        /// <summary>
        /// Temporary program folder for this instance. The GUID in its name keeps instances apart,
        /// and Dispose deletes it with all its contents.
        /// </summary>
        private readonly string m_strDir;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with newly created
        /// database files.
        /// </summary>
        public AlteVikTests()
        {
            string strBin = AppDomain.CurrentDomain.BaseDirectory;
            m_strDir = Path.Combine(Path.GetTempPath(), "clw-altevik-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(m_strDir, "Config"));
            File.Copy(Path.Combine(strBin, CDBCreator.SCHEMA_FILE_NAME), Path.Combine(m_strDir, CDBCreator.SCHEMA_FILE_NAME));
            File.Copy(Path.Combine(strBin, "Config", "Config.cfg"), Path.Combine(m_strDir, "Config", "Config.cfg"));
            File.Copy(Path.Combine(strBin, "Config", "ZaldetorMenu.ini"), Path.Combine(m_strDir, "Config", "ZaldetorMenu.ini"));

            // As Program.Main does.
            AppPath.AppConfigDBPath = null;
            // The working and document paths must be set before CreateDatabaseFiles runs, and the
            // test fails at once if that creation does not succeed.
            AppPath.AppWorkingPath = m_strDir;
            AppPath.AppDocumentPath = m_strDir;
            Assert.True(CDBCreator.CreateDatabaseFiles());
        }

        public void Dispose()
        {
            Directory.Delete(m_strDir, true);
        }

        [Fact]
        public void StartLoadsMainDBFromDBInfoAndScaleList()
        {
            // The config DB names the main DB; a name without a folder is taken from Data.
            Assert.True(AppFunctions.SetMainDBInfo((byte)AppDefines.AppDBType.MDB, "Shop.mdb", string.Empty));
            // Gives the name stored in DB_INFO a real file: MainData.mdb, which exists once the
            // database files are created, is copied as Shop.mdb into the Data folder.
            File.Copy(Path.Combine(AppPath.AppDataFolderPath, "MainData.mdb"), Path.Combine(AppPath.AppDataFolderPath, "Shop.mdb"));

            CDBManager manager = new CDBManager();
            int nDBID;
            DataTable dtScale;
            OpenMDB(Path.Combine(AppPath.AppDataFolderPath, "Shop.mdb"), manager, out nDBID);
            // SelectCmd returns 1 on success and fills dtScale with the table's columns, so the
            // new row can be built from them and written back with ExcuteCmd.
            Assert.Equal(1, manager.SelectCmd(nDBID, "TbScale", out dtScale));
            DataRow dr = dtScale.NewRow();
            dr["ScaleName"] = "Counter 1";
            dr["Model"] = "CL5000J";
            dr["ModelType"] = 1;
            dr["CommType"] = (int)ScaleNetworkType.TCPIP;
            dr["Country"] = "0";
            dr["Category"] = 0;
            dr["IPAddress"] = "127.0.0.1";
            dr["TCPPort"] = 20304;
            dr["Vender"] = "";
            dr["Ver1"] = "1";
            dr["Ver2"] = "0";
            dtScale.Rows.Add(dr);
            Assert.Equal(1, manager.ExcuteCmd(nDBID, "TbScale", dtScale));
            manager.CloseDB(nDBID);

            Assert.True(AppInitialize.LoadAppConfiguration());

            Assert.Equal(AppDefines.AppDBType.MDB, AppDatabase.GetMainDatabaseType());
            Assert.Equal(Path.Combine(AppPath.AppDataFolderPath, "Shop.mdb"), AppDatabase.GetMainDBSourcePath());
            Assert.Contains(ScaleManager.GetScaleList(), s => s.strScaleKey == "127.0.0.1_20304" && s.strName == "Counter 1");
        }

        [Fact]
        public void SetMainDBInfoOfTypeWithoutInsertKeepsStoredMainDB()
        {
            // Only the Access type has an insert: another type fails and leaves DB_INFO as it was.
            Assert.False(AppFunctions.SetMainDBInfo((byte)AppDefines.AppDBType.MSSQL, "Server1", "pw"));

            CDBManager manager = new CDBManager();
            int nDBID;
            DataTable dt;
            OpenMDB(AppPath.AppConfigDBPath, manager, out nDBID);
            Assert.Equal(1, manager.SelectCmdByQuery(nDBID, "Select * from DB_INFO", out dt));
            manager.CloseDB(nDBID);
            // Assert.Single also fails if a row was added, so DB_INFO must still hold just the one
            // entry naming MainData.mdb.
            Assert.Equal("MainData.mdb", Assert.Single(dt.Rows.Cast<DataRow>())["OLE_DATA_SOURCE"]);
        }

        /// <summary>
        /// Opens an Access file through OLE DB and returns the manager's id for it; the caller
        /// closes it with CloseDB.
        /// </summary>
        private static void OpenMDB(string strPath, CDBManager manager, out int nDBID)
        {
            DBManager.DBDefine.ConnectInfo_OLEDB info = new DBManager.DBDefine.ConnectInfo_OLEDB();
            info.strDataSource = strPath;
            Assert.Equal(1, manager.OpenDB((byte)AppDefines.AppDBConnectionType.OleDB, (byte)AppDefines.AppDBType.MDB, info, out nDBID));
        }

        [Fact]
        public void LoginAcceptsRightPasswordAndRefusesWrongOne()
        {
            Assert.True(AppInitialize.LoadAppConfiguration());

            // Users come from the databases created for this test, where admin/admin is a level-0
            // user with the configuration menu allowed.
            UserInfo user = frmLogin.CheckLogin("admin", "admin");
            Assert.NotNull(user);
            Assert.Equal(0, user.Level);
            Assert.True(user.GetMenuItemFlag("MENU_CONFIG"));

            Assert.Null(frmLogin.CheckLogin("admin", "wrong"));
            Assert.Null(frmLogin.CheckLogin("nobody", "admin"));
        }

        [Fact]
        public void MainWindowHidesMenuDeniedByMenuUseInfo()
        {
            // A level-1 user whose menu table allows the PLU menu and denies the configuration
            // menu.
            UserInfo user = new UserInfo("clerk", "pw", 1, new Dictionary<string, bool>()
            {
                { "MENU_PLU", true }, { "MENU_CONFIG", false },
            });

            using (frmMain main = new frmMain(user))
            {
                ToolStripMenuItem menuPLU = new ToolStripMenuItem("PLU") { Tag = CMenuCode.MENU_PLU };
                ToolStripMenuItem menuConfig = new ToolStripMenuItem("Config") { Tag = CMenuCode.MENU_CONFIG };
                // The items are added before Show, because the assertions expect the check to run
                // when the window appears and to match each item by its Tag.
                main.MainMenuStrip.Items.Add(menuPLU);
                main.MainMenuStrip.Items.Add(menuConfig);

                main.Show();
                // Processes pending messages so the window's show handling has run before
                // Available is read.
                Application.DoEvents();

                Assert.True(menuPLU.Available);
                Assert.False(menuConfig.Available);
                main.Close();
            }
        }

        [Fact]
        public void CaptionIsReadFromCaptionFileOfItsCategory()
        {
            // Caption files are read from Caption/<country code> under the program folder. Here
            // config.cap holds both the Login category and frmLogin's texts.
            string strCapDir = Path.Combine(m_strDir, "Caption", AppInformation.AppCountryCode.ToString());
            Directory.CreateDirectory(strCapDir);
            File.WriteAllText(Path.Combine(strCapDir, "config.cap"),
                "[Login]\nERROR_LOGIN = Falsches Passwort\n\n[frmLogin]\nfrmLogin=Anmelden\nbtnOK=Weiter\n");

            // A key in the [Login] section gives its text, and a missing key gives the default
            // passed in.
            Assert.Equal("Falsches Passwort", AppFunctions.GetCaption(AppDefines.AppCaptionCategory.Login, "ERROR_LOGIN", "Wrong"));
            Assert.Equal("Default", AppFunctions.GetCaption(AppDefines.AppCaptionCategory.Login, "MISSING", "Default"));

            using (frmLogin dlg = new frmLogin())
            {
                // The form's caption comes from the key named after the form, and each control's
                // text from the key named after the control, both in [frmLogin].
                Assert.Equal("Anmelden", dlg.Text);
                Assert.Equal("Weiter", dlg.Controls["btnOK"].Text);
            }
        }
    }
}

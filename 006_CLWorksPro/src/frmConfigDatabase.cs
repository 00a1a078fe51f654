/*
 * Lets the user edit the main database connection settings and save them when the host calls in.
 * When the form is first shown, it reads the stored main DB type and keeps only the tab page for
 * that type, filling the MDB page from the stored settings. The MDB page can pick a file, test a
 * connection, and save. The host starts a save through OnCallFunctions, which picks a save routine
 * from m_nDBType. For MDB, a successful test connection comes first, then the settings are stored
 * and the launcher's update step runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using AlteVik;
using AlteVik.AppDefines;

using DBManager;
using DBManager.DBDefine;

using CLLauncher;

using System.Data.OleDb;
using CL_Works_Pro.Properties;
using AppDefines = AlteVik.AppDefines;


namespace CL_Works_Pro
{
    public partial class frmConfigDatabase : Form, IDataTransaction
    {
        /// <summary>
        /// Set from the stored main DB type when the form is shown; it decides both which tab page
        /// is visible and which save routine runs.
        /// </summary>
        AppDefines.AppDBType m_nDBType;
        /// <summary>
        /// Replaced by a new manager on each MDB connection test.
        /// </summary>
        CDBManager m_DBConnection = null;

        /// <summary>
        /// Created anew on each successful MDB save, only to run its DoUpdates step.
        /// </summary>
        frmLauncher frmLauncher;

        public frmConfigDatabase()
        {
            InitializeComponent();
            
            // LoadCaption looks pages up by key in tabDBSetting.TabPages, so it has to run here,
            // while all three pages are still in the control; once ProcUpdateDBSetting has removed
            // two of them, those lookups would no longer find them.
            LoadCaption();

            // For the IR and AR country codes, every control on the form is mirrored to a
            // right-to-left layout.
            if (AppInformation.AppCountryCode == AppCountryCodeName.IR ||
                AppInformation.AppCountryCode == AppCountryCodeName.AR)
            {
                AppFunctions.SetRTLToAllControl(this.Controls);
            }
        }

        #region Common Functions

        private void frmConfigDatabase_Shown(object sender, EventArgs e)
        {
            m_nDBType = AppDatabase.GetMainDatabaseType();
            ProcUpdateDBSetting();
        }

        /// <summary>
        /// Entry point for the host: only AppFunc_ConfigDatabase does anything, running the save
        /// for the current DB type; any other code returns false.
        /// </summary>
        public bool OnCallFunctions(AppDefines.AppFuncCode functions)
        {
            bool bResult = false;

            switch (functions)
            {
                case AppDefines.AppFuncCode.AppFunc_ConfigDatabase:
                    bResult = ProcSaveDatabaseSetting();
                    break;
                default:
                    break;
            }

            return bResult;
        }

        /// <summary>
        /// Together with ReceiveDataFromMain, this completes the IDataTransaction contract: nothing
        /// is sent or received, and this method reports success.
        /// </summary>
        public bool SendDataToMain(AppDefines.AppFuncCode functions)
        {
            return true;
        }

        public void ReceiveDataFromMain(AppDefines.StRecvDataFromScale recvData)
        {
        }

        public void LoadCaption()
        {
            tabDBSetting.TabPages["tabMDB"].Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.DatabaseSetForm, "TAB_MDB", "MDB Connection Information");
            tabDBSetting.TabPages["tabSQL"].Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.DatabaseSetForm, "TAB_SQL", "MS-SQL Connection Information");
            tabDBSetting.TabPages["tabOracle"].Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.DatabaseSetForm, "TAB_ORACLE", "ORACLE Connection Information");

            lblMDBPath.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.DatabaseSetForm, "PATH", "Path:");
            lblMDBPassword.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.DatabaseSetForm, "PASSWORD", "Password:");

            lblSQLServerName.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.DatabaseSetForm, "SERVER_NAME", "Server Name(IP):");
            lblSQLInitialCatalog.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.DatabaseSetForm, "INITIAL_CATALOG", "Initial Catalog:");
            lblSQLUserID.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.DatabaseSetForm, "USER_ID", "User ID:");
            lblSQLPassword.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.DatabaseSetForm, "PASSWORD", "Password:");

            lblOracleUserID.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.DatabaseSetForm, "USER_ID", "User ID:");
            lblOraclePassword.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.DatabaseSetForm, "PASSWORD", "Password:");
            lblOracleTNSName.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.DatabaseSetForm, "TNS_NAME", "TNS Name:");
        }

        /// <summary>
        /// Closing the form is never blocked.
        /// </summary>
        public bool ConfirmCloseForm()
        {
            return true;
        }

#endregion

        #region Mouse Events

        /// <summary>
        /// This handler and the next two only switch the DB type in memory and rebuild the tab;
        /// nothing is stored until the save runs.
        /// </summary>
        private void btnMDB_Click(object sender, EventArgs e)
        {
            m_nDBType = AppDefines.AppDBType.MDB;
            ProcUpdateDBSetting();
        }

        private void btnSQLServer_Click(object sender, EventArgs e)
        {
            m_nDBType = AppDefines.AppDBType.MSSQL;
            ProcUpdateDBSetting();
        }

        private void btnOracle_Click(object sender, EventArgs e)
        {
            m_nDBType = AppDefines.AppDBType.ORACLE;
            ProcUpdateDBSetting();
        }

        private void ProcUpdateDBSetting()
        {
            // All three pages are taken out first, so the switch below leaves one visible page, or
            // none for MySQL. For example, with type MSSQL only tabSQL is added back, and the MDB
            // fields are not filled.
            this.tabDBSetting.TabPages.Remove(tabMDB);
            this.tabDBSetting.TabPages.Remove(tabSQL);
            this.tabDBSetting.TabPages.Remove(tabORACLE);

            switch (m_nDBType)
            {
                case AppDefines.AppDBType.None:
                // None shares the MDB branch, so a setup with no main DB yet opens on the MDB
                // page.
                case AppDefines.AppDBType.MDB:
                    this.tabDBSetting.TabPages.Add(tabMDB);
                    InitMDBDatabase();
                    break;
                case AppDefines.AppDBType.ORACLE:
                    this.tabDBSetting.TabPages.Add(tabORACLE);
                    break;
                case AppDefines.AppDBType.MSSQL:
                    this.tabDBSetting.TabPages.Add(tabSQL);
                    break;
                case AppDefines.AppDBType.MySQL:
                    break;
            }
        }

        /// <summary>
        /// Only None and MDB lead to a save routine; for the other types, the initial true is
        /// returned.
        /// </summary>
        private bool ProcSaveDatabaseSetting()
        {
            bool bResult = true;

            switch (m_nDBType)
            {
                case AppDefines.AppDBType.None:
                case AppDefines.AppDBType.MDB:
                    bResult = ProcSaveMDBSetting();
                    break;
                case AppDefines.AppDBType.ORACLE:
                    break;
                case AppDefines.AppDBType.MySQL:
                case AppDefines.AppDBType.MSSQL:
                    break;
            }

            return bResult;
        }

        #endregion

        #region MDB Setting

        private void InitMDBDatabase()
        {
            // With no main DB set yet (type NONE) the page starts empty.
            if (AppDatabase.AppDBConnectInfo() == null)
                return;
            txtMDBPath.Text = AppDatabase.GetMainDBSourcePath();                            // MDB 파일 경로
            txtMDBPassword.Text = AppDatabase.GetMainDBPassword();                          // MDB 파일 비밀번호
        }

        #endregion

        private void btnOpenMDB_Click(object sender, EventArgs e)
        {
            

            OpenFileDialog ofDialog = new OpenFileDialog();
            // The filter limits the dialog to .mdb files; if the dialog is cancelled, the path box
            // keeps its current text.
            ofDialog.Filter = "Microsoft Database|*.mdb";
            ofDialog.FileName = "*.mdb";

            if(ofDialog.ShowDialog() == DialogResult.OK)
            {

                txtMDBPath.Text = ofDialog.FileName;

            }
        }

        private void btnCheckMDBConnection_Click(object sender, EventArgs e)
        {
            // Tests whatever is typed in the boxes right now without storing it; the stored
            // settings are written only by ProcSaveMDBSetting.
            if (ProcCheckMDBConnection())
            {
                MessageBox.Show(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.DatabaseSetForm, "CONNECT_RESULT_OK", "Database connection is successed."), 
                    AppFunctions.GetCaption(AppDefines.AppCaptionCategory.DatabaseSetForm, "DBTEST_TITLE", "Database connection"),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.DatabaseSetForm, "CONNECT_RESULT_NO", "Could not connect to database."), 
                    AppFunctions.GetCaption(AppDefines.AppCaptionCategory.DatabaseSetForm, "DBTEST_TITLE", "Database connection"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// This opens a new CDBManager on every call, with the text box values in an OLE DB
        /// connection info of its own. It returns true only when OpenDB reports
        /// DB_CONNECTION_OK.
        /// </summary>
        private bool ProcCheckMDBConnection()
        {
            int nResult = 0;
            bool bConnect = false;

            m_DBConnection = new CDBManager();
            // A new connection info, so that the test leaves the stored main DB settings as they are.
            ConnectInfo_OLEDB stMDBConnection = new ConnectInfo_OLEDB();
            stMDBConnection.strDataSource = txtMDBPath.Text;                // DB Source Path
            stMDBConnection.strDBPassword = txtMDBPassword.Text;            // DB PASSWORD

            // This is the MDB page: the file is tested as an MDB over OLE DB, also while no main DB
            // is set yet (type NONE).
            if (m_DBConnection.OpenDB((Byte)AppDefines.AppDBConnectionType.OleDB, (Byte)AppDefines.AppDBType.MDB, stMDBConnection, out nResult) == (int)CDBDefine.DB_RETURNS.DB_CONNECTION_OK)
            {
                bConnect = true;
            }

            return bConnect;
        }
        
        /// <summary>
        /// The stored main DB changes only after a test connection with the same path and password
        /// succeeds; if the test fails, the user sees the error box and the host gets false.
        /// </summary>
        private bool ProcSaveMDBSetting()
        {
            bool bResult = true;

            if (ProcCheckMDBConnection())
            {
                // The path and password are stored as an MDB main DB before the launcher's
                // DoUpdates is called, and the method returns the result of DoUpdates.
                bResult = AppFunctions.SetMainDBInfo((Byte)AppDefines.AppDBType.MDB, txtMDBPath.Text, txtMDBPassword.Text);
                frmLauncher = new frmLauncher();
                bResult = frmLauncher.DoUpdates();
            }
            else
            {
                MessageBox.Show(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.DatabaseSetForm, "CONNECT_RESULT_NO", "Could not connect to database."), 
                    AppFunctions.GetCaption(AppDefines.AppCaptionCategory.DatabaseSetForm, "DBTEST_TITLE", "Database connection"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                bResult = false;
            }

            return bResult;
        }
    
       
    }
}

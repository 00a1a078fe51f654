/*
 * Manages login accounts in a grid. It reads the TbLogin table into a DataTable bound to the grid.
 * The Add, Modify and Delete buttons open dialogs or prompts, write TbLogin and TbMenuUseInfo
 * through one CDBManager connection, then read TbLogin again and rebind the grid. The connection
 * handle m_nDBID and the cached m_tblLogin are shared by every add, edit and delete path, so
 * LoadDataFromDB must run first, as the constructor does. Passwords are stored as a salted PBKDF2
 * string marked by a prefix, and CheckPassword also accepts older unmarked plain values. The Use
 * Login check box is saved only when the main form sends ConfirmDataFn.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Security.Cryptography;

using DBManager;
using AlteVik;
using AlteVik.AppDefines;
using AppStyle = AlteVik.AppStyle;

namespace CL_Works_Pro
{
    /// <summary>
    /// ZALDETOR-671 / Indicator Controller Program For ZALDETOR-671
    /// Class Name    : CL-Works Pro
    /// File Name     : FormCLConfigUser.cs
    /// Description   : CL-10 Form : 사용자 설정(SetLogin source Modify)
    /// </summary>

    #region Class frmConfigUser 사용자 설정
    public class frmConfigUser : Form, IDataTransaction
    {
        #region Definition
        /// <summary>
        /// 변수 ( Database핸들 )
        /// </summary>
        private CDBManager m_DBManager = new CDBManager();
        /// <summary>
        /// 관리자ID 정의
        /// </summary>
        private const string ADMIN_USER_ID = "admin";
        #endregion

        #region Properties ( Data )
        /// <summary>
        /// 변수 ( Database핸들번호 )
        /// </summary>
        private int m_nDBID;
        /// <summary>
        /// 변수 ( 로그인관련 데이타테이블 )
        /// </summary>
        private DataTable m_tblLogin;
        #endregion

        #region Method
        /// <summary>
        /// 초기화 함수
        /// </summary>
        public frmConfigUser(UserInfo user)
        {
            InitializeComponent();
            this.LoadCaption();
            // Reads TbLogin and binds it before the caption step below, since
            // LoadCaptionUserListView looks up grid columns that this binding creates.
            this.LoadDataFromDB();

            //  Check Admin User ( 관리자가 아니면 수정할 수 없도록 막음 )
            if ((user != null) && (user.Level > 0))
            {
                // A non-zero Level locks every editing control; a null user, or Level 0, leaves
                // them all enabled.
                this.btnAdd.Enabled = false;
                this.btnModify.Enabled = false;
                this.btnDelete.Enabled = false;
                this.checkUseLogin.Enabled = false;

            }

            // Check User Option (USE LOGIN)
            
            this.checkUseLogin.Checked = frmMain.GetUseLoginProperty();

            // Set Grid Style
            AppStyle.GridStyle.InitStyle(this.dgvDataView);
            this.LoadCaptionUserListView();
            if (AppInformation.AppCountryCode == AppCountryCodeName.AR ||
                AppInformation.AppCountryCode == AppCountryCodeName.IL)
            { 
                // Right-to-left layout is applied to every control only for the AR and IL country
                // codes.
                AppFunctions.SetRTLToAllControl(this.Controls);
            }
            
        }
        /// <summary>
        /// Replaces each grid header with a localized caption looked up by the column name of the
        /// bound login table.
        /// </summary>
        private void LoadCaptionUserListView()
        {
            // If no table was read there are no bound columns to caption.
            if (this.m_tblLogin == null)
                return;
            foreach (DataColumn col in this.m_tblLogin.Columns)
            {
                // Each DataTable column name must match a grid column created by the binding. The
                // caption key is the upper-cased column name, with the column name itself as
                // fallback text.
                this.dgvDataView.Columns[col.ColumnName].HeaderText = 
                    AppFunctions.GetCaption(AppCaptionCategory.Login, col.ColumnName.ToUpper()  , col.ColumnName);
            }
        }
        /// <summary>
        /// 작업 지시
        /// </summary>
        public bool OnCallFunctions(AppFuncCode functions)
        {
            bool rtn = false;

            // Only ConfirmDataFn is handled; any other code returns false and saves nothing.
            if (functions == AppFuncCode.ConfirmDataFn)
            {
                // Login을 사용 or 사용하지 않을지에 대해 속성 설정
                frmMain.SetUseLoginProperty(checkUseLogin.Checked);

                // Save Finish
                rtn = true;
            }

            return rtn;
        }
        /// <summary>
        /// 메인 Form에 필요한 값을 보낸다.
        /// </summary>
        /// <param name="functions"></param>
        public bool SendDataToMain(AppFuncCode functions)
        {
        	// Main Form으로 보낼 Parameter 없다
        	return true;        	
        }
        /// <summary>
        /// Main Form에 데이타 받아 처리한다.
        /// </summary>
        public void ReceiveDataFromMain(StRecvDataFromScale recvData)
        {
			// Main Form에서 보낸 Parameter 없다
        }
        /// <summary>
        /// 컨트롤 문자열 설정
        /// </summary>
        public void LoadCaption()
        {
            AppFunctions.SetCaption(AppCaptionCategory.ConfigUserForm, this);
        }

        /// <summary>
        /// 폼이 닫히기 전 실행됨
        /// </summary>
        /// <returns></returns>
        public bool ConfirmCloseForm()
        {
            // Closing is never blocked, because user changes are written to the database as soon
            // as each dialog or prompt is confirmed.
            return true;
        }
        #endregion

        #region User Login Configuration
        /// <summary>
        /// 사용자 데이타 가져오기 함수
        /// </summary>
        /// <returns></returns>
        public int LoadDataFromDB()
        {
            int rtn = 0;

            // Open DB
            m_DBManager.OpenDB((byte)AppDatabase.GetMainDBConnectionType(),
                               (byte)AppDatabase.GetMainDatabaseType(),
                               (object)AppDatabase.AppDBConnectInfo(),
                               out m_nDBID);

            // OpenDB sets m_nDBID; a value of 0 or below skips the read and returns 0 without a
            // message.
            if (m_nDBID > 0)
            {
                rtn = m_DBManager.SelectCmd(m_nDBID,"TbLogin",out m_tblLogin);

                // A SelectCmd result of 1 is treated as success; any other value is shown as a
                // read error and returned to the caller.
                if (rtn == 1)
                {
                    // Load list
                    this.dgvDataView.DataSource = this.m_tblLogin;
                }
                else
                {
                    MessageBox.Show(AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "ERROR_DB_READ", "Read Database is failed."),
                                    "CL-Works Pro",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
            }

            return rtn;
        }
        /// <summary>
        /// 문자열 값의 작은따옴표를 이스케이프한다.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            // Doubles each single quote so the value stays inside a quoted SQL or DataTable filter
            // literal, e.g. it's becomes it''s; null stays null.
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// 저장된 비밀번호의 형식 표시: PASSWORD_HASH_PREFIX + Base64(salt 16 bytes + PBKDF2-HMAC-SHA256 16 bytes),
        /// 48자로 TbLogin.UserPassword (VARCHAR(50)) 에 들어간다. 표시가 없는 값은 이전의 평문 비밀번호.
        /// </summary>
        private const string PASSWORD_HASH_PREFIX = "$p2$";
        /// <summary>
        /// Hashing and checking both read this count, so changing it makes every hash stored under
        /// the old count fail CheckPassword.
        /// </summary>
        private const int PASSWORD_HASH_ITERATIONS = 10000;
        /// <summary>
        /// 비밀번호를 새 salt 로 해시해서 저장할 문자열로 만든다.
        /// </summary>
        internal static string HashPassword(string password)
        {
            // A fresh 16-byte random salt on each call means the same password hashes to a
            // different string every time, so results can only be compared through CheckPassword.
            byte[] salt = new byte[16];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(salt);
            }
            byte[] stored = new byte[32];
            // Stored layout is bytes 0-15 salt and bytes 16-31 derived key; CheckPassword splits
            // the decoded bytes at the same offset.
            Buffer.BlockCopy(salt, 0, stored, 0, 16);
            Buffer.BlockCopy(DerivePasswordHash(password, salt), 0, stored, 16, 16);
            return PASSWORD_HASH_PREFIX + Convert.ToBase64String(stored);
        }
        /// <summary>
        /// 비밀번호와 salt 로 PBKDF2-HMAC-SHA256 16 bytes 를 만든다 (저장과 확인이 같이 쓴다).
        /// </summary>
        private static byte[] DerivePasswordHash(string password, byte[] salt)
        {
            // A null password is derived as the empty string.
            using (Rfc2898DeriveBytes pbkdf2 = new Rfc2898DeriveBytes(password ?? string.Empty, salt, PASSWORD_HASH_ITERATIONS, HashAlgorithmName.SHA256))
            {
                return pbkdf2.GetBytes(16);
            }
        }
        /// <summary>
        /// 입력한 비밀번호가 저장된 값 (해시, 또는 이전에 저장된 평문) 과 맞는지 확인한다.
        /// </summary>
        internal static bool CheckPassword(string storedPassword, string password)
        {
            // Values without the prefix are compared as plain text with ordinal, case-sensitive
            // equality. storedPassword must not be null, since StartsWith is called on it.
            if (!storedPassword.StartsWith(PASSWORD_HASH_PREFIX, StringComparison.Ordinal))
            {
                return storedPassword == password;
            }
            // Decoding throws FormatException if the text after the prefix is not Base64, and the
            // decoded value must hold at least 32 bytes for the copy and loop below.
            byte[] stored = Convert.FromBase64String(storedPassword.Substring(PASSWORD_HASH_PREFIX.Length));
            byte[] salt = new byte[16];
            Buffer.BlockCopy(stored, 0, salt, 0, 16);
            byte[] hash = DerivePasswordHash(password, salt);
            // XOR differences are ORed over all 16 bytes instead of returning at the first
            // mismatch; diff stays 0 only when every byte matches.
            int diff = 0;
            for (int i = 0; i < 16; i++)
            {
                diff |= hash[i] ^ stored[16 + i];
            }
            return diff == 0;
        }
        /// <summary>*
        /// 새로운 사용자 추가 */
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        private int AddNewUser(UserInfo user)
        {
            int rtn = 0;

            // 데이타 존재 유무 체크
            string strWhere = string.Format("{0} = '{1}'", "UserID", EscapeSqlText(user.UserID));

            DataRow[] row = this.m_tblLogin.Select(strWhere);

            if (row.Length == 0)
            {
                // With &&, TbMenuUseInfo is written only after the TbLogin insert returns 1.
                if (this.AddUserInfo(m_DBManager, m_nDBID, user) == 1
                    && this.AddMenuUseInfo(m_DBManager, m_nDBID, user) == 1)
                {
                    // After both inserts succeed, the login table is read again and rebound so the
                    // grid and later duplicate checks include the new row.
                    if (m_DBManager.SelectCmd(m_nDBID, "TbLogin", out m_tblLogin) == 1)
                    {
                        // Load list
                        this.dgvDataView.DataSource = this.m_tblLogin;
                    }
                    else
                    {
                        MessageBox.Show(AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "ERROR_DB_READ", "Read Database is failed."),
                                        "CL-Works Pro",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                    }
                }
                else
                {
                    MessageBox.Show(AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "ERR_FAIL", "Failed!"),
                                    "CL-Works Pro",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
            }
            else
            {
                MessageBox.Show(string.Format("ID : {0}\n\n",user.UserID) + AppFunctions.GetCaption(AppCaptionCategory.CommonCaption,"", "Already Exists!"),
                                "CL-Works Pro",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }

            return rtn;
        }

        private int AddUserInfo(CDBManager manager, int nDBID, UserInfo user)
        {
            // The password is hashed here, so user.Password must hold the entered text. Example:
            // ID it's at level 1 gives VALUES ('it''s', '$p2$…', 1).
            int rtn = 0;

            // INSERT INTO TbLogin (UserID, UserPassword, UserLevel) VALUES ('UserID', 'PasswordHash', 0)
            string strCommand = string.Format("INSERT INTO {0} ({1}, {2}, {3}) VALUES ('{4}', '{5}', {6})",
                                                "TbLogin",
                                                "UserID",
                                                "UserPassword",
                                                "UserLevel",
                                                EscapeSqlText(user.UserID),
                                                EscapeSqlText(HashPassword(user.Password)),
                                                user.Level);

            rtn = manager.ExcuteCmdByQuery(nDBID, strCommand);

            return rtn;
        }

        private int AddMenuUseInfo(CDBManager manager, int nDBID, UserInfo user)
        {
            // INSERT INTO TbMenuUseInfo (UserID, USE_REQ_LOCK) VALUES ('UserID', 100)
            StringBuilder sbCols = new StringBuilder(512);      // Coumn 문자열 생성용 ( INSERT INTO A (col1, col2,..., USE_REQ_LOCK) )
            StringBuilder sbValues = new StringBuilder(512);    // Values 문자열 생성용 ( VALUES('UserID', 100)
            StringBuilder sbCommand = new StringBuilder(512);   // Command 관리용

            // Each MenuUseInfo entry appends a column and a value, each followed by a comma and
            // space.
            sbCols.AppendFormat("INSERT INTO {0} ({1}, ", "TbMenuUseInfo", "UserID");
            sbValues.AppendFormat("VALUES ('{0}', ", EscapeSqlText(user.UserID));
            
            foreach (KeyValuePair<string, Boolean> menuUse in user.MenuUseInfo)
            {
                // 0 값 = Menu key(Cols)
                // 1 값 = 사용여부(Values)
                 sbCols.AppendFormat("{0}, ", menuUse.Key);                 
                 // Booleans are formatted by .NET as True or False. Example with one entry
                 // USE_REQ_LOCK true: INSERT INTO TbMenuUseInfo (UserID, USE_REQ_LOCK) VALUES
                 // ('u1', True).
                 sbValues.AppendFormat("{0}, ", menuUse.Value);
                 
            }

            // The last two characters of each builder are cut to drop the trailing comma and
            // space. With an empty MenuUseInfo the cut removes the separator after UserID, giving
            // a one-column insert.
            sbCommand.Append(sbCols.ToString(0, sbCols.Length-2));
            sbCommand.Append(") ");
            sbCommand.Append(sbValues.ToString(0, sbValues.Length-2));
            sbCommand.Append(")");
            
            return manager.ExcuteCmdByQuery(nDBID, sbCommand.ToString());
        }
        /// <summary>*
        /// 사용자 수정함수 */
        /// </summary>
        /// <param name="strUserID"></param>
        /// <param name="strPassword"></param>
        /// <param name="nLevel"></param>
        /// <returns></returns>
        private int EditUser(string strUserID, string strPassword, int nLevel)
        {
            int rtn = 0;

            // The grid's stored password string (a hash, or an older plain value) goes into the
            // dialog, together with that user's menu flags read through frmMain.
            frmConfigEditUser frm = new frmConfigEditUser(new UserInfo(strUserID,strPassword,nLevel,frmMain.GetMenuUseInfo(strUserID)));
            
            DialogResult answer = frm.ShowDialog();
            if (answer == DialogResult.OK)
            {
                // 비밀번호 칸은 저장된 값을 보여준다: 그대로인 해시는 그대로 두고, 그 밖에는 입력한 비밀번호를 해시한다.
                if (frm.User.Password != strPassword || !strPassword.StartsWith(PASSWORD_HASH_PREFIX, StringComparison.Ordinal))
                {
                    // So an unchanged older plain value is hashed on save, and any newly typed
                    // value is hashed because it differs from the stored one, even if it starts
                    // with the prefix.
                    frm.User.Password = HashPassword(frm.User.Password);
                }
                // UpdateUserInfo writes frm.User.Password exactly as given, so the hashing above
                // must come first. The table is read again only if both updates return 1.
                if (this.UpdateUserInfo(m_DBManager, m_nDBID, frm.User) == 1
                    && this.UpdateMenuUseInfo(m_DBManager, m_nDBID, frm.User) == 1)
                {
                    if (m_DBManager.SelectCmd(m_nDBID, "TbLogin", out m_tblLogin) == 1)
                    {
                        // Load list
                        this.dgvDataView.DataSource = this.m_tblLogin;
                    }
                    else
                    {
                        MessageBox.Show(AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "ERROR_DB_READ", "Read Database is failed."),
                                        "CL-Works Pro",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                    }
                }
                else
                {
                    //ERR_FAIL

                    MessageBox.Show(AppFunctions.GetCaption(AppCaptionCategory.CommonCaption,"ERR_FAIL","Failed!"),
                                    "CL-Works Pro",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
            }

            return rtn;
        }
    
        private int UpdateUserInfo(CDBManager manager, int nDBID, UserInfo user)
        {
            // The password is written unchanged, so the caller supplies the stored form. Rows are
            // matched by UserID.
            int rtn = 0;

            // UPDATE TbLogin SET UserPassword = 'PasswordHash', UserLevel = 0 WHERE UserID = 'UserID'
            string strCommand = string.Format("UPDATE {0} SET {1} = '{2}', {3} = {4} WHERE {5} = '{6}'",
                                                "TbLogin",
                                                "UserPassword",
                                                EscapeSqlText(user.Password),
                                                "UserLevel",
                                                user.Level,
                                                "UserID",
                                                EscapeSqlText(user.UserID));

            rtn = manager.ExcuteCmdByQuery(nDBID, strCommand);

            return rtn;
        }

        private int UpdateMenuUseInfo(CDBManager manager, int nDBID, UserInfo user)
        {
         
            // UPDATE TbMenuUseInfo SET USE_REQ_LOCK = 100 WHERE UserID = 'UserID'      
            StringBuilder sbCols = new StringBuilder(512);      // Coumn 문자열 생성용 ( UPDATE ... SET USE_REQ_LOCK = 100 ... USE_REQ_ENABLE_SETUP = 0 )
            StringBuilder sbCommand = new StringBuilder(512);   // Command 관리용

            sbCols.AppendFormat("UPDATE {0} SET ", "TbMenuUseInfo");

            // Each entry becomes key = value followed by a comma and space. Example: USE_REQ_LOCK
            // true and USE_REQ_ENABLE_SETUP false give SET USE_REQ_LOCK = True,
            // USE_REQ_ENABLE_SETUP = False.
            foreach (KeyValuePair<string, Boolean> menuUse in user.MenuUseInfo)
            {
                // 0 값 = Menu key
                sbCols.AppendFormat("{0} = {1}, ", menuUse.Key, menuUse.Value);
            }

            // Cuts the trailing comma and space before the WHERE clause is added.
            sbCommand.Append(sbCols.ToString(0, sbCols.Length - 2));
            sbCommand.AppendFormat(" WHERE {0} = '{1}'", "UserID", EscapeSqlText(user.UserID));

            return manager.ExcuteCmdByQuery(nDBID, sbCommand.ToString());
        }
        /// <summary>*
        /// 사용자 삭제 함수 */
        /// </summary>
        /// <param name="strUserID"></param>
        /// <returns></returns>
        private int DeleteUser(string strUserID)
        {
            int rtn = 0;

            // The == comparison is exact and ordinal, so only an ID spelled exactly as
            // ADMIN_USER_ID is refused.
            if (strUserID == ADMIN_USER_ID)
            {
                MessageBox.Show(AppFunctions.GetCaption(AppCaptionCategory.CommonCaption,"ERR_CAN_NOT_ADMIN_USER","Admin can not be deleted."),
                                "CL-Works Pro",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
            else
            {
                DialogResult answer = MessageBox.Show(AppFunctions.GetCaption(AppCaptionCategory.CommonCaption,"MSG_DELETE_USER","Are you sure to delete user?"),
                                                        "CL-Works Pro",
                                                        MessageBoxButtons.YesNo,
                                                        MessageBoxIcon.Question);
                if (answer == DialogResult.Yes)
                {
                    // With &&, the menu rows are deleted only after the TbLogin delete returns 1.
                    // The grid is reloaded only when both deletes return 1.
                    if (this.DeleteUserInfo(m_DBManager, m_nDBID, strUserID) == 1
                         && this.DeleteMenuUserInfo(m_DBManager, m_nDBID, strUserID) == 1)
                    {
                        if (m_DBManager.SelectCmd(m_nDBID, "TbLogin", out m_tblLogin) == 1)
                        {
                            // Load list
                            this.dgvDataView.DataSource = this.m_tblLogin;
                        }
                        else
                        {
                            MessageBox.Show(AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "ERROR_DB_READ", "Read Database is failed."),
                                            "CL-Works Pro",
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Error);
                        }
                    }
                }
            }

            return rtn;
        }
        /// <summary>*
        /// 사용자 지우기 / 해당 ID에 대한 사용자 정보를 삭제
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="nDBID"></param>
        /// <param name="strUserID"></param>
        /// <returns></returns>
        private int DeleteUserInfo(CDBManager manager, int nDBID, string strUserID)
        {
            int rtn = 0;

            // delete from TbLogin where UserID = 'UserID'
            string strCommand = string.Format("delete from {0} where {1} = '{2}'",
                                                "TbLogin",
                                                "UserID",
                                                EscapeSqlText(strUserID));

            rtn = manager.ExcuteCmdByQuery(nDBID, strCommand);

           return rtn;
        }
        /// <summary>*
        /// 메뉴사용 정보(리스트 컨트롤상에 Record 정보) 삭제 / 해당 ID에 대한 접근(메뉴목록) 정보를 삭제
        /// </summary>
        /// <returns></returns>
        private int DeleteMenuUserInfo(CDBManager manager, int nDBID, string strUserID)
        {
            int rtn = 0;

            // DELETE from TbMenuUseInfo where UserID = 'UserID'
            string strCommand = string.Format("DELETE from {0} where {1} = '{2}'",
                                                "TbMenuUseInfo",
                                                "UserID",
                                                EscapeSqlText(strUserID));

            // Removes every TbMenuUseInfo row for the ID, which is the per-user row that
            // AddMenuUseInfo inserts.
            rtn = manager.ExcuteCmdByQuery(nDBID, strCommand);

            return rtn;
        }
        /// <summary>
        /// 사용자 추가  *
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The parameterless dialog opens empty; on OK its User holds the entered password,
            // which AddUserInfo hashes.
            frmConfigEditUser frm = new frmConfigEditUser();
            DialogResult answer = frm.ShowDialog();
            if (answer == DialogResult.OK)
            {
                this.AddNewUser(frm.User);
            }
        }
        /// <summary>
        /// 사용자 삭제  *
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // MultiSelect is off and selection is full-row, so SelectedRows holds at most one row.
            if (dgvDataView.SelectedRows.Count > 0)
            {
                this.DeleteUser(dgvDataView.SelectedRows[0].Cells["UserID"].Value.ToType(string.Empty));
            }
        }
        /// <summary>
        /// 사용자 수정  *
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnModify_Click(object sender, EventArgs e)
        {
            if (this.dgvDataView.SelectedRows.Count > 0)
            {
                int idx = this.dgvDataView.SelectedRows[0].Index;
                // The UserPassword cell still holds the stored value, not the masked text, because
                // CellFormatting changes only what is painted.
                this.EditUser(this.dgvDataView.Rows[idx].Cells["UserID"].Value.ToType(string.Empty),
                              this.dgvDataView.Rows[idx].Cells["UserPassword"].Value.ToType(string.Empty),
                              this.dgvDataView.Rows[idx].Cells["UserLevel"  ].Value.ToType(-1));
                
                // Selects the row at the same position again, since EditUser may have rebound the
                // grid to a freshly read table.
                this.dgvDataView.Rows[idx].Selected = true;
            }
        }
        /// <summary>
        /// 사용자 수정 Double click  *
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvDataView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // PerformClick does nothing on a disabled button, so double-click editing is also
            // blocked for users whose buttons were disabled.
            this.btnModify.PerformClick();
        }
        /// <summary>
        /// Data 등록시 등록된 데이터로 View 다시 그리기  *
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvDataView_DataSourceChanged(object sender, EventArgs e)
        {
            // Runs each time DataSource is assigned (constructor and every reload). The three
            // named columns must exist in the bound table, or the column lookup yields null.
            DataGridView dgv = sender as DataGridView;

            dgv.Columns["UserID"      ].Width = 200;
            dgv.Columns["UserPassword"].Width = 300;
            dgv.Columns["UserLevel"   ].Width = 100;
        }
        /// <summary>
        /// 사용자 Password 표시  *
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvDataView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            DataGridView dgv = sender as DataGridView;
            // Only the painted text is replaced; null cells are not masked.
            if ( e.ColumnIndex == dgv.Columns["UserPassword"].Index && e.Value != null)
            {
                e.Value = "●●●●●●●●●●";
            }
        }
        #endregion

        #region Component Designer
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnModify;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.DataGridView dgvDataView;
        private System.Windows.Forms.GroupBox grpUser;
        private System.Windows.Forms.CheckBox checkUseLogin;

        protected override void Dispose(bool disposing)
        {
            // Only disposes components when called from Dispose(), not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The grid cannot be edited, added to or deleted from by the user, and
        /// it selects one whole row at a time, which the button handlers rely on.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnModify = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.dgvDataView = new System.Windows.Forms.DataGridView();
            this.grpUser = new System.Windows.Forms.GroupBox();
            this.checkUseLogin = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDataView)).BeginInit();
            this.grpUser.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(305, 304);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(100, 25);
            this.btnDelete.TabIndex = 6;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnModify
            // 
            this.btnModify.Location = new System.Drawing.Point(161, 304);
            this.btnModify.Name = "btnModify";
            this.btnModify.Size = new System.Drawing.Size(100, 25);
            this.btnModify.TabIndex = 5;
            this.btnModify.Text = "Modify";
            this.btnModify.UseVisualStyleBackColor = true;
            this.btnModify.Click += new System.EventHandler(this.btnModify_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(17, 304);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(100, 25);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // dgvDataView
            // 
            this.dgvDataView.AllowUserToAddRows = false;
            this.dgvDataView.AllowUserToDeleteRows = false;
            this.dgvDataView.AllowUserToOrderColumns = true;
            this.dgvDataView.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
            this.dgvDataView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvDataView.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                                    | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.dgvDataView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvDataView.BackgroundColor = System.Drawing.Color.White;
            this.dgvDataView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvDataView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            this.dgvDataView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dgvDataView.ColumnHeadersHeight = 30;
            this.dgvDataView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvDataView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvDataView.EnableHeadersVisualStyles = false;
            this.dgvDataView.GridColor = System.Drawing.Color.FromArgb(198, 198, 198);
            this.dgvDataView.Location = new System.Drawing.Point(17, 28);
            this.dgvDataView.MultiSelect = false;
            this.dgvDataView.Name = "dgvDataView";
            this.dgvDataView.RowHeadersVisible = false;
            this.dgvDataView.RowTemplate.Height = 23;
            this.dgvDataView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvDataView.Size = new System.Drawing.Size(388, 237);
            this.dgvDataView.TabIndex = 7;
            this.dgvDataView.DataSourceChanged += new System.EventHandler(this.dgvDataView_DataSourceChanged);
            this.dgvDataView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvDataView_CellDoubleClick);
            this.dgvDataView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvDataView_CellFormatting);
            // 
            // grpUser
            // 
            this.grpUser.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                                | System.Windows.Forms.AnchorStyles.Left;
            this.grpUser.Controls.Add(this.checkUseLogin);
            this.grpUser.Controls.Add(this.dgvDataView);
            this.grpUser.Controls.Add(this.btnDelete);
            this.grpUser.Controls.Add(this.btnAdd);
            this.grpUser.Controls.Add(this.btnModify);
            this.grpUser.Location = new System.Drawing.Point(12, 12);
            this.grpUser.Name = "grpUser";
            this.grpUser.Size = new System.Drawing.Size(436, 362);
            this.grpUser.TabIndex = 8;
            this.grpUser.TabStop = false;
            this.grpUser.Text = "User";
            // 
            // checkUseLogin
            // 
            this.checkUseLogin.AutoSize = true;
            this.checkUseLogin.Location = new System.Drawing.Point(171, 272);
            this.checkUseLogin.Name = "checkUseLogin";
            this.checkUseLogin.Size = new System.Drawing.Size(81, 16);
            this.checkUseLogin.TabIndex = 8;
            this.checkUseLogin.Text = "Use Login";
            this.checkUseLogin.UseVisualStyleBackColor = true;
            // 
            // frmConfigUser
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(469, 386);
            this.Controls.Add(this.grpUser);
            this.Name = "frmConfigUser";
            ((System.ComponentModel.ISupportInitialize)(this.dgvDataView)).EndInit();
            this.grpUser.ResumeLayout(false);
            this.grpUser.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
    #endregion
}

/*
 * Shows a fixed login dialog and checks the typed user ID and password against the rows of TbLogin
 * in the main database. btnOK_Click calls the static CheckLogin, which opens the database, builds
 * a UserInfo from the first row whose UserID matches and whose stored password passes
 * frmConfigUser.CheckPassword, then closes the database. On success User is set and the dialog
 * closes with DialogResult.OK; on failure it warns and stays open.
 */
using AlteVik;
using AlteVik.AppDefines;
using DBManager;
using System;
using System.Data;
using System.Windows.Forms;

namespace CL_Works_Pro
{
    /// <summary>
    /// 로그인 화면: 사용자 ID와 비밀번호를 TbLogin에서 확인한다.
    /// </summary>
    public class frmLogin : Form
    {
        private Label lblUserID;
        private Label lblPassword;
        private TextBox txtUserID;
        private TextBox txtPassword;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// 로그인한 사용자 (DialogResult.OK 일 때만 유효)
        /// </summary>
        public UserInfo User { get; private set; }

        public frmLogin()
        {
            InitializeComponent();
            AppFunctions.SetCaption(AppCaptionCategory.Login, this);
        }

        /// <summary>
        /// TbLogin에서 ID와 비밀번호를 확인하고, 맞으면 사용자 정보(메뉴 사용 정보 포함)를 반환한다.
        /// ID나 비밀번호가 틀리면 null.
        /// </summary>
        public static UserInfo CheckLogin(string strUserID, string strPassword)
        {
            UserInfo user = null;
            int nDBID = 0;
            DataTable tblLogin;
            CDBManager dbManager = new CDBManager();

            // Any result other than 1 gives a null user, the same as a wrong password, so callers
            // cannot tell the two apart.
            if (dbManager.OpenDB((byte)AppDatabase.GetMainDBConnectionType(), (byte)AppDatabase.GetMainDatabaseType(),
                AppDatabase.AppDBConnectInfo(), out nDBID) != 1)
            {
                return null;
            }

            if (dbManager.SelectCmd(nDBID, "TbLogin", out tblLogin) == 1)
            {
                foreach (DataRow dr in tblLogin.Rows)
                {
                    // 비밀번호는 해시로 저장된다 (frmConfigUser); 그 전에 평문으로 저장된 비밀번호도 맞춰 본다.
                    if (dr["UserID"].ToString() == strUserID && frmConfigUser.CheckPassword(dr["UserPassword"].ToString(), strPassword))
                    {
                        // UserInfo receives the password as typed, not the stored value from the
                        // row.
                        user = new UserInfo(strUserID, strPassword, Convert.ToInt32(dr["UserLevel"]), frmMain.GetMenuUseInfo(strUserID));
                        break;
                    }
                }
            }
            // Reached whether or not the select succeeded or a row matched.
            dbManager.CloseDB(nDBID);

            return user;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Only the ID is trimmed, so spaces around the password still count.
            this.User = CheckLogin(txtUserID.Text.Trim(), txtPassword.Text);

            if (this.User == null)
            {
                MessageBox.Show(this, AppFunctions.GetCaption(AppCaptionCategory.Login, "ERROR_LOGIN", "Wrong user ID or password."),
                                AppInfo.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtPassword.Clear();
                txtPassword.Focus();
                return;
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.lblUserID = new Label();
            this.lblPassword = new Label();
            this.txtUserID = new TextBox();
            this.txtPassword = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.lblUserID.Location = new System.Drawing.Point(20, 23);
            this.lblUserID.Name = "lblUserID";
            this.lblUserID.Size = new System.Drawing.Size(80, 20);
            this.lblUserID.Text = "User ID";

            this.lblPassword.Location = new System.Drawing.Point(20, 55);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(80, 20);
            this.lblPassword.Text = "Password";

            this.txtUserID.Location = new System.Drawing.Point(105, 20);
            this.txtUserID.Name = "txtUserID";
            this.txtUserID.Size = new System.Drawing.Size(160, 21);
            this.txtUserID.TabIndex = 0;

            this.txtPassword.Location = new System.Drawing.Point(105, 52);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(160, 21);
            this.txtPassword.TabIndex = 1;
            this.txtPassword.UseSystemPasswordChar = true;

            this.btnOK.Location = new System.Drawing.Point(105, 90);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(190, 90);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(290, 130);
            this.Controls.Add(this.lblUserID);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtUserID);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLogin";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Login";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

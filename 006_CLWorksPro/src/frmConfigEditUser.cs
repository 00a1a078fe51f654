/*
 * Builds the add-or-edit dialog for one user: ID, password, a level limited to 0–9 and one check
 * box per menu. The menu keys are read fresh from the column names of TbMenuUseInfo, except
 * UserID, each time the dialog is built. m_lstMenuKey is filled in the same order as the items of
 * chkListMenu, so index i in one matches index i in the other. User is set only when OK passes
 * validation, so a Cancel or a closed window leaves it null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using DBManager;
using AlteVik;
using AlteVik.AppDefines;

namespace CL_Works_Pro
{
    /// <summary>
    /// 사용자 추가/수정 창 (frmConfigUser): ID, 비밀번호, 레벨과 사용할 수 있는 메뉴.
    /// 메뉴 목록은 TbMenuUseInfo 의 컬럼 (UserID 외) 이다.
    /// </summary>
    public class frmConfigEditUser : Form
    {
        /// <summary>
        /// 입력한 사용자 (DialogResult.OK 일 때만 유효)
        /// </summary>
        public UserInfo User { get; private set; }

        /// <summary>
        /// chkListMenu 의 항목 순서대로의 메뉴 키
        /// </summary>
        private List<string> m_lstMenuKey = new List<string>();

        private Label lblUserID;
        private Label lblPassword;
        private Label lblLevel;
        private Label lblMenu;
        private TextBox txtUserID;
        private TextBox txtPassword;
        private NumericUpDown numLevel;
        private CheckedListBox chkListMenu;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// 새 사용자 추가 (모든 메뉴 사용)
        /// </summary>
        public frmConfigEditUser() : this(null)
        {
        }

        /// <summary>
        /// 사용자 수정 (ID 는 바꿀 수 없다)
        /// </summary>
        public frmConfigEditUser(UserInfo user)
        {
            InitializeComponent();
            AppFunctions.SetCaption(AppCaptionCategory.ConfigUserForm, this);

            if (user != null)
            {
                txtUserID.Text = user.UserID;
                // When editing, the ID cannot be changed here, so the UserInfo returned on OK
                // keeps the ID that was passed in, trimmed.
                txtUserID.ReadOnly = true;
                txtPassword.Text = user.Password;
                // NumericUpDown.Value throws if it is given a value outside Minimum..Maximum, so
                // the stored level is clamped first: 12 becomes 9 and -1 becomes 0.
                numLevel.Value = Math.Max(numLevel.Minimum, Math.Min(numLevel.Maximum, user.Level));
            }

            foreach (string strMenuKey in GetMenuKeys())
            {
                // A new user starts with every menu checked. An edited user starts with each menu
                // unchecked unless its MenuUseInfo holds that key, so a menu column added after
                // the user was saved shows unchecked.
                bool blUse = (user == null);
                if (user != null && user.MenuUseInfo != null && user.MenuUseInfo.ContainsKey(strMenuKey))
                {
                    blUse = user.MenuUseInfo[strMenuKey];
                }
                // The key and its check box are added together, which keeps the two lists aligned
                // by index for btnOK_Click.
                m_lstMenuKey.Add(strMenuKey);
                chkListMenu.Items.Add(AppFunctions.GetCaption(AppCaptionCategory.MainFrame, strMenuKey, strMenuKey), blUse);
            }
        }

        /// <summary>
        /// TbMenuUseInfo 의 메뉴 컬럼 이름들
        /// </summary>
        private static List<string> GetMenuKeys()
        {
            List<string> lstKey = new List<string>();
            int nDBID;
            DataTable tblMenuUse;
            CDBManager dbManager = new CDBManager();

            // A return of 1 is taken as success. If the open or the select fails, the list stays
            // empty, the dialog shows no menus, and OK saves an empty menu dictionary.
            if (dbManager.OpenDB((byte)AppDatabase.GetMainDBConnectionType(), (byte)AppDatabase.GetMainDatabaseType(),
                AppDatabase.AppDBConnectInfo(), out nDBID) == 1)
            {
                if (dbManager.SelectCmd(nDBID, "TbMenuUseInfo", out tblMenuUse) == 1)
                {
                    foreach (DataColumn col in tblMenuUse.Columns)
                    {
                        if (col.ColumnName != "UserID")
                        {
                            lstKey.Add(col.ColumnName);
                        }
                    }
                }
                // The connection is closed whether or not the select succeeded.
                dbManager.CloseDB(nDBID);
            }

            return lstKey;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string strUserID = txtUserID.Text.Trim();
            // Only the ID is required. A blank password is accepted, and unlike the ID the
            // password is not trimmed.
            if (strUserID.Length == 0)
            {
                MessageBox.Show(this, AppFunctions.GetCaption(AppCaptionCategory.ConfigUserForm, "ERR_NO_USER_ID", "Enter the user ID."),
                                "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtUserID.Focus();
                return;
            }

            Dictionary<string, bool> dicMenuUse = new Dictionary<string, bool>();
            for (int i = 0; i < m_lstMenuKey.Count; i++)
            {
                // The dictionary is rebuilt from the check boxes by index, so every key gets an
                // entry, including unchecked ones.
                dicMenuUse[m_lstMenuKey[i]] = chkListMenu.GetItemChecked(i);
            }

            this.User = new UserInfo(strUserID, txtPassword.Text, (int)numLevel.Value, dicMenuUse);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.lblUserID = new Label();
            this.lblPassword = new Label();
            this.lblLevel = new Label();
            this.lblMenu = new Label();
            this.txtUserID = new TextBox();
            this.txtPassword = new TextBox();
            this.numLevel = new NumericUpDown();
            this.chkListMenu = new CheckedListBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.numLevel)).BeginInit();
            this.SuspendLayout();

            this.lblUserID.Location = new System.Drawing.Point(20, 23);
            this.lblUserID.Name = "lblUserID";
            this.lblUserID.Size = new System.Drawing.Size(90, 20);
            this.lblUserID.Text = "User ID";

            this.lblPassword.Location = new System.Drawing.Point(20, 55);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(90, 20);
            this.lblPassword.Text = "Password";

            this.lblLevel.Location = new System.Drawing.Point(20, 87);
            this.lblLevel.Name = "lblLevel";
            this.lblLevel.Size = new System.Drawing.Size(90, 20);
            this.lblLevel.Text = "Level";

            this.lblMenu.Location = new System.Drawing.Point(20, 119);
            this.lblMenu.Name = "lblMenu";
            this.lblMenu.Size = new System.Drawing.Size(90, 20);
            this.lblMenu.Text = "Menu";

            this.txtUserID.Location = new System.Drawing.Point(115, 20);
            this.txtUserID.MaxLength = 50;
            this.txtUserID.Name = "txtUserID";
            this.txtUserID.Size = new System.Drawing.Size(180, 21);
            this.txtUserID.TabIndex = 0;

            this.txtPassword.Location = new System.Drawing.Point(115, 52);
            this.txtPassword.MaxLength = 50;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(180, 21);
            this.txtPassword.TabIndex = 1;
            this.txtPassword.UseSystemPasswordChar = true;

            this.numLevel.Location = new System.Drawing.Point(115, 84);
            this.numLevel.Maximum = 9;
            this.numLevel.Minimum = 0;
            this.numLevel.Name = "numLevel";
            this.numLevel.Size = new System.Drawing.Size(80, 21);
            this.numLevel.TabIndex = 2;

            this.chkListMenu.CheckOnClick = true;
            this.chkListMenu.Location = new System.Drawing.Point(115, 116);
            this.chkListMenu.Name = "chkListMenu";
            this.chkListMenu.Size = new System.Drawing.Size(180, 150);
            this.chkListMenu.TabIndex = 3;

            this.btnOK.Location = new System.Drawing.Point(115, 280);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(85, 25);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(210, 280);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(85, 25);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(320, 320);
            this.Controls.Add(this.lblUserID);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.lblLevel);
            this.Controls.Add(this.lblMenu);
            this.Controls.Add(this.txtUserID);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.numLevel);
            this.Controls.Add(this.chkListMenu);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmConfigEditUser";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "User";
            ((System.ComponentModel.ISupportInitialize)(this.numLevel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

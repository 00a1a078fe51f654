namespace CL_Works_Pro
{
    partial class frmConfigDatabase
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabDBSetting = new System.Windows.Forms.TabControl();
            this.tabMDB = new System.Windows.Forms.TabPage();
            this.btnCheckMDBConnection = new System.Windows.Forms.Button();
            this.btnOpenMDB = new System.Windows.Forms.Button();
            this.txtMDBPassword = new System.Windows.Forms.TextBox();
            this.txtMDBPath = new System.Windows.Forms.TextBox();
            this.lblMDBPassword = new System.Windows.Forms.Label();
            this.lblMDBPath = new System.Windows.Forms.Label();
            this.tabSQL = new System.Windows.Forms.TabPage();
            this.btnCheckMSSQLConnection = new System.Windows.Forms.Button();
            this.txtMSSQLCatalog = new System.Windows.Forms.TextBox();
            this.lblSQLInitialCatalog = new System.Windows.Forms.Label();
            this.txtMSSQLPassword = new System.Windows.Forms.TextBox();
            this.lblSQLPassword = new System.Windows.Forms.Label();
            this.txtMSSQLUserID = new System.Windows.Forms.TextBox();
            this.lblSQLUserID = new System.Windows.Forms.Label();
            this.txtMSSQLServerName = new System.Windows.Forms.TextBox();
            this.lblSQLServerName = new System.Windows.Forms.Label();
            this.tabORACLE = new System.Windows.Forms.TabPage();
            this.btnCheckOracleConnection = new System.Windows.Forms.Button();
            this.txtOraclePassword = new System.Windows.Forms.TextBox();
            this.lblOraclePassword = new System.Windows.Forms.Label();
            this.txtOracleUserID = new System.Windows.Forms.TextBox();
            this.lblOracleUserID = new System.Windows.Forms.Label();
            this.txtOracleTNSName = new System.Windows.Forms.TextBox();
            this.lblOracleTNSName = new System.Windows.Forms.Label();
            this.tabDBSetting.SuspendLayout();
            this.tabMDB.SuspendLayout();
            this.tabSQL.SuspendLayout();
            this.tabORACLE.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabDBSetting
            // 
            this.tabDBSetting.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabDBSetting.Controls.Add(this.tabMDB);
            this.tabDBSetting.Controls.Add(this.tabSQL);
            this.tabDBSetting.Controls.Add(this.tabORACLE);
            this.tabDBSetting.Location = new System.Drawing.Point(15, 10);
            this.tabDBSetting.Name = "tabDBSetting";
            this.tabDBSetting.SelectedIndex = 0;
            this.tabDBSetting.Size = new System.Drawing.Size(517, 146);
            this.tabDBSetting.TabIndex = 4;
            // 
            // tabMDB
            // 
            this.tabMDB.Controls.Add(this.btnCheckMDBConnection);
            this.tabMDB.Controls.Add(this.btnOpenMDB);
            this.tabMDB.Controls.Add(this.txtMDBPassword);
            this.tabMDB.Controls.Add(this.txtMDBPath);
            this.tabMDB.Controls.Add(this.lblMDBPassword);
            this.tabMDB.Controls.Add(this.lblMDBPath);
            this.tabMDB.Location = new System.Drawing.Point(4, 22);
            this.tabMDB.Name = "tabMDB";
            this.tabMDB.Padding = new System.Windows.Forms.Padding(3);
            this.tabMDB.Size = new System.Drawing.Size(509, 120);
            this.tabMDB.TabIndex = 0;
            this.tabMDB.Text = "MDB Connection Information";
            this.tabMDB.UseVisualStyleBackColor = true;
            // 
            // btnCheckMDBConnection
            // 
            this.btnCheckMDBConnection.BackgroundImage = global::CL_Works_Pro.Properties.Resources.popCheck;
            this.btnCheckMDBConnection.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnCheckMDBConnection.Location = new System.Drawing.Point(282, 63);
            this.btnCheckMDBConnection.Name = "btnCheckMDBConnection";
            this.btnCheckMDBConnection.Size = new System.Drawing.Size(32, 32);
            this.btnCheckMDBConnection.TabIndex = 8;
            this.btnCheckMDBConnection.UseVisualStyleBackColor = true;
            this.btnCheckMDBConnection.Click += new System.EventHandler(this.btnCheckMDBConnection_Click);
            // 
            // btnOpenMDB
            // 
            this.btnOpenMDB.Location = new System.Drawing.Point(397, 23);
            this.btnOpenMDB.Name = "btnOpenMDB";
            this.btnOpenMDB.Size = new System.Drawing.Size(32, 32);
            this.btnOpenMDB.TabIndex = 6;
            this.btnOpenMDB.Text = "...";
            this.btnOpenMDB.UseVisualStyleBackColor = true;
            this.btnOpenMDB.Click += new System.EventHandler(this.btnOpenMDB_Click);
            // 
            // txtMDBPassword
            // 
            this.txtMDBPassword.Enabled = false;
            this.txtMDBPassword.Location = new System.Drawing.Point(107, 69);
            this.txtMDBPassword.Name = "txtMDBPassword";
            this.txtMDBPassword.PasswordChar = '*';
            this.txtMDBPassword.Size = new System.Drawing.Size(166, 21);
            this.txtMDBPassword.TabIndex = 7;
            this.txtMDBPassword.UseSystemPasswordChar = true;
            // 
            // txtMDBPath
            // 
            this.txtMDBPath.Location = new System.Drawing.Point(107, 29);
            this.txtMDBPath.Name = "txtMDBPath";
            this.txtMDBPath.Size = new System.Drawing.Size(280, 21);
            this.txtMDBPath.TabIndex = 5;
            // 
            // lblMDBPassword
            // 
            this.lblMDBPassword.Location = new System.Drawing.Point(8, 69);
            this.lblMDBPassword.Name = "lblMDBPassword";
            this.lblMDBPassword.Size = new System.Drawing.Size(93, 21);
            this.lblMDBPassword.TabIndex = 0;
            this.lblMDBPassword.Text = "Password:";
            this.lblMDBPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblMDBPath
            // 
            this.lblMDBPath.Location = new System.Drawing.Point(9, 29);
            this.lblMDBPath.Name = "lblMDBPath";
            this.lblMDBPath.Size = new System.Drawing.Size(92, 21);
            this.lblMDBPath.TabIndex = 0;
            this.lblMDBPath.Text = "Path:";
            this.lblMDBPath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabSQL
            // 
            this.tabSQL.Controls.Add(this.btnCheckMSSQLConnection);
            this.tabSQL.Controls.Add(this.txtMSSQLCatalog);
            this.tabSQL.Controls.Add(this.lblSQLInitialCatalog);
            this.tabSQL.Controls.Add(this.txtMSSQLPassword);
            this.tabSQL.Controls.Add(this.lblSQLPassword);
            this.tabSQL.Controls.Add(this.txtMSSQLUserID);
            this.tabSQL.Controls.Add(this.lblSQLUserID);
            this.tabSQL.Controls.Add(this.txtMSSQLServerName);
            this.tabSQL.Controls.Add(this.lblSQLServerName);
            this.tabSQL.Location = new System.Drawing.Point(4, 22);
            this.tabSQL.Name = "tabSQL";
            this.tabSQL.Padding = new System.Windows.Forms.Padding(3);
            this.tabSQL.Size = new System.Drawing.Size(509, 158);
            this.tabSQL.TabIndex = 1;
            this.tabSQL.Text = "SQL Connection Information";
            this.tabSQL.UseVisualStyleBackColor = true;
            // 
            // btnCheckMSSQLConnection
            // 
            this.btnCheckMSSQLConnection.BackgroundImage = global::CL_Works_Pro.Properties.Resources.menuDeleteCheck;
            this.btnCheckMSSQLConnection.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnCheckMSSQLConnection.Location = new System.Drawing.Point(252, 99);
            this.btnCheckMSSQLConnection.Name = "btnCheckMSSQLConnection";
            this.btnCheckMSSQLConnection.Size = new System.Drawing.Size(32, 32);
            this.btnCheckMSSQLConnection.TabIndex = 13;
            this.btnCheckMSSQLConnection.UseVisualStyleBackColor = true;
            // 
            // txtMSSQLCatalog
            // 
            this.txtMSSQLCatalog.Location = new System.Drawing.Point(130, 45);
            this.txtMSSQLCatalog.Name = "txtMSSQLCatalog";
            this.txtMSSQLCatalog.Size = new System.Drawing.Size(116, 21);
            this.txtMSSQLCatalog.TabIndex = 10;
            // 
            // lblSQLInitialCatalog
            // 
            this.lblSQLInitialCatalog.Location = new System.Drawing.Point(6, 45);
            this.lblSQLInitialCatalog.Name = "lblSQLInitialCatalog";
            this.lblSQLInitialCatalog.Size = new System.Drawing.Size(118, 21);
            this.lblSQLInitialCatalog.TabIndex = 14;
            this.lblSQLInitialCatalog.Text = "Initial Catalog:";
            this.lblSQLInitialCatalog.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMSSQLPassword
            // 
            this.txtMSSQLPassword.Location = new System.Drawing.Point(130, 105);
            this.txtMSSQLPassword.Name = "txtMSSQLPassword";
            this.txtMSSQLPassword.Size = new System.Drawing.Size(116, 21);
            this.txtMSSQLPassword.TabIndex = 12;
            this.txtMSSQLPassword.UseSystemPasswordChar = true;
            // 
            // lblSQLPassword
            // 
            this.lblSQLPassword.Location = new System.Drawing.Point(6, 105);
            this.lblSQLPassword.Name = "lblSQLPassword";
            this.lblSQLPassword.Size = new System.Drawing.Size(118, 21);
            this.lblSQLPassword.TabIndex = 12;
            this.lblSQLPassword.Text = "Password:";
            this.lblSQLPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMSSQLUserID
            // 
            this.txtMSSQLUserID.Location = new System.Drawing.Point(130, 75);
            this.txtMSSQLUserID.Name = "txtMSSQLUserID";
            this.txtMSSQLUserID.Size = new System.Drawing.Size(116, 21);
            this.txtMSSQLUserID.TabIndex = 11;
            // 
            // lblSQLUserID
            // 
            this.lblSQLUserID.Location = new System.Drawing.Point(6, 75);
            this.lblSQLUserID.Name = "lblSQLUserID";
            this.lblSQLUserID.Size = new System.Drawing.Size(118, 21);
            this.lblSQLUserID.TabIndex = 10;
            this.lblSQLUserID.Text = "User ID:";
            this.lblSQLUserID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMSSQLServerName
            // 
            this.txtMSSQLServerName.Location = new System.Drawing.Point(130, 15);
            this.txtMSSQLServerName.Name = "txtMSSQLServerName";
            this.txtMSSQLServerName.Size = new System.Drawing.Size(280, 21);
            this.txtMSSQLServerName.TabIndex = 9;
            // 
            // lblSQLServerName
            // 
            this.lblSQLServerName.Location = new System.Drawing.Point(6, 15);
            this.lblSQLServerName.Name = "lblSQLServerName";
            this.lblSQLServerName.Size = new System.Drawing.Size(118, 21);
            this.lblSQLServerName.TabIndex = 8;
            this.lblSQLServerName.Text = "Server Name(IP):";
            this.lblSQLServerName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabORACLE
            // 
            this.tabORACLE.Controls.Add(this.btnCheckOracleConnection);
            this.tabORACLE.Controls.Add(this.txtOraclePassword);
            this.tabORACLE.Controls.Add(this.lblOraclePassword);
            this.tabORACLE.Controls.Add(this.txtOracleUserID);
            this.tabORACLE.Controls.Add(this.lblOracleUserID);
            this.tabORACLE.Controls.Add(this.txtOracleTNSName);
            this.tabORACLE.Controls.Add(this.lblOracleTNSName);
            this.tabORACLE.Location = new System.Drawing.Point(4, 22);
            this.tabORACLE.Name = "tabORACLE";
            this.tabORACLE.Size = new System.Drawing.Size(509, 158);
            this.tabORACLE.TabIndex = 2;
            this.tabORACLE.Text = "ORACLE Connection Information";
            this.tabORACLE.UseVisualStyleBackColor = true;
            // 
            // btnCheckOracleConnection
            // 
            this.btnCheckOracleConnection.BackgroundImage = global::CL_Works_Pro.Properties.Resources.menuDeleteCheck;
            this.btnCheckOracleConnection.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnCheckOracleConnection.Location = new System.Drawing.Point(252, 78);
            this.btnCheckOracleConnection.Name = "btnCheckOracleConnection";
            this.btnCheckOracleConnection.Size = new System.Drawing.Size(32, 32);
            this.btnCheckOracleConnection.TabIndex = 17;
            this.btnCheckOracleConnection.UseVisualStyleBackColor = true;
            // 
            // txtOraclePassword
            // 
            this.txtOraclePassword.Location = new System.Drawing.Point(130, 84);
            this.txtOraclePassword.Name = "txtOraclePassword";
            this.txtOraclePassword.Size = new System.Drawing.Size(116, 21);
            this.txtOraclePassword.TabIndex = 16;
            this.txtOraclePassword.UseSystemPasswordChar = true;
            // 
            // lblOraclePassword
            // 
            this.lblOraclePassword.Location = new System.Drawing.Point(24, 88);
            this.lblOraclePassword.Name = "lblOraclePassword";
            this.lblOraclePassword.Size = new System.Drawing.Size(100, 17);
            this.lblOraclePassword.TabIndex = 6;
            this.lblOraclePassword.Text = "Password:";
            this.lblOraclePassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtOracleUserID
            // 
            this.txtOracleUserID.Location = new System.Drawing.Point(130, 51);
            this.txtOracleUserID.Name = "txtOracleUserID";
            this.txtOracleUserID.Size = new System.Drawing.Size(116, 21);
            this.txtOracleUserID.TabIndex = 15;
            // 
            // lblOracleUserID
            // 
            this.lblOracleUserID.Location = new System.Drawing.Point(24, 53);
            this.lblOracleUserID.Name = "lblOracleUserID";
            this.lblOracleUserID.Size = new System.Drawing.Size(100, 17);
            this.lblOracleUserID.TabIndex = 4;
            this.lblOracleUserID.Text = "User ID:";
            this.lblOracleUserID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtOracleTNSName
            // 
            this.txtOracleTNSName.Location = new System.Drawing.Point(130, 18);
            this.txtOracleTNSName.Name = "txtOracleTNSName";
            this.txtOracleTNSName.Size = new System.Drawing.Size(280, 21);
            this.txtOracleTNSName.TabIndex = 14;
            // 
            // lblOracleTNSName
            // 
            this.lblOracleTNSName.Location = new System.Drawing.Point(24, 20);
            this.lblOracleTNSName.Name = "lblOracleTNSName";
            this.lblOracleTNSName.Size = new System.Drawing.Size(100, 17);
            this.lblOracleTNSName.TabIndex = 2;
            this.lblOracleTNSName.Text = "TNS Name:";
            this.lblOracleTNSName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // frmConfigDatabase
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(542, 170);
            this.Controls.Add(this.tabDBSetting);
            this.Name = "frmConfigDatabase";
            this.Text = "frmConfigDatabase";
            this.Shown += new System.EventHandler(this.frmConfigDatabase_Shown);
            this.tabDBSetting.ResumeLayout(false);
            this.tabMDB.ResumeLayout(false);
            this.tabMDB.PerformLayout();
            this.tabSQL.ResumeLayout(false);
            this.tabSQL.PerformLayout();
            this.tabORACLE.ResumeLayout(false);
            this.tabORACLE.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabDBSetting;
        private System.Windows.Forms.TabPage tabMDB;
        private System.Windows.Forms.TabPage tabSQL;
        private System.Windows.Forms.TabPage tabORACLE;
        private System.Windows.Forms.Button btnOpenMDB;
        private System.Windows.Forms.TextBox txtMDBPath;
        private System.Windows.Forms.Label lblMDBPath;
        private System.Windows.Forms.Button btnCheckMDBConnection;
        private System.Windows.Forms.TextBox txtMDBPassword;
        private System.Windows.Forms.Label lblMDBPassword;
        private System.Windows.Forms.Button btnCheckOracleConnection;
        private System.Windows.Forms.TextBox txtOraclePassword;
        private System.Windows.Forms.Label lblOraclePassword;
        private System.Windows.Forms.TextBox txtOracleUserID;
        private System.Windows.Forms.Label lblOracleUserID;
        private System.Windows.Forms.TextBox txtOracleTNSName;
        private System.Windows.Forms.Label lblOracleTNSName;
        private System.Windows.Forms.Button btnCheckMSSQLConnection;
        private System.Windows.Forms.TextBox txtMSSQLCatalog;
        private System.Windows.Forms.Label lblSQLInitialCatalog;
        private System.Windows.Forms.TextBox txtMSSQLPassword;
        private System.Windows.Forms.Label lblSQLPassword;
        private System.Windows.Forms.TextBox txtMSSQLUserID;
        private System.Windows.Forms.Label lblSQLUserID;
        private System.Windows.Forms.TextBox txtMSSQLServerName;
        private System.Windows.Forms.Label lblSQLServerName;
    }
}

namespace CL_Works_Pro
{
    partial class frmSelectKeyPadLayout
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSelectKeyPadLayout));
            this.btnOK = new System.Windows.Forms.Button();
            this.lstviewCL5000 = new System.Windows.Forms.ListView();
            this.imglstKeyPadLayout = new System.Windows.Forms.ImageList(this.components);
            this.btnCancel = new System.Windows.Forms.Button();
            this.tabKeypad = new System.Windows.Forms.TabControl();
            this.tabSelf100 = new System.Windows.Forms.TabPage();
            this.lstviewSelf100 = new System.Windows.Forms.ListView();
            this.tabCL3000 = new System.Windows.Forms.TabPage();
            this.lstviewCL3000 = new System.Windows.Forms.ListView();
            this.tabCL5000 = new System.Windows.Forms.TabPage();
            this.tabCL7000 = new System.Windows.Forms.TabPage();
            this.lstviewCL7000 = new System.Windows.Forms.ListView();
            this.tabCL8000 = new System.Windows.Forms.TabPage();
            this.lstviewCL8000 = new System.Windows.Forms.ListView();
            this.cmbSelectModel = new System.Windows.Forms.ComboBox();
            this.lblModel = new System.Windows.Forms.Label();
            this.lblType = new System.Windows.Forms.Label();
            this.lblKeypadType = new System.Windows.Forms.Label();
            this.cmbKeypadType = new System.Windows.Forms.ComboBox();
            this.cmbSelectType = new System.Windows.Forms.ComboBox();
            this.tabKeypad.SuspendLayout();
            this.tabSelf100.SuspendLayout();
            this.tabCL3000.SuspendLayout();
            this.tabCL5000.SuspendLayout();
            this.tabCL7000.SuspendLayout();
            this.tabCL8000.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(366, 381);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(120, 34);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // lstviewCL5000
            // 
            this.lstviewCL5000.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstviewCL5000.HideSelection = false;
            this.lstviewCL5000.LargeImageList = this.imglstKeyPadLayout;
            this.lstviewCL5000.Location = new System.Drawing.Point(3, 3);
            this.lstviewCL5000.MultiSelect = false;
            this.lstviewCL5000.Name = "lstviewCL5000";
            this.lstviewCL5000.Size = new System.Drawing.Size(593, 309);
            this.lstviewCL5000.TabIndex = 0;
            this.lstviewCL5000.UseCompatibleStateImageBehavior = false;
            this.lstviewCL5000.DoubleClick += new System.EventHandler(this.btnOK_Click);
            // 
            // imglstKeyPadLayout
            // 
            this.imglstKeyPadLayout.ImageSize = new System.Drawing.Size(64, 64);
            this.imglstKeyPadLayout.Images.AddRange(Properties.Resources.KeyPadLayoutImages);
            this.imglstKeyPadLayout.TransparentColor = System.Drawing.Color.Transparent;
            this.imglstKeyPadLayout.Images.SetKeyName(0, "keypad_blank.png");
            this.imglstKeyPadLayout.Images.SetKeyName(1, "keypad_bench.png");
            this.imglstKeyPadLayout.Images.SetKeyName(2, "keypad_poll.png");
            this.imglstKeyPadLayout.Images.SetKeyName(3, "keypad_hanging.png");
            this.imglstKeyPadLayout.Images.SetKeyName(4, "keypad_self.png");
            this.imglstKeyPadLayout.Images.SetKeyName(5, "keypad_doublebody.png");
            this.imglstKeyPadLayout.Images.SetKeyName(6, "keypad_cl7200.png");
            this.imglstKeyPadLayout.Images.SetKeyName(7, "keypad_cl7200_6X3.png");
            this.imglstKeyPadLayout.Images.SetKeyName(8, "keypad_cl7200_7X4.png");
            this.imglstKeyPadLayout.Images.SetKeyName(9, "keypad_cl7200_8X5.png");
            this.imglstKeyPadLayout.Images.SetKeyName(10, "keypad_cl7200_9X6.png");
            this.imglstKeyPadLayout.Images.SetKeyName(11, "keypad_cl7200_Alphabet_8x4.png");
            this.imglstKeyPadLayout.Images.SetKeyName(12, "keypad_cl5200n_hanging_12x6.png");
            this.imglstKeyPadLayout.Images.SetKeyName(13, "keypad_cl5200n_bench_9x6.png");
            this.imglstKeyPadLayout.Images.SetKeyName(14, "keypad_1x1.png");
            this.imglstKeyPadLayout.Images.SetKeyName(15, "keypad_2x1.png");
            this.imglstKeyPadLayout.Images.SetKeyName(16, "keypad_3x2.png");
            this.imglstKeyPadLayout.Images.SetKeyName(17, "keypad_4x2.png");
            this.imglstKeyPadLayout.Images.SetKeyName(18, "keypad_5x3.png");
            this.imglstKeyPadLayout.Images.SetKeyName(19, "keypad_8x6.png");
            this.imglstKeyPadLayout.Images.SetKeyName(20, "keypad_7x5.png");
            this.imglstKeyPadLayout.Images.SetKeyName(21, "keypad_5x4.png");
            this.imglstKeyPadLayout.Images.SetKeyName(22, "keypad_11x7.png");
            this.imglstKeyPadLayout.Images.SetKeyName(23, "keypad_9x6.png");
            this.imglstKeyPadLayout.Images.SetKeyName(24, "keypad_5x6.png");
            this.imglstKeyPadLayout.Images.SetKeyName(25, "keypad_4x5.png");
            this.imglstKeyPadLayout.Images.SetKeyName(26, "keypad_3x3.png");
            this.imglstKeyPadLayout.Images.SetKeyName(27, "keypad_2x2.png");
            this.imglstKeyPadLayout.Images.SetKeyName(28, "keypad_6x4.png");
            this.imglstKeyPadLayout.Images.SetKeyName(29, "keypad_3x2.png");
            this.imglstKeyPadLayout.Images.SetKeyName(30, "keypad_4x3.png");
            this.imglstKeyPadLayout.Images.SetKeyName(31, "keypad_5x4.png");
            this.imglstKeyPadLayout.Images.SetKeyName(32, "keypad_cl8000_extendedType_15in_7x5.png");
            this.imglstKeyPadLayout.Images.SetKeyName(33, "keypad_cl8000_extendedType_15in_6x4.png");
            this.imglstKeyPadLayout.Images.SetKeyName(34, "keypad_cl8000_extendedType_15in_5x3.png");
            this.imglstKeyPadLayout.Images.SetKeyName(35, "keypad_cl8000_extendedType_15in_4x2.png");
            this.imglstKeyPadLayout.Images.SetKeyName(36, "keypad_cl8000_extendedType_10in_5x4.png");
            this.imglstKeyPadLayout.Images.SetKeyName(37, "keypad_cl8000_extendedType_10in_4x4.png");
            this.imglstKeyPadLayout.Images.SetKeyName(38, "keypad_cl8000_extendedType_10in_3x3.png");
            this.imglstKeyPadLayout.Images.SetKeyName(39, "keypad_cl8000_extendedType_10in_3x2.png");
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(492, 381);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(120, 34);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // tabKeypad
            // 
            this.tabKeypad.Controls.Add(this.tabSelf100);
            this.tabKeypad.Controls.Add(this.tabCL3000);
            this.tabKeypad.Controls.Add(this.tabCL5000);
            this.tabKeypad.Controls.Add(this.tabCL7000);
            this.tabKeypad.Controls.Add(this.tabCL8000);
            this.tabKeypad.Location = new System.Drawing.Point(2, 2);
            this.tabKeypad.Name = "tabKeypad";
            this.tabKeypad.SelectedIndex = 0;
            this.tabKeypad.Size = new System.Drawing.Size(607, 341);
            this.tabKeypad.TabIndex = 3;
            this.tabKeypad.SelectedIndexChanged += new System.EventHandler(this.tabKeypad_SelectedIndexChanged);
            // 
            // tabSelf100
            // 
            this.tabSelf100.Controls.Add(this.lstviewSelf100);
            this.tabSelf100.Location = new System.Drawing.Point(4, 22);
            this.tabSelf100.Name = "tabSelf100";
            this.tabSelf100.Padding = new System.Windows.Forms.Padding(3);
            this.tabSelf100.Size = new System.Drawing.Size(599, 315);
            this.tabSelf100.TabIndex = 3;
            this.tabSelf100.Text = "Self100";
            this.tabSelf100.UseVisualStyleBackColor = true;
            // 
            // lstviewSelf100
            // 
            this.lstviewSelf100.HideSelection = false;
            this.lstviewSelf100.LargeImageList = this.imglstKeyPadLayout;
            this.lstviewSelf100.Location = new System.Drawing.Point(3, 3);
            this.lstviewSelf100.Name = "lstviewSelf100";
            this.lstviewSelf100.Size = new System.Drawing.Size(593, 309);
            this.lstviewSelf100.TabIndex = 1;
            this.lstviewSelf100.UseCompatibleStateImageBehavior = false;
            // 
            // tabCL3000
            // 
            this.tabCL3000.Controls.Add(this.lstviewCL3000);
            this.tabCL3000.Location = new System.Drawing.Point(4, 22);
            this.tabCL3000.Name = "tabCL3000";
            this.tabCL3000.Size = new System.Drawing.Size(599, 315);
            this.tabCL3000.TabIndex = 2;
            this.tabCL3000.Text = "CL3000 Series";
            this.tabCL3000.UseVisualStyleBackColor = true;
            // 
            // lstviewCL3000
            // 
            this.lstviewCL3000.HideSelection = false;
            this.lstviewCL3000.LargeImageList = this.imglstKeyPadLayout;
            this.lstviewCL3000.Location = new System.Drawing.Point(3, 3);
            this.lstviewCL3000.Name = "lstviewCL3000";
            this.lstviewCL3000.Size = new System.Drawing.Size(593, 309);
            this.lstviewCL3000.TabIndex = 0;
            this.lstviewCL3000.UseCompatibleStateImageBehavior = false;
            this.lstviewCL3000.DoubleClick += new System.EventHandler(this.btnOK_Click);
            // 
            // tabCL5000
            // 
            this.tabCL5000.Controls.Add(this.lstviewCL5000);
            this.tabCL5000.Location = new System.Drawing.Point(4, 22);
            this.tabCL5000.Name = "tabCL5000";
            this.tabCL5000.Padding = new System.Windows.Forms.Padding(3);
            this.tabCL5000.Size = new System.Drawing.Size(599, 315);
            this.tabCL5000.TabIndex = 0;
            this.tabCL5000.Text = "CL5000 Series";
            this.tabCL5000.UseVisualStyleBackColor = true;
            // 
            // tabCL7000
            // 
            this.tabCL7000.Controls.Add(this.lstviewCL7000);
            this.tabCL7000.Location = new System.Drawing.Point(4, 22);
            this.tabCL7000.Name = "tabCL7000";
            this.tabCL7000.Padding = new System.Windows.Forms.Padding(3);
            this.tabCL7000.Size = new System.Drawing.Size(599, 315);
            this.tabCL7000.TabIndex = 1;
            this.tabCL7000.Text = "CL7200 Series";
            this.tabCL7000.UseVisualStyleBackColor = true;
            // 
            // lstviewCL7000
            // 
            this.lstviewCL7000.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstviewCL7000.HideSelection = false;
            this.lstviewCL7000.LargeImageList = this.imglstKeyPadLayout;
            this.lstviewCL7000.Location = new System.Drawing.Point(3, 3);
            this.lstviewCL7000.MultiSelect = false;
            this.lstviewCL7000.Name = "lstviewCL7000";
            this.lstviewCL7000.Size = new System.Drawing.Size(593, 309);
            this.lstviewCL7000.TabIndex = 1;
            this.lstviewCL7000.UseCompatibleStateImageBehavior = false;
            this.lstviewCL7000.DoubleClick += new System.EventHandler(this.btnOK_Click);
            // 
            // tabCL8000
            // 
            this.tabCL8000.Controls.Add(this.lstviewCL8000);
            this.tabCL8000.Location = new System.Drawing.Point(4, 22);
            this.tabCL8000.Name = "tabCL8000";
            this.tabCL8000.Size = new System.Drawing.Size(599, 315);
            this.tabCL8000.TabIndex = 4;
            this.tabCL8000.Text = "CL8000 Series";
            this.tabCL8000.UseVisualStyleBackColor = true;
            // 
            // lstviewCL8000
            // 
            this.lstviewCL8000.HideSelection = false;
            this.lstviewCL8000.LargeImageList = this.imglstKeyPadLayout;
            this.lstviewCL8000.Location = new System.Drawing.Point(3, 3);
            this.lstviewCL8000.Name = "lstviewCL8000";
            this.lstviewCL8000.Size = new System.Drawing.Size(593, 309);
            this.lstviewCL8000.TabIndex = 0;
            this.lstviewCL8000.UseCompatibleStateImageBehavior = false;
            // 
            // cmbSelectModel
            // 
            this.cmbSelectModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSelectModel.FormattingEnabled = true;
            this.cmbSelectModel.Location = new System.Drawing.Point(60, 384);
            this.cmbSelectModel.Name = "cmbSelectModel";
            this.cmbSelectModel.Size = new System.Drawing.Size(121, 20);
            this.cmbSelectModel.TabIndex = 4;
            this.cmbSelectModel.SelectedIndexChanged += new System.EventHandler(this.cmbSelectModel_SelectedIndexChanged);
            // 
            // lblModel
            // 
            this.lblModel.AutoSize = true;
            this.lblModel.Location = new System.Drawing.Point(10, 387);
            this.lblModel.Name = "lblModel";
            this.lblModel.Size = new System.Drawing.Size(40, 12);
            this.lblModel.TabIndex = 5;
            this.lblModel.Text = "Model";
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.Location = new System.Drawing.Point(10, 355);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(34, 12);
            this.lblType.TabIndex = 6;
            this.lblType.Text = "Type";
            // 
            // lblKeypadType
            // 
            this.lblKeypadType.AutoSize = true;
            this.lblKeypadType.Location = new System.Drawing.Point(202, 355);
            this.lblKeypadType.Name = "lblKeypadType";
            this.lblKeypadType.Size = new System.Drawing.Size(81, 12);
            this.lblKeypadType.TabIndex = 8;
            this.lblKeypadType.Text = "Keypad Type";
            // 
            // cmbKeypadType
            // 
            this.cmbKeypadType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbKeypadType.FormattingEnabled = true;
            this.cmbKeypadType.Location = new System.Drawing.Point(289, 352);
            this.cmbKeypadType.Name = "cmbKeypadType";
            this.cmbKeypadType.Size = new System.Drawing.Size(121, 20);
            this.cmbKeypadType.TabIndex = 9;
            this.cmbKeypadType.SelectedIndexChanged += new System.EventHandler(this.cmbKeypadType_SelectedIndexChanged);
            // 
            // cmbSelectType
            // 
            this.cmbSelectType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSelectType.FormattingEnabled = true;
            this.cmbSelectType.Location = new System.Drawing.Point(60, 352);
            this.cmbSelectType.Name = "cmbSelectType";
            this.cmbSelectType.Size = new System.Drawing.Size(121, 20);
            this.cmbSelectType.TabIndex = 10;
            this.cmbSelectType.SelectedIndexChanged += new System.EventHandler(this.cmbSelectType_SelectedIndexChanged);
            // 
            // frmSelectKeyPadLayout
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(624, 427);
            this.Controls.Add(this.cmbSelectType);
            this.Controls.Add(this.cmbKeypadType);
            this.Controls.Add(this.lblKeypadType);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.lblModel);
            this.Controls.Add(this.cmbSelectModel);
            this.Controls.Add(this.tabKeypad);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSelectKeyPadLayout";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select KeyPad Layout";
            this.tabKeypad.ResumeLayout(false);
            this.tabSelf100.ResumeLayout(false);
            this.tabCL3000.ResumeLayout(false);
            this.tabCL5000.ResumeLayout(false);
            this.tabCL7000.ResumeLayout(false);
            this.tabCL8000.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ListView lstviewCL5000;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ImageList imglstKeyPadLayout;
        private System.Windows.Forms.TabControl tabKeypad;
        private System.Windows.Forms.TabPage tabCL5000;
        private System.Windows.Forms.TabPage tabCL7000;
        private System.Windows.Forms.ListView lstviewCL7000;
        private System.Windows.Forms.ComboBox cmbSelectModel;
        private System.Windows.Forms.Label lblModel;
        private System.Windows.Forms.TabPage tabCL3000;
        private System.Windows.Forms.ListView lstviewCL3000;
        private System.Windows.Forms.TabPage tabSelf100;
        private System.Windows.Forms.ListView lstviewSelf100;
        private System.Windows.Forms.TabPage tabCL8000;
        private System.Windows.Forms.ListView lstviewCL8000;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.Label lblKeypadType;
        private System.Windows.Forms.ComboBox cmbKeypadType;
        private System.Windows.Forms.ComboBox cmbSelectType;
    }
}

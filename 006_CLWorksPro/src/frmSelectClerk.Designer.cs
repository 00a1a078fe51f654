namespace CL_Works_Pro
{
    partial class frmSelectClerk
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.txtboxClerkCode = new System.Windows.Forms.TextBox();
            this.lblClerkCode = new System.Windows.Forms.Label();
            this.lstviewClerk = new System.Windows.Forms.ListView();
            this.lblClerkName = new System.Windows.Forms.Label();
            this.txtboxClerkName = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(271, 82);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(120, 50);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(271, 24);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(120, 50);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // txtboxClerkCode
            // 
            this.txtboxClerkCode.Location = new System.Drawing.Point(12, 24);
            this.txtboxClerkCode.MaxLength = 2;
            this.txtboxClerkCode.Name = "txtboxClerkCode";
            this.txtboxClerkCode.Size = new System.Drawing.Size(120, 21);
            this.txtboxClerkCode.TabIndex = 2;
            this.txtboxClerkCode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtboxClerkCode_KeyPress);
            // 
            // lblClerkCode
            // 
            this.lblClerkCode.AutoSize = true;
            this.lblClerkCode.Location = new System.Drawing.Point(12, 9);
            this.lblClerkCode.Name = "lblClerkCode";
            this.lblClerkCode.Size = new System.Drawing.Size(68, 12);
            this.lblClerkCode.TabIndex = 1;
            this.lblClerkCode.Text = "Clerk Code";
            // 
            // lstviewClerk
            // 
            this.lstviewClerk.FullRowSelect = true;
            this.lstviewClerk.GridLines = true;
            this.lstviewClerk.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lstviewClerk.HideSelection = false;
            this.lstviewClerk.Location = new System.Drawing.Point(12, 51);
            this.lstviewClerk.MultiSelect = false;
            this.lstviewClerk.Name = "lstviewClerk";
            this.lstviewClerk.OwnerDraw = true;
            this.lstviewClerk.Size = new System.Drawing.Size(246, 314);
            this.lstviewClerk.TabIndex = 0;
            this.lstviewClerk.UseCompatibleStateImageBehavior = false;
            this.lstviewClerk.View = System.Windows.Forms.View.Details;
            this.lstviewClerk.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.ListViewPrograms_DrawColumnHeader);
            this.lstviewClerk.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.ListViewPrograms_DrawItem);
            this.lstviewClerk.SelectedIndexChanged += new System.EventHandler(this.lstviewClerk_SelectedIndexChanged);
            this.lstviewClerk.DoubleClick += new System.EventHandler(this.lstviewClerk_DoubleClick);
            // 
            // lblClerkName
            // 
            this.lblClerkName.AutoSize = true;
            this.lblClerkName.Location = new System.Drawing.Point(138, 9);
            this.lblClerkName.Name = "lblClerkName";
            this.lblClerkName.Size = new System.Drawing.Size(72, 12);
            this.lblClerkName.TabIndex = 3;
            this.lblClerkName.Text = "Clerk Name";
            // 
            // txtboxClerkName
            // 
            this.txtboxClerkName.Location = new System.Drawing.Point(138, 24);
            this.txtboxClerkName.Name = "txtboxClerkName";
            this.txtboxClerkName.Size = new System.Drawing.Size(120, 21);
            this.txtboxClerkName.TabIndex = 4;
            // 
            // frmSelectClerk
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(404, 377);
            this.Controls.Add(this.lblClerkName);
            this.Controls.Add(this.txtboxClerkName);
            this.Controls.Add(this.lstviewClerk);
            this.Controls.Add(this.lblClerkCode);
            this.Controls.Add(this.txtboxClerkCode);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSelectClerk";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select Clerk";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TextBox txtboxClerkCode;
        private System.Windows.Forms.Label lblClerkCode;
        private System.Windows.Forms.ListView lstviewClerk;
        private System.Windows.Forms.Label lblClerkName;
        private System.Windows.Forms.TextBox txtboxClerkName;
    }
}

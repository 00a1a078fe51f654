namespace ExcelManager
{
    partial class frmSelUpload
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
            this.btnUpdatePLU = new System.Windows.Forms.Button();
            this.btnReplacePLU = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnUpdatePLU
            // 
            this.btnUpdatePLU.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.btnUpdatePLU.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnUpdatePLU.Image = global::ExcelManager.Properties.Resources.UpdatePLU;
            this.btnUpdatePLU.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnUpdatePLU.Location = new System.Drawing.Point(13, 12);
            this.btnUpdatePLU.Name = "btnUpdatePLU";
            this.btnUpdatePLU.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.btnUpdatePLU.Size = new System.Drawing.Size(371, 68);
            this.btnUpdatePLU.TabIndex = 1;
            this.btnUpdatePLU.Text = "Update existing data with\u00A0data retrieved from the scale";
            this.btnUpdatePLU.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnUpdatePLU.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnUpdatePLU.UseVisualStyleBackColor = true;
            this.btnUpdatePLU.Click += new System.EventHandler(this.btnUpdatePLU_Click);
            // 
            // btnReplacePLU
            // 
            this.btnReplacePLU.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.btnReplacePLU.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnReplacePLU.Image = global::ExcelManager.Properties.Resources.ReplacePLU;
            this.btnReplacePLU.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnReplacePLU.Location = new System.Drawing.Point(13, 87);
            this.btnReplacePLU.Name = "btnReplacePLU";
            this.btnReplacePLU.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.btnReplacePLU.Size = new System.Drawing.Size(371, 68);
            this.btnReplacePLU.TabIndex = 2;
            this.btnReplacePLU.Text = "Clear all data in list and insert new data retrieved from the scale";
            this.btnReplacePLU.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnReplacePLU.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnReplacePLU.UseVisualStyleBackColor = true;
            this.btnReplacePLU.Click += new System.EventHandler(this.btnReplacePLU_Click);
            // 
            // frmSelUpload
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(396, 167);
            this.Controls.Add(this.btnReplacePLU);
            this.Controls.Add(this.btnUpdatePLU);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSelUpload";
            this.Text = "Select Update Type";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button btnUpdatePLU;
        private System.Windows.Forms.Button btnReplacePLU;
    }
}

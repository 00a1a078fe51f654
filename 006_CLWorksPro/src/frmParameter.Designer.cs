namespace CL_Works_Pro
{
    partial class frmParameter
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgvParamList = new AlteVik.AppDefines.ReDesignDateGridView();
            this.btnOpenROMFile = new System.Windows.Forms.Button();
            this.lblFileIndicator = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dgvParamList)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvParamList
            // 
            this.dgvParamList.AllowUserToAddRows = false;
            this.dgvParamList.AllowUserToDeleteRows = false;
            this.dgvParamList.AllowUserToResizeRows = false;
            this.dgvParamList.BackgroundColor = System.Drawing.Color.White;
            this.dgvParamList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvParamList.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            this.dgvParamList.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dgvParamList.ColumnHeadersHeight = 28;
            this.dgvParamList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvParamList.Cursor = System.Windows.Forms.Cursors.Default;
            this.dgvParamList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvParamList.GridColor = System.Drawing.Color.Gainsboro;
            this.dgvParamList.Location = new System.Drawing.Point(0, 35);
            this.dgvParamList.MultiSelect = false;
            this.dgvParamList.Name = "dgvParamList";
            this.dgvParamList.RowHeadersVisible = false;
            this.dgvParamList.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(213)))), ((int)(((byte)(242)))));
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            this.dgvParamList.RowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvParamList.RowTemplate.Height = 25;
            this.dgvParamList.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvParamList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvParamList.Size = new System.Drawing.Size(980, 517);
            this.dgvParamList.TabIndex = 3;
            this.dgvParamList.DataSourceChanged += new System.EventHandler(this.dgvParamList_DataSourceChanged);
            this.dgvParamList.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvParamList_CellContentClick);
            this.dgvParamList.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvParamList_CellEndEdit);
            // 
            // btnOpenROMFile
            // 
            this.btnOpenROMFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOpenROMFile.Location = new System.Drawing.Point(815, 1);
            this.btnOpenROMFile.Name = "btnOpenROMFile";
            this.btnOpenROMFile.Size = new System.Drawing.Size(153, 31);
            this.btnOpenROMFile.TabIndex = 4;
            this.btnOpenROMFile.Text = "Open Parameter File...";
            this.btnOpenROMFile.UseVisualStyleBackColor = true;
            this.btnOpenROMFile.Click += new System.EventHandler(this.btnOpenROMFile_Click);
            // 
            // lblFileIndicator
            // 
            this.lblFileIndicator.BackColor = System.Drawing.Color.Transparent;
            this.lblFileIndicator.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblFileIndicator.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lblFileIndicator.Location = new System.Drawing.Point(0, 0);
            this.lblFileIndicator.Name = "lblFileIndicator";
            this.lblFileIndicator.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.lblFileIndicator.Size = new System.Drawing.Size(980, 35);
            this.lblFileIndicator.TabIndex = 6;
            this.lblFileIndicator.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // frmParameter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::CL_Works_Pro.Properties.Resources.scale_bg_2;
            this.ClientSize = new System.Drawing.Size(980, 552);
            this.Controls.Add(this.btnOpenROMFile);
            this.Controls.Add(this.dgvParamList);
            this.Controls.Add(this.lblFileIndicator);
            this.DoubleBuffered = true;
            this.Name = "frmParameter";
            this.Text = "frmDownloadCenter";
            this.Load += new System.EventHandler(this.frmParameter_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvParamList)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private AlteVik.AppDefines.ReDesignDateGridView dgvParamList;
        private System.Windows.Forms.Button btnOpenROMFile;
        private System.Windows.Forms.Label lblFileIndicator;
    }
}

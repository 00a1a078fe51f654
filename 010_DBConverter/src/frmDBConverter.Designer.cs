namespace DBConverter
{
	partial class frmDBConverter
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing ) {
			if( disposing && ( components != null ) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent() {
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
			this.grdList = new System.Windows.Forms.DataGridView();
			this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colTotal = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colSuccess = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colState = new System.Windows.Forms.DataGridViewImageColumn();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.lblOldDBPath = new System.Windows.Forms.Label();
			this.txtOldDBPath = new System.Windows.Forms.TextBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.btnStart = new System.Windows.Forms.Button();
			this.lblOldReportDBPath = new System.Windows.Forms.Label();
			this.txtOldReportDBPath = new System.Windows.Forms.TextBox();
			this.btnBrowseReport = new System.Windows.Forms.Button();
			this.lblCaption = new System.Windows.Forms.Label();
			this.pnlPath = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.grdList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.pnlPath.SuspendLayout();
			this.SuspendLayout();
			// 
			// grdList
			// 
			this.grdList.AllowUserToAddRows = false;
			this.grdList.AllowUserToDeleteRows = false;
			this.grdList.AllowUserToOrderColumns = true;
			this.grdList.AllowUserToResizeColumns = false;
			this.grdList.AllowUserToResizeRows = false;
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
			this.grdList.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			this.grdList.BackgroundColor = System.Drawing.Color.White;
			this.grdList.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.grdList.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(245, 246, 247);
			dataGridViewCellStyle2.Font = new System.Drawing.Font("맑은 고딕", 9F);
			dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.grdList.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
			this.grdList.ColumnHeadersHeight = 25;
			this.grdList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.colName,
			this.colTotal,
			this.colSuccess,
			this.colState});
			this.grdList.EnableHeadersVisualStyles = false;
			this.grdList.GridColor = System.Drawing.Color.FromArgb(198, 198, 198);
			this.grdList.Location = new System.Drawing.Point(9, 338);
			this.grdList.Margin = new System.Windows.Forms.Padding(0, 4, 0, 4);
			this.grdList.MultiSelect = false;
			this.grdList.Name = "grdList";
			this.grdList.RowHeadersVisible = false;
			this.grdList.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToDisplayedHeaders;
			dataGridViewCellStyle3.ForeColor = System.Drawing.Color.FromArgb(38, 38, 38);
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(194, 213, 242);
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.Black;
			this.grdList.RowsDefaultCellStyle = dataGridViewCellStyle3;
			this.grdList.RowTemplate.Height = 27;
			this.grdList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.grdList.Size = new System.Drawing.Size(576, 238);
			this.grdList.TabIndex = 4;
			// 
			// colName
			// 
			dataGridViewCellStyle4.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this.colName.DefaultCellStyle = dataGridViewCellStyle4;
			this.colName.HeaderText = "Name";
			this.colName.Name = "colName";
			this.colName.ReadOnly = true;
			this.colName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.colName.Width = 200;
			// 
			// colTotal
			// 
			dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.colTotal.DefaultCellStyle = dataGridViewCellStyle5;
			this.colTotal.HeaderText = "Total";
			this.colTotal.Name = "colTotal";
			this.colTotal.ReadOnly = true;
			this.colTotal.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// colSuccess
			// 
			dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.colSuccess.DefaultCellStyle = dataGridViewCellStyle6;
			this.colSuccess.HeaderText = "Success";
			this.colSuccess.Name = "colSuccess";
			this.colSuccess.ReadOnly = true;
			this.colSuccess.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// colState
			// 
			dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle7.NullValue = "System.Drawing.Bitmap";
			this.colState.DefaultCellStyle = dataGridViewCellStyle7;
			this.colState.HeaderText = "Result";
			this.colState.Name = "colState";
			this.colState.ReadOnly = true;
			this.colState.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			// 
			// btnBrowse
			// 
			this.btnBrowse.Location = new System.Drawing.Point(485, 28);
			this.btnBrowse.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(40, 40);
			this.btnBrowse.TabIndex = 2;
			this.btnBrowse.Text = "...";
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// lblOldDBPath
			// 
			this.lblOldDBPath.AutoSize = true;
			this.lblOldDBPath.Location = new System.Drawing.Point(19, 17);
			this.lblOldDBPath.Name = "lblOldDBPath";
			this.lblOldDBPath.Size = new System.Drawing.Size(133, 15);
			this.lblOldDBPath.TabIndex = 0;
			this.lblOldDBPath.Text = "Old CL-Works DB Path:";
			// 
			// txtOldDBPath
			// 
			this.txtOldDBPath.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.txtOldDBPath.Location = new System.Drawing.Point(21, 38);
			this.txtOldDBPath.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.txtOldDBPath.Name = "txtOldDBPath";
			this.txtOldDBPath.Size = new System.Drawing.Size(458, 23);
			this.txtOldDBPath.TabIndex = 1;
			this.txtOldDBPath.TextChanged += new System.EventHandler(this.txtOldDBPath_TextChanged);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = global::DBConverter.Properties.Resources.Database;
			this.pictureBox1.Location = new System.Drawing.Point(12, 17);
			this.pictureBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(32, 32);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox1.TabIndex = 8;
			this.pictureBox1.TabStop = false;
			// 
			// btnStart
			// 
			this.btnStart.Enabled = false;
			this.btnStart.Image = global::DBConverter.Properties.Resources.Refresh_48;
			this.btnStart.Location = new System.Drawing.Point(195, 149);
			this.btnStart.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.btnStart.Name = "btnStart";
			this.btnStart.Size = new System.Drawing.Size(150, 83);
			this.btnStart.TabIndex = 3;
			this.btnStart.Text = "Import Data";
			this.btnStart.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.btnStart.UseVisualStyleBackColor = true;
			this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
			// 
			// lblOldReportDBPath
			// 
			this.lblOldReportDBPath.AutoSize = true;
			this.lblOldReportDBPath.Location = new System.Drawing.Point(19, 75);
			this.lblOldReportDBPath.Name = "lblOldReportDBPath";
			this.lblOldReportDBPath.Size = new System.Drawing.Size(172, 15);
			this.lblOldReportDBPath.TabIndex = 0;
			this.lblOldReportDBPath.Text = "Old CL-Works Report DB Path:";
			// 
			// txtOldReportDBPath
			// 
			this.txtOldReportDBPath.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.txtOldReportDBPath.Location = new System.Drawing.Point(21, 96);
			this.txtOldReportDBPath.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.txtOldReportDBPath.Name = "txtOldReportDBPath";
			this.txtOldReportDBPath.Size = new System.Drawing.Size(458, 23);
			this.txtOldReportDBPath.TabIndex = 1;
			this.txtOldReportDBPath.TextChanged += new System.EventHandler(this.txtOldReportDBPath_TextChanged);
			// 
			// btnBrowseReport
			// 
			this.btnBrowseReport.Location = new System.Drawing.Point(485, 86);
			this.btnBrowseReport.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.btnBrowseReport.Name = "btnBrowseReport";
			this.btnBrowseReport.Size = new System.Drawing.Size(40, 40);
			this.btnBrowseReport.TabIndex = 2;
			this.btnBrowseReport.Text = "...";
			this.btnBrowseReport.UseVisualStyleBackColor = true;
			this.btnBrowseReport.Click += new System.EventHandler(this.btnBrowseReport_Click);
			// 
			// lblCaption
			// 
			this.lblCaption.Location = new System.Drawing.Point(60, 17);
			this.lblCaption.Name = "lblCaption";
			this.lblCaption.Size = new System.Drawing.Size(506, 52);
			this.lblCaption.TabIndex = 10;
			this.lblCaption.Text = "Select Old versioned DB file and Press [Import Data].";
			// 
			// pnlPath
			// 
			this.pnlPath.Controls.Add(this.lblOldDBPath);
			this.pnlPath.Controls.Add(this.btnBrowse);
			this.pnlPath.Controls.Add(this.btnStart);
			this.pnlPath.Controls.Add(this.btnBrowseReport);
			this.pnlPath.Controls.Add(this.lblOldReportDBPath);
			this.pnlPath.Controls.Add(this.txtOldReportDBPath);
			this.pnlPath.Controls.Add(this.txtOldDBPath);
			this.pnlPath.Location = new System.Drawing.Point(27, 72);
			this.pnlPath.Name = "pnlPath";
			this.pnlPath.Size = new System.Drawing.Size(540, 242);
			this.pnlPath.TabIndex = 11;
			// 
			// frmDBConverter
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(594, 326);
			this.Controls.Add(this.pnlPath);
			this.Controls.Add(this.lblCaption);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.grdList);
			this.Font = new System.Drawing.Font("맑은 고딕", 9F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDBConverter";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "DB Converter";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmDBConverter_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.grdList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.pnlPath.ResumeLayout(false);
			this.pnlPath.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.DataGridView grdList;
		private System.Windows.Forms.Button btnStart;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.Label lblOldDBPath;
		private System.Windows.Forms.TextBox txtOldDBPath;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.DataGridViewTextBoxColumn colName;
		private System.Windows.Forms.DataGridViewTextBoxColumn colTotal;
		private System.Windows.Forms.DataGridViewTextBoxColumn colSuccess;
		private System.Windows.Forms.DataGridViewImageColumn colState;
		private System.Windows.Forms.Label lblOldReportDBPath;
		private System.Windows.Forms.TextBox txtOldReportDBPath;
		private System.Windows.Forms.Button btnBrowseReport;
		private System.Windows.Forms.Label lblCaption;
		private System.Windows.Forms.Panel pnlPath;
	}
}

namespace CL_Works_Pro
{
    partial class frmCSVImport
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCSVImport));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.txtDataCount = new System.Windows.Forms.TextBox();
            this.txtSelectedRow = new System.Windows.Forms.TextBox();
            this.txtCommentSymbol = new System.Windows.Forms.TextBox();
            this.txtDelimiter = new System.Windows.Forms.TextBox();
            this.lblCommentSymbol = new System.Windows.Forms.Label();
            this.lblDelimiter = new System.Windows.Forms.Label();
            this.btnDefault = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblFilePath = new System.Windows.Forms.Label();
            this.lblStartRow = new System.Windows.Forms.Label();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.txtExcelFilePath = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblFileRowCount = new System.Windows.Forms.Label();
            this.numStartRow = new System.Windows.Forms.NumericUpDown();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.DgvPLUList = new System.Windows.Forms.DataGridView();
            this.colNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFieldName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.StatusMain = new System.Windows.Forms.StatusStrip();
            this.lblStatusSelectValue = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblStatusMessage = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblStatusLogo = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblSelectedValue = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numStartRow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DgvPLUList)).BeginInit();
            this.StatusMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(537, 65);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(69, 32);
            this.btnCancel.TabIndex = 58;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(537, 27);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(69, 32);
            this.btnOK.TabIndex = 57;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // txtDataCount
            // 
            this.txtDataCount.Location = new System.Drawing.Point(18, 195);
            this.txtDataCount.Name = "txtDataCount";
            this.txtDataCount.ReadOnly = true;
            this.txtDataCount.Size = new System.Drawing.Size(504, 21);
            this.txtDataCount.TabIndex = 56;
            // 
            // txtSelectedRow
            // 
            this.txtSelectedRow.Location = new System.Drawing.Point(126, 168);
            this.txtSelectedRow.Name = "txtSelectedRow";
            this.txtSelectedRow.ReadOnly = true;
            this.txtSelectedRow.Size = new System.Drawing.Size(396, 21);
            this.txtSelectedRow.TabIndex = 52;
            // 
            // txtCommentSymbol
            // 
            this.txtCommentSymbol.Location = new System.Drawing.Point(309, 105);
            this.txtCommentSymbol.Name = "txtCommentSymbol";
            this.txtCommentSymbol.Size = new System.Drawing.Size(82, 21);
            this.txtCommentSymbol.TabIndex = 51;
            // 
            // txtDelimiter
            // 
            this.txtDelimiter.Location = new System.Drawing.Point(227, 115);
            this.txtDelimiter.Name = "txtDelimiter";
            this.txtDelimiter.Size = new System.Drawing.Size(82, 21);
            this.txtDelimiter.TabIndex = 50;
            // 
            // lblCommentSymbol
            // 
            this.lblCommentSymbol.Location = new System.Drawing.Point(314, 91);
            this.lblCommentSymbol.Name = "lblCommentSymbol";
            this.lblCommentSymbol.Size = new System.Drawing.Size(113, 21);
            this.lblCommentSymbol.TabIndex = 49;
            this.lblCommentSymbol.Text = "Comment Symbol:";
            this.lblCommentSymbol.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDelimiter
            // 
            this.lblDelimiter.Location = new System.Drawing.Point(220, 81);
            this.lblDelimiter.Name = "lblDelimiter";
            this.lblDelimiter.Size = new System.Drawing.Size(70, 21);
            this.lblDelimiter.TabIndex = 48;
            this.lblDelimiter.Text = "Delimiter:";
            this.lblDelimiter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnDefault
            // 
            this.btnDefault.Location = new System.Drawing.Point(432, 103);
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.Size = new System.Drawing.Size(69, 32);
            this.btnDefault.TabIndex = 47;
            this.btnDefault.Text = "Default";
            this.btnDefault.UseVisualStyleBackColor = true;
            this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(432, 65);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(69, 32);
            this.btnSave.TabIndex = 46;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblFilePath
            // 
            this.lblFilePath.Location = new System.Drawing.Point(36, 27);
            this.lblFilePath.Name = "lblFilePath";
            this.lblFilePath.Size = new System.Drawing.Size(122, 21);
            this.lblFilePath.TabIndex = 41;
            this.lblFilePath.Text = "File Path:";
            this.lblFilePath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblStartRow
            // 
            this.lblStartRow.Location = new System.Drawing.Point(36, 91);
            this.lblStartRow.Name = "lblStartRow";
            this.lblStartRow.Size = new System.Drawing.Size(70, 21);
            this.lblStartRow.TabIndex = 44;
            this.lblStartRow.Text = "Start Row:";
            this.lblStartRow.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(432, 27);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(69, 32);
            this.btnRefresh.TabIndex = 43;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // txtExcelFilePath
            // 
            this.txtExcelFilePath.Location = new System.Drawing.Point(38, 51);
            this.txtExcelFilePath.Name = "txtExcelFilePath";
            this.txtExcelFilePath.ReadOnly = true;
            this.txtExcelFilePath.Size = new System.Drawing.Size(371, 21);
            this.txtExcelFilePath.TabIndex = 42;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblFileRowCount);
            this.groupBox1.Controls.Add(this.numStartRow);
            this.groupBox1.Controls.Add(this.txtCommentSymbol);
            this.groupBox1.Controls.Add(this.lblDelimiter);
            this.groupBox1.Location = new System.Drawing.Point(18, 10);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(504, 138);
            this.groupBox1.TabIndex = 60;
            this.groupBox1.TabStop = false;
            // 
            // lblFileRowCount
            // 
            this.lblFileRowCount.Location = new System.Drawing.Point(146, 105);
            this.lblFileRowCount.Name = "lblFileRowCount";
            this.lblFileRowCount.Size = new System.Drawing.Size(57, 21);
            this.lblFileRowCount.TabIndex = 78;
            this.lblFileRowCount.Text = "0/0";
            this.lblFileRowCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numStartRow
            // 
            this.numStartRow.Location = new System.Drawing.Point(20, 105);
            this.numStartRow.Name = "numStartRow";
            this.numStartRow.Size = new System.Drawing.Size(120, 21);
            this.numStartRow.TabIndex = 62;
            this.numStartRow.ValueChanged += new System.EventHandler(this.numStartRow_ValueChanged);
            // 
            // btnUp
            // 
            this.btnUp.AutoSize = true;
            this.btnUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnUp.FlatAppearance.BorderSize = 0;
            this.btnUp.Image = global::CL_Works_Pro.Properties.Resources.Up;
            this.btnUp.Location = new System.Drawing.Point(537, 233);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(30, 30);
            this.btnUp.TabIndex = 55;
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // btnDown
            // 
            this.btnDown.AutoSize = true;
            this.btnDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnDown.FlatAppearance.BorderSize = 0;
            this.btnDown.Image = global::CL_Works_Pro.Properties.Resources.Dn;
            this.btnDown.Location = new System.Drawing.Point(537, 288);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(30, 30);
            this.btnDown.TabIndex = 54;
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // DgvPLUList
            // 
            this.DgvPLUList.AllowUserToAddRows = false;
            this.DgvPLUList.AllowUserToDeleteRows = false;
            this.DgvPLUList.AllowUserToResizeRows = false;
            this.DgvPLUList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DgvPLUList.BackgroundColor = System.Drawing.Color.White;
            this.DgvPLUList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.DgvPLUList.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            this.DgvPLUList.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.DgvPLUList.ColumnHeadersHeight = 30;
            this.DgvPLUList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.DgvPLUList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colNo,
            this.colID,
            this.colValue,
            this.colFieldName});
            this.DgvPLUList.Location = new System.Drawing.Point(18, 233);
            this.DgvPLUList.MultiSelect = false;
            this.DgvPLUList.Name = "DgvPLUList";
            this.DgvPLUList.ReadOnly = true;
            this.DgvPLUList.RowHeadersVisible = false;
            this.DgvPLUList.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToDisplayedHeaders;
            this.DgvPLUList.RowTemplate.Height = 23;
            this.DgvPLUList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DgvPLUList.Size = new System.Drawing.Size(494, 277);
            this.DgvPLUList.TabIndex = 61;
            this.DgvPLUList.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DgvDataList_CellClick);
            // 
            // colNo
            // 
            this.colNo.HeaderText = "No.";
            this.colNo.Name = "colNo";
            this.colNo.ReadOnly = true;
            this.colNo.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colNo.Width = 50;
            // 
            // colID
            // 
            this.colID.HeaderText = "ID";
            this.colID.Name = "colID";
            this.colID.ReadOnly = true;
            this.colID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colID.Width = 50;
            // 
            // colValue
            // 
            this.colValue.HeaderText = "Value";
            this.colValue.Name = "colValue";
            this.colValue.ReadOnly = true;
            this.colValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colValue.Width = 230;
            // 
            // colFieldName
            // 
            this.colFieldName.HeaderText = "Field Name";
            this.colFieldName.Name = "colFieldName";
            this.colFieldName.ReadOnly = true;
            this.colFieldName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colFieldName.Width = 200;
            // 
            // StatusMain
            // 
            this.StatusMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(44)))), ((int)(((byte)(87)))), ((int)(((byte)(155)))));
            this.StatusMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblStatusSelectValue,
            this.lblStatusMessage,
            this.lblStatusLogo});
            this.StatusMain.Location = new System.Drawing.Point(0, 529);
            this.StatusMain.Name = "StatusMain";
            this.StatusMain.Size = new System.Drawing.Size(615, 27);
            this.StatusMain.TabIndex = 76;
            this.StatusMain.Text = "statusStrip1";
            // 
            // lblStatusSelectValue
            // 
            this.lblStatusSelectValue.AutoSize = false;
            this.lblStatusSelectValue.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(18)))), ((int)(((byte)(50)))), ((int)(((byte)(99)))));
            this.lblStatusSelectValue.ForeColor = System.Drawing.Color.Yellow;
            this.lblStatusSelectValue.Name = "lblStatusSelectValue";
            this.lblStatusSelectValue.Size = new System.Drawing.Size(1, 22);
            this.lblStatusSelectValue.Text = "0";
            this.lblStatusSelectValue.Visible = false;
            // 
            // lblStatusMessage
            // 
            this.lblStatusMessage.ForeColor = System.Drawing.Color.White;
            this.lblStatusMessage.Margin = new System.Windows.Forms.Padding(10, 3, 0, 2);
            this.lblStatusMessage.Name = "lblStatusMessage";
            this.lblStatusMessage.Size = new System.Drawing.Size(350, 22);
            this.lblStatusMessage.Spring = true;
            this.lblStatusMessage.Text = "Saved.";
            this.lblStatusMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblStatusLogo
            // 
            this.lblStatusLogo.Image = global::CL_Works_Pro.Properties.Resources.zaldetor_logo;
            this.lblStatusLogo.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblStatusLogo.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.lblStatusLogo.Name = "lblStatusLogo";
            this.lblStatusLogo.Size = new System.Drawing.Size(240, 22);
            // 
            // lblSelectedValue
            // 
            this.lblSelectedValue.AutoSize = true;
            this.lblSelectedValue.Location = new System.Drawing.Point(30, 171);
            this.lblSelectedValue.Name = "lblSelectedValue";
            this.lblSelectedValue.Size = new System.Drawing.Size(90, 12);
            this.lblSelectedValue.TabIndex = 77;
            this.lblSelectedValue.Text = "Selected Value";
            // 
            // frmCSVImport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(615, 556);
            this.Controls.Add(this.lblSelectedValue);
            this.Controls.Add(this.StatusMain);
            this.Controls.Add(this.DgvPLUList);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtDataCount);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.txtSelectedRow);
            this.Controls.Add(this.txtDelimiter);
            this.Controls.Add(this.lblCommentSymbol);
            this.Controls.Add(this.btnDefault);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.lblFilePath);
            this.Controls.Add(this.lblStartRow);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.txtExcelFilePath);
            this.Controls.Add(this.groupBox1);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(631, 1500);
            this.MinimizeBox = false;
            this.Name = "frmCSVImport";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Import CSV File";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmCSVImport_FormClosing);
            this.Load += new System.EventHandler(this.frmCSVImport_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numStartRow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DgvPLUList)).EndInit();
            this.StatusMain.ResumeLayout(false);
            this.StatusMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TextBox txtDataCount;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.TextBox txtSelectedRow;
        private System.Windows.Forms.TextBox txtCommentSymbol;
        private System.Windows.Forms.TextBox txtDelimiter;
        private System.Windows.Forms.Label lblCommentSymbol;
        private System.Windows.Forms.Label lblDelimiter;
        private System.Windows.Forms.Button btnDefault;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label lblFilePath;
        private System.Windows.Forms.Label lblStartRow;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.TextBox txtExcelFilePath;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.DataGridView DgvPLUList;
        private System.Windows.Forms.NumericUpDown numStartRow;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn colID;
        private System.Windows.Forms.DataGridViewTextBoxColumn colValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFieldName;
        private System.Windows.Forms.StatusStrip StatusMain;
        private System.Windows.Forms.ToolStripStatusLabel lblStatusSelectValue;
        private System.Windows.Forms.ToolStripStatusLabel lblStatusMessage;
        private System.Windows.Forms.ToolStripStatusLabel lblStatusLogo;
        private System.Windows.Forms.Label lblSelectedValue;
        private System.Windows.Forms.Label lblFileRowCount;
    }
}

namespace ExcelManager
{
    partial class frmExcelImport
    {
        /// <summary>
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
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
        /// 디자이너 지원에 필요한 메서드입니다. 
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnPairOne = new System.Windows.Forms.Button();
            this.lblExcelList = new System.Windows.Forms.Label();
            this.DgvPairList = new System.Windows.Forms.DataGridView();
            this.colAppField = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colExcelField = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAppFieldID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnSaveSetting = new System.Windows.Forms.Button();
            this.lblStatusLogo = new System.Windows.Forms.ToolStripStatusLabel();
            this.StatusMain = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnDefaultField = new System.Windows.Forms.Button();
            this.btnResetField = new System.Windows.Forms.Button();
            this.lblMatchList = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnRemoveAll = new System.Windows.Forms.Button();
            this.btnPairAll = new System.Windows.Forms.Button();
            this.btnRemoveOne = new System.Windows.Forms.Button();
            this.btnLoadSetting = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.colFieldName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colXlColIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DgvExcelColList = new System.Windows.Forms.DataGridView();
            this.cmbSheetNames = new System.Windows.Forms.ComboBox();
            this.lblFileName = new System.Windows.Forms.Label();
            this.lblSheetName = new System.Windows.Forms.Label();
            this.btnOpenExcel = new System.Windows.Forms.Button();
            this.txtExcelFilePath = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.DgvPairList)).BeginInit();
            this.StatusMain.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DgvExcelColList)).BeginInit();
            this.SuspendLayout();
            // 
            // btnPairOne
            // 
            this.btnPairOne.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnPairOne.FlatAppearance.BorderSize = 0;
            this.btnPairOne.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPairOne.Image = global::ExcelManager.Properties.Resources.moveOne;
            this.btnPairOne.Location = new System.Drawing.Point(214, 72);
            this.btnPairOne.Name = "btnPairOne";
            this.btnPairOne.Size = new System.Drawing.Size(46, 40);
            this.btnPairOne.TabIndex = 2;
            this.btnPairOne.UseVisualStyleBackColor = true;
            this.btnPairOne.Click += new System.EventHandler(this.btnPairOne_Click);
            // 
            // lblExcelList
            // 
            this.lblExcelList.Font = new System.Drawing.Font("굴림", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lblExcelList.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblExcelList.Location = new System.Drawing.Point(11, 10);
            this.lblExcelList.Name = "lblExcelList";
            this.lblExcelList.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.lblExcelList.Size = new System.Drawing.Size(185, 27);
            this.lblExcelList.TabIndex = 0;
            this.lblExcelList.Text = "Excel field names";
            this.lblExcelList.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DgvPairList
            // 
            this.DgvPairList.AllowUserToAddRows = false;
            this.DgvPairList.AllowUserToResizeRows = false;
            this.DgvPairList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.DgvPairList.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.DgvPairList.ColumnHeadersHeight = 25;
            this.DgvPairList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.DgvPairList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colAppField,
            this.colExcelField,
            this.colAppFieldID});
            this.DgvPairList.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.DgvPairList.Location = new System.Drawing.Point(273, 38);
            this.DgvPairList.MultiSelect = false;
            this.DgvPairList.Name = "DgvPairList";
            this.DgvPairList.RowHeadersVisible = false;
            this.DgvPairList.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.DgvPairList.RowTemplate.Height = 25;
            this.DgvPairList.RowTemplate.ReadOnly = true;
            this.DgvPairList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DgvPairList.Size = new System.Drawing.Size(309, 260);
            this.DgvPairList.TabIndex = 9;
            this.DgvPairList.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DgvPairList_CellClick);
            this.DgvPairList.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DgvPairList_CellMouseDoubleClick);
            // 
            // colAppField
            // 
            this.colAppField.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colAppField.HeaderText = "App. field name";
            this.colAppField.Name = "colAppField";
            this.colAppField.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colExcelField
            // 
            this.colExcelField.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colExcelField.HeaderText = "Excel field name";
            this.colExcelField.Name = "colExcelField";
            this.colExcelField.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colAppFieldID
            // 
            this.colAppFieldID.HeaderText = "Field ID";
            this.colAppFieldID.Name = "colAppFieldID";
            this.colAppFieldID.ReadOnly = true;
            this.colAppFieldID.Visible = false;
            // 
            // btnSaveSetting
            // 
            this.btnSaveSetting.Location = new System.Drawing.Point(13, 403);
            this.btnSaveSetting.Name = "btnSaveSetting";
            this.btnSaveSetting.Size = new System.Drawing.Size(102, 30);
            this.btnSaveSetting.TabIndex = 21;
            this.btnSaveSetting.Text = "Save";
            this.btnSaveSetting.UseVisualStyleBackColor = true;
            this.btnSaveSetting.Visible = false;
            this.btnSaveSetting.Click += new System.EventHandler(this.btnSaveSetting_Click);
            // 
            // lblStatusLogo
            // 
            this.lblStatusLogo.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblStatusLogo.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.lblStatusLogo.Name = "lblStatusLogo";
            this.lblStatusLogo.Size = new System.Drawing.Size(0, 22);
            // 
            // StatusMain
            // 
            this.StatusMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(44)))), ((int)(((byte)(87)))), ((int)(((byte)(155)))));
            this.StatusMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblStatusLogo,
            this.toolStripStatusLabel1});
            this.StatusMain.Location = new System.Drawing.Point(0, 444);
            this.StatusMain.Name = "StatusMain";
            this.StatusMain.Size = new System.Drawing.Size(594, 27);
            this.StatusMain.SizingGrip = false;
            this.StatusMain.TabIndex = 26;
            this.StatusMain.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Image = global::ExcelManager.Properties.Resources.zaldetor_logo;
            this.toolStripStatusLabel1.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolStripStatusLabel1.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(579, 22);
            this.toolStripStatusLabel1.Spring = true;
            // 
            // btnDefaultField
            // 
            this.btnDefaultField.FlatAppearance.BorderSize = 0;
            this.btnDefaultField.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDefaultField.Image = global::ExcelManager.Properties.Resources.excelData_bt_05;
            this.btnDefaultField.Location = new System.Drawing.Point(484, 8);
            this.btnDefaultField.Name = "btnDefaultField";
            this.btnDefaultField.Size = new System.Drawing.Size(46, 26);
            this.btnDefaultField.TabIndex = 7;
            this.toolTip1.SetToolTip(this.btnDefaultField, "Default");
            this.btnDefaultField.UseVisualStyleBackColor = true;
            this.btnDefaultField.Click += new System.EventHandler(this.btnDefaultField_Click);
            // 
            // btnResetField
            // 
            this.btnResetField.FlatAppearance.BorderSize = 0;
            this.btnResetField.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnResetField.Image = global::ExcelManager.Properties.Resources.excelData_bt_06;
            this.btnResetField.Location = new System.Drawing.Point(535, 8);
            this.btnResetField.Name = "btnResetField";
            this.btnResetField.Size = new System.Drawing.Size(46, 26);
            this.btnResetField.TabIndex = 8;
            this.toolTip1.SetToolTip(this.btnResetField, "Clear All");
            this.btnResetField.UseVisualStyleBackColor = true;
            this.btnResetField.Click += new System.EventHandler(this.btnResetField_Click);
            // 
            // lblMatchList
            // 
            this.lblMatchList.Font = new System.Drawing.Font("굴림", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lblMatchList.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblMatchList.Location = new System.Drawing.Point(271, 10);
            this.lblMatchList.Name = "lblMatchList";
            this.lblMatchList.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.lblMatchList.Size = new System.Drawing.Size(249, 27);
            this.lblMatchList.TabIndex = 6;
            this.lblMatchList.Text = "Associated field name pairs";
            this.lblMatchList.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Enabled = false;
            this.btnOK.Location = new System.Drawing.Point(371, 403);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(102, 30);
            this.btnOK.TabIndex = 23;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnRemoveAll
            // 
            this.btnRemoveAll.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnRemoveAll.FlatAppearance.BorderSize = 0;
            this.btnRemoveAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRemoveAll.Image = global::ExcelManager.Properties.Resources.removeAll;
            this.btnRemoveAll.Location = new System.Drawing.Point(214, 227);
            this.btnRemoveAll.Name = "btnRemoveAll";
            this.btnRemoveAll.Size = new System.Drawing.Size(46, 40);
            this.btnRemoveAll.TabIndex = 5;
            this.btnRemoveAll.UseVisualStyleBackColor = true;
            this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
            // 
            // btnPairAll
            // 
            this.btnPairAll.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnPairAll.FlatAppearance.BorderSize = 0;
            this.btnPairAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPairAll.Image = global::ExcelManager.Properties.Resources.moveAll;
            this.btnPairAll.Location = new System.Drawing.Point(214, 181);
            this.btnPairAll.Name = "btnPairAll";
            this.btnPairAll.Size = new System.Drawing.Size(46, 40);
            this.btnPairAll.TabIndex = 4;
            this.btnPairAll.UseVisualStyleBackColor = true;
            this.btnPairAll.Click += new System.EventHandler(this.btnPairAll_Click);
            // 
            // btnRemoveOne
            // 
            this.btnRemoveOne.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnRemoveOne.FlatAppearance.BorderSize = 0;
            this.btnRemoveOne.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRemoveOne.Image = global::ExcelManager.Properties.Resources.removeOne;
            this.btnRemoveOne.Location = new System.Drawing.Point(214, 118);
            this.btnRemoveOne.Name = "btnRemoveOne";
            this.btnRemoveOne.Size = new System.Drawing.Size(46, 40);
            this.btnRemoveOne.TabIndex = 3;
            this.btnRemoveOne.UseVisualStyleBackColor = true;
            this.btnRemoveOne.Click += new System.EventHandler(this.btnRemoveOne_Click);
            // 
            // btnLoadSetting
            // 
            this.btnLoadSetting.Location = new System.Drawing.Point(121, 403);
            this.btnLoadSetting.Name = "btnLoadSetting";
            this.btnLoadSetting.Size = new System.Drawing.Size(102, 30);
            this.btnLoadSetting.TabIndex = 22;
            this.btnLoadSetting.Text = "Load";
            this.btnLoadSetting.UseVisualStyleBackColor = true;
            this.btnLoadSetting.Visible = false;
            this.btnLoadSetting.Click += new System.EventHandler(this.btnLoadSetting_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel1.Controls.Add(this.btnDefaultField);
            this.panel1.Controls.Add(this.btnResetField);
            this.panel1.Controls.Add(this.btnRemoveAll);
            this.panel1.Controls.Add(this.btnPairAll);
            this.panel1.Controls.Add(this.btnRemoveOne);
            this.panel1.Controls.Add(this.btnPairOne);
            this.panel1.Controls.Add(this.lblMatchList);
            this.panel1.Controls.Add(this.lblExcelList);
            this.panel1.Controls.Add(this.DgvPairList);
            this.panel1.Controls.Add(this.DgvExcelColList);
            this.panel1.Location = new System.Drawing.Point(0, 75);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(594, 316);
            this.panel1.TabIndex = 25;
            // 
            // colFieldName
            // 
            this.colFieldName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colFieldName.HeaderText = "Excel field name";
            this.colFieldName.Name = "colFieldName";
            this.colFieldName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colFieldName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colXlColIndex
            // 
            this.colXlColIndex.HeaderText = "XL column Index";
            this.colXlColIndex.Name = "colXlColIndex";
            this.colXlColIndex.Visible = false;
            // 
            // DgvExcelColList
            // 
            this.DgvExcelColList.AllowUserToAddRows = false;
            this.DgvExcelColList.AllowUserToResizeRows = false;
            this.DgvExcelColList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.DgvExcelColList.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.DgvExcelColList.ColumnHeadersHeight = 25;
            this.DgvExcelColList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.DgvExcelColList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colFieldName,
            this.colXlColIndex});
            this.DgvExcelColList.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.DgvExcelColList.Location = new System.Drawing.Point(13, 38);
            this.DgvExcelColList.MultiSelect = false;
            this.DgvExcelColList.Name = "DgvExcelColList";
            this.DgvExcelColList.RowHeadersVisible = false;
            this.DgvExcelColList.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.DgvExcelColList.RowTemplate.Height = 25;
            this.DgvExcelColList.Size = new System.Drawing.Size(188, 260);
            this.DgvExcelColList.TabIndex = 1;
            this.DgvExcelColList.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DgvExcelColList_CellClick);
            this.DgvExcelColList.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DgvExcelColList_CellMouseDoubleClick);
            // 
            // cmbSheetNames
            // 
            this.cmbSheetNames.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSheetNames.FormattingEnabled = true;
            this.cmbSheetNames.Location = new System.Drawing.Point(157, 43);
            this.cmbSheetNames.Name = "cmbSheetNames";
            this.cmbSheetNames.Size = new System.Drawing.Size(170, 20);
            this.cmbSheetNames.TabIndex = 20;
            this.cmbSheetNames.SelectedIndexChanged += new System.EventHandler(this.cmbSheetNames_SelectedIndexChanged);
            // 
            // lblFileName
            // 
            this.lblFileName.Location = new System.Drawing.Point(28, 8);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(115, 21);
            this.lblFileName.TabIndex = 16;
            this.lblFileName.Text = "File Name";
            this.lblFileName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSheetName
            // 
            this.lblSheetName.Location = new System.Drawing.Point(28, 43);
            this.lblSheetName.Name = "lblSheetName";
            this.lblSheetName.Size = new System.Drawing.Size(115, 21);
            this.lblSheetName.TabIndex = 19;
            this.lblSheetName.Text = "Sheet Name";
            this.lblSheetName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnOpenExcel
            // 
            this.btnOpenExcel.Location = new System.Drawing.Point(534, 2);
            this.btnOpenExcel.Name = "btnOpenExcel";
            this.btnOpenExcel.Size = new System.Drawing.Size(40, 32);
            this.btnOpenExcel.TabIndex = 18;
            this.btnOpenExcel.Text = "...";
            this.btnOpenExcel.UseVisualStyleBackColor = true;
            // 
            // txtExcelFilePath
            // 
            this.txtExcelFilePath.Location = new System.Drawing.Point(157, 8);
            this.txtExcelFilePath.Name = "txtExcelFilePath";
            this.txtExcelFilePath.ReadOnly = true;
            this.txtExcelFilePath.Size = new System.Drawing.Size(371, 21);
            this.txtExcelFilePath.TabIndex = 17;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(479, 403);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(102, 30);
            this.btnCancel.TabIndex = 24;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmExcelImport
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(594, 471);
            this.Controls.Add(this.btnSaveSetting);
            this.Controls.Add(this.StatusMain);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnLoadSetting);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.cmbSheetNames);
            this.Controls.Add(this.lblFileName);
            this.Controls.Add(this.lblSheetName);
            this.Controls.Add(this.btnOpenExcel);
            this.Controls.Add(this.txtExcelFilePath);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmExcelImport";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Excel Import";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmExcelImport_FormClosing);
            this.Load += new System.EventHandler(this.frmExcelImport_Load);
            ((System.ComponentModel.ISupportInitialize)(this.DgvPairList)).EndInit();
            this.StatusMain.ResumeLayout(false);
            this.StatusMain.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DgvExcelColList)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Button btnPairOne;
        private System.Windows.Forms.Label lblExcelList;
        private System.Windows.Forms.DataGridView DgvPairList;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFieldName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colXlColIndex;
        private System.Windows.Forms.Button btnSaveSetting;
        private System.Windows.Forms.ToolStripStatusLabel lblStatusLogo;
        private System.Windows.Forms.StatusStrip StatusMain;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAppField;
        private System.Windows.Forms.DataGridViewTextBoxColumn colExcelField;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAppFieldID;
        private System.Windows.Forms.Button btnDefaultField;
        private System.Windows.Forms.Button btnResetField;
        private System.Windows.Forms.Label lblMatchList;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnRemoveAll;
        private System.Windows.Forms.Button btnPairAll;
        private System.Windows.Forms.Button btnRemoveOne;
        private System.Windows.Forms.Button btnLoadSetting;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.DataGridView DgvExcelColList;
        private System.Windows.Forms.ComboBox cmbSheetNames;
        private System.Windows.Forms.Label lblFileName;
        private System.Windows.Forms.Label lblSheetName;
        private System.Windows.Forms.Button btnOpenExcel;
        private System.Windows.Forms.TextBox txtExcelFilePath;
        private System.Windows.Forms.Button btnCancel;
    }
}

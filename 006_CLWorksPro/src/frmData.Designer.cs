namespace CL_Works_Pro
{
    partial class frmData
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

        #region Windows Form 디자이너에서 생성한 코드

        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다. 
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마세요.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.pnlDataType = new System.Windows.Forms.Panel();
            this.tableLayoutPanelSubMenu = new System.Windows.Forms.TableLayoutPanel();
            this.dgvDataType = new System.Windows.Forms.DataGridView();
            this.colText = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnlDataMain = new System.Windows.Forms.Panel();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.colImage = new System.Windows.Forms.DataGridViewImageColumn();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnSubMenuHidden = new System.Windows.Forms.Button();
            this.lblSubTitle = new System.Windows.Forms.Label();
            this.pnlDataType.SuspendLayout();
            this.tableLayoutPanelSubMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDataType)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlDataType
            // 
            this.pnlDataType.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(232)))), ((int)(((byte)(237)))));
            this.pnlDataType.Controls.Add(this.tableLayoutPanelSubMenu);
            this.pnlDataType.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlDataType.Location = new System.Drawing.Point(0, 0);
            this.pnlDataType.Name = "pnlDataType";
            this.pnlDataType.Size = new System.Drawing.Size(220, 550);
            this.pnlDataType.TabIndex = 1;
            // 
            // tableLayoutPanelSubMenu
            // 
            this.tableLayoutPanelSubMenu.ColumnCount = 2;
            this.tableLayoutPanelSubMenu.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 219F));
            this.tableLayoutPanelSubMenu.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelSubMenu.Controls.Add(this.dgvDataType, 0, 2);
            this.tableLayoutPanelSubMenu.Controls.Add(this.panel2, 0, 0);
            this.tableLayoutPanelSubMenu.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelSubMenu.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelSubMenu.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelSubMenu.Name = "tableLayoutPanelSubMenu";
            this.tableLayoutPanelSubMenu.RowCount = 3;
            this.tableLayoutPanelSubMenu.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 51F));
            this.tableLayoutPanelSubMenu.RowStyles.Add(new System.Windows.Forms.RowStyle());
            // The menu grid takes the rest of the height (Mono gives a panel's spare height to no row).
            this.tableLayoutPanelSubMenu.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelSubMenu.Size = new System.Drawing.Size(220, 550);
            this.tableLayoutPanelSubMenu.TabIndex = 0;
            // 
            // dgvDataType
            // 
            this.dgvDataType.AllowUserToAddRows = false;
            this.dgvDataType.AllowUserToDeleteRows = false;
            this.dgvDataType.AllowUserToResizeColumns = false;
            this.dgvDataType.AllowUserToResizeRows = false;
            this.dgvDataType.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(232)))), ((int)(((byte)(237)))));
            this.dgvDataType.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvDataType.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dgvDataType.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvDataType.ColumnHeadersVisible = false;
            this.dgvDataType.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colImage,
            this.colText});
            this.dgvDataType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvDataType.Location = new System.Drawing.Point(0, 51);
            this.dgvDataType.Margin = new System.Windows.Forms.Padding(0);
            this.dgvDataType.MultiSelect = false;
            this.dgvDataType.Name = "dgvDataType";
            this.dgvDataType.RowHeadersVisible = false;
            this.dgvDataType.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(232)))), ((int)(((byte)(237)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("굴림", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(122)))), ((int)(((byte)(222)))));
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.White;
            this.dgvDataType.RowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvDataType.RowTemplate.Height = 34;
            this.dgvDataType.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvDataType.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvDataType.Size = new System.Drawing.Size(219, 499);
            this.dgvDataType.StandardTab = true;
            this.dgvDataType.TabIndex = 0;
            this.dgvDataType.TabStop = false;
            this.dgvDataType.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvDataType_RowEnter);
            this.dgvDataType.SelectionChanged += new System.EventHandler(this.dgvDataType_SelectionChanged);
            // 
            // colText
            // 
            this.colText.HeaderText = "";
            this.colText.Name = "colText";
            this.colText.ReadOnly = true;
            this.colText.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colText.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colText.Width = 180;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pnlDataMain);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(220, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(952, 550);
            this.panel1.TabIndex = 2;
            // 
            // pnlDataMain
            // 
            this.pnlDataMain.BackColor = System.Drawing.Color.White;
            this.pnlDataMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDataMain.Location = new System.Drawing.Point(0, 0);
            this.pnlDataMain.Name = "pnlDataMain";
            this.pnlDataMain.Size = new System.Drawing.Size(952, 550);
            this.pnlDataMain.TabIndex = 1;
            // 
            // imageList1
            // 
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // dataGridViewImageColumn1
            // 
            this.dataGridViewImageColumn1.HeaderText = "";
            this.dataGridViewImageColumn1.Image = global::CL_Works_Pro.Properties.Resources._24x24;
            this.dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
            this.dataGridViewImageColumn1.ReadOnly = true;
            this.dataGridViewImageColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewImageColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.dataGridViewImageColumn1.Width = 70;
            // 
            // colImage
            // 
            this.colImage.HeaderText = "";
            this.colImage.Name = "colImage";
            this.colImage.ReadOnly = true;
            this.colImage.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colImage.Width = 40;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(232)))), ((int)(((byte)(237)))));
            this.panel2.BackgroundImage = global::CL_Works_Pro.Properties.Resources.data_tit_1_bg;
            this.panel2.Controls.Add(this.btnSubMenuHidden);
            this.panel2.Controls.Add(this.lblSubTitle);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(219, 51);
            this.panel2.TabIndex = 1;
            // 
            // btnSubMenuHidden
            // 
            this.btnSubMenuHidden.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSubMenuHidden.BackColor = System.Drawing.Color.Transparent;
            this.btnSubMenuHidden.FlatAppearance.BorderSize = 0;
            this.btnSubMenuHidden.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSubMenuHidden.ForeColor = System.Drawing.Color.White;
            this.btnSubMenuHidden.Location = new System.Drawing.Point(188, 7);
            this.btnSubMenuHidden.Name = "btnSubMenuHidden";
            this.btnSubMenuHidden.Size = new System.Drawing.Size(20, 36);
            this.btnSubMenuHidden.TabIndex = 1;
            this.btnSubMenuHidden.Text = "<";
            this.btnSubMenuHidden.UseVisualStyleBackColor = false;
            this.btnSubMenuHidden.Click += new System.EventHandler(this.btnSubMenuHidden_Click);
            // 
            // lblSubTitle
            // 
            this.lblSubTitle.AutoSize = true;
            this.lblSubTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblSubTitle.Font = new System.Drawing.Font("굴림", 12F);
            this.lblSubTitle.ForeColor = System.Drawing.Color.White;
            this.lblSubTitle.Location = new System.Drawing.Point(11, 17);
            this.lblSubTitle.Name = "lblSubTitle";
            this.lblSubTitle.Size = new System.Drawing.Size(76, 16);
            this.lblSubTitle.TabIndex = 0;
            this.lblSubTitle.Text = "PLU Data";
            // 
            // frmData
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1172, 550);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlDataType);
            this.Name = "frmData";
            this.Text = "frmData";
            this.Load += new System.EventHandler(this.frmData_Load);
            this.pnlDataType.ResumeLayout(false);
            this.tableLayoutPanelSubMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvDataType)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlDataType;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel pnlDataMain;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.DataGridView dgvDataType;
        private System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelSubMenu;
        private System.Windows.Forms.DataGridViewImageColumn colImage;
        private System.Windows.Forms.DataGridViewTextBoxColumn colText;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lblSubTitle;
        private System.Windows.Forms.Button btnSubMenuHidden;
    }
}

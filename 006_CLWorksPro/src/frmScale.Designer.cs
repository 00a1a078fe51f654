namespace CL_Works_Pro
{
    partial class frmScale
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pnlConfigMain = new System.Windows.Forms.Panel();
            this.lblBar = new System.Windows.Forms.Label();
            this.pnlDataType = new System.Windows.Forms.Panel();
            this.tableLayoutPanelSubMenu = new System.Windows.Forms.TableLayoutPanel();
            this.dgvDataType = new System.Windows.Forms.DataGridView();
            this.colImage = new System.Windows.Forms.DataGridViewImageColumn();
            this.colText = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lblSubTitle = new System.Windows.Forms.Label();
            this.panel2.SuspendLayout();
            this.pnlDataType.SuspendLayout();
            this.tableLayoutPanelSubMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDataType)).BeginInit();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = global::CL_Works_Pro.Properties.Resources.scale_bg_1;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(885, 4);
            this.panel1.TabIndex = 9;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.pnlConfigMain);
            this.panel2.Controls.Add(this.lblBar);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(220, 4);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(665, 485);
            this.panel2.TabIndex = 11;
            // 
            // pnlConfigMain
            // 
            this.pnlConfigMain.BackColor = System.Drawing.Color.White;
            this.pnlConfigMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlConfigMain.Location = new System.Drawing.Point(1, 0);
            this.pnlConfigMain.Name = "pnlConfigMain";
            this.pnlConfigMain.Size = new System.Drawing.Size(664, 485);
            this.pnlConfigMain.TabIndex = 1;
            // 
            // lblBar
            // 
            this.lblBar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.lblBar.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblBar.Location = new System.Drawing.Point(0, 0);
            this.lblBar.Name = "lblBar";
            this.lblBar.Size = new System.Drawing.Size(1, 485);
            this.lblBar.TabIndex = 2;
            // 
            // pnlDataType
            // 
            this.pnlDataType.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(232)))), ((int)(((byte)(237)))));
            this.pnlDataType.Controls.Add(this.tableLayoutPanelSubMenu);
            this.pnlDataType.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlDataType.Location = new System.Drawing.Point(0, 4);
            this.pnlDataType.Name = "pnlDataType";
            this.pnlDataType.Size = new System.Drawing.Size(220, 485);
            this.pnlDataType.TabIndex = 10;
            // 
            // tableLayoutPanelSubMenu
            // 
            this.tableLayoutPanelSubMenu.BackColor = System.Drawing.Color.White;
            this.tableLayoutPanelSubMenu.ColumnCount = 2;
            this.tableLayoutPanelSubMenu.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 219F));
            this.tableLayoutPanelSubMenu.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelSubMenu.Controls.Add(this.dgvDataType, 0, 2);
            this.tableLayoutPanelSubMenu.Controls.Add(this.panel3, 0, 0);
            this.tableLayoutPanelSubMenu.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelSubMenu.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelSubMenu.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelSubMenu.Name = "tableLayoutPanelSubMenu";
            this.tableLayoutPanelSubMenu.RowCount = 3;
            this.tableLayoutPanelSubMenu.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanelSubMenu.RowStyles.Add(new System.Windows.Forms.RowStyle());
            // The menu grid takes the rest of the height (Mono gives a panel's spare height to no row).
            this.tableLayoutPanelSubMenu.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelSubMenu.Size = new System.Drawing.Size(220, 485);
            this.tableLayoutPanelSubMenu.TabIndex = 0;
            // 
            // dgvDataType
            // 
            this.dgvDataType.AllowUserToAddRows = false;
            this.dgvDataType.AllowUserToDeleteRows = false;
            this.dgvDataType.AllowUserToResizeColumns = false;
            this.dgvDataType.AllowUserToResizeRows = false;
            this.dgvDataType.BackgroundColor = System.Drawing.Color.White;
            this.dgvDataType.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvDataType.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dgvDataType.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvDataType.ColumnHeadersVisible = false;
            this.dgvDataType.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colImage,
            this.colText,
            this.colIndex});
            this.dgvDataType.Dock = System.Windows.Forms.DockStyle.Top;
            this.dgvDataType.Location = new System.Drawing.Point(0, 35);
            this.dgvDataType.Margin = new System.Windows.Forms.Padding(0);
            this.dgvDataType.MultiSelect = false;
            this.dgvDataType.Name = "dgvDataType";
            this.dgvDataType.RowHeadersVisible = false;
            this.dgvDataType.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.DimGray;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(132)))), ((int)(((byte)(210)))));
            this.dgvDataType.RowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvDataType.RowTemplate.Height = 25;
            this.dgvDataType.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvDataType.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvDataType.Size = new System.Drawing.Size(219, 212);
            this.dgvDataType.TabIndex = 2;
            this.dgvDataType.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvDataType_RowEnter);
            // 
            // colImage
            // 
            this.colImage.HeaderText = "";
            this.colImage.Name = "colImage";
            this.colImage.ReadOnly = true;
            this.colImage.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colImage.Visible = false;
            this.colImage.Width = 40;
            // 
            // colText
            // 
            dataGridViewCellStyle2.Padding = new System.Windows.Forms.Padding(15, 0, 0, 0);
            this.colText.DefaultCellStyle = dataGridViewCellStyle2;
            this.colText.HeaderText = "";
            this.colText.Name = "colText";
            this.colText.ReadOnly = true;
            this.colText.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colText.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colText.Width = 250;
            // 
            // colIndex
            // 
            this.colIndex.HeaderText = "Index";
            this.colIndex.Name = "colIndex";
            this.colIndex.ReadOnly = true;
            this.colIndex.Visible = false;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(232)))), ((int)(((byte)(237)))));
            this.panel3.BackgroundImage = global::CL_Works_Pro.Properties.Resources.scale_bg_2;
            this.panel3.Controls.Add(this.lblSubTitle);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(219, 35);
            this.panel3.TabIndex = 1;
            // 
            // lblSubTitle
            // 
            this.lblSubTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblSubTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSubTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lblSubTitle.Location = new System.Drawing.Point(0, 0);
            this.lblSubTitle.Name = "lblSubTitle";
            this.lblSubTitle.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.lblSubTitle.Size = new System.Drawing.Size(219, 35);
            this.lblSubTitle.TabIndex = 1;
            this.lblSubTitle.Text = "Scale";
            this.lblSubTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // frmScale
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(885, 489);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.pnlDataType);
            this.Controls.Add(this.panel1);
            this.Name = "frmScale";
            this.Text = "Scale Setting";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmScale_FormClosing);
            this.Load += new System.EventHandler(this.frmScale_Load);
            this.panel2.ResumeLayout(false);
            this.pnlDataType.ResumeLayout(false);
            this.tableLayoutPanelSubMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvDataType)).EndInit();
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel pnlConfigMain;
        private System.Windows.Forms.Panel pnlDataType;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelSubMenu;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.DataGridView dgvDataType;
        private System.Windows.Forms.DataGridViewImageColumn colImage;
        private System.Windows.Forms.DataGridViewTextBoxColumn colText;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndex;
        private System.Windows.Forms.Label lblBar;
        private System.Windows.Forms.Label lblSubTitle;
    }
}

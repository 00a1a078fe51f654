namespace CL_Works_Pro
{
    partial class frmDataNutri
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlTool = new System.Windows.Forms.FlowLayoutPanel();
            this.cmbSearchType = new System.Windows.Forms.ComboBox();
            this.txtSearchValue = new System.Windows.Forms.TextBox();
            this.btnSearch = new System.Windows.Forms.Button();
            this.btnShowAll = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            this.dgvDataView = new System.Windows.Forms.DataGridView();
            this.cmsDataView = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteCheckedDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDataView)).BeginInit();
            this.pnlTool.SuspendLayout();
            this.cmsDataView.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTool
            // 
            this.pnlTool.Controls.Add(this.cmbSearchType);
            this.pnlTool.Controls.Add(this.txtSearchValue);
            this.pnlTool.Controls.Add(this.btnSearch);
            this.pnlTool.Controls.Add(this.btnShowAll);
            this.pnlTool.Controls.Add(this.btnAdd);
            this.pnlTool.Controls.Add(this.btnDelete);
            this.pnlTool.Controls.Add(this.btnImport);
            this.pnlTool.Controls.Add(this.btnExport);
            this.pnlTool.Controls.Add(this.lblStatus);
            this.pnlTool.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTool.Name = "pnlTool";
            this.pnlTool.Size = new System.Drawing.Size(900, 34);
            // 
            // cmbSearchType
            // 
            this.cmbSearchType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSearchType.Name = "cmbSearchType";
            this.cmbSearchType.Size = new System.Drawing.Size(120, 21);
            this.cmbSearchType.SelectedIndexChanged += new System.EventHandler(this.cmbSearchType_SelectedIndexChanged);
            // 
            // txtSearchValue
            // 
            this.txtSearchValue.Name = "txtSearchValue";
            this.txtSearchValue.Size = new System.Drawing.Size(160, 21);
            this.txtSearchValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSearchValue_KeyPress);
            // 
            // btnSearch
            // 
            this.btnSearch.AutoSize = true;
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Text = "Search";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // btnShowAll
            // 
            this.btnShowAll.AutoSize = true;
            this.btnShowAll.Name = "btnShowAll";
            this.btnShowAll.Text = "Show all";
            this.btnShowAll.Click += new System.EventHandler(this.btnShowAll_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.AutoSize = true;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.AutoSize = true;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnImport
            // 
            this.btnImport.AutoSize = true;
            this.btnImport.Name = "btnImport";
            this.btnImport.Text = "Excel import";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnExport
            // 
            this.btnExport.AutoSize = true;
            this.btnExport.Name = "btnExport";
            this.btnExport.Text = "Excel export";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            // 
            // dgvDataView
            // 
            this.dgvDataView.AllowUserToAddRows = false;
            this.dgvDataView.AllowUserToDeleteRows = false;
            this.dgvDataView.AutoGenerateColumns = true;
            this.dgvDataView.BackgroundColor = System.Drawing.Color.White;
            this.dgvDataView.ContextMenuStrip = this.cmsDataView;
            this.dgvDataView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvDataView.Name = "dgvDataView";
            this.dgvDataView.RowHeadersVisible = false;
            this.dgvDataView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvDataView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvDataView_CellContentClick);
            this.dgvDataView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvDataView_CellDoubleClick);
            this.dgvDataView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvDataView_CellValueChanged);
            this.dgvDataView.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dgvDataView_RowsAdded);
            // 
            // cmsDataView
            // 
            this.cmsDataView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteCheckedDataToolStripMenuItem,
            this.deleteAllToolStripMenuItem});
            this.cmsDataView.Name = "cmsDataView";
            // 
            // deleteCheckedDataToolStripMenuItem
            // 
            this.deleteCheckedDataToolStripMenuItem.Name = "deleteCheckedDataToolStripMenuItem";
            this.deleteCheckedDataToolStripMenuItem.Text = "Delete checked data";
            this.deleteCheckedDataToolStripMenuItem.Click += new System.EventHandler(this.deleteCheckedDataToolStripMenuItem_Click);
            // 
            // deleteAllToolStripMenuItem
            // 
            this.deleteAllToolStripMenuItem.Name = "deleteAllToolStripMenuItem";
            this.deleteAllToolStripMenuItem.Text = "Delete all";
            this.deleteAllToolStripMenuItem.Click += new System.EventHandler(this.deleteAllToolStripMenuItem_Click);
            // 
            // frmDataNutri
            // 
            this.ClientSize = new System.Drawing.Size(900, 550);
            this.Controls.Add(this.dgvDataView);
            this.Controls.Add(this.pnlTool);
            this.Name = "frmDataNutri";
            this.Text = "frmDataNutri";
            ((System.ComponentModel.ISupportInitialize)(this.dgvDataView)).EndInit();
            this.pnlTool.ResumeLayout(false);
            this.pnlTool.PerformLayout();
            this.cmsDataView.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.FlowLayoutPanel pnlTool;
        private System.Windows.Forms.ComboBox cmbSearchType;
        private System.Windows.Forms.TextBox txtSearchValue;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.Button btnShowAll;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.DataGridView dgvDataView;
        private System.Windows.Forms.ContextMenuStrip cmsDataView;
        private System.Windows.Forms.ToolStripMenuItem deleteCheckedDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteAllToolStripMenuItem;
    }
}

/*
 * A dialog that adds or edits one scanner-map entry, tying a numeric scan code and a mapping code
 * to a department and PLU pair picked from a grid. On load it opens the main database, fills the
 * department combo and the PLU grid, and in edit mode locks both code boxes to the values passed
 * in through SetFormDataToEdit. The user filters the grid by department and PLU number or by name,
 * and the selected row is copied into read-only boxes at the bottom. Check, leaving the scan-code
 * box, and OK ask the parent form whether a code is already taken. OK then writes into the
 * parent's m_dtData, updating the row with the same scan code or adding one, and closes.
 */
using AppDefines = AlteVik.AppDefines;
using AppStyle = AlteVik.AppStyle;
namespace CL_Works_Pro
{
    using AlteVik;
    using AlteVik.AppDefines;
    using DBManager;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    public class frmEditScanner : Form
    {
        /// <summary>
        /// Parent form that owns the target table m_dtData and answers whether a scan code or
        /// mapping code is already used; OK writes into its table directly.
        /// </summary>
        private frmStoreScanner m_frmParent;
        /// <summary>
        /// Entry being edited; read only when m_blNew is false, so it must be set through
        /// SetFormDataToEdit before the form loads in edit mode.
        /// </summary>
        private Zaldetor.Scale.Data.Structure.ScannerMap m_stParentData;
        private CDBManager m_MainDBManager = new CDBManager();
        /// <summary>
        /// Handle filled by OpenDB and passed to every SelectCmd; it stays 0 when opening fails,
        /// which LoadDataFromDB reports and InitCmbDept skips.
        /// </summary>
        private int m_nDBID;
        /// <summary>
        /// PLU rows read from the database; bound to the grid, filtered through its DefaultView by
        /// the search buttons, and keyed on DeptNo plus PluNo.
        /// </summary>
        private DataTable m_dtEdit;
        /// <summary>
        /// Lookup of PLU type IDs 1 to 3 and their captions, used as the data source of the grid's
        /// combo column.
        /// </summary>
        private DataTable m_dtPLUType = new DataTable();
        /// <summary>
        /// Chooses add mode (true) or edit mode (false); it is read in Load, Shown, OK and the
        /// scan-code checks, so the caller sets it before showing the form.
        /// </summary>
        public bool m_blNew;
        private IContainer components;
        private ToolStrip toolEditDiscount;
        private ToolStripComboBox cmbSearchType;
        private ToolStripLabel lbDept;
        private ToolStripComboBox cmbDept;
        private ToolStripLabel lbPlu;
        private ToolStripTextBox txtPlu;
        private ToolStripButton btnSearch;
        private Button btnCancel;
        private Button btnOk;
        private ToolStripButton btnShowAll;
        private Panel panSelectedPLU;
        private TextBox txtSelectedPluName;
        private Label lbSelectedPluName;
        private TextBox txtSelectedPluNo;
        private TextBox txtSelectedDept;
        private Label label3;
        private Label lbSelectedPluNo;
        private Label lbSelectedDept;
        private ReDesignDateGridView dgvEditView;
        private TextBox txtSelectedPluType;
        private Label lbSelectedPluType;
        private TextBox txtScanCode;
        private Label lblScanCode;
        private TextBox txtMappingCode;
        private Label lblMappingCode;
        private Button btnCheck;
        private Panel panel1;
        private PictureBox pictureBox1;
        private Label lblMessage;

        /// <summary>
        /// Keeps the parent for its table and existence checks; mode and edit data are set
        /// afterwards through m_blNew and SetFormDataToEdit, before the form is shown.
        /// </summary>
        public frmEditScanner(frmStoreScanner frmScanner)
        {
            this.InitializeComponent();
            this.m_frmParent = frmScanner;
        }

        /// <summary>
        /// Runs before Shown. In edit mode both code fields are locked and filled from
        /// m_stParentData, and the availability message and Check button are hidden, matching OK,
        /// which skips the code checks in this mode.
        /// </summary>
        private void frmEditDiscount_Load(object sender, EventArgs e)
        {
            this.InitCtrl();
            if (!this.m_blNew)
            {
                this.txtScanCode.Enabled = false;
                this.txtMappingCode.Enabled = false;
                this.txtMappingCode.BackColor = Color.Gainsboro;
                this.lblMessage.Visible = false;
                this.btnCheck.Visible = false;
                this.txtScanCode.Text = this.m_stParentData.nNo.ToString();
                this.txtMappingCode.Text = this.m_stParentData.strMappingCode;
            }
        }

        /// <summary>
        /// Prefills the scan code box; in edit mode Load later replaces this text with the stored
        /// number.
        /// </summary>
        public void SetDataNo(int nScanCode)
        {
            this.txtScanCode.Text = nScanCode.ToString();
        }

        /// <summary>
        /// Order matters: OpenMainDB sets m_nDBID, which InitCmbDept (through InitToolStrip) and
        /// LoadDataFromDB need. The PLU type table is filled before LoadDataFromDB binds the data,
        /// so the combo column can map type IDs to captions. Right-to-left layout is applied last,
        /// when the country code is AR or IR, to the controls already created.
        /// </summary>
        private void InitCtrl()
        {
            this.OpenMainDB();
            this.InitToolStrip();
            this.InitGridView();
            this.LoadCaption();
            this.toolEditDiscount.Update();
            this.dgvEditView.Update();
            this.LoadPLUComboDataFromDB();
            this.LoadDataFromDB();
            if ((AppInformation.AppCountryCode == AppDefines.AppCountryCodeName.AR) || (AppInformation.AppCountryCode == AppDefines.AppCountryCodeName.IR))
            {
                AppFunctions.SetRTLToAllControl(base.Controls);
            }
        }

        /// <summary>
        /// Fills the department combo with items built from Code and DeptName, so code 3 named Meat
        /// becomes "3. Meat"; ProcSearchData later takes the number before the first dot. Nothing
        /// is loaded when m_nDBID is not positive, and the first item is selected when any exist.
        /// </summary>
        private void InitCmbDept()
        {
            DataTable dataByAdapter = null;
            string strDept = "";
            if (this.m_nDBID > 0)
            {
                // SelectCmd returns 1 on success; any other result is reported as a read failure
                // and leaves the combo empty.
                if (this.m_MainDBManager.SelectCmd(this.m_nDBID, 1002002, 1, null, out dataByAdapter) == 1)
                {
                    foreach (DataRow row in dataByAdapter.Rows)
                    {
                        strDept = string.Format("{0}. {1}", row["Code"], row["DeptName"]);
                        this.cmbDept.Items.Add(strDept);
                    }
                    if (this.cmbDept.Items.Count > 0)
                    {
                        this.cmbDept.SelectedIndex = 0;
                    }
                }
                else
                {
                    MessageBox.Show(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.MainFrame, "ERROR_DB_READ", "Read Database is failed."), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Builds six bound columns whose DataPropertyName values match column names in m_dtEdit.
        /// Their order, DeptNo, PluNo, Name1, PluType, UnitPrice, Pieces, is what the numeric cell
        /// indexes elsewhere rely on, such as Cells[3] for the PLU type. Headers come from the PLU
        /// field schema keyed by upper-case DB name, so a missing key throws here.
        /// </summary>
        private void InitGridView()
        {
            this.dgvEditView.Columns.Clear();
            this.dgvEditView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvEditView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvEditView.AllowUserToResizeRows = false;
            DataGridViewColumn dataGridViewColumn = null;
            Dictionary<string, Zaldetor.FieldInfo> stringFieldInfoSchema = AppInformation.GetPLUFieldSchemaByDBName();
            dataGridViewColumn = new DataGridViewTextBoxColumn();
            dataGridViewColumn.ValueType = typeof(long);
            dataGridViewColumn.HeaderText = stringFieldInfoSchema["DeptNo".ToUpper()].strName;
            dataGridViewColumn.Tag = 0;
            dataGridViewColumn.DataPropertyName = "DeptNo";
            dataGridViewColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            dataGridViewColumn.DisplayIndex = 0;
            dataGridViewColumn.Width = 0x5f;
            this.dgvEditView.Columns.Add(dataGridViewColumn);
            dataGridViewColumn = new DataGridViewTextBoxColumn();
            dataGridViewColumn.ValueType = typeof(long);
            dataGridViewColumn.HeaderText = stringFieldInfoSchema["PluNo".ToUpper()].strName;
            dataGridViewColumn.Tag = 1;
            dataGridViewColumn.DataPropertyName = "PluNo";
            dataGridViewColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            dataGridViewColumn.DisplayIndex = 1;
            dataGridViewColumn.Width = 70;
            this.dgvEditView.Columns.Add(dataGridViewColumn);
            dataGridViewColumn = new DataGridViewTextBoxColumn();
            dataGridViewColumn.ValueType = typeof(long);
            dataGridViewColumn.HeaderText = stringFieldInfoSchema["Name1".ToUpper()].strName;
            dataGridViewColumn.Tag = 2;
            dataGridViewColumn.DataPropertyName = "Name1";
            dataGridViewColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            dataGridViewColumn.DisplayIndex = 2;
            dataGridViewColumn.Width = 230;
            this.dgvEditView.Columns.Add(dataGridViewColumn);
            // PLU type is shown as a combo bound to m_dtPLUType, so a stored ID of 2 displays as
            // "2. " plus its Count caption; an ID outside 1 to 3 raises DataError.
            dataGridViewColumn = new DataGridViewComboBoxColumn();
            ((DataGridViewComboBoxColumn)dataGridViewColumn).HeaderText = stringFieldInfoSchema["PluType".ToUpper()].strName;
            ((DataGridViewComboBoxColumn)dataGridViewColumn).Tag = 0;
            ((DataGridViewComboBoxColumn)dataGridViewColumn).DataPropertyName = "PluType";
            ((DataGridViewComboBoxColumn)dataGridViewColumn).SortMode = DataGridViewColumnSortMode.NotSortable;
            ((DataGridViewComboBoxColumn)dataGridViewColumn).DisplayIndex = 3;
            ((DataGridViewComboBoxColumn)dataGridViewColumn).DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            ((DataGridViewComboBoxColumn)dataGridViewColumn).DataSource = this.m_dtPLUType;
            ((DataGridViewComboBoxColumn)dataGridViewColumn).DisplayMember = "Name";
            ((DataGridViewComboBoxColumn)dataGridViewColumn).ValueMember = "ID";
            this.dgvEditView.Columns.Add(dataGridViewColumn);
            dataGridViewColumn = new DataGridViewTextBoxColumn();
            dataGridViewColumn.ValueType = typeof(long);
            dataGridViewColumn.HeaderText = stringFieldInfoSchema["UnitPrice".ToUpper()].strName;
            dataGridViewColumn.Tag = 4;
            dataGridViewColumn.DataPropertyName = "UnitPrice";
            dataGridViewColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            dataGridViewColumn.DisplayIndex = 4;
            dataGridViewColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            this.dgvEditView.Columns.Add(dataGridViewColumn);
            dataGridViewColumn = new DataGridViewTextBoxColumn();
            dataGridViewColumn.ValueType = typeof(long);
            dataGridViewColumn.HeaderText = stringFieldInfoSchema["Pieces".ToUpper()].strName;
            dataGridViewColumn.Tag = 5;
            dataGridViewColumn.DataPropertyName = "Pieces";
            dataGridViewColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            dataGridViewColumn.DisplayIndex = 5;
            this.dgvEditView.Columns.Add(dataGridViewColumn);
            // Bad cell values are routed to dgvData_DataError instead of the grid's default error
            // dialog.
            this.dgvEditView.DataError += new DataGridViewDataErrorEventHandler(this.dgvData_DataError);
            AppStyle.GridStyle.InitStyle(this.dgvEditView);
        }

        /// <summary>
        /// Fills the departments, then the two search modes; setting SelectedIndex to 0 raises
        /// cmbSearchType_SelectedIndexChanged, which lays out the toolbar for code search.
        /// </summary>
        private void InitToolStrip()
        {
            this.InitCmbDept();
            this.cmbSearchType.Items.Add(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.PLUForm, "PLU_NO", "Code"));
            this.cmbSearchType.Items.Add(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.PLUForm, "PLU_NAME", "Name"));
            this.cmbSearchType.SelectedIndex = 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places the controls and wires every event handler used below, including
        /// TextChanged, KeyPress and Leave on the scan code box, whose MaxLength is 5.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmEditScanner));
            this.toolEditDiscount = new ToolStrip();
            this.cmbSearchType = new ToolStripComboBox();
            this.lbDept = new ToolStripLabel();
            this.cmbDept = new ToolStripComboBox();
            this.lbPlu = new ToolStripLabel();
            this.txtPlu = new ToolStripTextBox();
            this.btnSearch = new ToolStripButton();
            this.btnShowAll = new ToolStripButton();
            this.btnCancel = new Button();
            this.btnOk = new Button();
            this.panSelectedPLU = new Panel();
            this.txtSelectedPluType = new TextBox();
            this.lbSelectedPluType = new Label();
            this.txtSelectedPluName = new TextBox();
            this.lbSelectedPluName = new Label();
            this.txtSelectedPluNo = new TextBox();
            this.txtSelectedDept = new TextBox();
            this.label3 = new Label();
            this.lbSelectedPluNo = new Label();
            this.lbSelectedDept = new Label();
            this.dgvEditView = new ReDesignDateGridView();
            this.txtScanCode = new TextBox();
            this.lblScanCode = new Label();
            this.txtMappingCode = new TextBox();
            this.lblMappingCode = new Label();
            this.btnCheck = new Button();
            this.panel1 = new Panel();
            this.lblMessage = new Label();
            this.pictureBox1 = new PictureBox();
            this.toolEditDiscount.SuspendLayout();
            this.panSelectedPLU.SuspendLayout();
            ((ISupportInitialize) this.dgvEditView).BeginInit();
            this.panel1.SuspendLayout();
            ((ISupportInitialize) this.pictureBox1).BeginInit();
            base.SuspendLayout();
            this.toolEditDiscount.AutoSize = false;
            this.toolEditDiscount.BackColor = Color.FromArgb(0xc2, 0xd5, 0xf2);
            this.toolEditDiscount.Dock = DockStyle.None;
            this.toolEditDiscount.GripStyle = ToolStripGripStyle.Hidden;
            this.toolEditDiscount.Items.AddRange(new ToolStripItem[] { this.cmbSearchType, this.lbDept, this.cmbDept, this.lbPlu, this.txtPlu, this.btnSearch, this.btnShowAll });
            this.toolEditDiscount.Location = new Point(-6, 0x5f);
            this.toolEditDiscount.Name = "toolEditDiscount";
            this.toolEditDiscount.Padding = new Padding(20, 0, 1, 0);
            this.toolEditDiscount.Size = new Size(750, 0x23);
            this.toolEditDiscount.TabIndex = 0;
            this.toolEditDiscount.Text = "toolStrip1";
            this.cmbSearchType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbSearchType.Name = "cmbSearchType";
            this.cmbSearchType.Size = new Size(80, 0x23);
            this.cmbSearchType.SelectedIndexChanged += new EventHandler(this.cmbSearchType_SelectedIndexChanged);
            this.lbDept.Margin = new Padding(20, 1, 0, 2);
            this.lbDept.Name = "lbDept";
            this.lbDept.Size = new Size(0x5b, 0x20);
            this.lbDept.Text = "Department No";
            this.cmbDept.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbDept.Name = "cmbDept";
            this.cmbDept.Size = new Size(0x79, 0x23);
            this.lbPlu.Margin = new Padding(5, 1, 0, 2);
            this.lbPlu.Name = "lbPlu";
            this.lbPlu.Size = new Size(0x30, 0x20);
            this.lbPlu.Text = "PLU No";
            this.txtPlu.Name = "txtPlu";
            this.txtPlu.Size = new Size(100, 0x23);
            this.txtPlu.KeyPress += new KeyPressEventHandler(this.txtPlu_KeyPress);
            this.btnSearch.Image = Properties.Resources.menuSearch;
            this.btnSearch.ImageScaling = ToolStripItemImageScaling.None;
            this.btnSearch.ImageTransparentColor = Color.Magenta;
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new Size(0x4d, 0x20);
            this.btnSearch.Text = "Search";
            this.btnSearch.Click += new EventHandler(this.btnSearch_Click);
            this.btnShowAll.Image = Properties.Resources.menuShowAll;
            this.btnShowAll.ImageScaling = ToolStripItemImageScaling.None;
            this.btnShowAll.ImageTransparentColor = Color.Magenta;
            this.btnShowAll.Name = "btnShowAll";
            this.btnShowAll.Size = new Size(0x59, 0x20);
            this.btnShowAll.Text = "Show All";
            this.btnShowAll.Click += new EventHandler(this.btnShowAll_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(0x271, 0x1af);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(0x66, 0x1c);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.btnOk.Location = new Point(0x205, 0x1af);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(0x66, 0x1c);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.panSelectedPLU.AutoSize = true;
            this.panSelectedPLU.BackColor = Color.Silver;
            this.panSelectedPLU.Controls.Add(this.txtSelectedPluType);
            this.panSelectedPLU.Controls.Add(this.lbSelectedPluType);
            this.panSelectedPLU.Controls.Add(this.txtSelectedPluName);
            this.panSelectedPLU.Controls.Add(this.lbSelectedPluName);
            this.panSelectedPLU.Controls.Add(this.txtSelectedPluNo);
            this.panSelectedPLU.Controls.Add(this.txtSelectedDept);
            this.panSelectedPLU.Controls.Add(this.label3);
            this.panSelectedPLU.Controls.Add(this.lbSelectedPluNo);
            this.panSelectedPLU.Controls.Add(this.lbSelectedDept);
            this.panSelectedPLU.Location = new Point(0, 0x17d);
            this.panSelectedPLU.Name = "panSelectedPLU";
            this.panSelectedPLU.Size = new Size(0x2da, 0x21);
            this.panSelectedPLU.TabIndex = 3;
            this.txtSelectedPluType.Location = new Point(0x282, 6);
            this.txtSelectedPluType.Name = "txtSelectedPluType";
            this.txtSelectedPluType.ReadOnly = true;
            this.txtSelectedPluType.Size = new Size(0x55, 0x15);
            this.txtSelectedPluType.TabIndex = 7;
            this.lbSelectedPluType.AutoEllipsis = true;
            this.lbSelectedPluType.Location = new Point(0x232, 10);
            this.lbSelectedPluType.Name = "lbSelectedPluType";
            this.lbSelectedPluType.Size = new Size(0x4a, 12);
            this.lbSelectedPluType.TabIndex = 6;
            this.lbSelectedPluType.Text = "PLU Type:";
            this.lbSelectedPluType.TextAlign = ContentAlignment.MiddleRight;
            this.txtSelectedPluName.Location = new Point(0x189, 6);
            this.txtSelectedPluName.Name = "txtSelectedPluName";
            this.txtSelectedPluName.ReadOnly = true;
            this.txtSelectedPluName.Size = new Size(0xa3, 0x15);
            this.txtSelectedPluName.TabIndex = 5;
            this.lbSelectedPluName.AutoEllipsis = true;
            this.lbSelectedPluName.Location = new Point(0x142, 10);
            this.lbSelectedPluName.Name = "lbSelectedPluName";
            this.lbSelectedPluName.Size = new Size(0x41, 12);
            this.lbSelectedPluName.TabIndex = 4;
            this.lbSelectedPluName.Text = "Name:";
            this.lbSelectedPluName.TextAlign = ContentAlignment.MiddleRight;
            this.txtSelectedPluNo.Location = new Point(0xf5, 6);
            this.txtSelectedPluNo.Name = "txtSelectedPluNo";
            this.txtSelectedPluNo.ReadOnly = true;
            this.txtSelectedPluNo.Size = new Size(0x47, 0x15);
            this.txtSelectedPluNo.TabIndex = 3;
            this.txtSelectedDept.Location = new Point(0x5b, 6);
            this.txtSelectedDept.Name = "txtSelectedDept";
            this.txtSelectedDept.ReadOnly = true;
            this.txtSelectedDept.Size = new Size(0x47, 0x15);
            this.txtSelectedDept.TabIndex = 1;
            this.label3.AutoSize = true;
            this.label3.Location = new Point(0x5b, 10);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0, 12);
            this.label3.TabIndex = 4;
            this.lbSelectedPluNo.AutoEllipsis = true;
            this.lbSelectedPluNo.Location = new Point(0xad, 10);
            this.lbSelectedPluNo.Name = "lbSelectedPluNo";
            this.lbSelectedPluNo.Size = new Size(0x42, 12);
            this.lbSelectedPluNo.TabIndex = 2;
            this.lbSelectedPluNo.Text = "PLU No:";
            this.lbSelectedPluNo.TextAlign = ContentAlignment.MiddleRight;
            this.lbSelectedDept.AutoEllipsis = true;
            this.lbSelectedDept.Location = new Point(8, 10);
            this.lbSelectedDept.Name = "lbSelectedDept";
            this.lbSelectedDept.Size = new Size(0x4d, 12);
            this.lbSelectedDept.TabIndex = 0;
            this.lbSelectedDept.Text = "Dept No:";
            this.lbSelectedDept.TextAlign = ContentAlignment.MiddleRight;
            this.dgvEditView.AllowUserToAddRows = false;
            this.dgvEditView.AllowUserToDeleteRows = false;
            this.dgvEditView.BorderStyle = BorderStyle.None;
            this.dgvEditView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.dgvEditView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvEditView.Location = new Point(0, 0x81);
            this.dgvEditView.MultiSelect = false;
            this.dgvEditView.Name = "dgvEditView";
            this.dgvEditView.ReadOnly = true;
            this.dgvEditView.RowTemplate.Height = 0x17;
            this.dgvEditView.Size = new Size(0x2da, 0xfc);
            this.dgvEditView.TabIndex = 1;
            this.dgvEditView.SelectionChanged += new EventHandler(this.dgvEditView_SelectionChanged);
            this.txtScanCode.Location = new Point(0xad, 11);
            this.txtScanCode.MaxLength = 5;
            this.txtScanCode.Name = "txtScanCode";
            this.txtScanCode.Size = new Size(0x4e, 0x15);
            this.txtScanCode.TabIndex = 0;
            this.txtScanCode.TextChanged += new EventHandler(this.txtScanCode_TextChanged);
            this.txtScanCode.KeyPress += new KeyPressEventHandler(this.txtScanCode_KeyPress);
            this.txtScanCode.Leave += new EventHandler(this.txtScanCode_Leave);
            this.lblScanCode.AutoEllipsis = true;
            this.lblScanCode.BackColor = Color.Transparent;
            this.lblScanCode.Location = new Point(0x38, 11);
            this.lblScanCode.Name = "lblScanCode";
            this.lblScanCode.Size = new Size(0x6f, 0x15);
            this.lblScanCode.TabIndex = 0x1f;
            this.lblScanCode.Text = "Scan Code";
            this.lblScanCode.TextAlign = ContentAlignment.MiddleLeft;
            this.txtMappingCode.BackColor = Color.FromArgb(0xff, 0xff, 0xc0);
            this.txtMappingCode.Font = new Font("굴림", 10f, FontStyle.Bold);
            this.txtMappingCode.Location = new Point(0xad, 0x27);
            this.txtMappingCode.Name = "txtMappingCode";
            this.txtMappingCode.Size = new Size(0xd4, 0x17);
            this.txtMappingCode.TabIndex = 1;
            this.txtMappingCode.TextChanged += new EventHandler(this.txtMappingCode_TextChanged);
            this.txtMappingCode.KeyDown += new KeyEventHandler(this.txtMappingCode_KeyDown);
            this.lblMappingCode.AutoEllipsis = true;
            this.lblMappingCode.BackColor = Color.Transparent;
            this.lblMappingCode.Location = new Point(0x38, 40);
            this.lblMappingCode.Name = "lblMappingCode";
            this.lblMappingCode.Size = new Size(0x6f, 0x15);
            this.lblMappingCode.TabIndex = 0x1f;
            this.lblMappingCode.Text = "Mapping Code";
            this.lblMappingCode.TextAlign = ContentAlignment.MiddleLeft;
            this.btnCheck.Location = new Point(0x187, 0x24);
            this.btnCheck.Name = "btnCheck";
            this.btnCheck.Size = new Size(0x66, 0x1c);
            this.btnCheck.TabIndex = 2;
            this.btnCheck.Text = "Check";
            this.btnCheck.UseVisualStyleBackColor = true;
            this.btnCheck.Click += new EventHandler(this.btnCheck_Click);
            this.panel1.BackColor = Color.White;
            this.panel1.Controls.Add(this.lblMessage);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.lblScanCode);
            this.panel1.Controls.Add(this.txtScanCode);
            this.panel1.Controls.Add(this.btnCheck);
            this.panel1.Controls.Add(this.txtMappingCode);
            this.panel1.Controls.Add(this.lblMappingCode);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(0x2db, 0x5c);
            this.panel1.TabIndex = 0x21;
            this.lblMessage.AutoSize = true;
            this.lblMessage.Font = new Font("굴림", 9f, FontStyle.Bold, GraphicsUnit.Point, 0x81);
            this.lblMessage.ForeColor = Color.Red;
            this.lblMessage.Location = new Point(0xab, 0x43);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(0xab, 12);
            this.lblMessage.TabIndex = 0x22;
            this.lblMessage.Text = "The code already exists.";
            this.pictureBox1.Location = new Point(12, 20);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(0x20, 0x20);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 0x21;
            this.pictureBox1.TabStop = false;
            base.AutoScaleMode = AutoScaleMode.None;
            base.CancelButton = this.btnCancel;
            base.ClientSize = new Size(0x2db, 0x1d7);
            base.Controls.Add(this.panel1);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnOk);
            base.Controls.Add(this.dgvEditView);
            base.Controls.Add(this.panSelectedPLU);
            base.Controls.Add(this.toolEditDiscount);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmEditScanner";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Scanner Map";
            base.Load += new EventHandler(this.frmEditDiscount_Load);
            base.Shown += new EventHandler(this.frmEditScanner_Shown);
            this.toolEditDiscount.ResumeLayout(false);
            this.toolEditDiscount.PerformLayout();
            this.panSelectedPLU.ResumeLayout(false);
            this.panSelectedPLU.PerformLayout();
            ((ISupportInitialize) this.dgvEditView).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((ISupportInitialize) this.pictureBox1).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Reads all PLU rows and binds them to the grid. Returns 0 without querying when no
        /// database handle exists, otherwise the SelectCmd result, where 1 means success. On
        /// success the DeptNo plus PluNo primary key is set and RowChanged is hooked on the loaded
        /// table.
        /// </summary>
        private int LoadDataFromDB()
        {
            int num = 0;
            if (this.m_nDBID == 0)
            {
                MessageBox.Show(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.MainFrame, "ERROR_DB_OPEN", "Open Database is failed."), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return num;
            }
            DataTable dataByAdapter = null;
            num = this.m_MainDBManager.SelectCmd(this.m_nDBID, 1002001, 6, null, out dataByAdapter);
            this.m_dtEdit = dataByAdapter;
            if (num == 1)
            {
                this.dgvEditView.DataSource = this.m_dtEdit;
                // Clears any selection made while binding, so no PLU is picked until the user or
                // SetEditValues chooses one.
                this.dgvEditView.ClearSelection();
                DataColumn[] columnArray1 = new DataColumn[2];
                columnArray1[0] = this.m_dtEdit.Columns["DeptNo"];
                columnArray1[1] = this.m_dtEdit.Columns["PluNo"];
                this.m_dtEdit.PrimaryKey = columnArray1;
                this.m_dtEdit.RowChanged += new DataRowChangeEventHandler(this.m_dtEdit_RowChanged);
                return num;
            }
            MessageBox.Show(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.MainFrame, "ERROR_DB_READ", "Read Database is failed."), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return num;
        }

        /// <summary>
        /// Reads the PLU type ID from column 3 of the first selected row; returns 0 when nothing is
        /// selected or the cell is DBNull.
        /// </summary>
        private int GetSelectedPluType()
        {
            int num = 0;
            if ((this.dgvEditView.SelectedRows.Count > 0) && (this.dgvEditView.SelectedRows[0].Cells[3].Value != DBNull.Value))
            {
                num = Convert.ToInt32(this.dgvEditView.SelectedRows[0].Cells[3].Value);
            }
            return num;
        }

        /// <summary>
        /// Defines the ID and Name columns and adds IDs 1, 2 and 3 with captions such as "1. " plus
        /// the Weight caption; the IDs match the cases in ShowPluType. InitCtrl calls this once.
        /// </summary>
        private void LoadPLUComboDataFromDB()
        {
            this.m_dtPLUType.Clear();
            this.m_dtPLUType.Columns.Add("ID", typeof(int));
            this.m_dtPLUType.Columns.Add("Name", typeof(string));
            this.m_dtPLUType.Rows.Add(new object[] { 1, string.Format("1. {0}", AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "TYPE_WEIGHT", "Weight")) });
            this.m_dtPLUType.Rows.Add(new object[] { 2, string.Format("2. {0}", AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "TYPE_COUNT", "Count")) });
            this.m_dtPLUType.Rows.Add(new object[] { 3, string.Format("3. {0}", AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "TYPE_PCS", "PCS")) });
        }

        /// <summary>
        /// Sets the title, labels and button texts from the caption tables by category and key; the
        /// selected-PLU labels get a trailing colon.
        /// </summary>
        private void LoadCaption()
        {
            this.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ScannerMapForm, "SCANNERMAP", "Scanner Map");
            this.lbDept.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.PLUForm, "DEPT_NO", "Dept No");
            this.lbPlu.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.PLUForm, "PLU_NO", "PLU No");
            this.lbSelectedDept.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.PLUForm, "DEPT_NO", "Dept No") + ":";
            this.lbSelectedPluNo.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.PLUForm, "PLU_NO", "PLU No") + ":";
            this.lbSelectedPluName.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.PLUForm, "PLU_NAME", "Name") + ":";
            this.lbSelectedPluType.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.PLUForm, "PLU_TYPE", "PLU Type") + ":";
            this.btnSearch.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ScannerMapForm, "SEARCH", "Search");
            this.btnShowAll.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ScannerMapForm, "SHOWALL", "Show All");
            this.btnOk.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.MainFrame, "BTN_OK", "OK");
            this.btnCancel.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.MainFrame, "BTN_CANCEL", "Cancel");
            this.btnCheck.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.PLUForm, "BTN_CHECK", "Check");
            this.lblScanCode.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ScannerMapForm, "CODE", "Code") + ":";
            this.lblMappingCode.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.PLUForm, "MAPPING_CODE", "Mapping Code") + ":";
        }

        /// <summary>
        /// Asks the parent whether the mapping code is used and shows the result either way. If
        /// taken, the box gets focus with its text selected for retyping; if free, focus moves to
        /// the grid so a PLU can be picked next. Returns true when taken.
        /// </summary>
        private bool IsExistMappingCode()
        {
            bool blExist = this.m_frmParent.IsExistMappingCode(this.txtMappingCode.Text);
            this.ShowStateMessage(blExist);
            if (blExist)
            {
                this.txtMappingCode.Focus();
                this.txtMappingCode.SelectAll();
            }
            else
            {
                this.dgvEditView.Focus();
            }
            return blExist;
        }

        /// <summary>
        /// Asks the parent whether the scan code is used; unlike IsExistMappingCode it shows a
        /// message only when the code is taken. Both callers call it only when the box is
        /// non-empty.
        /// </summary>
        private bool IsExistScanCode()
        {
            bool blExist = this.m_frmParent.IsExistScanCode(Convert.ToInt32(this.txtScanCode.Text));
            if (blExist)
            {
                this.ShowStateMessage(blExist);
                this.txtScanCode.Focus();
                this.txtScanCode.SelectAll();
            }
            return blExist;
        }

        /// <summary>
        /// Opens the main database with the app's connection settings and stores the handle in
        /// m_nDBID through the out parameter; InitCtrl ignores the return value, and later steps
        /// test m_nDBID instead.
        /// </summary>
        private int OpenMainDB()
        {
            return this.m_MainDBManager.OpenDB((byte)AppDatabase.GetMainDBConnectionType(), (byte)AppDatabase.GetMainDatabaseType(), AppDatabase.AppDBConnectInfo(), out this.m_nDBID);
        }

        /// <summary>
        /// Sets a RowFilter on m_dtEdit's default view, which the grid shows. blAll clears it; an
        /// empty search box leaves the current filter unchanged.
        /// </summary>
        private void ProcSearchData(bool blAll = false)
        {
            string str = string.Empty;
            if (blAll)
            {
                this.m_dtEdit.DefaultView.RowFilter = "";
            }
            else
            {
                int num;
                string text = this.txtPlu.Text;
                if (!string.IsNullOrEmpty(text))
                {
                    switch (this.cmbSearchType.SelectedIndex)
                    {
                        case 0:
                            // With the department item "3. Meat" and PLU 125 in the box, the text
                            // before the first dot gives 3 and the filter becomes "DeptNo = 3 and
                            // PluNo=125".
                            num = Convert.ToInt32(this.cmbDept.Text.Substring(0, this.cmbDept.Text.IndexOf('.')));
                            str = string.Format("{0} = {1} and {2}={3}", new object[] { "DeptNo", num, "PluNo", Convert.ToInt32(text) });
                            this.m_dtEdit.DefaultView.RowFilter = str;
                            return;

                        case 1:
                            // Name search is a substring match on Name1; single quotes are doubled
                            // to keep the filter string valid, so ab'c becomes ab''c.
                            str = string.Format("{0} like '%{1}%' ", "Name1", text.Replace("'", "''"));
                            break;
                    }
                    this.m_dtEdit.DefaultView.RowFilter = str;
                }
            }
        }

        /// <summary>
        /// Stores the entry to edit; Load and Shown read it, so it is set before the form is shown
        /// in edit mode.
        /// </summary>
        public void SetFormDataToEdit(Zaldetor.Scale.Data.Structure.ScannerMap stData)
        {
            this.m_stParentData = stData;
        }

        /// <summary>
        /// Edit mode only: selects and scrolls to the grid row whose DeptNo and PluNo match the
        /// stored entry, which fills the bottom boxes through SelectionChanged, then refills the
        /// locked code boxes. It runs from Shown, after Load has bound the grid. If no row matches,
        /// nothing is selected and OK will not save until a PLU is picked.
        /// </summary>
        private void SetEditValues()
        {
            if (!this.m_blNew)
            {
                foreach (DataGridViewRow row in (IEnumerable) this.dgvEditView.Rows)
                {
                    if (((row.Index >= 0) && (Convert.ToUInt32(row.Cells[0].Value) == this.m_stParentData.nDeptNo)) && (Convert.ToUInt32(row.Cells[1].Value) == this.m_stParentData.nPlu))
                    {
                        row.Selected = true;
                        this.dgvEditView.FirstDisplayedScrollingRowIndex = row.Index;
                        break;
                    }
                }
                this.txtScanCode.Enabled = false;
                this.txtScanCode.Text = this.m_stParentData.nNo.ToString();
                this.txtMappingCode.Text = this.m_stParentData.strMappingCode;
            }
        }

        /// <summary>
        /// Shows the caption for PLU type 1, 2 or 3; any other value, including the 0 from an empty
        /// cell, leaves the box unchanged.
        /// </summary>
        private void ShowPluType(int type)
        {
            switch (type)
            {
                case 1:
                    this.txtSelectedPluType.Text = string.Format("1. {0}", AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "TYPE_WEIGHT", "Weight"));
                    break;

                case 2:
                    this.txtSelectedPluType.Text = string.Format("2. {0}", AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "TYPE_COUNT", "Count"));
                    break;

                case 3:
                    this.txtSelectedPluType.Text = string.Format("3. {0}", AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "TYPE_PCS", "PCS"));
                    break;
            }
        }

        /// <summary>
        /// Switches the toolbar between code search (index 0: department combo plus PLU number) and
        /// name search, where lbDept is reused as the Name label and the department combo and PLU
        /// label are hidden. The search text is cleared on each switch, so text typed for one mode
        /// is not carried into the other. Layout is suspended so the items rearrange once.
        /// </summary>
        private void cmbSearchType_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.toolEditDiscount.SuspendLayout();
            if (this.cmbSearchType.SelectedIndex == 0)
            {
                this.cmbDept.Visible = true;
                this.lbDept.Visible = true;
                this.lbPlu.Visible = true;
                this.txtPlu.Visible = true;
                this.lbDept.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.PLUForm, "DEPT_NO", "Dept No");
                this.lbPlu.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.PLUForm, "PLU_NO", "PLU No");
            }
            else
            {
                this.cmbDept.Visible = false;
                this.lbDept.Visible = true;
                this.lbPlu.Visible = false;
                this.txtPlu.Visible = true;
                this.lbDept.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ScannerMapForm, "NAME", "Name");
            }
            this.txtPlu.Text = "";
            this.toolEditDiscount.ResumeLayout();
            this.toolEditDiscount.PerformLayout();
        }

        /// <summary>
        /// In code search only digits and backspace are accepted, so ProcSearchData gets digits to
        /// convert; name search accepts any key.
        /// </summary>
        private void txtPlu_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((this.cmbSearchType.SelectedIndex == 0) && ((e.KeyChar < '0') || (e.KeyChar > '9')) && (e.KeyChar != '\b'))
            {
                e.Handled = true;
            }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            this.ProcSearchData(false);
        }

        /// <summary>
        /// Removes any filter so every loaded PLU row is shown again.
        /// </summary>
        private void btnShowAll_Click(object sender, EventArgs e)
        {
            this.ProcSearchData(true);
        }

        /// <summary>
        /// When a data row is added or modified while exactly one grid row is selected, marks that
        /// grid row by setting its first cell and giving it the checked-row colour.
        /// </summary>
        private void m_dtEdit_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            if (((e.Row.RowState == DataRowState.Modified) || (e.Row.RowState == DataRowState.Added)) && (this.dgvEditView.SelectedRows.Count == 1))
            {
                DataGridViewRow row = this.dgvEditView.Rows[this.dgvEditView.SelectedRows[0].Index];
                row.Cells[0].Value = true;
                row.DefaultCellStyle.BackColor = AppStyle.GridStyle.CheckedRowColor;
            }
        }

        /// <summary>
        /// Copies department, PLU number and name of the selected row into the read-only boxes; OK
        /// reads these boxes, not the grid, to build the mapping. With no selection the boxes keep
        /// their last values.
        /// </summary>
        private void dgvEditView_SelectionChanged(object sender, EventArgs e)
        {
            if (this.dgvEditView.SelectedRows.Count > 0)
            {
                this.txtSelectedDept.Text = Convert.ToString(this.dgvEditView.SelectedRows[0].Cells[0].Value);
                this.txtSelectedPluNo.Text = Convert.ToString(this.dgvEditView.SelectedRows[0].Cells[1].Value);
                this.txtSelectedPluName.Text = Convert.ToString(this.dgvEditView.SelectedRows[0].Cells[2].Value);
                // GetSelectedPluType turns DBNull into 0, which ShowPluType ignores.
                int type = this.GetSelectedPluType();
                this.ShowPluType(type);
            }
        }

        /// <summary>
        /// Combo cells that fail, such as a PLU type ID missing from m_dtPLUType, get an error text
        /// on the cell instead of a dialog; any other binding error is shown in a message box.
        /// </summary>
        private void dgvData_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            DataGridViewCell cell = this.dgvEditView[e.ColumnIndex, e.RowIndex];
            if (cell.GetType() == typeof(DataGridViewComboBoxCell))
            {
                ((DataGridViewComboBoxCell) cell).ErrorText = "No matched data from current DB.";
            }
            else
            {
                MessageBox.Show(e.Exception.Message, "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Saves only when scan code, mapping code and a selected PLU are all present. In add mode
        /// both codes are checked with the parent, mapping code first; the &amp;&amp; stops there,
        /// so a taken mapping code skips the scan code check. Edit mode skips both checks.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if ((((this.txtScanCode.Text.Length != 0) && (this.txtMappingCode.Text.Length != 0)) && ((this.txtSelectedDept.Text.Length != 0) && (this.txtSelectedPluNo.Text.Length != 0))) && (!this.m_blNew || (!this.IsExistMappingCode() && !this.IsExistScanCode())))
            {
                // The scan code is the key of the parent's m_dtData; Rows.Contains and Find need
                // that table to have a primary key on it.
                object[] keys = new object[] { Convert.ToInt32(this.txtScanCode.Text) };
                DataRow row = null;
                try
                {
                    // Add mode refuses a code already present as a key in m_dtData, even when the
                    // parent's check passed.
                    if (this.m_blNew && this.m_frmParent.m_dtData.Rows.Contains(keys))
                    {
                        MessageBox.Show(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.PLUForm, "MSG_SAMEKEY", "This Code is already present."), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                    // In edit mode the existing row with this code is updated in place; its Code
                    // value is left as it is.
                    if (this.m_frmParent.m_dtData.Rows.Contains(keys))
                    {
                        row = this.m_frmParent.m_dtData.Rows.Find(keys);
                        row["DeptNo"] = Convert.ToInt32(this.txtSelectedDept.Text);
                        row["PluNo"] = Convert.ToInt32(this.txtSelectedPluNo.Text);
                        row["MappingCode"] = this.txtMappingCode.Text;
                        row["PluName"] = this.txtSelectedPluName.Text;
                    }
                    else
                    {
                        // No row has this code, so a new one is built with all five fields and
                        // added; if adding violates the table's constraints it throws into the
                        // catch below.
                        row = this.m_frmParent.m_dtData.NewRow();
                        row["Code"] = Convert.ToInt32(this.txtScanCode.Text);
                        row["DeptNo"] = Convert.ToInt32(this.txtSelectedDept.Text);
                        row["PluNo"] = Convert.ToInt32(this.txtSelectedPluNo.Text);
                        row["MappingCode"] = this.txtMappingCode.Text;
                        row["PluName"] = this.txtSelectedPluName.Text;
                        this.m_frmParent.m_dtData.Rows.Add(row);
                    }
                    // Closes only after a successful write; on an exception the message is shown
                    // and the dialog stays open for correction.
                    base.Close();
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message, "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// Runs after Load. Add mode puts focus in the mapping code box; edit mode selects the
        /// stored PLU, which relies on the grid rows bound during Load.
        /// </summary>
        private void frmEditScanner_Shown(object sender, EventArgs e)
        {
            if (this.m_blNew)
            {
                this.txtMappingCode.Focus();
            }
            else
            {
                this.SetEditValues();
            }
        }

        /// <summary>
        /// Checks only when a mapping code has been typed; pressing Enter in that box triggers this
        /// too.
        /// </summary>
        private void btnCheck_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.txtMappingCode.Text))
            {
                this.IsExistMappingCode();
            }
        }

        /// <summary>
        /// Red text for a taken code, blue for an available one.
        /// </summary>
        private void ShowStateMessage(bool isExist)
        {
            if (isExist)
            {
                this.lblMessage.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.PLUForm, "MSG_EXIST", "The code already exists.");
                this.lblMessage.ForeColor = Color.Red;
            }
            else
            {
                this.lblMessage.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.PLUForm, "MSG_USE_CODE", "The code is available.");
                this.lblMessage.ForeColor = Color.Blue;
            }
        }

        /// <summary>
        /// Editing either code box clears the message, so an earlier check result is not shown
        /// against new text.
        /// </summary>
        private void txtScanCode_TextChanged(object sender, EventArgs e)
        {
            this.lblMessage.Text = "";
        }

        private void txtMappingCode_TextChanged(object sender, EventArgs e)
        {
            this.lblMessage.Text = "";
        }

        private void txtMappingCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.btnCheck.PerformClick();
            }
        }

        /// <summary>
        /// In add mode the scan code is checked as soon as focus leaves the box, so a taken code is
        /// flagged before OK.
        /// </summary>
        private void txtScanCode_Leave(object sender, EventArgs e)
        {
            if (this.m_blNew && (this.txtScanCode.TextLength > 0))
            {
                this.IsExistScanCode();
            }
        }

        /// <summary>
        /// Accepts only digits and backspace, and caps the value at 10000 (0x2710). The candidate
        /// is the current text with the key added at the end: with "1000" in the box, typing 0
        /// gives 10000 and is kept, while typing 1 gives 10001 and is rejected.
        /// </summary>
        private void txtScanCode_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!(char.IsDigit(e.KeyChar) || e.KeyChar == Convert.ToChar(Keys.Back)))
            {
                e.Handled = true;
            }
            try
            {
                if (char.IsDigit(e.KeyChar) && (int.Parse(this.txtScanCode.Text + e.KeyChar.ToString()) > 0x2710))
                {
                    e.Handled = true;
                }
            }
            catch (Exception)
            {
                // If the candidate text cannot be parsed as an int, the key is rejected.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Names the grid's column positions 0 to 5 in the order InitGridView adds them; the
        /// methods here index cells by number.
        /// </summary>
        private enum GridColPluEdit
        {
            DEPTNO,
            PLUNO,
            PLUNAME,
            PLUTYPE,
            PRICE,
            QTY
        }
    }
}

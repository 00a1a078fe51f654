/*
 * Builds the keypad editor form in code. The left tab control holds the file list, the image-name
 * list and the category/page grids. The middle area holds the tool strip, a view row and the
 * scrolling keypad panels, and the right column shows key details above the PLU and function
 * lists. Small static helpers set each control's text, handler and shared grid settings, and
 * ApplySplitters sets the splitter positions once the window has a size.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AlteVik.AppDefines;
using KeyPad;

namespace CL_Works_Pro
{
    public partial class frmKeyPad
    {
        /// <summary>
        /// 컨트롤을 만들고 배치하고 이벤트를 연결한다.
        /// 왼쪽: 파일/편집/카테고리-페이지 탭, 가운데: 도구 막대와 키패드, 오른쪽: PLU/기능 목록.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            pnlSpeedKey = new Panel();
            spnlMain = new SplitContainer();
            pnlExtensionKey = new Panel();
            pnlFunctionKey = new Panel();
            pnlKeyPad = new Panel();
            imageList = new ImageList(components);
            toolStrip = new ToolStrip();
            btnFont = new ToolStripButton();
            btnBackColor = new ToolStripButton();
            toolStripSeparator3 = new ToolStripSeparator();
            btnLeft = new ToolStripButton();
            btnCenter = new ToolStripButton();
            btnRight = new ToolStripButton();
            toolStripSeparator4 = new ToolStripSeparator();
            btnTop = new ToolStripButton();
            btnMiddle = new ToolStripButton();
            btnBottom = new ToolStripButton();
            toolStripSeparator2 = new ToolStripSeparator();
            btnAddImage = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            btnClearKey = new ToolStripButton();
            btnClearAllKey = new ToolStripButton();
            rdoShift = new RadioButton();
            rdoNormal = new RadioButton();
            pnlEdit = new Panel();
            lblKeyTypeTitle = new Label();
            lblKeyTextTitle = new Label();
            trackBarZoom = new TrackBar();
            lblZoomFactor = new Label();
            pnlZoom = new Panel();
            pnlNormalShift = new Panel();
            contextMenuStrip = new ContextMenuStrip(components);
            btnStyle = new ToolStripButton();
            menuMergeMenu = new ToolStripMenuItem();
            toolStripSeparator5 = new ToolStripSeparator();
            btnMerge = new ToolStripButton();
            btnUnMerge = new ToolStripButton();
            fileSystemWatcher = new FileSystemWatcher();
            menuStyle = new ToolStripMenuItem();
            menuClearKey = new ToolStripMenuItem();
            spnlRightMain = new SplitContainer();
            btnClearImage = new ToolStripButton();
            menuCopy = new ToolStripMenuItem();
            menuPaste = new ToolStripMenuItem();
            toolStripSeparator6 = new ToolStripSeparator();
            lblProductNoTitle = new Label();
            txtProductNo = new TextBox();
            menuDeleteKey = new ToolStripMenuItem();
            btnCut = new ToolStripButton();
            btnCopy = new ToolStripButton();
            btnPaste = new ToolStripButton();
            toolStripSeparator8 = new ToolStripSeparator();
            toolStripSeparator9 = new ToolStripSeparator();
            btnEditImage = new ToolStripButton();
            menuCut = new ToolStripMenuItem();
            toolStripSeparator10 = new ToolStripSeparator();
            rdoProductNo = new RadioButton();
            rdoShowPLU = new RadioButton();
            pnlProductNo = new Panel();
            menuInsertKey = new ToolStripMenuItem();
            menuInsertLeft = new ToolStripMenuItem();
            menuInsertRight = new ToolStripMenuItem();
            btnDeleteKey = new ToolStripButton();
            imageToolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem1 = new ToolStripMenuItem();
            menuMerge = new ToolStripMenuItem();
            menuUnMerge = new ToolStripMenuItem();
            menuImage = new ToolStripMenuItem();
            menuAddImage = new ToolStripMenuItem();
            menuEditImage = new ToolStripMenuItem();
            menuClearImage = new ToolStripMenuItem();
            menuFont = new ToolStripMenuItem();
            menuBackColor = new ToolStripMenuItem();
            btnInsertLeft = new ToolStripButton();
            btnInsertRight = new ToolStripButton();
            toolStripSeparator13 = new ToolStripSeparator();
            lstImageName = new ListBox();
            btnUpdate = new Button();
            pageCategorySelecter = new PageCategorySelecter();
            tabFile = new TabPage();
            dgvFileList = new ReDesignDateGridView();
            tabEdit = new TabPage();
            tabItem = new TabControl();
            tabPLU = new TabPage();
            dgvItemList = new ReDesignDateGridView();
            pnlStoreGroup = new Panel();
            txtSearch = new TextBox();
            cmbSearchType = new ComboBox();
            tabFunction = new TabPage();
            dgvFunctionList = new ReDesignDateGridView();
            panel1 = new Panel();
            cmbFunction = new ComboBox();
            contextMenuStripFileList = new ContextMenuStrip(components);
            deleteFileToolStripMenuItem = new ToolStripMenuItem();
            lblKeyType = new Label();
            dgvCategory = new ReDesignDateGridView();
            btnCategoryDelete = new Button();
            btnCategoryAdd = new Button();
            btnCategoryEdit = new Button();
            tabLeft = new TabControl();
            tabCategoryPage = new TabPage();
            spnlCategory = new SplitContainer();
            dgvPage = new ReDesignDateGridView();
            btnPageDelete = new Button();
            btnPageAdd = new Button();
            pnlCategory = new Panel();
            pnlPage = new Panel();
            lblSelectedPage = new Label();
            btnPageEdit = new Button();
            lblCategory = new Label();
            lblSelectedCategory = new Label();
            lblPage = new Label();
            lblSelectedCategory2 = new Label();
            lblCategory2 = new Label();
            tabImageList = new ImageList(components);
            chkIndexCategory = new CheckBox();
            colCategoryChk = new DataGridViewCheckBoxColumn();
            colCategoryCode = new DataGridViewTextBoxColumn();
            colCategoryName = new DataGridViewTextBoxColumn();
            colCategoryImageName = new DataGridViewTextBoxColumn();
            colPageChk = new DataGridViewCheckBoxColumn();
            colPageCode = new DataGridViewTextBoxColumn();
            colPageName = new DataGridViewTextBoxColumn();
            contextMenuStripCategory = new ContextMenuStrip(components);
            editCategoryToolStripMenuItem = new ToolStripMenuItem();
            deleteCategoryToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator14 = new ToolStripSeparator();
            contextMenuStripPage = new ContextMenuStrip(components);
            editPageToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator15 = new ToolStripSeparator();
            deletePageToolStripMenuItem = new ToolStripMenuItem();
            lblKeyValue = new Label();
            lblKeyValueTitle = new Label();
            btnPLUAutoAssignment = new Button();
            btnPresetLayoutMerge = new ToolStripButton();
            chkUseSubCategory = new CheckBox();
            txtKeyText = new TextBox();
            btnChangingKeyText = new Button();
            lblKeyText = new Label();

            SuspendLayout();
            this.Name = "frmKeyPad";
            this.ClientSize = new Size(1280, 800);
            this.KeyPreview = true;
            this.Load += frmKeyPad_Load;

            // ---- 도구 막대 ----
            ToolStripItem[] arrTools = { btnCut, btnCopy, btnPaste, toolStripSeparator8, btnFont, btnBackColor, btnStyle, toolStripSeparator3,
                btnLeft, btnCenter, btnRight, toolStripSeparator4, btnTop, btnMiddle, btnBottom, toolStripSeparator2,
                btnAddImage, btnEditImage, btnClearImage, toolStripSeparator1, btnMerge, btnUnMerge, btnPresetLayoutMerge, toolStripSeparator5,
                btnInsertLeft, btnInsertRight, btnDeleteKey, toolStripSeparator13, btnClearKey, btnClearAllKey };
            toolStrip.Items.AddRange(arrTools);
            SetTool(btnCut, "Cut", btnCut_Click);
            SetTool(btnCopy, "Copy", btnCopy_Click);
            SetTool(btnPaste, "Paste", btnPaste_Click);
            SetTool(btnFont, "Font", btnFont_Click);
            SetTool(btnBackColor, "Back color", btnBackColor_Click);
            SetTool(btnStyle, "Style", btnStyle_Click);
            SetTool(btnLeft, "Left", btnHorizAlign_Click);
            SetTool(btnCenter, "Center", btnHorizAlign_Click);
            SetTool(btnRight, "Right", btnHorizAlign_Click);
            SetTool(btnTop, "Top", btnVertAlign_Click);
            SetTool(btnMiddle, "Middle", btnVertAlign_Click);
            SetTool(btnBottom, "Bottom", btnVertAlign_Click);
            SetTool(btnAddImage, "Add image", btnAddImage_Click);
            SetTool(btnEditImage, "Edit image", btnEditImage_Click);
            SetTool(btnClearImage, "Clear image", btnClearImage_Click);
            SetTool(btnMerge, "Merge", btnMerge_Click);
            SetTool(btnUnMerge, "Unmerge", btnUnMerge_Click);
            SetTool(btnPresetLayoutMerge, "Preset", btnPresetLayoutMerge_Click);
            SetTool(btnInsertLeft, "Insert left", btnInsertLeft_Click);
            SetTool(btnInsertRight, "Insert right", btnInsertRight_Click);
            SetTool(btnDeleteKey, "Delete key", btnDeleteKey_Click);
            SetTool(btnClearKey, "Clear", btnClearKey_Click);
            SetTool(btnClearAllKey, "Clear all", btnClearAllKey_Click);
            toolStrip.Dock = DockStyle.Top;

            // ---- 키 오른쪽 단추 메뉴 ----
            contextMenuStrip.Items.AddRange(new ToolStripItem[] { menuCut, menuCopy, menuPaste, toolStripSeparator6, menuFont, menuBackColor, menuStyle,
                menuImage, menuMergeMenu, menuInsertKey, menuDeleteKey, toolStripSeparator10, menuClearKey });
            SetMenu(menuCut, "Cut", menuCut_Click);
            SetMenu(menuCopy, "Copy", menuCopy_Click);
            SetMenu(menuPaste, "Paste", menuPaste_Click);
            SetMenu(menuFont, "Font", menuFont_Click);
            SetMenu(menuBackColor, "Back color", menuBackColor_Click);
            SetMenu(menuStyle, "Style", menuStyle_Click);
            SetMenu(menuImage, "Image", null);
            menuImage.DropDownItems.AddRange(new ToolStripItem[] { menuAddImage, menuEditImage, menuClearImage });
            SetMenu(menuAddImage, "Add image", menuAddImage_Click);
            SetMenu(menuEditImage, "Edit image", menuEditImage_Click);
            SetMenu(menuClearImage, "Clear image", menuClearImage_Click);
            SetMenu(menuMergeMenu, "Merge", null);
            menuMergeMenu.DropDownItems.AddRange(new ToolStripItem[] { menuMerge, menuUnMerge });
            SetMenu(menuMerge, "Merge", menuMerge_Click);
            SetMenu(menuUnMerge, "Unmerge", menuUnMerge_Click);
            SetMenu(menuInsertKey, "Insert key", null);
            menuInsertKey.DropDownItems.AddRange(new ToolStripItem[] { menuInsertLeft, menuInsertRight });
            SetMenu(menuInsertLeft, "Left", menuInsertLeft_Click);
            SetMenu(menuInsertRight, "Right", menuInsertRight_Click);
            SetMenu(menuDeleteKey, "Delete key", menuDeleteKey_Click);
            SetMenu(menuClearKey, "Clear", menuClearKey_Click);
            ToolStripMenuItem menuKeyName = new ToolStripMenuItem();
            SetMenu(menuKeyName, "Rename", menuKeyName_Click);
            contextMenuStrip.Items.Insert(contextMenuStrip.Items.IndexOf(menuStyle) + 1, menuKeyName);

            // ---- 키패드 ----
            pnlKeyPad.Dock = DockStyle.Fill;
            pnlKeyPad.AutoScroll = true;
            pnlKeyPad.BackColor = Color.WhiteSmoke;
            pnlKeyPad.Controls.AddRange(new Control[] { pnlSpeedKey, pnlFunctionKey, pnlExtensionKey, pageCategorySelecter });
            pnlSpeedKey.Location = new Point(10, 10);
            pnlSpeedKey.AutoSize = true;
            pnlFunctionKey.AutoSize = true;
            pnlExtensionKey.AutoSize = true;
            pnlFunctionKey.Visible = false;
            pnlExtensionKey.Visible = false;
            pageCategorySelecter.Visible = false;
            foreach (Panel pnl in new[] { pnlSpeedKey, pnlFunctionKey, pnlExtensionKey, pnlKeyPad })
            {
                pnl.AllowDrop = true;
                pnl.DragEnter += OnPanelDragEnter;
                pnl.DragDrop += OnDragDrop;
                pnl.MouseDown += pnlMiddle_MouseDown;
                pnl.MouseMove += pnlMiddle_MouseMove;
                pnl.MouseUp += pnlMiddle_MouseUp;
            }
            pnlSpeedKey.Resize += pnlSpeedKey_Resize;
            pageCategorySelecter.VisibleChanged += PageCategorySelecter_VisibleChanged;

            // ---- 편집 칸 (종류, 값, 글자, 일반/시프트, 상품 번호, 확대) ----
            pnlEdit.Dock = DockStyle.Fill;
            FlowLayoutPanel flowEdit = new FlowLayoutPanel() { Dock = DockStyle.Fill, WrapContents = true };
            pnlEdit.Controls.Add(flowEdit);
            foreach (Label lbl in new[] { lblKeyTypeTitle, lblKeyType, lblKeyValueTitle, lblKeyValue, lblKeyTextTitle, lblKeyText })
            {
                lbl.AutoSize = true;
                lbl.Margin = new Padding(3, 6, 3, 3);
            }
            txtKeyText.Width = 140;
            btnChangingKeyText.Text = "Apply";
            btnChangingKeyText.AutoSize = true;
            btnChangingKeyText.Click += (s, e) => ApplyKeyText();
            pnlNormalShift.Size = new Size(170, 28);
            pnlNormalShift.Controls.AddRange(new Control[] { rdoNormal, rdoShift });
            rdoNormal.Bounds = new Rectangle(0, 2, 80, 24);
            rdoNormal.Checked = true;
            rdoShift.Bounds = new Rectangle(85, 2, 80, 24);
            rdoNormal.CheckedChanged += rdoNormalShift_CheckedChanged;
            pnlProductNo.Size = new Size(400, 28);
            pnlProductNo.Controls.AddRange(new Control[] { rdoShowPLU, rdoProductNo, lblProductNoTitle, txtProductNo });
            rdoShowPLU.Bounds = new Rectangle(0, 2, 95, 24);
            rdoShowPLU.Checked = true;
            rdoProductNo.Bounds = new Rectangle(100, 2, 95, 24);
            lblProductNoTitle.Location = new Point(200, 6);
            lblProductNoTitle.AutoSize = true;
            txtProductNo.Location = new Point(310, 2);
            txtProductNo.Width = 60;
            rdoShowPLU.CheckedChanged += rdoShowPLU_CheckedChanged;
            txtProductNo.KeyPress += txtProductNo_KeyPress;
            txtProductNo.TextChanged += txtProductNo_TextChanged;
            pnlZoom.Size = new Size(200, 28);
            pnlZoom.Controls.AddRange(new Control[] { trackBarZoom, lblZoomFactor });
            trackBarZoom.Minimum = 5;
            trackBarZoom.Maximum = 20;
            trackBarZoom.Value = 10;
            trackBarZoom.Width = 120;
            trackBarZoom.TickStyle = TickStyle.None;
            trackBarZoom.Scroll += trackBarZoom_Scroll;
            lblZoomFactor.Location = new Point(125, 5);
            lblZoomFactor.AutoSize = true;
            lblZoomFactor.Text = "100%";
            flowEdit.Controls.AddRange(new Control[] { lblKeyTypeTitle, lblKeyType, lblKeyValueTitle, lblKeyValue, lblKeyTextTitle, lblKeyText, txtKeyText, btnChangingKeyText });
            // 키패드 위의 줄: 일반/시프트, 값 표시와 상품 번호, 확대
            FlowLayoutPanel flowView = new FlowLayoutPanel() { Dock = DockStyle.Top, Height = 34, WrapContents = false };
            flowView.Controls.AddRange(new Control[] { pnlNormalShift, pnlProductNo, pnlZoom });

            // ---- 왼쪽 탭: 파일 목록 / 편집 (이미지 이름) / 카테고리-페이지 ----
            tabLeft.Dock = DockStyle.Fill;
            tabLeft.TabPages.AddRange(new TabPage[] { tabFile, tabEdit, tabCategoryPage });
            tabFile.Name = TAB_IMAGELIST_FILE;
            tabEdit.Name = TAB_IMAGELIST_EDIT;
            tabCategoryPage.Name = TAB_IMAGELIST_CATEGORYPAGE;
            tabFile.Controls.Add(dgvFileList);
            SetGrid(dgvFileList);
            dgvFileList.ContextMenuStrip = contextMenuStripFileList;
            contextMenuStripFileList.Items.Add(deleteFileToolStripMenuItem);
            deleteFileToolStripMenuItem.Text = "Delete file";
            deleteFileToolStripMenuItem.Click += deleteFileToolStripMenuItem_Click;
            dgvFileList.CellDoubleClick += dgvFileList_CellDoubleClick;
            dgvFileList.CellMouseUp += dgvFileList_CellMouseUp;
            fileSystemWatcher.Created += fileSystemWatcher_Created;
            fileSystemWatcher.Deleted += fileSystemWatcher_Deleted;
            fileSystemWatcher.Renamed += fileSystemWatcher_Renamed;
            fileSystemWatcher.SynchronizingObject = this;
            lstImageName.Dock = DockStyle.Fill;
            btnUpdate.Dock = DockStyle.Bottom;
            btnUpdate.Text = "Update";
            btnUpdate.Click += btnUpdate_Click;
            tabEdit.Controls.AddRange(new Control[] { lstImageName, btnUpdate });

            spnlCategory.Dock = DockStyle.Fill;
            spnlCategory.Orientation = Orientation.Horizontal;
            tabCategoryPage.Controls.Add(spnlCategory);
            spnlCategory.Panel1.Controls.AddRange(new Control[] { dgvCategory, pnlCategory });
            spnlCategory.Panel2.Controls.AddRange(new Control[] { dgvPage, pnlPage });
            SetGrid(dgvCategory);
            SetGrid(dgvPage);
            dgvCategory.ReadOnly = false;
            dgvPage.ReadOnly = false;
            colCategoryChk.Name = COLUMN_CATEGORY_CHECK;
            colCategoryCode.Name = COLUMN_CATEGORY_CODE;
            colCategoryName.Name = COLUMN_CATEGORY_NAME;
            colCategoryImageName.Name = COLUMN_CATEGORY_IMAGE_NAME;
            colPageChk.Name = COLUMN_PAGE_CHECK;
            colPageCode.Name = COLUMN_PAGE_CODE;
            colPageName.Name = COLUMN_PAGE_NAME;
            colCategoryCode.HeaderText = "No.";
            colCategoryName.HeaderText = "Name";
            colCategoryImageName.HeaderText = "Image";
            colPageCode.HeaderText = "No.";
            colPageName.HeaderText = "Name";
            dgvCategory.Columns.AddRange(new DataGridViewColumn[] { colCategoryChk, colCategoryCode, colCategoryName, colCategoryImageName });
            dgvPage.Columns.AddRange(new DataGridViewColumn[] { colPageChk, colPageCode, colPageName });
            dgvCategory.CellMouseDown += dgvCategory_CellMouseDown;
            dgvCategory.CellMouseUp += dgvCategory_CellMouseUp;
            dgvCategory.CellMouseLeave += dgvCategory_CellMouseLeave;
            dgvPage.CellMouseClick += dgvPage_CellMouseClick;
            dgvPage.CellMouseDown += dgvPage_CellMouseDown;
            dgvPage.CellMouseUp += dgvPage_CellMouseUp;
            dgvCategory.ContextMenuStrip = contextMenuStripCategory;
            dgvPage.ContextMenuStrip = contextMenuStripPage;
            contextMenuStripCategory.Items.AddRange(new ToolStripItem[] { editCategoryToolStripMenuItem, toolStripSeparator14, deleteCategoryToolStripMenuItem });
            contextMenuStripPage.Items.AddRange(new ToolStripItem[] { editPageToolStripMenuItem, toolStripSeparator15, deletePageToolStripMenuItem });
            SetMenu(editCategoryToolStripMenuItem, "Edit", editCategoryToolStripMenuItem_Click);
            SetMenu(deleteCategoryToolStripMenuItem, "Delete", deleteCategoryToolStripMenuItem_Click);
            SetMenu(editPageToolStripMenuItem, "Edit", editPageToolStripMenuItem_Click);
            SetMenu(deletePageToolStripMenuItem, "Delete", deletePageToolStripMenuItem_Click);
            pnlCategory.Dock = DockStyle.Top;
            pnlCategory.Height = 58;
            FlowLayoutPanel flowCategory = new FlowLayoutPanel() { Dock = DockStyle.Fill };
            pnlCategory.Controls.Add(flowCategory);
            flowCategory.Controls.AddRange(new Control[] { lblCategory, lblSelectedCategory, btnCategoryAdd, btnCategoryEdit, btnCategoryDelete, chkIndexCategory, chkUseSubCategory });
            pnlPage.Dock = DockStyle.Top;
            pnlPage.Height = 58;
            FlowLayoutPanel flowPage = new FlowLayoutPanel() { Dock = DockStyle.Fill };
            pnlPage.Controls.Add(flowPage);
            flowPage.Controls.AddRange(new Control[] { lblCategory2, lblSelectedCategory2, lblPage, lblSelectedPage, btnPageAdd, btnPageEdit, btnPageDelete });
            foreach (Label lbl in new[] { lblCategory, lblSelectedCategory, lblCategory2, lblSelectedCategory2, lblPage, lblSelectedPage })
                lbl.AutoSize = true;
            SetButton(btnCategoryAdd, "Add", btnCategoryAdd_Click);
            SetButton(btnCategoryEdit, "Edit", btnCategoryEdit_Click);
            SetButton(btnCategoryDelete, "Delete", btnCategoryDelete_Click);
            SetButton(btnPageAdd, "Add", btnPageAdd_Click);
            SetButton(btnPageEdit, "Edit", btnPageEdit_Click);
            SetButton(btnPageDelete, "Delete", btnPageDelete_Click);
            chkIndexCategory.AutoSize = true;
            chkIndexCategory.CheckedChanged += chkIndexCategory_CheckedChanged;
            chkUseSubCategory.AutoSize = true;
            chkUseSubCategory.Visible = false;
            chkUseSubCategory.CheckedChanged += chkDisableSubCategory_CheckedChanged;

            // ---- 오른쪽 탭: PLU / 기능 ----
            tabItem.Dock = DockStyle.Fill;
            tabItem.TabPages.AddRange(new TabPage[] { tabPLU, tabFunction });
            tabPLU.Name = TAB_ITEM_PLU;
            tabFunction.Name = TAB_ITEM_FUNCTION;
            tabItem.SelectedIndexChanged += tabItem_SelectedIndexChanged;
            pnlStoreGroup.Dock = DockStyle.Top;
            pnlStoreGroup.Height = 30;
            cmbSearchType.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbSearchType.Location = new Point(3, 3);
            cmbSearchType.Width = 90;
            txtSearch.Location = new Point(98, 3);
            txtSearch.Width = 160;
            pnlStoreGroup.Controls.AddRange(new Control[] { cmbSearchType, txtSearch });
            cmbSearchType.SelectedIndexChanged += cmbSearchType_SelectedIndexChanged;
            txtSearch.TextChanged += txtSearch_TextChanged;
            SetGrid(dgvItemList);
            dgvItemList.MouseDown += dgvItemList_MouseDown;
            dgvItemList.DataSourceChanged += dgvItemList_DataSourceChanged;
            btnPLUAutoAssignment.Dock = DockStyle.Bottom;
            btnPLUAutoAssignment.Visible = false;
            btnPLUAutoAssignment.Click += btnPLUAutoAssignment_Click;
            tabPLU.Controls.AddRange(new Control[] { dgvItemList, pnlStoreGroup, btnPLUAutoAssignment });
            panel1.Dock = DockStyle.Top;
            panel1.Height = 30;
            cmbFunction.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbFunction.Location = new Point(3, 3);
            cmbFunction.Width = 160;
            panel1.Controls.Add(cmbFunction);
            cmbFunction.SelectedIndexChanged += cmbFunction_SelectedIndexChanged;
            SetGrid(dgvFunctionList);
            dgvFunctionList.CellMouseDown += dgvFunctionList_CellMouseDown;
            dgvFunctionList.CellMouseUp += dgvFunctionList_CellMouseUp;
            dgvFunctionList.CellMouseLeave += dgvFunctionList_CellMouseLeave;
            dgvFunctionList.CellMouseDoubleClick += dgvFunctionList_CellMouseDoubleClick;
            dgvFunctionList.ColumnHeaderMouseClick += dgvFunctionList_ColumnHeaderMouseClick;
            dgvFunctionList.DataSourceChanged += dgvFunctionList_DataSourceChanged;
            tabFunction.Controls.AddRange(new Control[] { dgvFunctionList, panel1 });

            // ---- 나누기 ----
            spnlMain.Dock = DockStyle.Fill;
            spnlMain.Panel1.Controls.Add(tabLeft);
            // 가운데 키패드, 오른쪽 위 키 정보 (V2 에서는 접힘), 오른쪽 아래 PLU/기능 목록
            spnlMain.Panel2.Controls.AddRange(new Control[] { pnlKeyPad, flowView, toolStrip, spnlRightMain });
            spnlRightMain.Dock = DockStyle.Right;
            spnlRightMain.Width = 330;
            spnlRightMain.Orientation = Orientation.Horizontal;
            spnlRightMain.Panel1.Controls.Add(pnlEdit);
            spnlRightMain.Panel2.Controls.Add(tabItem);
            this.Controls.Add(spnlMain);
            spnlMain.FixedPanel = FixedPanel.Panel1;
            spnlRightMain.FixedPanel = FixedPanel.Panel1;
            this.Load += (s, e) => ApplySplitters();
            this.Resize += (s, e) => ApplySplitters();
            ResumeLayout(false);
        }

        /// <summary>
        /// 왼쪽 탭 260, 오른쪽 위 키 정보 110 (창 크기가 정해진 뒤에).
        /// </summary>
        private void ApplySplitters()
        {
            // Runs on both Load and Resize. The width check keeps the 260-pixel left panel from
            // being forced while less than 340 pixels would remain for the rest.
            if (spnlMain.Width > 600)
                spnlMain.SplitterDistance = 260;
            if (spnlRightMain.Height > 300)
                spnlRightMain.SplitterDistance = 110;
        }

        private static void SetTool(ToolStripButton btn, string strText, EventHandler handler)
        {
            btn.Text = strText;
            btn.DisplayStyle = ToolStripItemDisplayStyle.Text;
            btn.Click += handler;
        }

        private static void SetMenu(ToolStripMenuItem menu, string strText, EventHandler handler)
        {
            menu.Text = strText;
            // Parent items such as Image, Merge and Insert key pass null because they only open a
            // submenu.
            if (handler != null)
                menu.Click += handler;
        }

        private static void SetButton(Button btn, string strText, EventHandler handler)
        {
            btn.Text = strText;
            btn.AutoSize = true;
            btn.Click += handler;
        }

        private static void SetGrid(DataGridView dgv)
        {
            dgv.Dock = DockStyle.Fill;
            dgv.AllowUserToAddRows = false;
            dgv.AllowUserToDeleteRows = false;
            // dgvCategory and dgvPage switch ReadOnly back off after their SetGrid calls, so that
            // order must stay.
            dgv.ReadOnly = true;
            dgv.RowHeadersVisible = false;
            dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        }

        /// <summary>
        /// 편집 칸의 글자를 선택한 키의 이름으로 쓴다.
        /// </summary>
        private void ApplyKeyText()
        {
            if (m_lstSelectedKey.Count == 0)
                return;
            m_blModified = true;
            foreach (CtrlKeyMain key in m_lstSelectedKey)
            {
                // IsNormalSelected decides whether the text goes to the normal or the shift layer,
                // and every selected key gets the same text.
                if (IsNormalSelected)
                    key.NormalKey.Text = txtKeyText.Text;
                else
                    key.ShiftKey.Text = txtKeyText.Text;
                key.Invalidate();
            }
            // The edit area is then refilled from the last selected key.
            GetDisplayDataFromCtrlKey(m_lstSelectedKey.Last());
        }
    }
}

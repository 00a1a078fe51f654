/*
 * Hosts the store data pages: a left grid of sub menus, each shown as "title (row count)", and a
 * right panel that holds the selected menu's page. The constructor opens the main database and
 * reads the menu list. Load fills the grid, counting the rows of each menu's table, and opens the
 * first page. Clicks go through ProcLoadSubForm, which lets the current page refuse to close
 * before LoadSubForm builds and embeds the new one. The main frame's IDataTransaction calls are
 * passed on to the current page, and each page gets SetSubMenuItemCount as a callback for its
 * row's count.
 */
using AlteVik;
using AppDefines = AlteVik.AppDefines;
using DBManager;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace CL_Works_Pro
{
    /// <summary>
    /// CL-Works 매장 데이터 작업 화면 (MENU_STOREDATA): the left grid lists the store sub menus
    /// (AppInformation.GetStoreSubMenuList) with their row counts, and the chosen one's page is
    /// shown in the right panel, the way frmData hosts the data menu's pages.
    /// </summary>
    public class frmStore : Form, AppDefines.IDataTransaction
    {
        // CL-Works 메인화면의 클래스
        private frmMain frmMainFrame;
        // 매장 데이터 작업의 현재 서브 메뉴 화면
        private Form m_frmStoreSubMenu;
        // 매장 데이터 작업의 서브 메뉴 목록 (코드, 타이틀)
        private Dictionary<AppDefines.StoreSubMenuCode, string> m_mapMenuList;
        /// <summary>
        /// Menu codes in grid row order: row i of dgvStoreType shows m_lstMenuCode[i], so
        /// InitStoreType rebuilds both together.
        /// </summary>
        private List<AppDefines.StoreSubMenuCode> m_lstMenuCode = new List<AppDefines.StoreSubMenuCode>();
        // 매장 데이터 작업의 마지막 메뉴 index
        private int m_lastMenuIndex = -1;

        private CDBManager m_MainDBManager = new CDBManager();
        /// <summary>
        /// Set by OpenDB in the constructor; GetDataCountFromDB treats a value of 0 or less as a
        /// database that did not open.
        /// </summary>
        private int m_nDBID;

        /// <summary>The table each sub menu's page edits (its count is shown in the menu).</summary>
        private static readonly Dictionary<AppDefines.StoreSubMenuCode, string> m_dicTableName =
            new Dictionary<AppDefines.StoreSubMenuCode, string>()
            {
                { AppDefines.StoreSubMenuCode.Store, "TbStore" },
                { AppDefines.StoreSubMenuCode.Clerk, "TbUser" },
                { AppDefines.StoreSubMenuCode.Customer, "TbCustomer" },
                { AppDefines.StoreSubMenuCode.ScrollMsg, "TbScrollMsg" },
                { AppDefines.StoreSubMenuCode.ScannerMap, "TbScannerMap" },
                { AppDefines.StoreSubMenuCode.Movie, "TbMovie" },
                { AppDefines.StoreSubMenuCode.LabelCaption, "TbLabelCaption" },
                { AppDefines.StoreSubMenuCode.CategoryName, "TbCategoryName" },
                { AppDefines.StoreSubMenuCode.SlideShow, "TbSlideShow" },
                { AppDefines.StoreSubMenuCode.PriceCollection, "TbPriceCorrection" },
            };

        private DataGridView dgvStoreType;
        private DataGridViewTextBoxColumn colText;
        private Label lblSubTitle;
        private Panel pnlStoreType;
        private Panel pnlStoreMain;

        public frmStore(frmMain fMain)
        {
            frmMainFrame = fMain;

            InitializeComponent();

            // The DB is opened before the menu list is read, because InitStoreType on Load
            // queries counts through m_nDBID.
            m_MainDBManager.OpenDB((byte)AppDatabase.GetMainDBConnectionType()
                                  , (byte)AppDatabase.GetMainDatabaseType()
                                  , AppDatabase.AppDBConnectInfo()
                                  , out m_nDBID);

            m_mapMenuList = AppInformation.GetStoreSubMenuList();
        }

        /// <summary>The page shown now (null before the first one).</summary>
        public Form CurrentPage
        {
            get { return m_frmStoreSubMenu; }
        }

        private void InitializeComponent()
        {
            this.dgvStoreType = new DataGridView();
            this.colText = new DataGridViewTextBoxColumn();
            this.lblSubTitle = new Label();
            this.pnlStoreType = new Panel();
            this.pnlStoreMain = new Panel();
            ((System.ComponentModel.ISupportInitialize)(this.dgvStoreType)).BeginInit();
            this.pnlStoreType.SuspendLayout();
            this.SuspendLayout();

            this.colText.HeaderText = "";
            this.colText.Name = "colText";
            this.colText.ReadOnly = true;
            this.colText.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colText.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            this.dgvStoreType.AllowUserToAddRows = false;
            this.dgvStoreType.AllowUserToDeleteRows = false;
            this.dgvStoreType.AllowUserToResizeRows = false;
            this.dgvStoreType.BackgroundColor = Color.FromArgb(229, 232, 237);
            this.dgvStoreType.BorderStyle = BorderStyle.None;
            this.dgvStoreType.CellBorderStyle = DataGridViewCellBorderStyle.None;
            this.dgvStoreType.ColumnHeadersVisible = false;
            this.dgvStoreType.Columns.Add(this.colText);
            this.dgvStoreType.Dock = DockStyle.Fill;
            this.dgvStoreType.MultiSelect = false;
            this.dgvStoreType.Name = "dgvStoreType";
            this.dgvStoreType.RowHeadersVisible = false;
            this.dgvStoreType.RowsDefaultCellStyle.BackColor = Color.FromArgb(229, 232, 237);
            this.dgvStoreType.RowsDefaultCellStyle.SelectionBackColor = Color.FromArgb(57, 122, 222);
            this.dgvStoreType.RowsDefaultCellStyle.SelectionForeColor = Color.White;
            this.dgvStoreType.RowTemplate.Height = 34;
            this.dgvStoreType.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvStoreType.TabStop = false;
            this.dgvStoreType.CellClick += new DataGridViewCellEventHandler(this.dgvStoreType_CellClick);

            this.lblSubTitle.Dock = DockStyle.Top;
            this.lblSubTitle.Height = 40;
            this.lblSubTitle.Name = "lblSubTitle";
            this.lblSubTitle.TextAlign = ContentAlignment.MiddleLeft;
            this.lblSubTitle.Font = new Font(this.Font.FontFamily, 11F, FontStyle.Bold);

            this.pnlStoreType.BackColor = Color.FromArgb(229, 232, 237);
            this.pnlStoreType.Controls.Add(this.dgvStoreType);
            this.pnlStoreType.Controls.Add(this.lblSubTitle);
            this.pnlStoreType.Dock = DockStyle.Left;
            this.pnlStoreType.Name = "pnlStoreType";
            this.pnlStoreType.Width = 220;

            this.pnlStoreMain.BackColor = Color.White;
            this.pnlStoreMain.Dock = DockStyle.Fill;
            this.pnlStoreMain.Name = "pnlStoreMain";

            this.Controls.Add(this.pnlStoreMain);
            this.Controls.Add(this.pnlStoreType);
            this.ClientSize = new Size(1172, 550);
            this.Name = "frmStore";
            this.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.StoreMain, "TITLE", "Store");
            this.Load += new EventHandler(this.frmStore_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvStoreType)).EndInit();
            this.pnlStoreType.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region Private Method

        private void frmStore_Load(object sender, EventArgs e)
        {
            LoadCaption();
            InitStoreType();
            // With an empty menu list no page is opened and CurrentPage stays null.
            if (m_lstMenuCode.Count > 0)
            {
                // m_lastMenuIndex is still -1 here, so row 0 is not taken as already shown and its
                // page opens.
                ProcLoadSubForm(0);
            }
            if (frmMainFrame != null)
            {
                frmMainFrame.StopLoadingDlg();
            }
        }

        private void InitStoreType()
        {
            dgvStoreType.Rows.Clear();
            m_lstMenuCode.Clear();
            // Rows follow the dictionary's enumeration order, keeping only codes that have a
            // table.
            foreach (KeyValuePair<AppDefines.StoreSubMenuCode, string> list in m_mapMenuList)
            {
                // Codes with no page (Firmware) are not listed.
                if (!m_dicTableName.ContainsKey(list.Key))
                    continue;
                m_lstMenuCode.Add(list.Key);
                // With the title "Clerk" a row reads like "Clerk (12)"; a failed count query shows
                // "(-1)" and an unopened database shows "(0)".
                dgvStoreType.Rows.Add(string.Format("{0} ({1})", list.Value, GetDataCountFromDB(list.Key)));
            }
        }

        /// <summary>
        /// 서브 메뉴의 등록된 데이터의 개수 (조회 실패 시 -1, DB가 열리지 않으면 0)
        /// </summary>
        private int GetDataCountFromDB(AppDefines.StoreSubMenuCode enumCode)
        {
            if (m_nDBID <= 0)
                return 0;
            DataTable dtCount;
            // The table name comes from m_dicTableName, so only the ten listed tables are counted;
            // a result code other than 1, a null table or no rows gives -1.
            if (m_MainDBManager.SelectCmdByQuery(m_nDBID, "SELECT COUNT(*) FROM " + m_dicTableName[enumCode], out dtCount) == 1
                && dtCount != null && dtCount.Rows.Count > 0)
            {
                // Convert.ToInt32 accepts whatever numeric type the provider returns for COUNT(*).
                return Convert.ToInt32(dtCount.Rows[0][0]);
            }
            return -1;
        }

        private void dgvStoreType_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                ProcLoadSubForm(e.RowIndex);
            }
        }

        /// <summary>
        /// 서브 메뉴를 눌렀을 때 이전 페이지의 종료 확인 후 선택한 서브 메뉴의 페이지를 보여준다.
        /// A refused close keeps the old page and its row selected.
        /// </summary>
        private void ProcLoadSubForm(int rowIndex)
        {
            // Clicking the row already shown does nothing: the page is not rebuilt and its
            // ConfirmCloseForm is not asked.
            if (rowIndex == m_lastMenuIndex)
                return;
            AppDefines.IDataTransaction lastPage = m_frmStoreSubMenu as AppDefines.IDataTransaction;
            // lastPage is non-null only after LoadSubForm has run, so m_lastMenuIndex is a valid
            // row whenever the old row is reselected; a page that does not implement
            // IDataTransaction is never asked.
            if (lastPage != null && !lastPage.ConfirmCloseForm())
            {
                dgvStoreType.Rows[m_lastMenuIndex].Selected = true;
                return;
            }
            LoadSubForm(rowIndex);
        }

        /// <summary>
        /// Shows the page of the menu row: the new page is shown before the old one is closed, so
        /// the panel is never left empty during the switch.
        /// </summary>
        public Form LoadSubForm(int rowIndex)
        {
            // rowIndex must be a valid index into m_lstMenuCode. Every listed code has a table
            // name, and each of the ten codes in m_dicTableName has a case below, so frmStoreSub
            // is set.
            AppDefines.StoreSubMenuCode enumCode = m_lstMenuCode[rowIndex];
            // Each page gets SetSubMenuItemCount as its callback for rewriting the shown row's
            // count.
            Action<int> setCount = new Action<int>(SetSubMenuItemCount);
            Form frmStoreSub = null;
            switch (enumCode)
            {
                case AppDefines.StoreSubMenuCode.Store:            // "매장"
                    frmStoreSub = new frmStoreStore(frmMainFrame, setCount);
                    break;
                case AppDefines.StoreSubMenuCode.Clerk:            // "판매원"
                    frmStoreSub = new frmStoreClerk(frmMainFrame, setCount);
                    break;
                case AppDefines.StoreSubMenuCode.Customer:         // "고객"
                    frmStoreSub = new frmStoreCustomer(frmMainFrame, setCount);
                    break;
                case AppDefines.StoreSubMenuCode.ScrollMsg:        // "스크롤 메시지"
                    frmStoreSub = new frmStoreScrollMsg(frmMainFrame, setCount);
                    break;
                case AppDefines.StoreSubMenuCode.ScannerMap:       // "스캐너 맵"
                    frmStoreSub = new frmStoreScanner(frmMainFrame, setCount);
                    break;
                case AppDefines.StoreSubMenuCode.Movie:            // "동영상"
                    frmStoreSub = new frmStoreMovie(frmMainFrame, setCount);
                    break;
                case AppDefines.StoreSubMenuCode.LabelCaption:     // "라벨 캡션"
                    frmStoreSub = new frmStoreLabelCaption(frmMainFrame, setCount);
                    break;
                case AppDefines.StoreSubMenuCode.CategoryName:     // "지종명"
                    frmStoreSub = new frmStoreCategoryName(frmMainFrame, setCount);
                    break;
                case AppDefines.StoreSubMenuCode.SlideShow:        // "동영상 & 슬라이드 쇼"
                    frmStoreSub = new frmStoreSlideShow(frmMainFrame, setCount);
                    break;
                case AppDefines.StoreSubMenuCode.PriceCollection:  // "가격 보정"
                    frmStoreSub = new frmStorePriceCorrection(frmMainFrame, setCount);
                    break;
            }

            Form lastSubForm = m_frmStoreSubMenu;
            frmStoreSub.FormBorderStyle = FormBorderStyle.None;
            frmStoreSub.Tag = enumCode;
            // TopLevel must be false before the form can be added to the panel's Controls; the
            // border is removed so the page looks like part of this form.
            frmStoreSub.TopLevel = false;
            this.pnlStoreMain.Controls.Add(frmStoreSub);
            frmStoreSub.Dock = DockStyle.Fill;
            frmStoreSub.Show();
            if (lastSubForm != null)
            {
                // Close is called here without asking ConfirmCloseForm; ProcLoadSubForm asks
                // before it calls this method.
                lastSubForm.Close();
            }
            m_frmStoreSubMenu = frmStoreSub;
            // m_lastMenuIndex and m_frmStoreSubMenu change together, and SetSubMenuItemCount
            // writes to the row m_lastMenuIndex names.
            m_lastMenuIndex = rowIndex;
            lblSubTitle.Text = m_mapMenuList[enumCode];
            dgvStoreType.Rows[rowIndex].Selected = true;
            return frmStoreSub;
        }

        /// <summary>
        /// Shows the page of a sub menu code; null when the menu does not list it.
        /// </summary>
        public Form LoadSubForm(AppDefines.StoreSubMenuCode enumCode)
        {
            // IndexOf gives -1 for a code that InitStoreType filtered out or that the menu list
            // lacks.
            int nIndex = m_lstMenuCode.IndexOf(enumCode);
            if (nIndex < 0)
                return null;
            ProcLoadSubForm(nIndex);
            // After a refused close, or when the row is already shown, this returns the page still
            // shown, not a new one.
            return m_frmStoreSubMenu;
        }

        /// <summary>
        /// Rebuilds the shown row's text as "title (count)" after its page's count changed.
        /// </summary>
        public void SetSubMenuItemCount(int count)
        {
            // Before the first page loads there is no row to update.
            if (m_lastMenuIndex < 0)
                return;
            // With the title "Clerk" and a count of 5 the row reads "Clerk (5)", the same format
            // InitStoreType uses.
            dgvStoreType.Rows[m_lastMenuIndex].Cells[0].Value =
                string.Format("{0} ({1})", m_mapMenuList[m_lstMenuCode[m_lastMenuIndex]], count);
        }

        #endregion

        #region IDataTransaction

        public bool OnCallFunctions(AppDefines.AppFuncCode functions)
        {
            AppDefines.IDataTransaction page = m_frmStoreSubMenu as AppDefines.IDataTransaction;
            // With no page, or a page that does not implement IDataTransaction, the call returns
            // true; otherwise the page's own result is returned.
            return page == null || page.OnCallFunctions(functions);
        }

        public bool SendDataToMain(AppDefines.AppFuncCode functions)
        {
            // Always true; this form builds no data of its own to send.
            return true;
        }

        public void ReceiveDataFromMain(AppDefines.StRecvDataFromScale recvData)
        {
            // Received scale data goes only to the page shown now; with no such page it is
            // dropped.
            AppDefines.IDataTransaction page = m_frmStoreSubMenu as AppDefines.IDataTransaction;
            if (page != null)
                page.ReceiveDataFromMain(recvData);
        }

        public void LoadCaption()
        {
            this.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.StoreMain, "TITLE", "Store");
        }

        public bool ConfirmCloseForm()
        {
            AppDefines.IDataTransaction page = m_frmStoreSubMenu as AppDefines.IDataTransaction;
            // Closing is allowed unless the shown page refuses; with no page it is always allowed.
            return page == null || page.ConfirmCloseForm();
        }

        #endregion
    }
}

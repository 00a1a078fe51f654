/*
 * Lists the data tables that can be downloaded to a scale, with each table's row count from the
 * main database, and lets the user tick the tables to send. The constructor opens the database
 * before filling the grid, because every count query needs the connection id in m_nDBID. The
 * header checkbox is added later, in the Load handler, and both click handlers keep it in step
 * with the rows through UpdateStatusInfor. When the main form calls OnCallFunctions with Download,
 * MakeDownloadData reads each ticked table in full. It converts every row into scale data objects
 * through AppCommManager, and SendDataToMain passes the combined array to the main form for
 * transmission.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;
using AlteVik;
using AlteVik.AppDefines;
using AlteVik.AppStyle;
using CommManager;
using DBManager;

using CL_Works_Pro.Properties;


namespace CL_Works_Pro
{
    public partial class frmMultiDown : Form, IDataTransaction
    {
        /// <summary>
        /// Main form that shows the loading dialog and sends data to the scale. It is assigned only
        /// when the constructor receives a non-null form.
        /// </summary>
        frmMain frmMainFrame;
        /// <summary>
        /// Database manager owned by this form. OpenMainDB opens it once, and every count and table
        /// query goes through it with m_nDBID.
        /// </summary>
        CDBManager m_MainDBManager = new CDBManager();
        /// <summary>
        /// Connection id written by OpenDB through its out parameter. It stays 0 until then, and
        /// the count methods run their queries only while it is greater than zero.
        /// </summary>
        int m_nDBID = 0;
        /// <summary>
        /// Objects to send, in grid-row order. MakeDownloadData replaces the list on every call, so
        /// nothing carries over from an earlier download.
        /// </summary>
        List<IData> m_arrSendData;
        /// <summary>
        /// Number of ticked rows. UpdateStatusInfor recounts it from the grid each time and uses it
        /// to set the header checkbox state.
        /// </summary>
        int m_nCheckedData = 0;

        /// <summary>
        /// The order matters here. InitializeComponent must create the grid columns before
        /// LoadCaption renames them, and OpenMainDB must set m_nDBID before LoadDownloadList asks
        /// for row counts.
        /// </summary>
        public frmMultiDown(frmMain fMain)
        {
            if (fMain != null)
            {
                frmMainFrame = fMain;
            }

            InitializeComponent();
            LoadCaption();

            // Applies the shared grid look before any rows are added.
            GridStyle.InitStyle(grdList);

            OpenMainDB();

            // Adds one row per downloadable table, each with its count, before the form is shown.
            LoadDownloadList();

            
            //RTL Print Support
            if (AppInformation.AppCountryCode == AppCountryCodeName.IR || 
                AppInformation.AppCountryCode == AppCountryCodeName.AR)
            {
                // Right-to-left layout is applied for the IR and AR country codes only, after the
                // grid and its rows exist.
                AppFunctions.SetRTLToAllControl(Controls);
            }
        }

        #region Main callback functions

        /// <summary>
        /// Entry point the main form calls with a function code. Only Download does anything here,
        /// and any other code falls through. The method returns true in every case.
        /// </summary>
        public bool OnCallFunctions(AppFuncCode functions)
        {
            bool bResult = true;

            switch(functions)
            {
                case AppFuncCode.Download:
                    // The result of SendDataToMain is not used, so the caller gets true whatever
                    // happens.
                    SendDataToMain(functions);
                    break;
            }

            return bResult;
        }

        /// <summary>
        /// Builds the send list while the main form's loading dialog is shown, then closes the
        /// dialog before sending, so the dialog covers only the database reads and conversions.
        /// </summary>
        public bool SendDataToMain(AppFuncCode functions)
        {
            bool bResult = true;
            string strErrorMsg;

            frmMainFrame.StartLoadingDlg("");

            // Fills m_arrSendData with objects from every ticked table whose select succeeded.
            // Tables that failed to load are left out of the list.
            MakeDownloadData();

            frmMainFrame.StopLoadingDlg();

            // If no rows are ticked, or every ticked table is empty, nothing is sent and the
            // method still returns true.
            if (m_arrSendData.Count > 0)
            {
                // The whole mixed array goes out as one multi-download request, and the main form
                // takes care of the transport.
                frmMainFrame.SendTransDataToScale(TransType.STX_ETX_PACKET, DataType.DATA_PLU_MULTIDOWNLOAD, m_arrSendData.ToArray());
            }

            return bResult;
        }

        /// <summary>
        /// Replies from the scale are not handled by this form.
        /// </summary>
        public void ReceiveDataFromMain(StRecvDataFromScale recvData)
        {
        }

        #endregion


        #region Private functions
	
	    /// <summary>
	    /// Looks up localized column headers and falls back to the English text when no caption is
	    /// found. The hidden table-name column keeps its designer header.
	    /// </summary>
	    public void LoadCaption()
	    {
            //Initialize Captions
            colField.HeaderText = AppFunctions.GetCaption(AppCaptionCategory.MultiDownForm, "DATA", "Data");
            // This header is shown as "Total Count" when no localized caption exists.
            colCount.HeaderText = AppFunctions.GetCaption(AppCaptionCategory.MultiDownForm, "TOTAL_COUNT", "Total Count");
	    }

        /// <summary>
        /// Always lets the form close, because this form has no pending edits to confirm.
        /// </summary>
        public bool ConfirmCloseForm()
        {
            bool bResult = true;

            return bResult;
        }

        /// <summary>
        /// Places a checkbox over the header cell of the check column so the user can tick or clear
        /// every row at once. This runs from the Load handler, after the grid has been laid out, so
        /// the header rectangle is valid.
        /// </summary>
        private void InitGridView()
        {            
            // Column 0, row -1 is the header cell of the check column, and true asks for the
            // cut-off rectangle as it is displayed.
            Rectangle rect = grdList.GetCellDisplayRectangle(0, -1, true);
            // set checkbox header to center of header cell. +1 pixel to position 
            // to avoid the header border. 
            CheckBox headerCheckBox = new CheckBox();
            // With AutoCheck off, a click does not change the state by itself.
            // CheckBoxHeader_Click therefore sees the state from before the click, and
            // UpdateStatusInfor alone sets the new one.
            headerCheckBox.AutoCheck = false;
            // UpdateStatusInfor finds this control under "CheckBoxHeader". ControlCollection key
            // lookup ignores case, so the two spellings refer to the same control.
            headerCheckBox.Name = "checkboxHeader";
            headerCheckBox.Size = new Size(18, 18);
            headerCheckBox.BackColor = grdList.ColumnHeadersDefaultCellStyle.BackColor;
            // Moves the box down a quarter of the header height. With the 28-pixel header, it sits
            // 7 pixels below the top.
            rect.Y = rect.Location.Y + (rect.Height / 4);
            // Moves the box right a quarter of the column width plus one. For the 30-pixel check
            // column that is 30/4 = 7, plus 1, giving 8 pixels from the left edge.
            rect.X = rect.Location.X + (rect.Width / 4) + 1;
            headerCheckBox.Location = rect.Location;
            // check or uncheck all checkbox
            headerCheckBox.Click += new EventHandler(CheckBoxHeader_Click);

            // add the header control to the DataGridView
            grdList.Controls.Add(headerCheckBox);
        }

        //Check All Or Uncheck All
        private void CheckBoxHeader_Click(object sender, EventArgs e)
        {
            // Reads the state from before the click, since AutoCheck is off. That old state
            // decides whether to tick or clear every row.
            CheckBox headerCheckBox = ((CheckBox)sender);
            CheckState state = headerCheckBox.CheckState;

            // Check to see if all the checkboxes are now selected
            switch (state)
            {
                // A partial selection counts as unchecked, so clicking the header while only some
                // rows are ticked ticks all of them.
                case CheckState.Unchecked:
                case CheckState.Indeterminate:                    
                    foreach (DataGridViewRow row in grdList.Rows)
                    {
                        // Writes true to the cell directly, the same value
                        // grdList_CellContentClick stores, so GetCheckedData and MakeDownloadData
                        // both read it as ticked.
                        row.Cells[0].Value = true;
                        // Ticked rows get the shared highlight colour so they stand out from the
                        // rest.
                        row.DefaultCellStyle.BackColor = GridStyle.CheckedRowColor;
                    }
                    break;

                // Only a fully checked header clears every row.
                case CheckState.Checked:
                    foreach (DataGridViewRow row in grdList.Rows)
                    {
                        row.Cells[0].Value = false;
                        // Color.Empty drops the row's own back colour, so the grid's default style
                        // shows again.
                        row.DefaultCellStyle.BackColor = Color.Empty;
                    }
                    break;
            }

            // Refreshes the cell being edited so it shows the value written in code rather than an
            // old edit value.
            grdList.RefreshEdit();

            // Sets the header's new state from the rows. From a partial state the header ends up
            // Checked, and with zero rows it ends up Unchecked.
            UpdateStatusInfor();
        }        

        /// <summary>
        /// Turns the ticked-row count into the header's tri-state. For example, with 26 rows, 0
        /// ticked gives Unchecked, 5 ticked gives Indeterminate and 26 ticked gives Checked.
        /// </summary>
        private void UpdateStatusInfor()
        {
            if (m_nCheckedData < 0)
            {
                m_nCheckedData = 0;
            }

            // The stored count is replaced by a fresh count of the grid on every call.
            m_nCheckedData = GetCheckedData();

            int nTotalRow = grdList.Rows.Count;
            // Holds the same value as m_nCheckedData. With zero rows, a count of zero matches the
            // first branch, so the header shows Unchecked.
            int nTotalCount = m_nCheckedData;


            //Set Unchecked All
            if (nTotalCount == 0)
            {
                ((CheckBox)grdList.Controls["CheckBoxHeader"]).CheckState = CheckState.Unchecked;
            }
            //Set Intermediate
            else if (m_nCheckedData < nTotalRow)
            {
                ((CheckBox)grdList.Controls["CheckBoxHeader"]).CheckState = CheckState.Indeterminate;
            }            
            else if (nTotalCount == nTotalRow)
            {
                ((CheckBox)grdList.Controls["CheckBoxHeader"]).CheckState = CheckState.Checked;
            }
        }

        /// <summary>
        /// Counts the rows whose check cell holds true. A row never clicked has a null value and
        /// counts as unticked.
        /// </summary>
        private int GetCheckedData()
        {
            int nTotalCount = 0;

            foreach (DataGridViewRow dr in grdList.Rows)
            {
                DataGridViewCheckBoxCell chkCell = (DataGridViewCheckBoxCell)dr.Cells[0];
                // The null test has to come first, because casting a null cell value to bool would
                // throw.
                if (chkCell.Value != null && (bool)chkCell.Value == true)
                {
                    nTotalCount++;
                }
            }

            return nTotalCount;
        }

        /// <summary>
        /// Fills the grid in a fixed order: PLU first, then the data submenu entries, then the
        /// store submenu entries, each in the order their dictionaries enumerate. Each row keeps a
        /// hidden table name, which MakeDownloadData later uses to query the table and choose its
        /// converter.
        /// </summary>
        private void LoadDownloadList()
        {
            Dictionary<DataSubMenuCode, string> dicDataMenuCode;
            Dictionary<StoreSubMenuCode, string> dicStoreMenuCode;

            string strCaption;
            int nDataCount;

            //Get Item List
            dicDataMenuCode = AppInformation.GetDataSubMenuList();
            // Menu captions come from these dictionaries, so row titles match the main menu
            // wording.
            dicStoreMenuCode = AppInformation.GetStoreSubMenuList();

            //PLU
            strCaption = AppFunctions.GetCaption(AppCaptionCategory.MultiDownForm, "TOOL_PLU", "PLU");
            // The PLU row does not come from a menu dictionary, so it gets its own caption and
            // count query.
            AddItemList(strCaption, "TbPlu", GetDataPluCountFromDB());

            //DataMenuCode
            foreach(KeyValuePair<DataSubMenuCode, string> item in dicDataMenuCode)
            {
                // The count query runs for every dictionary entry, including ones the switch below
                // does not list. Those entries get no grid row.
                nDataCount = GetDataCountFromDB(item.Key);

                // Each menu code maps to the table name MakeDownloadData expects. Any name used
                // here must also appear in that method's switch, or the ticked row adds nothing to
                // the download.
                switch (item.Key)
                {
                    case DataSubMenuCode.Department:
                        AddItemList(item.Value, "TbDepartment", nDataCount);
                        break;
                    case DataSubMenuCode.Group:
                        AddItemList(item.Value, "TbGroup", nDataCount);
                        break;
                    case DataSubMenuCode.TaxRate:
                        AddItemList(item.Value, "TbTax", nDataCount);
                        break;
                    case DataSubMenuCode.LabelSaleMessage:
                        AddItemList(item.Value, "TbSaleMsg", nDataCount);
                        break;
                    case DataSubMenuCode.Origin:
                        AddItemList(item.Value, "TbOrigin", nDataCount);
                        break;
                    case DataSubMenuCode.Barcode:
                        AddItemList(item.Value, "TbBarcode", nDataCount);
                        break;
                    case DataSubMenuCode.Tare:
                        AddItemList(item.Value, "TbTare", nDataCount);
                        break;
                    case DataSubMenuCode.PCS:
                        // The PCS menu entry reads from the symbol table.
                        AddItemList(item.Value, "TbSymbol", nDataCount);
                        break;
                    case DataSubMenuCode.Discount:
                        AddItemList(item.Value, "TbDiscount", nDataCount);
                        break;
                    case DataSubMenuCode.Ingredient:
                        AddItemList(item.Value, "TbIngredient", nDataCount);
                        break;
                    case DataSubMenuCode.Nutrition:
                        AddItemList(item.Value, "TbNutriFact", nDataCount);
                        break;
                    case DataSubMenuCode.Traceability:
                        AddItemList(item.Value, "TbTraceability", nDataCount);
                        break;
                    case DataSubMenuCode.Country:
                        AddItemList(item.Value, "TbCountry", nDataCount);
                        break;
                    case DataSubMenuCode.SlaughterHouse:
                        AddItemList(item.Value, "TbSlaughterHouse", nDataCount);
                        break;
                    case DataSubMenuCode.CuttingHall:
                        AddItemList(item.Value, "TbCuttingHall", nDataCount);
                        break;
                    case DataSubMenuCode.KrTraceability:
                        AddItemList(item.Value, "TbKrTraceability", nDataCount);
                        break;
                    case DataSubMenuCode.KrSlaughter:
                        AddItemList(item.Value, "TbKrSlaughterHouse", nDataCount);
                        break;
                    case DataSubMenuCode.KrUse:
                        AddItemList(item.Value, "TbKrUse", nDataCount);
                        break;
                    case DataSubMenuCode.KrPart:
                        AddItemList(item.Value, "TbKrPart", nDataCount);
                        break;
                    case DataSubMenuCode.KrGrade:
                        AddItemList(item.Value, "TbKrGrade", nDataCount);
                        break;
                    case DataSubMenuCode.TTFFont:
                        AddItemList(item.Value, "TbTTFFont", nDataCount);
                        break;
                }
            }

            //StoreMenuCode
            foreach (KeyValuePair<StoreSubMenuCode, string> item in dicStoreMenuCode)
            {
                // Same pattern for store entries, using the StoreSubMenuCode overload of the count
                // query.
                nDataCount = GetDataCountFromDB(item.Key);

                switch (item.Key)
                {
                    case StoreSubMenuCode.Store:
                        AddItemList(item.Value, "TbStore", nDataCount);
                        break;
                    case StoreSubMenuCode.Clerk:
                        // The Clerk entry is stored in the user table.
                        AddItemList(item.Value, "TbUser", nDataCount);
                        break;
                    case StoreSubMenuCode.Customer:
                        AddItemList(item.Value, "TbCustomer", nDataCount);
                        break;
                    case StoreSubMenuCode.ScrollMsg:
                        AddItemList(item.Value, "TbScrollMsg", nDataCount);
                        break;
                    case StoreSubMenuCode.ScannerMap:
                        AddItemList(item.Value, "TbScannerMap", nDataCount);
                        break;
                }
            }
        }

        /// <summary>
        /// Appends one row holding a caption, a count and a hidden table name. RowCount taken
        /// before Add is the new row's index, so with 3 rows already present the new row is index
        /// 3.
        /// </summary>
        private void AddItemList(string strTitle, string strTableName, int nDataCount)
        {
            int nRow = grdList.RowCount;
            grdList.Rows.Add();

            grdList["colField", nRow].Value = strTitle;
            grdList["colCount", nRow].Value = nDataCount;
            grdList["colTableName", nRow].Value = strTableName;

            // A count of zero or below, which includes the failure code from the count methods,
            // greys the row. The row still stays visible and can be ticked.
            if (nDataCount <= 0)
            {
                grdList.Rows[nRow].DefaultCellStyle.ForeColor = Color.Gray;
                grdList.Rows[nRow].Visible = true;
            }
        }

        /// <summary>
        /// Opens the main database with the application's connection type, database type and
        /// connection info. The connection id is written to m_nDBID through the out parameter, and
        /// the manager's result code is returned.
        /// </summary>
        private int OpenMainDB()
        {
            int nResult = m_MainDBManager.OpenDB((byte)AppDatabase.GetMainDBConnectionType(), (byte)AppDatabase.GetMainDatabaseType(), AppDatabase.AppDBConnectInfo(), out m_nDBID);
            return nResult;
        }

        /// <summary>
        /// Rebuilds the send list from scratch. For each ticked row in grid order, it selects the
        /// whole named table and converts its rows with the matching Make method. It returns the
        /// result of the last SelectCmd, or 0 when no row is ticked.
        /// </summary>
        private int MakeDownloadData()
        {
            //Variables
            int nResult = 0;
            string strTableName;
            DataTable dtSrc = null;

            //Init
            m_arrSendData = null;
            // A fresh list means repeated downloads never send the same objects twice.
            m_arrSendData = new List<IData>();

            //Select Multi Download Data
            for (int i = 0; i < grdList.RowCount; i++)
            {
                // Convert.ToBoolean turns a null cell value into false, so rows that were never
                // clicked are skipped without a cast error.
                if (Convert.ToBoolean(grdList[0, i].Value) == true)
                {
                    // The hidden column supplies the table to read, and the same string selects
                    // the converter below.
                    strTableName = grdList["colTableName", i].Value.ToString();
                    // Reads every row of the table. Its result code decides whether this table is
                    // added at all.
                    nResult = m_MainDBManager.SelectCmd(m_nDBID, strTableName, out dtSrc);

                    // A table whose select fails is left out quietly, and the loop moves on to the
                    // next ticked row.
                    if(nResult == (int)DBQueryValue.DB_QUERY_OK)
                    {
                        IData[] arrSendData = null;

                        // A table name with no case here leaves arrSendData null, and
                        // AddDownloadData ignores it.
                        switch (strTableName)
                        {
                            case "TbPlu":
                                arrSendData = MakePLUData(dtSrc);
                                break;
                            case "TbDepartment":
                                arrSendData = MakeDepartData(dtSrc);
                                break;
                            case "TbGroup":
                                arrSendData = MakeGroupData(dtSrc);
                                break;
                            case "TbTax":
                                arrSendData = MakeTaxData(dtSrc);
                                break;
                            case "TbSaleMsg":
                                arrSendData = MakeSaleMsgData(dtSrc);
                                break;
                            case "TbOrigin":
                                arrSendData = MakeOriginData(dtSrc);
                                break;
                            case "TbBarcode":
                                arrSendData = MakeBarcodeData(dtSrc);
                                break;
                            case "TbTare":
                                arrSendData = MakeTareData(dtSrc);
                                break;
                            case "TbSymbol":
                                arrSendData = MakeSymbolData(dtSrc);
                                break;
                            case "TbDiscount":
                                arrSendData = MakeDiscountData(dtSrc);
                                break;
                            case "TbIngredient":
                                arrSendData = MakeIngredientData(dtSrc);
                                break;
                            case "TbNutriFact":
                                arrSendData = MakeNutritionData(dtSrc);
                                break;
                            case "TbTraceability":
                                arrSendData = MakeTraceabilityData(dtSrc);
                                break;
                            case "TbCountry":
                                arrSendData = MakeCountryData(dtSrc);
                                break;
                            case "TbSlaughterHouse":
                                arrSendData = MakeSlaughtData(dtSrc);
                                break;
                            case "TbCuttingHall":
                                arrSendData = MakeCuttingHallData(dtSrc);
                                break;
                            case "TbKrTraceability":
                                arrSendData = MakeKrTraceabilityData(dtSrc);
                                break;
                            case "TbKrSlaughterHouse":
                                arrSendData = MakeKrSlaughterData(dtSrc);
                                break;
                            case "TbKrUse":
                                arrSendData = MakeKrUseData(dtSrc);
                                break;
                            case "TbKrPart":
                                arrSendData = MakeKrPartData(dtSrc);
                                break;
                            case "TbKrGrade":
                                arrSendData = MakeKrGradeData(dtSrc);
                                break;
                            case "TbTTFFont":
                                arrSendData = MakeTTFFontData(dtSrc);
                                break;
                            case "TbStore":
                                arrSendData = MakeStoreData(dtSrc);
                                break;
                            case "TbUser":
                                arrSendData = MakeClerkData(dtSrc);
                                break;
                            case "TbCustomer":
                                arrSendData = MakeCustomerData(dtSrc);
                                break;
                            case "TbScrollMsg":
                                arrSendData = MakeScrollMsgData(dtSrc);
                                break;
                            case "TbScannerMap":
                                arrSendData = MakeScannerMapData(dtSrc);
                                break;
                        }

                        // Appends this table's objects after those of the tables above it, so the
                        // list keeps the grid's row order.
                        AddDownloadData(arrSendData);
                    }
                }
            }

            return nResult;
        }

        /// <summary>
        /// Makes one array slot per DataRow and fills the slots in row order with AppCommManager's
        /// converter. An empty table gives an empty array, which adds nothing to the download. The
        /// other Make methods below use the same pattern.
        /// </summary>
        private Plu[] MakePLUData(DataTable dtData)
        {
            int nIndex = 0;

            Plu[] pluArr = new Plu[dtData.Rows.Count];
            Plu plu;

            foreach (DataRow dr in dtData.Rows)
            {
                plu = AppCommManager.MakePLUData(dr);

                pluArr[nIndex] = plu;
                nIndex++;
            }

            return pluArr;
        }

        /// <summary>
        /// Converts department rows read from TbDepartment.
        /// </summary>
        private Depart[] MakeDepartData(DataTable dtData)
        {
            int nIndex = 0;

            Depart[] depArr = new Depart[dtData.Rows.Count];

            Depart depart;

            foreach (DataRow dr in dtData.Rows)
            {
                depart = AppCommManager.MakeDepartmentData(dr);

                depArr[nIndex] = depart;
                nIndex++;
            }

            return depArr;
        }

        /// <summary>
        /// Converts group rows read from TbGroup.
        /// </summary>
        private Group[] MakeGroupData(DataTable dtData)
        {
            int nIndex = 0;

            Group[] groupArr = new Group[dtData.Rows.Count];
            Group group;

            foreach (DataRow dr in dtData.Rows)
            {
                group = AppCommManager.MakeGroupData(dr);

                groupArr[nIndex] = group;
                nIndex++;
            }

            return groupArr;
        }

        /// <summary>
        /// Converts tax rows read from TbTax with AppCommManager.MakeTaxrateData.
        /// </summary>
        private Tax[] MakeTaxData(DataTable dtData)
        {
            int nIndex = 0;

            Tax[] taxArr = new Tax[dtData.Rows.Count];
            Tax tax;

            foreach (DataRow dr in dtData.Rows)
            {
                tax = AppCommManager.MakeTaxrateData(dr);

                taxArr[nIndex] = tax;
                nIndex++;
            }

            return taxArr;
        }

        /// <summary>
        /// Converts label sale message rows read from TbSaleMsg.
        /// </summary>
        private SaleMsg[] MakeSaleMsgData(DataTable dtData)
        {
            int nIndex = 0;

            SaleMsg[] saleMsgArr = new SaleMsg[dtData.Rows.Count];
            SaleMsg saleMsg;

            foreach (DataRow dr in dtData.Rows)
            {
                saleMsg = AppCommManager.MakeSaleMsgData(dr);

                saleMsgArr[nIndex] = saleMsg;
                nIndex++;
            }

            return saleMsgArr;
        }

        /// <summary>
        /// Converts origin rows read from TbOrigin.
        /// </summary>
        private Origin[] MakeOriginData(DataTable dtData)
        {
            int nIndex = 0;

            Origin[] originArr = new Origin[dtData.Rows.Count];
            Origin origin;

            foreach (DataRow dr in dtData.Rows)
            {
                origin = AppCommManager.MakeOriginData(dr);

                originArr[nIndex] = origin;
                nIndex++;
            }

            return originArr;
        }

        /// <summary>
        /// Converts barcode rows read from TbBarcode.
        /// </summary>
        private Barcode[] MakeBarcodeData(DataTable dtData)
        {
            int nIndex = 0;

            Barcode[] barArr = new Barcode[dtData.Rows.Count];
            Barcode bar;

            foreach (DataRow dr in dtData.Rows)
            {
                bar = AppCommManager.MakeBarcodeData(dr);

                barArr[nIndex] = bar;
                nIndex++;
            }

            return barArr;
        }

        /// <summary>
        /// Converts tare rows read from TbTare.
        /// </summary>
        private Tare[] MakeTareData(DataTable dtData)
        {
            int nIndex = 0;

            Tare[] tareArr = new Tare[dtData.Rows.Count];
            Tare tare;

            foreach (DataRow dr in dtData.Rows)
            {
                tare = AppCommManager.MakeTareData(dr);

                tareArr[nIndex] = tare;
                nIndex++;
            }

            return tareArr;
        }

        /// <summary>
        /// Converts symbol rows read from TbSymbol, which is the table behind the PCS menu entry.
        /// </summary>
        private Symbol[] MakeSymbolData(DataTable dtData)
        {
            int nIndex = 0;

            Symbol[] symbolArr = new Symbol[dtData.Rows.Count];
            Symbol symbol;

            foreach (DataRow dr in dtData.Rows)
            {
                symbol = AppCommManager.MakeSymbolData(dr);

                symbolArr[nIndex] = symbol;
                nIndex++;
            }

            return symbolArr;
        }

        /// <summary>
        /// Converts discount rows read from TbDiscount.
        /// </summary>
        private Discount[] MakeDiscountData(DataTable dtData)
        {
            int nIndex = 0;

            Discount[] discountArr = new Discount[dtData.Rows.Count];
            Discount discount;

            foreach (DataRow dr in dtData.Rows)
            {
                // Unlike the other converters, this one takes a second argument, and it is always
                // false here.
                discount = AppCommManager.MakeDiscountData(dr, false);

                discountArr[nIndex] = discount;
                nIndex++;
            }

            return discountArr;
        }
        
        /// <summary>
        /// Converts ingredient rows read from TbIngredient.
        /// </summary>
        private Ingredient[] MakeIngredientData(DataTable dtData)
        {
            int nIndex = 0;

            Ingredient[] ingredientArr = new Ingredient[dtData.Rows.Count];
            Ingredient ingredient;

            foreach (DataRow dr in dtData.Rows)
            {
                ingredient = AppCommManager.MakeIngredientData(dr);

                ingredientArr[nIndex] = ingredient;
                nIndex++;
            }

            return ingredientArr;
        }

        /// <summary>
        /// Converts nutrition rows read from TbNutriFact.
        /// </summary>
        private Nutrition[] MakeNutritionData(DataTable dtData)
        {
            int nIndex = 0;

            Nutrition[] nutriArr = new Nutrition[dtData.Rows.Count];
            Nutrition nutri;

            foreach (DataRow dr in dtData.Rows)
            {
                // Uses the _Default variant of the nutrition converter.
                nutri = AppCommManager.MakeNutritionData_Default(dr);

                nutriArr[nIndex] = nutri;
                nIndex++;
            }

            return nutriArr;
        }

        /// <summary>
        /// Converts traceability rows read from TbTraceability.
        /// </summary>
        private Traceability[] MakeTraceabilityData(DataTable dtData)
        {
            int nIndex = 0;

            Traceability[] traceArr = new Traceability[dtData.Rows.Count];
            Traceability trace;

            foreach (DataRow dr in dtData.Rows)
            {
                trace = AppCommManager.MakeTraceabilityData(dr);

                traceArr[nIndex] = trace;
                nIndex++;
            }

            return traceArr;
        }

        /// <summary>
        /// Converts country rows read from TbCountry into Nation objects.
        /// </summary>
        private Nation[] MakeCountryData(DataTable dtData)
        {
            int nIndex = 0;

            Nation[] nationArr = new Nation[dtData.Rows.Count];
            Nation nation;

            foreach (DataRow dr in dtData.Rows)
            {
                nation = AppCommManager.MakeCountryData(dr);

                nationArr[nIndex] = nation;
                nIndex++;
            }

            return nationArr;
        }

        /// <summary>
        /// Converts slaughterhouse rows read from TbSlaughterHouse.
        /// </summary>
        private Slaught[] MakeSlaughtData(DataTable dtData)
        {
            int nIndex = 0;

            Slaught[] slaughtArr = new Slaught[dtData.Rows.Count];
            Slaught slaught;

            foreach (DataRow dr in dtData.Rows)
            {
                slaught = AppCommManager.MakeSlaughterHouseData(dr);

                slaughtArr[nIndex] = slaught;
                nIndex++;
            }

            return slaughtArr;
        }

        /// <summary>
        /// Converts cutting hall rows read from TbCuttingHall.
        /// </summary>
        private Cutting[] MakeCuttingHallData(DataTable dtData)
        {
            int nIndex = 0;

            Cutting[] cutArr = new Cutting[dtData.Rows.Count];
            Cutting cut;

            foreach (DataRow dr in dtData.Rows)
            {
                cut = AppCommManager.MakeCuttingHallData(dr);

                cutArr[nIndex] = cut;
                nIndex++;
            }

            return cutArr;
        }



        /// <summary>
        /// Converts rows read from TbKrTraceability into KTraceability objects.
        /// </summary>
        private KTraceability[] MakeKrTraceabilityData(DataTable dtData)
        {
            int nIndex = 0;

            KTraceability[] traceArr = new KTraceability[dtData.Rows.Count];
            KTraceability trace;

            foreach (DataRow dr in dtData.Rows)
            {
                trace = AppCommManager.MakeKrTraceabilityData(dr);

                traceArr[nIndex] = trace;
                nIndex++;
            }

            return traceArr;
        }

        /// <summary>
        /// Converts rows read from TbKrSlaughterHouse into Ktrace_slaught objects.
        /// </summary>
        private Ktrace_slaught[] MakeKrSlaughterData(DataTable dtData)
        {
            int nIndex = 0;

            Ktrace_slaught[] slaughtArr = new Ktrace_slaught[dtData.Rows.Count];
            Ktrace_slaught slaught;

            foreach (DataRow dr in dtData.Rows)
            {
                slaught = AppCommManager.MakeKrSlaughterData(dr);

                slaughtArr[nIndex] = slaught;
                nIndex++;
            }

            return slaughtArr;
        }

        /// <summary>
        /// Converts rows read from TbKrUse into Ktrace_Use objects.
        /// </summary>
        private Ktrace_Use[] MakeKrUseData(DataTable dtData)
        {
            int nIndex = 0;

            Ktrace_Use[] useArr = new Ktrace_Use[dtData.Rows.Count];
            Ktrace_Use use;

            foreach (DataRow dr in dtData.Rows)
            {
                use = AppCommManager.MakeKrUseData(dr);

                useArr[nIndex] = use;
                nIndex++;
            }

            return useArr;
        }

        /// <summary>
        /// Converts rows read from TbKrPart into Ktrace_Part objects.
        /// </summary>
        private Ktrace_Part[] MakeKrPartData(DataTable dtData)
        {
            int nIndex = 0;

            Ktrace_Part[] partArr = new Ktrace_Part[dtData.Rows.Count];
            Ktrace_Part part;

            foreach (DataRow dr in dtData.Rows)
            {
                part = AppCommManager.MakeKrPartData(dr);

                partArr[nIndex] = part;
                nIndex++;
            }

            return partArr;
        }

        /// <summary>
        /// Converts rows read from TbKrGrade into Ktrace_Grade objects.
        /// </summary>
        private Ktrace_Grade[] MakeKrGradeData(DataTable dtData)
        {
            int nIndex = 0;

            Ktrace_Grade[] gradeArr = new Ktrace_Grade[dtData.Rows.Count];
            Ktrace_Grade grade;

            foreach (DataRow dr in dtData.Rows)
            {
                grade = AppCommManager.MakeKrGradeData(dr);

                gradeArr[nIndex] = grade;
                nIndex++;
            }

            return gradeArr;
        }

        /// <summary>
        /// Converts font rows read from TbTTFFont.
        /// </summary>
        private TTFFont[] MakeTTFFontData(DataTable dtData)
        {
            int nIndex = 0;

            TTFFont[] fontArr = new TTFFont[dtData.Rows.Count];
            TTFFont font;

            foreach (DataRow dr in dtData.Rows)
            {
                font = AppCommManager.MakeTTFFontData(dr);

                fontArr[nIndex] = font;
                nIndex++;
            }

            return fontArr;
        }



        /// <summary>
        /// Converts store rows read from TbStore.
        /// </summary>
        private Store[] MakeStoreData(DataTable dtData)
        {
            int nIndex = 0;

            Store[] storeArr = new Store[dtData.Rows.Count];
            Store store;

            foreach (DataRow dr in dtData.Rows)
            {
                store = AppCommManager.MakeStoreData(dr);

                storeArr[nIndex] = store;
                nIndex++;
            }

            return storeArr;
        }

        /// <summary>
        /// Converts rows read from TbUser into Clerk objects.
        /// </summary>
        private Clerk[] MakeClerkData(DataTable dtData)
        {
            int nIndex = 0;

            Clerk[] clerkArr = new Clerk[dtData.Rows.Count];
            Clerk clerk;

            foreach (DataRow dr in dtData.Rows)
            {
                clerk = AppCommManager.MakeClerkData(dr);

                clerkArr[nIndex] = clerk;
                nIndex++;
            }

            return clerkArr;
        }

        /// <summary>
        /// Converts customer rows read from TbCustomer.
        /// </summary>
        private Customer[] MakeCustomerData(DataTable dtData)
        {
            int nIndex = 0;

            Customer[] customerArr = new Customer[dtData.Rows.Count];
            Customer customer;

            foreach (DataRow dr in dtData.Rows)
            {
                customer = AppCommManager.MakeCustomerData(dr);

                customerArr[nIndex] = customer;
                nIndex++;
            }

            return customerArr;
        }

        /// <summary>
        /// Converts scroll message rows read from TbScrollMsg.
        /// </summary>
        private ScrollMsg[] MakeScrollMsgData(DataTable dtData)
        {
            int nIndex = 0;

            ScrollMsg[] msgArr = new ScrollMsg[dtData.Rows.Count];
            ScrollMsg msg;

            foreach (DataRow dr in dtData.Rows)
            {
                msg = AppCommManager.MakeScrollMsgData(dr);

                msgArr[nIndex] = msg;
                nIndex++;
            }

            return msgArr;
        }

        /// <summary>
        /// Converts scanner map rows read from TbScannerMap.
        /// </summary>
        private ScannerMap[] MakeScannerMapData(DataTable dtData)
        {
            int nIndex = 0;

            ScannerMap[] scanArr = new ScannerMap[dtData.Rows.Count];
            ScannerMap scan;

            foreach (DataRow dr in dtData.Rows)
            {
                scan = AppCommManager.MakeScannerMapData(dr);

                scanArr[nIndex] = scan;
                nIndex++;
            }

            return scanArr;
        }

        /// <summary>
        /// Returns the field's value, or a default when the column is missing or holds DBNull. The
        /// default is 0 for Numberic, the default type, and "" for String. Date, Time and DateTime
        /// return null, so callers must handle null for those types.
        /// </summary>
        private object CheckAndGetFieldValue(DataRow dtRow, string strFieldName, CONVERT_TYPE enumType = CONVERT_TYPE.Numberic)
        {
            object objResult = null;

            // Checking Contains first means a missing column gives the default instead of an
            // exception from the indexer.
            if (dtRow.Table.Columns.Contains(strFieldName) && dtRow.IsNull(strFieldName) == false)
            {
                objResult = dtRow[strFieldName];
            }

            if (objResult == null)
            {
                switch (enumType)
                {
                    case CONVERT_TYPE.Date:
                    case CONVERT_TYPE.Time:
                    case CONVERT_TYPE.DateTime:
                        break;
                    case CONVERT_TYPE.Numberic:
                        objResult = 0;
                        break;
                    case CONVERT_TYPE.String:
                        objResult = "";
                        break;   
                }
            }

            return objResult;
        }

        /// <summary>
        /// Appends a converted batch to the send list. A null batch, from a table name the dispatch
        /// switch does not know, is ignored.
        /// </summary>
        private void AddDownloadData(IData[] data)
        {
            if (data != null)
            {
                m_arrSendData.AddRange(data);
            }
        }

        /// <summary>
        /// Returns the PLU row count. It returns 0 when no connection is open and DB_QUERY_NG when
        /// the query fails. If an exception is thrown, the result keeps its last assigned value.
        /// </summary>
        private int GetDataPluCountFromDB()
        {
            int nResult = 0;

            if(m_nDBID > 0)
            {
                try
                {
                    DataTable dtSrc = null;
                    string strQuery = string.Empty;

                    // Runs the predefined PLU count query with 0 as its third argument and no
                    // parameters.
                    nResult = m_MainDBManager.SelectCmd(m_nDBID, (int)SqlQueryCode.GET_PLU_COUNT, 0, null, out dtSrc);

                    //Result
                    if (nResult == (int)DBQueryValue.DB_QUERY_OK)
                    {
                        // The count query returns a single value, which is read from the first
                        // column of the first row.
                        nResult = Convert.ToInt32(dtSrc.Rows[0][0]);
                    }
                    else
                    {
                        nResult = (int)DBQueryValue.DB_QUERY_NG;
                    }
                }
                catch(Exception ex)
                {
                    string strError = ex.Message.ToString();
                }
            }

            return nResult;
        }

        /// <summary>
        /// Runs the predefined count query for a data submenu entry and returns the count, or
        /// DB_QUERY_NG on a failed query. The same connection guard and exception handling apply as
        /// in GetDataPluCountFromDB.
        /// </summary>
        private int GetDataCountFromDB(DataSubMenuCode enumCode)
        {
            int nResult = 0;

            if (m_nDBID > 0)
            {
                try
                {
                    DataTable dtSrc = null;
                    string strQuery = string.Empty;
                    
                    switch(enumCode)
                    {
                        case DataSubMenuCode.Discount:
                            // The third argument is 1 for discounts and 2 for departments, and 0
                            // for every other entry in this switch.
                            nResult = m_MainDBManager.SelectCmd(m_nDBID, (int)SqlQueryCode.GET_DISCOUNT_COUNT, 1, null, out dtSrc);
                            break;
                        case DataSubMenuCode.Department:
                            nResult = m_MainDBManager.SelectCmd(m_nDBID, (int)SqlQueryCode.GET_DEPART_COUNT, 2, null, out dtSrc);
                            break;
                        case DataSubMenuCode.Group:
                            nResult = m_MainDBManager.SelectCmd(m_nDBID, (int)SqlQueryCode.GET_GROUP_COUNT, 0, null, out dtSrc);
                            break;
                        case DataSubMenuCode.TaxRate:
                            nResult = m_MainDBManager.SelectCmd(m_nDBID, (int)SqlQueryCode.GET_TAX_COUNT, 0, null, out dtSrc);
                            break;
                        case DataSubMenuCode.LabelSaleMessage:
                            nResult = m_MainDBManager.SelectCmd(m_nDBID, (int)SqlQueryCode.GET_SALEMSG_COUNT, 0, null, out dtSrc);
                            break;
                        case DataSubMenuCode.Origin:
                            nResult = m_MainDBManager.SelectCmd(m_nDBID, (int)SqlQueryCode.GET_ORIGIN_COUNT, 0, null, out dtSrc);
                            break;
                        case DataSubMenuCode.Barcode:
                            nResult = m_MainDBManager.SelectCmd(m_nDBID, (int)SqlQueryCode.GET_BARCODE_COUNT, 0, null, out dtSrc);
                            break;
                        case DataSubMenuCode.Tare:
                            nResult = m_MainDBManager.SelectCmd(m_nDBID, (int)SqlQueryCode.GET_TARE_COUNT, 0, null, out dtSrc);
                            break;
                        case DataSubMenuCode.PCS:
                            nResult = m_MainDBManager.SelectCmd(m_nDBID, (int)SqlQueryCode.GET_SYMBOL_COUNT, 0, null, out dtSrc);
                            break;
                        case DataSubMenuCode.Ingredient:
                            nResult = m_MainDBManager.SelectCmd(m_nDBID, (int)SqlQueryCode.GET_INGREDIENT_COUNT, 0, null, out dtSrc);
                            break;
                        case DataSubMenuCode.Nutrition:
                            nResult = m_MainDBManager.SelectCmd(m_nDBID, (int)SqlQueryCode.GET_NUTRIFACT_COUNT, 0, null, out dtSrc);
                            break;
                        case DataSubMenuCode.Traceability:
                            nResult = m_MainDBManager.SelectCmd(m_nDBID, (int)SqlQueryCode.GET_TRACEABILITY_COUNT, 0, null, out dtSrc);
                            break;
                        case DataSubMenuCode.SlaughterHouse:
                            nResult = m_MainDBManager.SelectCmd(m_nDBID, (int)SqlQueryCode.GET_SLAUGHTERHOUSE_COUNT, 0, null, out dtSrc);
                            break;
                        case DataSubMenuCode.CuttingHall:
                            nResult = m_MainDBManager.SelectCmd(m_nDBID, (int)SqlQueryCode.GET_CUTTINGHALL_COUNT, 0, null, out dtSrc);
                            break;
                        case DataSubMenuCode.Country:
                            nResult = m_MainDBManager.SelectCmd(m_nDBID, (int)SqlQueryCode.GET_NATION_COUNT, 0, null, out dtSrc);
                            break;
                        case DataSubMenuCode.KrTraceability:
                            nResult = m_MainDBManager.SelectCmd(m_nDBID, (int)SqlQueryCode.GET_KR_TRACEABILITY_COUNT, 0, null, out dtSrc);
                            break;
                        case DataSubMenuCode.KrSlaughter:
                            nResult = m_MainDBManager.SelectCmd(m_nDBID, (int)SqlQueryCode.GET_KTRACE_SLAGHTER_COUNT, 0, null, out dtSrc);
                            break;
                        case DataSubMenuCode.KrUse:
                            nResult = m_MainDBManager.SelectCmd(m_nDBID, (int)SqlQueryCode.GET_KTRACE_USE_COUNT, 0, null, out dtSrc);
                            break;
                        case DataSubMenuCode.KrPart:
                            nResult = m_MainDBManager.SelectCmd(m_nDBID, (int)SqlQueryCode.GET_KTRACE_PART_COUNT, 0, null, out dtSrc);
                            break;
                        case DataSubMenuCode.KrGrade:
                            nResult = m_MainDBManager.SelectCmd(m_nDBID, (int)SqlQueryCode.GET_KTRACE_GRADE_COUNT, 0, null, out dtSrc);
                            break;
                        case DataSubMenuCode.TTFFont:
                            nResult = m_MainDBManager.SelectCmd(m_nDBID, (int)SqlQueryCode.GET_TTF_FONT_COUNT, 0, null, out dtSrc);
                            break;
                    }

                    //Result
                    if (nResult == (int)DBQueryValue.DB_QUERY_OK)
                    {
                        // Reads the single count value from the first cell of the result.
                        nResult = Convert.ToInt32(dtSrc.Rows[0][0]);
                    }
                    else
                    {
                        // The failure code goes back to LoadDownloadList as the count, and
                        // AddItemList greys the row if the code is zero or below.
                        nResult = (int)DBQueryValue.DB_QUERY_NG;
                    }
                }
                catch (Exception ex)
                {
                    string strError = ex.Message.ToString();
                }
            }

            return nResult;
        }

        /// <summary>
        /// Store submenu version of the count lookup. It uses the same guard and result handling
        /// and passes 0 as the third argument for every entry.
        /// </summary>
        private int GetDataCountFromDB(StoreSubMenuCode enumCode)
        {
            int nResult = 0;

            if (m_nDBID > 0)
            {
                try
                {
                    DataTable dtSrc = null;
                    string strQuery = string.Empty;

                    switch (enumCode)
                    {
                        case StoreSubMenuCode.Store:
                            nResult = m_MainDBManager.SelectCmd(m_nDBID, (int)SqlQueryCode.GET_STORE_COUNT, 0, null, out dtSrc);
                            break;
                        case StoreSubMenuCode.Clerk:
                            nResult = m_MainDBManager.SelectCmd(m_nDBID, (int)SqlQueryCode.GET_CLERK_COUNT, 0, null, out dtSrc);
                            break;
                        case StoreSubMenuCode.Customer:
                            nResult = m_MainDBManager.SelectCmd(m_nDBID, (int)SqlQueryCode.GET_CUSTOMER_COUNT, 0, null, out dtSrc);
                            break;
                        case StoreSubMenuCode.ScrollMsg:
                            nResult = m_MainDBManager.SelectCmd(m_nDBID, (int)SqlQueryCode.GET_SCROLLMSG_COUNT, 0, null, out dtSrc);
                            break;
                        case StoreSubMenuCode.ScannerMap:
                            nResult = m_MainDBManager.SelectCmd(m_nDBID, (int)SqlQueryCode.GET_SCANNERMAP_COUNT, 0, null, out dtSrc);
                            break;
                    }

                    //Result
                    if (nResult == (int)DBQueryValue.DB_QUERY_OK)
                    {
                        // Reads the single count value from the first cell of the result.
                        nResult = Convert.ToInt32(dtSrc.Rows[0][0]);
                    }
                    else
                    {
                        nResult = (int)DBQueryValue.DB_QUERY_NG;
                    }
                }
                catch (Exception ex)
                {
                    string strError = ex.Message.ToString();
                }
            }

            return nResult;
        }

        #endregion


        #region Event handlers

        /// <summary>
        /// The header checkbox is built on Load rather than in the constructor, because the header
        /// cell's displayed rectangle is only reliable once the form is being shown.
        /// </summary>
        private void frmMultiDown_Load(object sender, EventArgs e)
        {
            InitGridView();
        }

        /// <summary>
        /// Handles clicks on the check column only. Clicks on other columns and on the header row
        /// (index -1) are ignored, and the header checkbox has its own handler.
        /// </summary>
        private void grdList_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 0 && e.RowIndex != -1)
            {
                DataGridViewCheckBoxCell chkCell = (DataGridViewCheckBoxCell)grdList.Rows[e.RowIndex].Cells[0];
                // The value is flipped in code, treating null as false, so the first click on a
                // fresh row ticks it.
                chkCell.Value = !(chkCell.Value != null && (bool)chkCell.Value);

                // Ticking highlights the row and selects it. Unticking only clears the highlight
                // and leaves the selection as it is.
                if ((bool)chkCell.Value)
                {
                    grdList.Rows[e.RowIndex].DefaultCellStyle.BackColor = GridStyle.CheckedRowColor;
                    grdList.Rows[e.RowIndex].Selected = true;
                }
                else
                {
                    grdList.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.Empty;
                }

                // Commits the new value, so GetCheckedData reads the updated cell rather than the
                // old edit value.
                grdList.EndEdit();

                // Recounts the ticked rows so the header checkbox shows Unchecked, Indeterminate
                // or Checked to match.
                UpdateStatusInfor();
            }
        }

        #endregion
    }
}

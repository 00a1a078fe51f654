/*
 * A Windows Forms report screen that keeps sales totals uploaded from scales. On construction it
 * loads the stored report tables through the database manager, clones each table's schema into an
 * empty staging table, and fills in the captions and pickers. An Upload command asks the user
 * which report types to fetch and passes the request to the main frame. The reply comes back
 * through ReceiveDataFromMain, which switches to the temporary view and turns each received record
 * into a row of the matching staging table, all stamped with one shared upload time. Other
 * commands from the main frame arrive through OnCallFunctions, which mostly replays the matching
 * button click, and number helpers turn raw integer weights and prices into grouped text or
 * doubles.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using static Zaldetor.Scale.Data;
using static Zaldetor.Scale.Data.Structure;
using AlteVik;
using AlteVik.AppDefines;
using CommManager;
using AppDefines = AlteVik.AppDefines;

namespace CL_Works_Pro
{
    public partial class frmReport : Form, IDataTransaction
    {
        /// <summary>
        /// Choice of value for the chart. With no explicit values, Weight is 0 and Volume is 1, and
        /// m_curChartValueType starts at Volume.
        /// </summary>
        public enum ChartValueType : int
        {
            Weight,
            Volume
        }

        /// <summary>
        /// Main frame passed to the constructor. SendDataToMain sends the scale request through it,
        /// so it must be set before an Upload command arrives.
        /// </summary>
        private frmMain frmMainFrame;
        /// <summary>
        /// Checked before Save and Upload. While it is true, Save replays the store button, and
        /// Upload asks before discarding the held rows.
        /// </summary>
        private bool m_isTempReport;
        /// <summary>
        /// Set once per reply in ReceiveDataFromMain before any insert, so every row built from one
        /// reply gets the same UploadDate and UploadTime value.
        /// </summary>
        private DateTime m_uploadDateTime;
        private ViewType m_curViewType;
        private AppDefines.REPORT_DATA_TYPE m_curReportDataType;
        private string m_strDateFormat;
        private int m_nDBID;
        /// <summary>
        /// Each report type has a pair of tables. One is loaded from TB_TOTAL_REPORT with its own
        /// select code. The other is a Temp table cloned from it, with the same columns but no
        /// rows, which the Insert methods fill from scale replies.
        /// </summary>
        private DataTable m_tableReportScale;
        private DataTable m_tableReportScaleTemp;
        private DataTable m_tableReportPlu;
        private DataTable m_tableReportPluTemp;
        private DataTable m_tableReportGroup;
        private DataTable m_tableReportGroupTemp;
        private DataTable m_tableReportDept;
        private DataTable m_tableReportDeptTemp;
        private DataTable m_tableReportHourly;
        private DataTable m_tableReportHourlyTemp;
        private DataTable m_tableReportClerk;
        private DataTable m_tableReportClerkTemp;
        private DataTable m_tableReportTax;
        private DataTable m_tableReportTaxTemp;
        /// <summary>
        /// Master tables for PLU, group and department, read from their own tables in
        /// LoadDataFromDB. The group table is read with the SELECT_OPTIONDD code.
        /// </summary>
        private DataTable m_tablePlu;
        private DataTable m_tableGroup;
        private DataTable m_tableDepartment;
        /// <summary>
        /// Report types picked in the type dialog for the last Upload request. The same array is
        /// what gets sent to the scale.
        /// </summary>
        private AppDefines.REPORT_DATA_TYPE[] m_curSelectSubMenu;
        private Microsoft.Office.Interop.Excel.Worksheet m_xlWorkSheet;
        /// <summary>
        /// Excel version number read from the registry at construction, or -1 when none is found.
        /// </summary>
        public int m_nExcelVersion;
        private ChartValueType m_curChartValueType = ChartValueType.Volume;
        /// <summary>
        /// Database manager owned by this form. Every query in LoadDataFromDB goes through it with
        /// m_nDBID.
        /// </summary>
        private DBManager.CDBManager m_MainDBManager = new DBManager.CDBManager();

        /// <summary>
        /// Components created in the designer and built by InitializeComponent. LoadCaption reaches
        /// grid columns by their Name, and InitDataType writes dgvDataType cells at index 1 and 2,
        /// so renaming or reordering those columns in the designer breaks these lookups.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.DataGridView grdList;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel pnlLeftNormal;
        private System.Windows.Forms.Panel pnlLeftNormal_Period;
        private System.Windows.Forms.Label lblPeriod;
        private System.Windows.Forms.Label lblRange;
        private System.Windows.Forms.ComboBox cboRange;
        private System.Windows.Forms.Label lblRangeFrom;
        private System.Windows.Forms.DateTimePicker dtpTo;
        private System.Windows.Forms.Label lblRangeTo;
        private System.Windows.Forms.DateTimePicker dtpFrom;
        private System.Windows.Forms.Button btnResetData;
        private System.Windows.Forms.Panel pnlChartOption;
        private System.Windows.Forms.RadioButton rdoChartTypeWeight;
        private System.Windows.Forms.RadioButton rdoChartTypeVolume;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lblReportType;
        private System.Windows.Forms.Panel pnlLeftNormal_Temp;
        private System.Windows.Forms.Label lblTempDescription;
        private System.Windows.Forms.Button btnStoreData;
        private System.Windows.Forms.Button btnDiscard;
        private System.Windows.Forms.Label lblDateDesc;
        private System.Windows.Forms.Panel pnlChart;
        private System.Windows.Forms.Panel pnlOptionBar;
        private System.Windows.Forms.CheckBox chkChart;
        private System.Windows.Forms.CheckBox chkDetailView;
        private System.Windows.Forms.SplitContainer splitContainerCenter;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.DataGridView dgvDataType;
        private System.Windows.Forms.DataGridViewImageColumn colImage;
        private System.Windows.Forms.DataGridViewTextBoxColumn colText;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndex;
        private System.Windows.Forms.DataGridViewTextBoxColumn colName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colItem;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCount;
        private System.Windows.Forms.DataGridViewTextBoxColumn colWeight;
        private System.Windows.Forms.DataGridViewTextBoxColumn colQTY;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPer;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVolume;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Button btnExcelExport;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Label lblCurReportType;
        private System.Windows.Forms.DataVisualization.Charting.Chart chartReport;

        /// <summary>
        /// Order matters here. The Excel version is read first. InitializeComponent must run before
        /// InitControls and LoadCaption touch the controls, and the report tables must be loaded
        /// before ShowData runs.
        /// </summary>
        public frmReport(frmMain fMain)
        {

            m_nExcelVersion = this.GetExcelVersion();

            // On a new instance the field is still null, so the passed frame is always stored
            // here.
            if ( frmMainFrame == null )
            {
                frmMainFrame = fMain;
            }

            InitializeComponent();
            InitControls();
            LoadCaption();
            

            // Load data from DB and Display
            LoadDataFromDB();
            ShowData();
        }

        /// <summary>
        /// Reads the default value of HKEY_CLASSES_ROOT\Excel.Application\CurVer and returns its
        /// third dot-separated part as an integer, for example 16 from Excel.Application.16. A
        /// missing key, an empty value or any other number of parts gives -1, and a non-numeric
        /// third part makes Convert.ToInt32 throw.
        /// </summary>
        private int GetExcelVersion()
        {
            int nReturn = -1;
            string strVersion = string.Empty;
            Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("Excel.Application\\CurVer");
            
            if( regKey != null )
            {
                strVersion = regKey.GetValue(string.Empty).ToString();
                var naa1 = regKey.GetValueNames();
                if( ! string.IsNullOrEmpty( strVersion ) )
                {
                    string [] strSplit = strVersion.Split( new char[] { '.' } );

                    if (strSplit.Count() == 3)
                    {
                        nReturn = Convert.ToInt32( strSplit[2] );
                    }
                }
            }

            return nReturn;
        }

        #region IDataTransaction implementation
        /// <summary>
        /// Dispatches a main-frame command to this form and always returns true. Save, Export and
        /// Print run the same handlers as clicking their buttons, and Save does so only while a
        /// temporary report is shown. Upload, Download and the DAT and SPAS codes go to
        /// SendDataToMain, and any other code is ignored.
        /// </summary>
        public bool OnCallFunctions( AppDefines.AppFuncCode functions )
        {
            bool bResult = true;

            switch(functions)
            {
                case AppFuncCode.Save:
                    {
                        if ( m_isTempReport ) {
                            btnStoreData.PerformClick();
                        }
                    }
                    break;
                    
                case AppFuncCode.Export:
                    {
                        btnExcelExport.PerformClick();
                    }
                    break;
                    
                case AppFuncCode.Upload:
                case AppFuncCode.Download:
                case AppFuncCode.FUNC_SAVE_DAT:
                case AppFuncCode.FUNC_REMOVE_DAT:
                case AppFuncCode.FUNC_READ_SPAS:
                    {
                        SendDataToMain(functions);
                    }
                    break;

                case AppFuncCode.Print:
                    {
                        btnPrint.PerformClick();
                    }
                    break;
            }
         
            return bResult;
        }

        /// <summary>
        /// Handles the commands forwarded by OnCallFunctions and always returns true, even when the
        /// user cancels. Only Upload does any work; the other cases are empty.
        /// </summary>
        public bool SendDataToMain( AppDefines.AppFuncCode functions )
        {
            bool bReturn = true;

            switch(functions)
            {
                case AppDefines.AppFuncCode.Upload:
                    {
                        // Held temporary rows must go before a new upload. Yes discards them
                        // through the discard button; No ends the command without asking the scale
                        // for anything.
                        if ( m_isTempReport ) {
                            if ( MessageBox.Show( AlteVik.AppFunctions.GetCaption( AppDefines.AppCaptionCategory.MainFrame, "UPLOAD_DELETE", "Existing data will be deleted. Do you want to continue?"), "CL-Works Pro", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes ) {
                                this.btnDiscard.PerformClick();
                            }
                            else {
                                return bReturn;
                            }
                        }

                        // The dialog decides which report types are requested. Cancel leaves the
                        // selection, the dates and the scale untouched.
                        SubForms.ReportForms.frmReportType frmType = new SubForms.ReportForms.frmReportType();

                        if ( frmType.ShowDialog() == DialogResult.OK )
                        {
                            AppDefines.REPORT_DATA_TYPE[] dataTypes = null;
                            dataTypes = frmType.GetSelectReportType();

                            m_curSelectSubMenu = dataTypes;

                            // Both pickers move to today, the day that ReceiveDataFromMain will
                            // stamp as the upload date of the reply's rows.
                            this.SetDateRangeToday();

                            // The request goes out through the main frame. The reply arrives later
                            // in ReceiveDataFromMain, not as a return value here.
                            frmMainFrame.SendTransDataToScale( CommManager.TransType.SCALE_GET_REQUEST, DataType.REQUEST_REPORT_SUMMARY, dataTypes );
                        }
                    }
                    break;

                case AppDefines.AppFuncCode.Download:
                    {

                    }
                    break;

                case AppDefines.AppFuncCode.FUNC_SAVE_DAT:
                    {

                    }
                    break;

                case AppDefines.AppFuncCode.FUNC_READ_SPAS:
                    {

                    }
                    break;

                case AppDefines.AppFuncCode.FUNC_REMOVE_DAT:
                    {

                    }
                    break;
            }

            return bReturn;
        }

        /// <summary>
        /// Called by the main frame with a scale reply. Only replies to a get request that carry at
        /// least one record are handled; anything else is ignored and the view is left as it is.
        /// </summary>
        public void ReceiveDataFromMain( AppDefines.StRecvDataFromScale recvData )
        {
            if ( recvData.TransType == (int) TransType.SCALE_GET_REQUEST && recvData.nRecvCount > 0 )
            {
                // No window messages are pumped here: the reply arrives while the transfer window
                // closes, and pumping inside its ending modal loop keeps that loop from ending.

                SetTempReportView( true );

                // The payload is cast to a list of IData, and the loop reads nRecvCount entries
                // from it. The count must not exceed the list length, or indexing throws
                // ArgumentOutOfRangeException.
                List<IData> TempData;
                TempData = (List<IData>) recvData.objRecvData;

                m_uploadDateTime = DateTime.Now;

                // The combo index comes from ViewType.Summary's integer value, so the ViewType
                // order must match the item order added in InitControls: Summary, Daily, Monthly,
                // Yearly.
                cboRange.SelectedIndex = ViewType.Summary.GetHashCode();

                // The reply's scale name is passed to each Insert method as its strScaleIP
                // argument and ends up in the row's scale IP column.
                string strScaleName = recvData.strScaleName;
                string [] strScaleNameSplit = strScaleName.Split( new char[] { '.' } );

                if ( strScaleNameSplit.Length == 0 )
                {
                    strScaleName = "COM";
                }

                // Each record is routed by its GetCode value to the Insert method for its report
                // type and cast to that structure. Codes not listed, such as 64, are skipped, and
                // a record whose type does not match its code makes the cast throw
                // InvalidCastException.
                for (int i = 0; i < recvData.nRecvCount; i++)
                {
                    switch(TempData[i].GetCode())
                    {
                        case 61:    // Scale
                            {
                                InsertScaleData( ( Report_scale ) TempData[i], strScaleName );
                            }
                            break;

                        case 63:    // PLU
                            {
                                InsertPluData( ( Report_plu ) TempData[i], strScaleName );
                            }
                            break;
                            
                        case 65:    // Group
                            {
                                InsertGroupData( ( Report_group ) TempData[i], strScaleName );
                            }
                            break;                            

                        case 66:    // Department
                            {
                                InsertDeptData( ( Report_depart ) TempData[i], strScaleName );
                            }
                            break;

                        case 67:    // Hourly
                            {
                                InsertHourlyData( ( Report_hourly ) TempData[i], strScaleName );
                            }
                            break;

                        case 68:    // Tax
                            {
                                InsertTaxData( ( Report_tax ) TempData[i], strScaleName );
                            }
                            break;

                        case 62:    // Clerk
                            {
                                InsertClerkData( ( Report_clerk ) TempData[i], strScaleName );
                            }
                            break;
                            
                        default:
                            break;
                    }
                }

                // The display is refreshed once, after all records are inserted, rather than after
                // each record.
                this.ShowData();
            }
        }
        #endregion

        #region // User Functions
        /// <summary>
        /// Fills every visible text through GetCaption, using a key under the MainFrame category
        /// with an English text beside each key. The grid headers are set by column Name, so those
        /// names must exist in grdList.
        /// </summary>
        public void LoadCaption()
        {
            // Left Panel
            this.lblPeriod.Text = AppFunctions.GetCaption( AppDefines.AppCaptionCategory.MainFrame, "PERIOD", "Period" );
            this.lblRange.Text = AppFunctions.GetCaption( AppDefines.AppCaptionCategory.MainFrame, "VIEW_TYPE", "View Type:" );
            
            this.lblRangeFrom.Text = AppFunctions.GetCaption( AppDefines.AppCaptionCategory.MainFrame, "FROM", "From:" );
            this.lblRangeTo.Text = AppFunctions.GetCaption( AppDefines.AppCaptionCategory.MainFrame, "TO", "To:" );
            this.lblDateDesc.Text = AppFunctions.GetCaption( AppDefines.AppCaptionCategory.MainFrame, "DATE_DESC", "Searching date is a date which upload the scale data to PC." );
            this.lblTempDescription.Text = AppFunctions.GetCaption( AppDefines.AppCaptionCategory.MainFrame, "TEMP_DESC", "Press the button to add up the past data and report list." );
            this.btnStoreData.Text = AppFunctions.GetCaption( AppDefines.AppCaptionCategory.MainFrame, "STORE_DATA", "Save Data" );
            this.btnDiscard.Text = AppFunctions.GetCaption( AppDefines.AppCaptionCategory.MainFrame, "DISCARD", "Discard" );

            this.lblReportType.Text = AppFunctions.GetCaption( AppDefines.AppCaptionCategory.MainFrame, "REPORT_TYPE", "Report Type" );

            // Center Panel
            this.chkDetailView.Text = AppFunctions.GetCaption( AppDefines.AppCaptionCategory.MainFrame, "DETAIL_VIEW", "Detail View" );
            this.chkChart.Text = AppFunctions.GetCaption( AppDefines.AppCaptionCategory.MainFrame, "CHART", "Chart" );

            this.rdoChartTypeVolume.Text = AppFunctions.GetCaption( AppDefines.AppCaptionCategory.MainFrame, "VOLUME", "Volume" );
            this.rdoChartTypeWeight.Text = AppFunctions.GetCaption( AppDefines.AppCaptionCategory.MainFrame, "WEIGHT", "Weight" );

            // Bottom 
            this.btnPrint.Text = AppFunctions.GetCaption( AppDefines.AppCaptionCategory.MainFrame, "PRINT", "Print" );
            this.btnExcelExport.Text = AppFunctions.GetCaption( AppDefines.AppCaptionCategory.MainFrame, "EXPORT_EXCEL", "Export to Excel");
            this.btnResetData.Text = AppFunctions.GetCaption( AppDefines.AppCaptionCategory.MainFrame, "RESET_DATA", "Reset Data..." );

            // Grid
            this.grdList.Columns["colName"].HeaderText = AlteVik.AppFunctions.GetCaption( AppCaptionCategory.MainFrame, "PLU", "PLU" );
            this.grdList.Columns["colItem"].HeaderText = AlteVik.AppFunctions.GetCaption( AppCaptionCategory.MainFrame, "ITEM", "Item" );
            this.grdList.Columns["colCount"].HeaderText = AlteVik.AppFunctions.GetCaption( AppCaptionCategory.MainFrame, "COUNT", "Count" );
            this.grdList.Columns["colWeight"].HeaderText = AlteVik.AppFunctions.GetCaption( AppCaptionCategory.MainFrame, "WEIGHT", "Weight" );
            this.grdList.Columns["colQTY"].HeaderText = AlteVik.AppFunctions.GetCaption( AppCaptionCategory.MainFrame, "QTY", "QTY" );
            this.grdList.Columns["colVolume"].HeaderText = AlteVik.AppFunctions.GetCaption( AppCaptionCategory.MainFrame, "VOLUME", "Volume" );
            
        }


        
        /// <summary>
        /// Always returns true, so this form never holds up closing.
        /// </summary>
        public bool ConfirmCloseForm()
        {
            bool bReturn = true;

            return bReturn;
        }
        #endregion
        #region // Private functions
        /// <summary>
        /// Builds the data type list and the view type combo, selects the first combo item and
        /// empties the chart's first series. The chart must have at least one series for this to
        /// work.
        /// </summary>
        private void InitControls()
        {
            // Data Type 영역 초기화 
            InitDataType();


            // 리스트 구분
            cboRange.Items.Add( AlteVik.AppFunctions.GetCaption( AppCaptionCategory.MainFrame, "RANGE_TYPE_SUM", "Summary" ) );
            cboRange.Items.Add( AlteVik.AppFunctions.GetCaption( AppCaptionCategory.MainFrame, "RANGE_TYPE_DAY", "Daily" ) );
            cboRange.Items.Add( AlteVik.AppFunctions.GetCaption( AppCaptionCategory.MainFrame, "RANGE_TYPE_MONTH", "Monthly" ) );
            cboRange.Items.Add( AlteVik.AppFunctions.GetCaption( AppCaptionCategory.MainFrame, "RANGE_TYPE_YEAR", "Yearly" ) );
            
            
            // Items sit at 0 Summary, 1 Daily, 2 Monthly and 3 Yearly, in the order they were
            // added. ReceiveDataFromMain selects an item by this index.
            cboRange.SelectedIndex = 0;
            chartReport.Series[0].Points.Clear();
            grdList.ClearSelection();
        }

        /// <summary>
        /// Rebuilds the seven report type rows. Each Rows.Add appends one row, and RowCount - 1
        /// addresses that row to write the caption into cell 1 and the REPORT_DATA_TYPE integer
        /// into cell 2. Cell 0 is not written here.
        /// </summary>
        private void InitDataType()
        {
            this.dgvDataType.Rows.Clear();

            // Scale
            this.dgvDataType.Rows.Add();
            this.dgvDataType.Rows[this.dgvDataType.RowCount - 1].Cells[1].Value = AppFunctions.GetCaption( AppCaptionCategory.MainFrame, "MENU_SCALE", "Scale" );
            this.dgvDataType.Rows[this.dgvDataType.RowCount - 1].Cells[2].Value = AppDefines.REPORT_DATA_TYPE.REPORT_SCALE.GetHashCode();

            // PLU
            this.dgvDataType.Rows.Add();
            this.dgvDataType.Rows[this.dgvDataType.RowCount - 1].Cells[1].Value = AppFunctions.GetCaption( AppCaptionCategory.MainFrame, "MENU_PLU", "PLU" );
            this.dgvDataType.Rows[this.dgvDataType.RowCount - 1].Cells[2].Value = AppDefines.REPORT_DATA_TYPE.REPORT_PLU.GetHashCode();

            // Group
            this.dgvDataType.Rows.Add();
            this.dgvDataType.Rows[this.dgvDataType.RowCount - 1].Cells[1].Value = AppFunctions.GetCaption( AppCaptionCategory.MainFrame, "MENU_GROUP", "Group" );
            this.dgvDataType.Rows[this.dgvDataType.RowCount - 1].Cells[2].Value = AppDefines.REPORT_DATA_TYPE.REPORT_GROUP.GetHashCode();

            // Department
            this.dgvDataType.Rows.Add();
            this.dgvDataType.Rows[this.dgvDataType.RowCount - 1].Cells[1].Value = AppFunctions.GetCaption( AppCaptionCategory.MainFrame, "MENU_DEPARTMENT", "Department" );
            this.dgvDataType.Rows[this.dgvDataType.RowCount - 1].Cells[2].Value = AppDefines.REPORT_DATA_TYPE.REPORT_DEPARTMENT.GetHashCode();

            // Hourly
            this.dgvDataType.Rows.Add();
            this.dgvDataType.Rows[this.dgvDataType.RowCount - 1].Cells[1].Value = AppFunctions.GetCaption( AppCaptionCategory.MainFrame, "MENU_HOURLY", "Hourly" );
            this.dgvDataType.Rows[this.dgvDataType.RowCount - 1].Cells[2].Value = AppDefines.REPORT_DATA_TYPE.REPORT_HOURLY.GetHashCode();

            // Clerk
            this.dgvDataType.Rows.Add();
            this.dgvDataType.Rows[this.dgvDataType.RowCount - 1].Cells[1].Value = AppFunctions.GetCaption( AppCaptionCategory.MainFrame, "MENU_CLERK", "Clerk" );
            this.dgvDataType.Rows[this.dgvDataType.RowCount - 1].Cells[2].Value = AppDefines.REPORT_DATA_TYPE.REPORT_CLERK.GetHashCode();

            // Tax
            this.dgvDataType.Rows.Add();
            this.dgvDataType.Rows[this.dgvDataType.RowCount - 1].Cells[1].Value = AppFunctions.GetCaption( AppCaptionCategory.MainFrame, "MENU_TAXRATE", "Taxrate" );
            this.dgvDataType.Rows[this.dgvDataType.RowCount - 1].Cells[2].Value = AppDefines.REPORT_DATA_TYPE.REPORT_TAX.GetHashCode();

            // Row 1 is the PLU row, so PLU starts out highlighted. This needs at least two rows,
            // which the adds above provide.
            this.dgvDataType.Rows[1].Selected = true;
        }

        /// <summary>
        /// Both pickers take the current date and time, which makes the range a single day.
        /// </summary>
        private void SetDateRangeToday()
        {
            this.dtpFrom.Value = DateTime.Now;
            this.dtpTo.Value = DateTime.Now;
        }
        #endregion


        #region // DB Functions
        /// <summary>
        /// Runs only when OpenMainDB returns 1. Otherwise every report and master table stays null,
        /// and later inserts throw NullReferenceException. For each report type the stored rows are
        /// read from TB_TOTAL_REPORT with a type-specific select code, and Clone gives the matching
        /// Temp table the same columns and constraints without copying any rows.
        /// </summary>
        private void LoadDataFromDB()
        {
            if ( OpenMainDB() == 1 )
            {
                m_MainDBManager.SelectCmd( m_nDBID, (int)AppDefines.TBNAME_DIC.TB_TOTAL_REPORT, (int)DBManager.DBDefine.DBDefine.SELECT, null, out m_tableReportScale );
                m_tableReportScaleTemp = m_tableReportScale.Clone();

                m_MainDBManager.SelectCmd( m_nDBID, (int)AppDefines.TBNAME_DIC.TB_TOTAL_REPORT, (int)DBManager.DBDefine.DBDefine.SELECT_PLU, null, out m_tableReportPlu );
                m_tableReportPluTemp = m_tableReportPlu.Clone();

                m_MainDBManager.SelectCmd( m_nDBID, (int)AppDefines.TBNAME_DIC.TB_TOTAL_REPORT, (int)DBManager.DBDefine.DBDefine.SELECT_GROUP, null, out m_tableReportGroup );
                m_tableReportGroupTemp = m_tableReportGroup.Clone();

                m_MainDBManager.SelectCmd( m_nDBID, (int)AppDefines.TBNAME_DIC.TB_TOTAL_REPORT, (int)DBManager.DBDefine.DBDefine.SELECT_CLERK, null, out m_tableReportClerk );
                m_tableReportClerkTemp = m_tableReportClerk.Clone();

                m_MainDBManager.SelectCmd( m_nDBID, (int)AppDefines.TBNAME_DIC.TB_TOTAL_REPORT, (int)DBManager.DBDefine.DBDefine.SELECT_HOURLY, null, out m_tableReportHourly );
                m_tableReportHourlyTemp = m_tableReportHourly.Clone();

                m_MainDBManager.SelectCmd( m_nDBID, (int)AppDefines.TBNAME_DIC.TB_TOTAL_REPORT, (int)DBManager.DBDefine.DBDefine.SELECT_TAX, null, out m_tableReportTax );
                m_tableReportTaxTemp = m_tableReportTax.Clone();

                m_MainDBManager.SelectCmd( m_nDBID, (int)AppDefines.TBNAME_DIC.TB_TOTAL_REPORT, (int)DBManager.DBDefine.DBDefine.SELECT_DEPARTMENT, null, out m_tableReportDept );
                m_tableReportDeptTemp = m_tableReportDept.Clone();

                // The master tables get no Temp copy, since no Insert method writes to them.
                m_MainDBManager.SelectCmd( m_nDBID, (int)AppDefines.TBNAME_DIC.TB_PLU, (int)DBManager.DBDefine.DBDefine.SELECT, null, out m_tablePlu );
                m_MainDBManager.SelectCmd( m_nDBID, (int)AppDefines.TBNAME_DIC.TB_GROUP, (int)DBManager.DBDefine.DBDefine.SELECT_OPTIONDD, null, out m_tableGroup );
                m_MainDBManager.SelectCmd( m_nDBID, (int)AppDefines.TBNAME_DIC.TB_DEPARTMENT, (int)DBManager.DBDefine.DBDefine.SELECT, null, out m_tableDepartment );
            }
        }
        #endregion Private Functions


        #region // Convert to Decimal Symbol
        /// <summary>
        /// Formats a whole number with the culture's group separator and no decimals. For example,
        /// 1234567 becomes 1,234,567 under a comma-grouping culture, and 0 stays 0.
        /// </summary>
        private string ConvertDecimalSeparate( long value )
        {
            return value.ToString( "#,##0" );
        }

        /// <summary>
        /// Formats the integer part of a delimited number with group separators and reattaches the
        /// first fraction part unchanged. Tracing 1234 and 5 joined by AppDelimiter: 1234 becomes
        /// 1,234, so the result is 1,234, then the delimiter, then 5. Parts after the second are
        /// dropped, and an empty or non-numeric integer part makes Convert.ToInt64 throw
        /// FormatException.
        /// </summary>
        private string ConvertDecimalSeparate( string value )
        {
            string[] temps = value.Split( AlteVik.AppInformation.AppDelimiter );
            string val = string.Empty;

            if ( temps.Length >= 0 && temps[0] != null )
            {
                
                // A negative value between 0 and -1 has -0 as its integer part. Convert.ToInt64
                // turns that into 0, which #,##0 would print as 0 and lose the sign, so the -#,##0
                // pattern writes the minus back. For example, -0 and 50 give -0, delimiter, 50,
                // rather than 0, delimiter, 50.
                if ( temps[0] != "-0" )
                {
                    val = Convert.ToInt64( temps[0] ).ToString( "#,##0" );
                }
                else
                {
                    val = Convert.ToInt64( temps[0] ).ToString( "-#,##0" );
                }
            }

            // Only text that contained the delimiter has a second part. A whole number such as
            // 1234 returns 1,234 with no delimiter.
            if ( temps.Length > 1 )
            {
                val = string.Format( "{0}{1}{2}", val, AlteVik.AppInformation.AppDelimiter, temps[1] );
            }

            return val;
        }

        /// <summary>
        /// Turns a raw integer weight into display text. The long is printed and reparsed as an
        /// int, so a value outside the Int32 range, such as 3000000000, falls back to "0". A value
        /// in range goes to ConvertWeightValueWithDelimiter with the weight decimal count, and that
        /// string is grouped by ConvertDecimalSeparate. Numeric arguments that convert implicitly
        /// to long pick this string overload, while an object-typed argument picks the double
        /// overload below.
        /// </summary>
        private string ConvertWeightValue( long value )
        {
            string temp = string.Empty;
            string value_string = string.Format( "{0}", value );
            int value_int = 0;

            if( !string.IsNullOrEmpty( value_string ) && int.TryParse( value_string, out value_int ) )
            {
                temp = ConvertDecimalSeparate( AppFunctions.ConvertWeightValueWithDelimiter( Convert.ToInt32( value_int ), AlteVik.AppInformation.AppDelimiter, AlteVik.AppInformation.AppWeightDecimal ) );
            }
            else
            {
                temp = "0";
            }

            return temp;
        }

        private double ConvertWeightValue( object value )
        {
            string temp;

            if( value == null )
            {
                temp = "0";
            }
            else
            {
                temp = AppFunctions.ConvertWeightValueWithDelimiter( Convert.ToInt32( value ), AlteVik.AppInformation.AppDelimiter, AlteVik.AppInformation.AppWeightDecimal );
            }

            return Convert.ToDouble( temp );
        }

        /// <summary>
        /// Price counterpart of the string weight overload. It uses the same Int32 range check with
        /// "0" as the fallback, but formats through ConvertPriceValueWithDelimiter with
        /// AppPriceDecimal.
        /// </summary>
        private string ConvertPriceValue( long value )
        {
            string temp = string.Empty;
            string value_string = string.Format( "{0}", value );
            int value_int = 0;

            if( !string.IsNullOrEmpty( value_string ) && int.TryParse( value_string, out value_int ) )
            {
                temp = ConvertDecimalSeparate( AppFunctions.ConvertPriceValueWithDelimiter( Convert.ToInt32( value_int ), AlteVik.AppInformation.AppDelimiter, AlteVik.AppInformation.AppPriceDecimal ) );
            }
            else
            {
                temp = "0";
            }

            return temp;
        }

        private double ConvertPriceValue( object value )
        {
            string temp;

            if( value == null )
            {
                temp = "0";
            }
            else
            {
                temp = AppFunctions.ConvertPriceValueWithDelimiter( Convert.ToInt32( value ), AlteVik.AppInformation.AppDelimiter, AlteVik.AppInformation.AppPriceDecimal );
            }

            return Convert.ToDouble( temp );
        }
        #endregion
        #region // Insert Data to Table
        /// <summary>
        /// Builds one row from a scale report record and adds it only to m_tableReportScaleTemp;
        /// nothing is written to the database here. Every column name must exist in the schema
        /// cloned in LoadDataFromDB, or the row indexer throws ArgumentException.
        /// </summary>
        private void InsertScaleData( Zaldetor.Scale.Data.Structure.Report_scale data, string strScaleIP = "")
        {
            // A record with a zero amount adds no row, so a scale with no sales leaves nothing in
            // the temporary report.
            if ( data.nAmount == 0 )
            {
                return;
            }

            DataRow row = m_tableReportScaleTemp.NewRow();
            
            DateTime reset;

            // If the year, month or day part is 0, the reset date counts as unset and the fixed
            // start of the year 2000 is used. Otherwise the year part is an offset added to 2000,
            // so a year part of 7 becomes 2007, and month, day, hour, minute and second pass
            // through as they are. An out-of-range part, such as month 13, makes the DateTime
            // constructor throw ArgumentOutOfRangeException.
            if ( data.arrResetDate[0] == 0 ||  data.arrResetDate[1] == 0 || data.arrResetDate[2] == 0 )
            {
                reset = new DateTime ( 2000, 1, 1, 0, 0, 0 );
            }
            else
            {
                reset = new DateTime( data.arrResetDate[0] + 2000, data.arrResetDate[1], data.arrResetDate[2], data.arrResetTime[0], data.arrResetTime[1], data.arrResetTime[2] );
            }
            
            // ResetDate and ResetTime both receive the full DateTime, and the same holds for
            // UploadDate and UploadTime below.
            row["ResetDate"]        = reset;
            row["ResetTime"]        = reset;
            row["ScaleID"]          = data.nScaleID;
            row["AmountVolume"]     = data.nAmount;
            row["AmountCount"]      = data.nAmountCount;
            row["AmountWeight"]     = data.nAmountWeight;
            row["AmountQty"]        = data.nAmountQty;

            row["VoidVolume"]       = data.nVoid;
            row["VoidCount"]        = data.nVoidCount;
            row["VoidWeight"]       = data.nVoidWeight;
            row["VoidQty"]          = data.nVoidQty;

            row["RepackVolume"]     = data.nRepack;
            row["RepackCount"]      = data.nRepackCount;
            row["RepackWeight"]     = data.nRepackWeight;
            row["RepackQty"]        = data.nRepackQty;

            row["OverrideVolume"]   = data.nOverride;
            row["OverrideCount"]    = data.nOverrideCount;
            row["OverrideWeight"]   = data.nOverrideWeight;
            row["OverrideQty"]      = data.nOverrideQty;

            row["DiscountVolume"]   = data.nDiscount;
            row["DiscountCount"]    = data.nDiscountCount;
            row["DiscountWeight"]   = data.nDiscountWeight;
            row["DiscountQty"]      = data.nDiscountQty;

            row["PrepackVolume"]    = data.nPrepack;
            row["PrepackCount"]     = data.nPrepackCount;
            row["PrepackWeight"]    = data.nPrepackWeight;
            row["PrepackQty"]       = data.nPrepackQty;

            row["ReturnVolume"]     = data.nReturn;
            row["ReturnCount"]      = data.nReturnCount;
            row["ReturnWeight"]     = data.nReturnWeight;
            row["ReturnQty"]        = data.nReturnQty;

            row["PCashVolume"]      = data.nPCash;
            row["PCashCount"]       = data.nPCashCount;
            row["PCashWeight"]      = data.nPCashWeight;
            row["PCashQty"]         = data.nPCashQty;

            row["PPinVolume"]       = data.nPPin;
            row["PPinCount"]        = data.nPPinCount;
            row["PPinWeight"]       = data.nPPinWeight;
            row["PPinQty"]          = data.nPPinQty;

            row["PCheckVolume"]     = data.nPCheck;
            row["PCheckCount"]      = data.nPCheckCount;
            row["PCheckWeight"]     = data.nPCheckWeight;
            row["PCheckQty"]        = data.nPCheckQty;

            row["PCreditVolume"]    = data.nPCredit;
            row["PCreditCount"]     = data.nPCreditCount;
            row["PCreditWeight"]    = data.nPCreditWeight;
            row["PCreditQty"]       = data.nPCreditQty;

            row["PCNoteVolume"]     = data.nPNote;
            row["PCNoteCount"]      = data.nPNoteCount;
            row["PCNoteWeight"]     = data.nPNoteWeight;
            row["PCNoteQty"]        = data.nPNoteQty;

            row["PCouponVolume"]    = data.nPCoupon;
            row["PCouponCount"]     = data.nPCouponCount;
            row["PCouponWeight"]    = data.nPCouponWeight;
            row["PCouponQty"]       = data.nPCouponQty;

            row["PBonusVolume"]     = data.nPBonus;
            row["PBonusCount"]      = data.nPBonusCount;
            row["PBonusWeight"]     = data.nPBonusWeight;
            row["PBonusQty"]        = data.nPBonusQty;

            row["PCreditSVolume"]   = data.nPCreditSale;
            row["PCreditSCount"]    = data.nPCreditSaleCount;
            row["PCreditSWeight"]   = data.nPCreditSaleWeight;
            row["PCreditSQty"]      = data.nPCreditSaleQty;

            row["ChangeVolume"]     = data.nChange;
            row["ChangeCount"]      = data.nChangeCount;
            row["ChangeWeight"]     = data.nChangeWeight;
            row["ChangeQty"]        = data.nChangeQty;

            row["CustomerVolume"]   = data.nCustomer;
            row["CustomerCount"]    = data.nCustomerCount;
            row["CustomerWeight"]   = data.nCustomerWeight;
            row["CustomerQty"]      = data.nCustomerQty;

            row["CDOpen"]           = data.nCdOpen;
            // Rows from one reply share m_uploadDateTime, which ReceiveDataFromMain sets before
            // its insert loop. If an Insert method runs before any reply has arrived, the field is
            // still DateTime.MinValue.
            row["UploadDate"]       = m_uploadDateTime;
            row["UploadTime"]       = m_uploadDateTime;
            // Stores the strScaleIP argument, which ReceiveDataFromMain fills with the reply's
            // scale name.
            row["ScaleIp"]          = strScaleIP;
            
            m_tableReportScaleTemp.Rows.Add( row );
        }

        /// <summary>
        /// Builds one PLU row in the staging table, skipping records whose sale price is 0. The
        /// sale figures fill the Amount columns, and the label, prepack and tax values are copied
        /// alongside the department, PLU number and PLU type. The reset date follows the same zero
        /// check and plus-2000 year rule as InsertScaleData.
        /// </summary>
        private void InsertPluData( Zaldetor.Scale.Data.Structure.Report_plu data, string strScaleIP = "")
        {
            if ( data.nSalePrice == 0 )
            {
                return;
            }

            DataRow row = m_tableReportPluTemp.NewRow();

            DateTime reset;

            if ( data.arrResetDate[0] == 0 ||  data.arrResetDate[1] == 0 || data.arrResetDate[2] == 0 )
            {
                reset = new DateTime ( 2000, 1, 1, 0, 0, 0 );
            }
            else
            {
                reset = new DateTime( data.arrResetDate[0] + 2000, data.arrResetDate[1], data.arrResetDate[2], data.arrResetTime[0], data.arrResetTime[1], data.arrResetTime[2] );
            }

            row["ResetDate"]        = reset;
            row["ResetTime"]        = reset;
            row["ScaleID"]          = data.nScaleID;
            row["AmountVolume"]     = data.nSalePrice;
            row["AmountCount"]      = data.nSaleCount;
            row["AmountWeight"]     = data.nSaleWeight;
            row["AmountQty"]        = data.nSalePCS;

            row["DeptNo"]           = data.nDeptNo;
            row["PluNo"]            = data.nPluNo;
            row["PluType"]          = data.nPluType;
            
            row["LabelVolume"]      = data.nLabelPrice;
            row["LabelCount"]       = data.nLabelCount;
            row["PrepackVolume"]    = data.nPrepackPrice;
            row["PrepackWeight"]    = data.nPrepackWeight;
            row["Tax"]              = data.nTax;
            
            row["UploadDate"]       = m_uploadDateTime;
            row["UploadTime"]       = m_uploadDateTime;
            row["ScaleIP"]          = strScaleIP;
            
            m_tableReportPluTemp.Rows.Add( row );
        }

        /// <summary>
        /// Builds one group row in the staging table, skipped when the amount is 0, holding the
        /// amount and prepack totals together with GroupNo and ScaleID. The reset date is derived
        /// the same way as in InsertScaleData.
        /// </summary>
        private void InsertGroupData( Zaldetor.Scale.Data.Structure.Report_group data, string strScaleIP = "")
        {
            if ( data.nAmount == 0 )
            {
                return;
            }

            DataRow row = m_tableReportGroupTemp.NewRow();
            
            DateTime reset;

            if ( data.arrResetDate[0] == 0 ||  data.arrResetDate[1] == 0 || data.arrResetDate[2] == 0 )
            {
                reset = new DateTime ( 2000, 1, 1, 0, 0, 0 );
            }
            else
            {
                reset = new DateTime( data.arrResetDate[0] + 2000, data.arrResetDate[1], data.arrResetDate[2], data.arrResetTime[0], data.arrResetTime[1], data.arrResetTime[2] );
            }
            
            row["ResetDate"]        = reset;
            row["ResetTime"]        = reset;

            row["AmountVolume"]     = data.nAmount;
            row["AmountCount"]      = data.nAmountCount;
            row["AmountWeight"]     = data.nAmountWeight;
            row["AmountQty"]        = data.nAmountQty;

            row["GroupNo"]          = data.nGroupNo;
            row["PrepackVolume"]    = data.nPrepack;
            row["PrepackCount"]     = data.nPrepackCount;
            row["PrepackWeight"]    = data.nPrepackWeight;
            row["PrepackQty"]       = data.nPrepackQty;
            
            row["UploadDate"]       = m_uploadDateTime;
            row["UploadTime"]       = m_uploadDateTime;
            row["ScaleID"]          = data.nScaleID;
            row["ScaleIP"]          = strScaleIP;
            
            m_tableReportGroupTemp.Rows.Add( row );
        }
        #endregion

    }
}

/*
 * Runs a dialog that lets the user map the columns of an Excel worksheet onto the application's
 * fields for an import, driving Excel through COM interop. On Load, the app field list in
 * m_arrListPairInfor fills the pair grid, and the workbook named in m_strExcelImportFileName is
 * opened. Its sheet names fill the combo box, the first row of the chosen sheet fills the Excel
 * column grid, and headers that match app field names are paired automatically. Each pair lives in
 * the shared CExcelManager map from app field ID to 1-based Excel column number, where -1 means
 * unpaired, and both grids mirror that map. OK writes the file path and sheet name into the same
 * object, and closing the form closes the workbook and quits the Excel instance the form started.
 */
using ZALDETORUserControl;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using System.Data.OleDb;
using ExcelManager.Properties;
using Zaldetor;
using AlteVik;
using AppCaptionCategory = AlteVik.AppDefines.AppCaptionCategory;

namespace ExcelManager
{
    public partial class frmExcelImport : Form
    {
        /// <summary>
        /// Caller-supplied object that holds the dialog's results: the pairing map, the file name
        /// and the sheet name are all written into it.
        /// </summary>
        CExcelManager m_clExcelInfo = null;
        /// <summary>
        /// Created in the field initializer, so an Excel process starts as soon as the form is
        /// constructed. FormClosing quits it and releases it.
        /// </summary>
        Excel.Application xlApp = new Microsoft.Office.Interop.Excel.Application();
        /// <summary>
        /// Set by GetSheetNames and read by ProLoadXLColumnToList. It stays null until a file is
        /// opened.
        /// </summary>
        Excel.Workbook xlWorkBook = null;

        Dictionary<int, FieldInfo> m_dicFieldInfo = null;
        /// <summary>
        /// Read in frmExcelImport_Load, so it must be set before the form is shown.
        /// </summary>
        public string m_strExcelImportFileName = string.Empty;
        /// <summary>
        /// Each entry becomes one pair-grid row, with its nPLUCode stored as the hidden field ID.
        /// It is read during Load, so it must be filled before the form is shown.
        /// </summary>
        public List<StPairList> m_arrListPairInfor = new List<StPairList>();

        /// <summary>
        /// Grid row indexes of the current selection in the Excel list and the pair list. They are
        /// set by cell clicks, by auto-matching and by the advance after each pairing.
        /// </summary>
        int m_nSelXlRowIndex = 0;
        int m_nSelAppRowIndex = 0;

        public frmExcelImport(CExcelManager clExcelInfor)
        {
            InitializeComponent();
            LoadCaption();
            
            // Turning off DisplayAlerts stops Excel from showing its own prompts while workbooks
            // are opened and closed through interop.
            this.xlApp.DisplayAlerts = false;
            this.m_clExcelInfo = clExcelInfor;
        }

        private void LoadCaption()
        {
            this.Text = AppFunctions.GetCaption(AppCaptionCategory.PLUForm, "EXCEL_IMPORT", "Excel Import");
            this.lblFileName.Text = AppFunctions.GetCaption(AppCaptionCategory.PLUForm, "FILE_NAME", "File Name");
            this.lblSheetName.Text = AppFunctions.GetCaption(AppCaptionCategory.PLUForm, "SHEET_NAME", "Sheet Name");
            this.lblExcelList.Text = AppFunctions.GetCaption(AppCaptionCategory.PLUForm, "EXCEL_LIST", "Excel List");
            this.lblMatchList.Text = AppFunctions.GetCaption(AppCaptionCategory.PLUForm, "MATCH_LIST", "Associated field name pairs");
            this.toolTip1.SetToolTip(this.btnDefaultField, AppFunctions.GetCaption(AppCaptionCategory.PLUForm, "DEFAULT_FIELD", "Default Field"));
            this.toolTip1.SetToolTip(this.btnResetField, AppFunctions.GetCaption(AppCaptionCategory.PLUForm, "RESET_FIELD", "Reset Field"));
            this.DgvExcelColList.Columns["colFieldName"].HeaderText = AppFunctions.GetCaption(AppCaptionCategory.PLUForm, "EXCEL_FIELD_NAME", "Excel field name");
            this.DgvPairList.Columns["colAppField"].HeaderText = AppFunctions.GetCaption(AppCaptionCategory.PLUForm, "APP_FIELD_NAME", "App. field name");
            this.DgvPairList.Columns["colExcelField"].HeaderText = AppFunctions.GetCaption(AppCaptionCategory.PLUForm, "EXCEL_FIELD_NAME", "Excel field name");
            this.btnOK.Text = AppFunctions.GetCaption(AppCaptionCategory.PLUForm, "BTN_OK", "OK");
            this.btnCancel.Text = AppFunctions.GetCaption(AppCaptionCategory.PLUForm, "BTN_CANCEL", "Cancel");
        }

        private void frmExcelImport_Load(object sender, EventArgs e)
        {
            // Order matters here. The pair rows and the map must exist before the file is read,
            // because GetExcelFileToImport calls InitPairInformation, and auto-matching needs both
            // grids filled.
            InitExcelImport();

            this.txtExcelFilePath.Text = m_strExcelImportFileName;
            // Passing false skips the file dialog and loads whatever path the caller put in
            // m_strExcelImportFileName.
            GetExcelFileToImport(false);

            ProcAutoMatchField();
        }

        private void InitExcelImport()
        {
            //-- Get app field information list
            m_dicFieldInfo = AppInformation.GetPLUFieldSchema();

            //-- Init pair information
            InitPairInformation();
        }

        /// <summary>
        /// Rebuilds the pair grid from m_arrListPairInfor and resets every map entry to -1. It does
        /// not clear the gray marks on Excel rows, so the reset and remove-all paths clear those
        /// themselves.
        /// </summary>
        private void InitPairInformation()
        {
            int nRowIndex = 0;

            m_nSelXlRowIndex = 0;
            m_nSelAppRowIndex = 0;

            //-- Clear app field to excel field map
            m_clExcelInfo.m_mapAppFieldToXlField.Clear();

            this.DgvPairList.Rows.Clear();

            //-- Set pair information into DataGrid
            foreach (StPairList stPairList in m_arrListPairInfor)
            {
                nRowIndex = this.DgvPairList.Rows.Add(stPairList.strListColName);
                // Column 2 is the hidden Field ID column. Later steps read the map key from it.
                this.DgvPairList[2, nRowIndex].Value = stPairList.nPLUCode;

                // Only keys added here can be paired later, because every update first checks
                // ContainsKey.
                m_clExcelInfo.m_mapAppFieldToXlField.Add(stPairList.nPLUCode, -1);
            }

            //-- Reset selection index
            DgvExcelColList.ClearSelection();
            // Selects the first Excel row as the default pairing source. With no Excel rows, -1
            // makes ProcPairExcelFieldToAppField return early.
            if (this.DgvExcelColList.Rows.Count > 0)
            {
                this.DgvExcelColList.Rows[0].Selected = true;
            }
            else
            {
                m_nSelXlRowIndex = -1;
            }

            // The map was just filled with -1 only, so this always disables OK at this point.
            if (GetPairedFieldCount() > 0) this.btnOK.Enabled = true;
            else this.btnOK.Enabled = false;
        }

        /// <summary>
        /// With the dialog, a cancel ends the method without reloading anything. If the chosen file
        /// does not exist, the text box keeps its old path, and that path is reloaded instead.
        /// </summary>
        private void GetExcelFileToImport(bool nUseOpenFileDlg = true)
        {
            DialogResult dlgResult;
            if (nUseOpenFileDlg)
            {
                OpenFileDialog openfiledlg = new OpenFileDialog();
                openfiledlg.Title = AppFunctions.GetCaption(AppCaptionCategory.ExcelImportForm, "IMPORT_EXCEL_TITLE", "Please select a excel file");
                openfiledlg.Filter = m_clExcelInfo.GetFileDialogFilterString();

                dlgResult = openfiledlg.ShowDialog();
                if (dlgResult == DialogResult.OK)
                {
                    //-- Check exist source file.
                    if (!string.IsNullOrEmpty(openfiledlg.FileName))
                    {
                        if (File.Exists(openfiledlg.FileName))
                        {
                            this.txtExcelFilePath.Text = openfiledlg.FileName;
                        }
                    }
                }
            }
            else
            {
                dlgResult = DialogResult.OK;
            }

            if (dlgResult == DialogResult.OK)
            {
                //-- Get spread sheet name information
                List<string> arrSheetNames = GetSheetNames(this.txtExcelFilePath.Text);
                // A workbook with no sheets leaves the combo box and both grids as they were.
                if (arrSheetNames.Count() > 0)
                {
                    // Clearing the items can raise SelectedIndexChanged with index -1, and the
                    // handler ignores that case.
                    this.cmbSheetNames.Items.Clear();
                    this.cmbSheetNames.Items.AddRange(arrSheetNames.ToArray());
                    // When the index actually changes, this raises SelectedIndexChanged, which
                    // already loads the columns and resets the pairs. The calls below repeat that
                    // work, so the grids are refilled even when the index was already 0.
                    this.cmbSheetNames.SelectedIndex = 0;

                    this.DgvExcelColList.Rows.Clear();
                    ProLoadXLColumnToList();
                    InitPairInformation();
                }
            }
        }

        /// <summary>
        /// Opens the workbook into the shared xlWorkBook field and keeps it open, because
        /// ProLoadXLColumnToList reads it later. Only the names of the sheets are returned.
        /// </summary>
        public List<string> GetSheetNames(string strFilePath)
        {
            List<string> arrSheetNames = new List<string>();
            object missValue = System.Reflection.Missing.Value;
            xlWorkBook = xlApp.Workbooks.Open(strFilePath, missValue, missValue, missValue, missValue, missValue, missValue, missValue, missValue, missValue, missValue, missValue, missValue, missValue, missValue);

            foreach (Excel.Worksheet ObjWorkSheet in xlWorkBook.Worksheets)
            {
                arrSheetNames.Add(ObjWorkSheet.Name);
                // Each worksheet COM wrapper is released once its name has been read, so no sheet
                // references outlive the loop.
                releaseObject(ObjWorkSheet);
            }
            return arrSheetNames;
        }

        /// <summary>
        /// Releases the COM reference and then forces a garbage collection in every case. A failure
        /// is shown in a message box and is not rethrown, so callers carry on.
        /// </summary>
        private void releaseObject(object obj)
        {
            try
            {
                Marshal.ReleaseComObject(obj);
                obj = null;
            }
            catch (Exception ex)
            {
                obj = null;
                MessageBox.Show("Exception Occured while releasing object " + ex.ToString());
            }
            finally
            {
                GC.Collect();
            }
        }

        /// <summary>
        /// Lists the non-blank header cells of the selected sheet, with each cell's 1-based column
        /// number in the hidden column 1. That number is what the map stores for a pair.
        /// </summary>
        private void ProLoadXLColumnToList()
        {
            int nColNumber = 1;
            int nRowIndex = 0;
            String cellValue = String.Empty;
            string strSelectedSheetName = string.Empty;

            strSelectedSheetName = this.cmbSheetNames.Text;
            this.DgvExcelColList.Rows.Clear();

            if (this.xlWorkBook != null)
            {
                foreach (Excel.Worksheet ObjWorkSheet in xlWorkBook.Worksheets)
                {
                    // Sheets are matched by exact, case-sensitive name against the combo box text.
                    if (ObjWorkSheet.Name.CompareTo(strSelectedSheetName) == 0)
                    {
                        nColNumber = 1;
                        // Scans row 1, columns 1 through 78. For example, headers "Code", blank,
                        // "Price" give two rows: ("Code",1) and ("Price",3). Blank columns take no
                        // row but keep their numbers.
                        while (nColNumber < 79)
                        {
                            cellValue = Convert.ToString((ObjWorkSheet.Cells[1, nColNumber] as Excel.Range).Value);

                            if (!string.IsNullOrWhiteSpace(cellValue))
                            {
                                //-- Setting list box value
                                nRowIndex = this.DgvExcelColList.Rows.Add(cellValue);
                                this.DgvExcelColList[1, nRowIndex].Value = nColNumber;
                            }

                            nColNumber++;
                        }
                    }
                    // Every sheet wrapper is released, including sheets that were not selected.
                    releaseObject(ObjWorkSheet);
                }
            }
        }

        /// <summary>
        /// Pairs either the selected Excel row with the selected app row, or, with nPairAll, every
        /// row with the row at the same index in the other grid. The Excel row gets a gray
        /// background and its column number goes into the map.
        /// </summary>
        private void ProcPairExcelFieldToAppField(bool nPairAll = false)
        {
            int nFieldNo = 0;
            int nXlColIndex = 0;

            //-- Excel data field is nothing
            if (this.DgvExcelColList.Rows.Count < 1) return;

            // A negative index means there is no valid selection, so nothing is paired.
            if (m_nSelXlRowIndex < 0 || m_nSelAppRowIndex < 0)
            {
                return;
            }
            else
            {
                if (!nPairAll)
                {
                    //-- Selected Excel field No
                    nFieldNo = Convert.ToInt32(this.DgvExcelColList[1, m_nSelXlRowIndex].Value);

                    //-- Check same field number
                    if (CheckSameFieldNumber(nFieldNo))
                    {
                        MessageBox.Show(AppFunctions.GetCaption(AppCaptionCategory.ExcelImportForm, "MGS_EXCEL_SAMECODE", "This field is already paired."), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

                    // nXlColIndex receives the app field ID from the hidden column of the pair
                    // grid, and that ID is the map key.
                    nXlColIndex = Convert.ToInt32(this.DgvPairList[2, m_nSelAppRowIndex].Value);

                    //-- Save to recognized excel data type
                    if (m_clExcelInfo.m_mapAppFieldToXlField.ContainsKey(nXlColIndex))
                    {
                        // Replaces whatever Excel name the app row showed before.
                        this.DgvPairList[1, m_nSelAppRowIndex].Value = this.DgvExcelColList[0, m_nSelXlRowIndex].Value;
                        m_clExcelInfo.m_mapAppFieldToXlField[nXlColIndex] = nFieldNo;

                        this.DgvExcelColList.Rows[m_nSelXlRowIndex].DefaultCellStyle.BackColor = Color.LightGray;

                        // Moves the app selection down one row, so repeated pairing walks the
                        // list. If the new index is 7, the grid scrolls to show row 2 first, which
                        // keeps five rows above it; indexes up to 5 do not scroll.
                        if (m_nSelAppRowIndex + 1 < this.DgvPairList.Rows.Count)
                        {
                            this.DgvPairList.Rows[m_nSelAppRowIndex + 1].Selected = true;
                            m_nSelAppRowIndex++;

                            if (m_nSelAppRowIndex - 5 > 0)
                            {
                                this.DgvPairList.FirstDisplayedScrollingRowIndex = m_nSelAppRowIndex - 5;
                            }
                        }
                    }
                }
                else
                {
                    // Pairs row i of the app list with row i of the Excel list. The caller has
                    // already checked that both grids have the same row count, so every index is
                    // valid in both.
                    for (int i = 0; i < this.DgvPairList.Rows.Count; i++)
                    {
                        this.DgvPairList[1, i].Value = this.DgvExcelColList[0, i].Value;
                        this.DgvExcelColList.Rows[i].DefaultCellStyle.BackColor = Color.LightGray;

                        //-- Save to recognized excel data type
                        nXlColIndex = Convert.ToInt32(this.DgvPairList[2, i].Value);
                        if (m_clExcelInfo.m_mapAppFieldToXlField.ContainsKey(nXlColIndex)) m_clExcelInfo.m_mapAppFieldToXlField[nXlColIndex] = Convert.ToInt32(this.DgvExcelColList[1, i].Value);
                    }
                }

                if (GetPairedFieldCount() > 0) this.btnOK.Enabled = true;
                else this.btnOK.Enabled = false;
            }
        }

        /// <summary>
        /// Undoes the selected pair, or every pair when nRemoveAll is true. It sets the map entry
        /// back to -1 and clears the gray mark on the matching Excel row.
        /// </summary>
        private void ProcRemovePairFieldFromAppField(bool nRemoveAll = false)
        {
            int nXlColIndex = 0;
            int nCurrSelRowIndex = 0;

            //-- AppField data field is nothing
            if (this.DgvPairList.Rows.Count < 1) return;

            //-- Selection is not available
            if (m_nSelAppRowIndex < 0) return;

            if (!nRemoveAll)
            {
                this.DgvPairList[1, m_nSelAppRowIndex].Value = "";
                nXlColIndex = Convert.ToInt32(this.DgvPairList[2, m_nSelAppRowIndex].Value);

                //-- Save to recognized excel data type
                if (m_clExcelInfo.m_mapAppFieldToXlField.ContainsKey(nXlColIndex))
                {
                    // nCurrSelRowIndex receives the Excel column number stored for this field, not
                    // a grid row index. It is used to find the Excel row to un-gray.
                    nCurrSelRowIndex = m_clExcelInfo.m_mapAppFieldToXlField[nXlColIndex];
                    m_clExcelInfo.m_mapAppFieldToXlField[nXlColIndex] = -1;

                    foreach (DataGridViewRow csExRow in this.DgvExcelColList.Rows)
                    {
                        // An unpaired field stores -1, and Excel column numbers start at 1, so no
                        // row matches and nothing is cleared.
                        if (Convert.ToInt32(csExRow.Cells[1].Value) == nCurrSelRowIndex)
                        {
                            csExRow.DefaultCellStyle.BackColor = Color.Empty;
                            m_clExcelInfo.m_mapAppFieldToXlField[nXlColIndex] = -1;
                            break;
                        }
                    }
                }
            }
            else
            {
                //-- Init pair information
                InitPairInformation();
                foreach (DataGridViewRow csExRow in this.DgvExcelColList.Rows)
                {
                    csExRow.DefaultCellStyle.BackColor = Color.Empty;
                }
            }

            if (GetPairedFieldCount() > 0) this.btnOK.Enabled = true;
            else this.btnOK.Enabled = false;
        }

        /// <summary>
        /// Returns true if any paired app field already uses this Excel column number. The -1
        /// entries are never counted as a match.
        /// </summary>
        private bool CheckSameFieldNumber(int nFieldNo)
        {
            bool isSameCode = false;

            foreach (int nXlFieldNo in m_clExcelInfo.m_mapAppFieldToXlField.Values)
            {
                if (nXlFieldNo > -1 && nXlFieldNo == nFieldNo)
                {
                    isSameCode = true; break;
                }
            }

            return isSameCode;
        }

        /// <summary>
        /// Stops at the first paired entry, so the result is 1 when any pair exists and 0
        /// otherwise. Callers use it only to enable or disable OK.
        /// </summary>
        private int GetPairedFieldCount()
        {
            int nPairCount = 0;
            foreach (int nXlFieldNo in m_clExcelInfo.m_mapAppFieldToXlField.Values)
            {
                if (nXlFieldNo > -1) { nPairCount++; break; }
            }
            return nPairCount;
        }

        /// <summary>
        /// Writes one "appFieldId,excelColumn" line per map entry, with -1 for unpaired fields. For
        /// example, field 3 paired with column 2 gives the line "3,2". An existing file is
        /// overwritten.
        /// </summary>
        private void ProcSaveCurrentPairSetting()
        {
            string strSettingFilePath = AppPath.AppExcelSettingFilePath;
            string strInfo = string.Empty;
            List<string> arrSettingInfor = new List<string>();

            foreach (int nAppFieldId in m_clExcelInfo.m_mapAppFieldToXlField.Keys)
            {
                int nXlFieldId = m_clExcelInfo.m_mapAppFieldToXlField[nAppFieldId];
                strInfo = string.Format("{0},{1}", nAppFieldId, nXlFieldId);
                arrSettingInfor.Add(strInfo);
            }

            File.WriteAllLines(strSettingFilePath, arrSettingInfor);

            MessageBox.Show(AppFunctions.GetCaption(AppCaptionCategory.ExcelImportForm, "MSG_EXCEL_SET", "Current setting is saved."), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Resets all pairs and then applies each saved line whose app field ID is still in the
        /// map. Lines that do not split into exactly two comma parts are skipped.
        /// </summary>
        private void ProcLoadcurrentPairSetting()
        {
            int iAppFieldId = 0;
            int nXlColIndex = 0;

            if (File.Exists(AppPath.AppExcelSettingFilePath))
            {
                string[] arrSettingInfor = File.ReadAllLines(AppPath.AppExcelSettingFilePath);
                if (arrSettingInfor.Count() > 0)
                {

                    //-- Init pair information
                    InitPairInformation();

                    foreach (string strSettingLine in arrSettingInfor)
                    {
                        string[] arrTempLine = strSettingLine.Split(',');
                        if (arrTempLine.Count() == 2)
                        {
                            // A part that is not an integer makes Convert.ToInt32 throw, and that
                            // exception is not caught here.
                            iAppFieldId = Convert.ToInt32(arrTempLine[0]);
                            nXlColIndex = Convert.ToInt32(arrTempLine[1]);

                            if (m_clExcelInfo.m_mapAppFieldToXlField.ContainsKey(iAppFieldId))
                            {
                                m_clExcelInfo.m_mapAppFieldToXlField[iAppFieldId] = nXlColIndex;
                                // A saved column number with no matching row in the current sheet
                                // still goes into the map, but neither grid shows the pair.
                                if (nXlColIndex > -1)
                                {
                                    foreach (DataGridViewRow csExRow in this.DgvExcelColList.Rows)
                                    {
                                        if (Convert.ToInt32(csExRow.Cells[1].Value) == nXlColIndex)
                                        {
                                            csExRow.DefaultCellStyle.BackColor = Color.LightGray;
                                            foreach (DataGridViewRow csPaRow in this.DgvPairList.Rows)
                                            {
                                                if (Convert.ToInt32(csPaRow.Cells[2].Value) == iAppFieldId)
                                                {
                                                    // Copies the Excel header text into the pair grid's
                                                    // Excel field column for the matching field ID.
                                                    csPaRow.Cells[1].Value = csExRow.Cells[0].Value;
                                                    break;
                                                }
                                            }

                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show(AppFunctions.GetCaption(AppCaptionCategory.ExcelImportForm, "ERR_EXCEL_NOSETFILE", "There is no setting file."), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (GetPairedFieldCount() > 0) this.btnOK.Enabled = true;
            else this.btnOK.Enabled = false;
        }

        /// <summary>
        /// Pairs every Excel header with each app field whose name is equal to it, ignoring case.
        /// Each match goes through the normal single-pair path, so a column that is already paired
        /// shows the duplicate message instead of pairing twice.
        /// </summary>
        private void ProcAutoMatchField()
        {
            for (int nXlRow = 0; nXlRow < DgvExcelColList.RowCount; nXlRow++)
            {
                // Assumes every Excel row has a value. ProLoadXLColumnToList adds only non-blank
                // headers.
                string strXlField = DgvExcelColList[0, nXlRow].Value.ToString();
                for (int nAppRow = 0; nAppRow < DgvPairList.RowCount; nAppRow++)
                {
                    string strAppField = DgvPairList[0, nAppRow].Value.ToString();
                    if (strXlField.ToUpper() == strAppField.ToUpper())
                    {
                        m_nSelXlRowIndex = nXlRow;
                        m_nSelAppRowIndex = nAppRow;

                        ProcPairExcelFieldToAppField(false);
                    }
                }
            }

            // Clears both selections after matching, because the single-pair path moves the app
            // selection down.
            DgvExcelColList.ClearSelection();
            DgvPairList.ClearSelection();
        }

        #region Not Used - Get Excel Sheet 

        /// <summary>
        /// Reads sheet names through OLE DB instead of Excel interop. The provider and extended
        /// properties are picked by file extension: ".xls" uses Jet 4.0 with Excel 8.0, and ".xlsx"
        /// uses ACE 12.0 with Excel 12.0.
        /// </summary>
        public List<string> GetSheetNamesByOleDB(string strFilePath)
        {
            List<string> arrSheetNames = null;

            OleDbConnectionStringBuilder objStrConnBuilder = new OleDbConnectionStringBuilder();
            string strExtendedProperty = string.Empty;

            objStrConnBuilder.DataSource = strFilePath;
            if (Path.GetExtension(strFilePath).Equals(".xls"))//for 97-03 Excel file
            {
                objStrConnBuilder.Provider = "Microsoft.Jet.OLEDB.4.0";
                // HDR=Yes makes the first row a header row, and IMEX=1 reads mixed-type columns as
                // text.
                strExtendedProperty = "Excel 8.0;HDR=Yes;IMEX=1";//HDR =Header, IMEX=1 
            }
            else if (Path.GetExtension(strFilePath).Equals(".xlsx"))  //for 2007 Excel file
            {
                objStrConnBuilder.Provider = "Microsoft.ACE.OLEDB.12.0";
                strExtendedProperty = "Excel 12.0;HDR=Yes;IMEX=1";//HDR =Header, IMEX=1 
            }
            objStrConnBuilder.Add("Extended Properties", strExtendedProperty);

            using (OleDbConnection ExcelOleDbConnection = new OleDbConnection(objStrConnBuilder.ToString()))
            {
                //-- Open connection to excel sheet.
                ExcelOleDbConnection.Open();
                DataTable ExcelSheets = ExcelOleDbConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);

                arrSheetNames = new List<string>();
                foreach (DataRow currSpreadSheet in ExcelSheets.Rows)
                {
                    // Only table names that contain "$" are kept. Excel sheets appear in the
                    // schema with that character.
                    if (currSpreadSheet["TABLE_NAME"].ToString().Contains("$"))
                    {
                        arrSheetNames.Add(currSpreadSheet["TABLE_NAME"].ToString());
                    }
                }
                ExcelOleDbConnection.Close();
            }


            return arrSheetNames;
        }

        #endregion // Not Used - Get Excel Sheet


        /// <summary>
        /// Lets the user pick another workbook through the file dialog and reloads the sheets, the
        /// columns and the pairs.
        /// </summary>
        private void btnOpenExcel_Click(object sender, EventArgs e)
        {
            GetExcelFileToImport(true);
        }

        private void cmbSheetNames_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index -1 occurs while the items are being cleared, and nothing is loaded then.
            if (this.cmbSheetNames.SelectedIndex > -1)
            {
                ProLoadXLColumnToList();
                // A different sheet means different column numbers, so all pairs are reset.
                InitPairInformation();
            }
        }

        private void DgvExcelColList_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            ProcPairExcelFieldToAppField(false);
        }

        private void DgvPairList_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            ProcRemovePairFieldFromAppField(false);
        }

        private void DgvExcelColList_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A negative row index is a header click, so the current selection is kept.
            if (e.RowIndex < 0) return;
            m_nSelXlRowIndex = e.RowIndex;
        }

        private void DgvPairList_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;
            m_nSelAppRowIndex = e.RowIndex;
        }

        /// <summary>
        /// Clears every pair and removes the gray marks, which InitPairInformation leaves in place.
        /// </summary>
        private void btnResetField_Click(object sender, EventArgs e)
        {
            InitPairInformation();

            foreach (DataGridViewRow csExRow in this.DgvExcelColList.Rows)
            {
                csExRow.DefaultCellStyle.BackColor = Color.Empty;
            }
        }

        private void btnPairOne_Click(object sender, EventArgs e)
        {
            ProcPairExcelFieldToAppField(false);
        }

        private void btnRemoveOne_Click(object sender, EventArgs e)
        {
            ProcRemovePairFieldFromAppField(false);
        }

        private void btnPairAll_Click(object sender, EventArgs e)
        {
            // Pair-all matches rows by position, so the two grids must have the same number of
            // rows.
            if (this.DgvExcelColList.RowCount == this.DgvPairList.RowCount)
            {
                ProcPairExcelFieldToAppField(true);
            }
            else
            {
                MessageBox.Show(AppFunctions.GetCaption(AppCaptionCategory.ExcelImportForm, "MSG_EXCEL_PAIR_ERROR", "Does not match the number of rows."), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void btnRemoveAll_Click(object sender, EventArgs e)
        {
            ProcRemovePairFieldFromAppField(true);
        }

        /// <summary>
        /// The pairs are already in the shared map, so only the file path and sheet name are copied
        /// before the dialog closes with OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            m_clExcelInfo.m_strExcelFileName = this.txtExcelFilePath.Text;
            m_clExcelInfo.m_strSheetName = this.cmbSheetNames.Text;

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Closes the workbook, quits Excel and then releases both COM objects. This order runs on
        /// every close path, including Cancel and the window's close box.
        /// </summary>
        private void frmExcelImport_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (xlWorkBook != null) xlWorkBook.Close(Type.Missing, Type.Missing, Type.Missing);
            xlApp.Quit();
            if (xlWorkBook != null) releaseObject(xlWorkBook);
            releaseObject(xlApp);
        }

        private void btnSaveSetting_Click(object sender, EventArgs e)
        {
            ProcSaveCurrentPairSetting();
        }

        private void btnLoadSetting_Click(object sender, EventArgs e)
        {
            ProcLoadcurrentPairSetting();
        }

        /// <summary>
        /// Runs the reset handler first, so the automatic match starts from an empty map and no
        /// gray marks.
        /// </summary>
        private void btnDefaultField_Click(object sender, EventArgs e)
        {
            this.btnResetField.PerformClick();
            ProcAutoMatchField();
        }
    }
}

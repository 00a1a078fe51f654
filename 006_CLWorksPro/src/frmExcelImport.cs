/*
 * Runs a dialog that opens an Excel workbook through Office interop, lists the header cells of the
 * chosen sheet, and lets the user pair each application field with one Excel column. The pairing
 * lives in the caller's CExcelInfor map from field code to 1-based Excel column, with -1 meaning
 * unpaired. The two grids mirror that map, and Excel rows turn grey once they are used. On load
 * the form resets the pairs, opens the caller-set file without a dialog and auto-pairs identical
 * names. Buttons then pair or unpair one field or all of them, save or reload the map from a
 * settings file, or match fields by numeric IDs in the headers. OK writes the file and sheet names
 * back, and closing the form closes the workbook and quits Excel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Data.OleDb;
using Excel = Microsoft.Office.Interop.Excel;

using AlteVik;
using GarveLor;
using Zaldetor;
using AppDefines = AlteVik.AppDefines;

namespace CL_Works_Pro
{
    public partial class frmExcelImport : Form
    {
        #region member variables
        /// <summary>
        /// Read by the Load handler, so the caller must set it before the form is shown; it is the
        /// path opened at startup with no file dialog.
        /// </summary>
        public string m_strExcelImportFileName = string.Empty;
        /// <summary>
        /// Application fields offered for pairing, set by the caller before Load; each nPLUCode
        /// must be distinct, because InitPairInformation adds them as keys with Dictionary.Add,
        /// which throws on a duplicate.
        /// </summary>
        public List<StPairList> m_arrListPairInfor = new List<StPairList>();

        /// <summary>
        /// Created when the form is constructed, so an Excel instance exists from then until
        /// FormClosing quits and releases it.
        /// </summary>
        Excel.Application xlApp = new Excel.Application();
        /// <summary>
        /// Shared with the caller: its m_mapAppFieldToXlField holds the pairing this form edits,
        /// and btnOK_Click writes the chosen file and sheet into it.
        /// </summary>
        private CExcelInfor m_clExcelInfo;
        private Dictionary<int, FieldInfo> m_dicFieldInfo;
        /// <summary>
        /// Field number to field name, filled from Excel headers of the form "number.name" by
        /// ProLoadXLColumnToList and read by MatchFieldByID; the first header with a given number
        /// wins.
        /// </summary>
        public Dictionary<int, string> m_dicPLUFieldInfoOfCLWorks = new Dictionary<int, string>();
        /// <summary>
        /// Workbook opened by the latest GetSheetNames call; ProLoadXLColumnToList reads its sheets
        /// and FormClosing closes it.
        /// </summary>
        private Excel.Workbook xlWorkBook = null;
        /// <summary>
        /// Row selected in the Excel column grid, or -1 when that grid is empty; set by cell clicks
        /// and by the auto-match loops before they call the pairing routine.
        /// </summary>
        int m_nSelXlRowIndex = 0;
        /// <summary>
        /// Row selected in the pair grid; the single-pair routine advances it to the next field
        /// after each successful pair.
        /// </summary>
        int m_nSelAppRowIndex = 0;
        #endregion

        /// <summary>
        /// The caller's info object must not be null, because Load and every pairing step use its
        /// map.
        /// </summary>
        public frmExcelImport(CExcelInfor clExcelInfor)
        {
            InitializeComponent();
            LoadCaption();
            // Stops Excel from raising its own prompts while workbooks are opened and closed.
            xlApp.DisplayAlerts = false;

            m_clExcelInfo = clExcelInfor;
        }
       
        /// <summary>
        /// Each control's text comes from AppFunctions.GetCaption by key, with the designer's
        /// default text passed alongside.
        /// </summary>
        private void LoadCaption()
        {
            this.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ExcelImportForm, "EXCEL_IMPORT", "Excel Import");
            lblFileName.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ExcelImportForm, "FILE_NAME", "File Name");
            lblSheetName.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ExcelImportForm, "SHEET_NAME", "Sheet Name");
            this.lblExcelList.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ExcelImportForm, "EXCEL_LIST", "Excel List");
            this.lblMatchList.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ExcelImportForm, "MATCH_LIST", "Associated field name pairs");
            this.chUseFiledMatch.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ExcelImportForm, "CHECK_FIELD_MATCH", "Try to use field ID in excel field");
            toolTip1.SetToolTip(this.btnDefaultField, AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ExcelImportForm, "DEFAULT_FIELD", "Default Field"));
            toolTip1.SetToolTip(this.btnResetField, AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ExcelImportForm, "RESET_FIELD", "Reset Field"));
            DgvExcelColList.Columns["colFieldName"].HeaderText = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ExcelImportForm, "EXCEL_FIELD_NAME", "Excel field name");
            DgvPairList.Columns["colAppField"].HeaderText = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ExcelImportForm, "APP_FIELD_NAME", "App. field name");
            DgvPairList.Columns["colExcelField"].HeaderText = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ExcelImportForm, "EXCEL_FIELD_NAME", "Excel field name");
            this.btnSaveSetting.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ExcelImportForm, "BTN_SAVE", "Save");
            this.btnLoadSetting.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ExcelImportForm, "BTN_LOAD", "Load");
            this.btnOK.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ExcelImportForm, "BTN_OK", "OK");
            this.btnCancel.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ExcelImportForm, "BTN_CANCEL", "Cancel");
        }

        /// <summary>
        /// The order matters: the pair grid and map are rebuilt first, then the file is loaded
        /// without a dialog (which resets pairs again for the new columns), and only then can names
        /// be auto-matched.
        /// </summary>
        private void frmExcelImport_Load(object sender, EventArgs e)
        {
            InitExcelImport();
            this.txtExcelFilePath.Text = m_strExcelImportFileName;

            GetExcelFileToImport(false);
            ProcAutoMatchField();
        }

        // init caption, Excel import information
        private void InitExcelImport()
        {
            SetCaption();
            m_dicFieldInfo = AppInformation.GetPLUFieldSchema();

            InitPairInformation();
        }

        // Set Caption
        private void SetCaption()
        {

        }

        // Initialize pair information
        private void InitPairInformation()
        {
            // Rebuilds the pair grid from m_arrListPairInfor and maps every field code to -1, so
            // all pairs are dropped; it does not clear the grey colour on Excel rows, which is why
            // the reset and remove-all paths clear it afterwards.
            int nRow = 0;
            m_nSelXlRowIndex = 0;
            m_nSelAppRowIndex = 0;

            m_clExcelInfo.m_mapAppFieldToXlField.Clear();
            
            DgvPairList.Rows.Clear();
            foreach (StPairList arrPair in m_arrListPairInfor)
            {
                // Column 0 shows the field name, column 1 (the paired Excel name) starts empty,
                // and hidden column 2 holds the field code that links the row to the map.
                nRow = DgvPairList.Rows.Add(arrPair.strListColName);
                DgvPairList[2, nRow].Value = arrPair.nPLUCode;
                m_clExcelInfo.m_mapAppFieldToXlField.Add(arrPair.nPLUCode, -1);
            }

            // Selects the first Excel row; with no Excel columns the index becomes -1 so the
            // pairing routine returns early.
            DgvExcelColList.ClearSelection();
            if(DgvExcelColList.Rows.Count > 0)
            {
                DgvExcelColList.Rows[0].Selected = true;
            }
            else
            {
                m_nSelXlRowIndex = -1;
            }

            // Both buttons are recomputed from the freshly cleared map, so after a reset OK and
            // Save are off.
            btnOK.Enabled = ValidPairedColumns();
            btnSaveSetting.Enabled = CheckMatchAnything();
        }

        // Load Excel column to DataGridView
        private void GetExcelFileToImport(bool nUseOpenFileDlg = true)
        {
            // With the dialog, a Cancel leaves everything as it was. An OK for a file that does
            // not exist keeps the old path in the text box, and that path is then loaded again.
            DialogResult ret;
            if (nUseOpenFileDlg)
            {
                OpenFileDialog opDlg = new OpenFileDialog();
                opDlg.Title = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ExcelImportForm, "IMPORT_EXCEL_TITLE", "Please select a excel file");
                opDlg.Filter = m_clExcelInfo.GetFileDialogFilterString(m_clExcelInfo.m_nExcelWorkType);
                ret = opDlg.ShowDialog();

                if (ret == DialogResult.OK && !String.IsNullOrEmpty(opDlg.FileName) && File.Exists(opDlg.FileName))
                {
                    txtExcelFilePath.Text = opDlg.FileName;
                }
            }
            else
            {
                ret = DialogResult.OK;
            }

            if (ret == DialogResult.OK)
            {
                // Opens the workbook at the shown path and stores it in xlWorkBook before its
                // columns are read.
                List<string> sSheetNames = GetSheetNames(txtExcelFilePath.Text);

                if (sSheetNames.Count() > 0)
                {
                    cmbSheetNames.Items.Clear();
                    this.cmbSheetNames.Items.AddRange(sSheetNames.ToArray());
                    // Items.Clear has reset the index to -1, so this raises SelectedIndexChanged,
                    // whose handler loads the first sheet's columns and resets the pairs.
                    this.cmbSheetNames.SelectedIndex = 0;
                    DgvExcelColList.Rows.Clear();

                    ProLoadXLColumnToList();
                    InitPairInformation();
                }
                else
                {
                    // A workbook with no sheet: the earlier file's sheets, columns and pairs go,
                    // so OK stays off.
                    cmbSheetNames.Items.Clear();
                    DgvExcelColList.Rows.Clear();
                    InitPairInformation();
                }
            }
        }

        /// <summary>
        /// Opens the file with every optional Open argument left as Type.Missing and returns the
        /// worksheet names in workbook order; each worksheet reference is released as soon as its
        /// name is read.
        /// </summary>
        public List<string> GetSheetNames(string strFilePath)
        {
           List<string> sSheetNameList = new List<string>();
                        
            // open file
            Excel.Workbooks workbooks = xlApp.Workbooks;

            object missing = Type.Missing;
            xlWorkBook = workbooks.Open(strFilePath, missing, missing,
                                missing, missing, missing,
                                missing, missing, missing,
                                missing, missing, missing,
                                missing, missing, missing);

            Excel.Sheets xlSheets = xlWorkBook.Worksheets;
            foreach (Excel.Worksheet sheet in xlSheets)
            {
                sSheetNameList.Add(sheet.Name);
                releaseObject(sheet);
            }

            return sSheetNameList;
        }

        /// <summary>
        /// Releases one COM reference and then forces a garbage collection, whether or not the
        /// release threw; a failure is shown to the user rather than passed on.
        /// </summary>
        private void releaseObject(object obj)
        {
            try
            {
                // Only Office's interop objects are COM objects; the Excel stand-in's are not.
                if (System.Runtime.InteropServices.Marshal.IsComObject(obj))
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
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
        /// Reads header row 1 of the sheet named in the combo box, columns 1 to 78 (the loop stops
        /// before 79). Each non-blank header that is not nutrition data becomes a row whose text
        /// sits in grid column 0 and whose 1-based Excel column sits in hidden column 1. For
        /// example, a header in column 3 gives a row with value 3 in that hidden column.
        /// </summary>
        private void ProLoadXLColumnToList()
        {
            int nCol = 1;
            String strCurSheetName = String.Empty;
            int nFieldNumber = 0;

            strCurSheetName = this.cmbSheetNames.Text;
            DgvExcelColList.Rows.Clear();

            // The ID dictionary is rebuilt for each sheet, so IDs from a sheet that was shown
            // before do not linger.
            m_dicPLUFieldInfoOfCLWorks.Clear();
            if (xlWorkBook != null)
            {
                Excel.Sheets xlSheets = xlWorkBook.Worksheets;

                foreach (Excel.Worksheet sheet in xlSheets)
                {
                    // Only the selected sheet is scanned, but every sheet reference is released at
                    // the bottom of the loop.
                    if (sheet.Name.CompareTo(strCurSheetName) == 0)
                    {
                        nCol = 1;
                        while (nCol < 79)
                        {
                            String strValue = Convert.ToString(sheet.Cells[1,nCol].Value);
                            if (!string.IsNullOrWhiteSpace(strValue) && !IsNutriData(strValue))
                            {
                                string[] strFieldNames = strValue.SplitCSVString('.');
                                // A header yields an ID only when its first '.'-separated piece
                                // parses as an integer, a second non-empty piece exists, and that
                                // number has not been seen yet on this sheet.
                                if (strFieldNames.Length >= 2 //['.']이 존재
                                    && !string.IsNullOrEmpty(strFieldNames[1])
                                    && int.TryParse(strFieldNames[0], out nFieldNumber)
                                    && !m_dicPLUFieldInfoOfCLWorks.ContainsKey(nFieldNumber))
                                {
                                    m_dicPLUFieldInfoOfCLWorks.Add(nFieldNumber, strFieldNames[1]);
                                }
                                int nRow = DgvExcelColList.Rows.Add(strValue);
                                DgvExcelColList[1, nRow].Value = nCol;
                            }
                            ++nCol;
                        }
                    }
                    releaseObject(sheet);
                }
            }
        }

        /// <summary>
        /// Case-sensitive test on the text before the first underscore. For example, "Nutri_Energy"
        /// gives "Nutri" and returns true, while "Nutrition" has no underscore, stays whole and
        /// returns false.
        /// </summary>
        private bool IsNutriData(string strFildName)
        {
            string[] split = strFildName.Split(new char[] { '_' });
            return split[0].Equals("Nutri");
        }

        // Pair Excel column field and Application field
        private void ProcPairExcelFieldToAppField(bool nPairAll = false)
        {
            int nFieldNumber;
            int nColIndex;

            if (DgvExcelColList.Rows.Count < 1)
                return;

            if (m_nSelXlRowIndex < 0 || m_nSelAppRowIndex < 0)
                return;

            if (!nPairAll)
            {
                nColIndex = Convert.ToInt32(DgvExcelColList[1, m_nSelXlRowIndex].Value);
                // The argument is an Excel column index, not a field code; the single pair is
                // refused if any field already uses that column.
                if (CheckSameFieldNumber(nColIndex))
                {
                    MessageBox.Show(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ExcelImportForm, "MGS_EXCEL_SAMECODE", "This field is already paired."), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                nFieldNumber = Convert.ToInt32(DgvPairList[2, m_nSelAppRowIndex].Value);
                if (m_clExcelInfo.m_mapAppFieldToXlField.ContainsKey(nFieldNumber))
                {
                    // Copies the Excel header text into the field's row, stores the column in the
                    // map and greys the Excel row to mark it as used.
                    DgvPairList[1, m_nSelAppRowIndex].Value = DgvExcelColList[0, m_nSelXlRowIndex].Value;
                    m_clExcelInfo.m_mapAppFieldToXlField[nFieldNumber] = nColIndex;

                    DgvExcelColList.Rows[m_nSelXlRowIndex].DefaultCellStyle.BackColor = System.Drawing.Color.LightGray;

                    // Moves the selection to the next field so repeated double-clicks fill fields
                    // in order. The grid scrolls so the new row sits five rows below the top; for
                    // example, moving from row 7 to row 8 makes row 3 the first one shown. There
                    // is no scroll until the new row is past index 5.
                    if (m_nSelAppRowIndex + 1 < DgvPairList.Rows.Count)
                    {
                        DgvPairList.Rows[m_nSelAppRowIndex + 1].Selected = true;
                        m_nSelAppRowIndex++;

                        if(m_nSelAppRowIndex - 5 > 0)
                        {
                            DgvPairList.FirstDisplayedScrollingRowIndex = m_nSelAppRowIndex - 5;
                        }
                    }
                }
            }
            else
            {
                // Pair-all does not run the duplicate check, and it overwrites every existing pair
                // by position.
                for (int i = 0; i < DgvPairList.Rows.Count; i++)
                {
                    DgvPairList[1, i].Value = DgvExcelColList[0, i].Value;
                    DgvExcelColList.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.LightGray;

                    nFieldNumber = Convert.ToInt32(DgvPairList[2, i].Value);
                    if (m_clExcelInfo.m_mapAppFieldToXlField.ContainsKey(nFieldNumber))
                    {
                        m_clExcelInfo.m_mapAppFieldToXlField[nFieldNumber] = Convert.ToInt32(DgvExcelColList[1, i].Value);
                    }
                }
            }

            btnOK.Enabled = ValidPairedColumns();
            btnSaveSetting.Enabled = CheckMatchAnything();
        }

        // Remove Excel column to Application field
        private void ProcRemovePairFieldFromAppField(bool nRemoveAll = false)
        {
            int nFieldNumber;
            int nColIndex;

            if (DgvPairList.Rows.Count < 1)
                return;

            if (m_nSelAppRowIndex < 0)
                return;

            if (!nRemoveAll)
            {
                DgvPairList[1, m_nSelAppRowIndex].Value = "";
                nFieldNumber = Convert.ToInt32(DgvPairList[2, m_nSelAppRowIndex].Value);
                if (m_clExcelInfo.m_mapAppFieldToXlField.ContainsKey(nFieldNumber))
                {
                    // Excel column indexes start at 1, so a field that was already unpaired (-1)
                    // matches no Excel row and nothing is un-greyed.
                    nColIndex = m_clExcelInfo.m_mapAppFieldToXlField[nFieldNumber];
                    m_clExcelInfo.m_mapAppFieldToXlField[nFieldNumber] = -1;
                    foreach (DataGridViewRow dgr in DgvExcelColList.Rows)
                    {
                        if (Convert.ToInt32(dgr.Cells[1].Value) == nColIndex)
                        {
                            dgr.DefaultCellStyle.BackColor = System.Drawing.Color.Empty;
                            m_clExcelInfo.m_mapAppFieldToXlField[nFieldNumber] = -1;
                            break;
                        }
                    }
                }
            }
            else                
            {
                InitPairInformation();
                foreach (DataGridViewRow dgr in DgvExcelColList.Rows)
                {
                    dgr.DefaultCellStyle.BackColor = System.Drawing.Color.Empty;
                }               
            }

            btnOK.Enabled = ValidPairedColumns();
            btnSaveSetting.Enabled = CheckMatchAnything();
        }
       
        // Check this column is already matched
        private bool CheckSameFieldNumber(int nFieldNo)
        {
            bool nRet = false;
            foreach (int nColIndex in m_clExcelInfo.m_mapAppFieldToXlField.Values)
            {
                if (nColIndex > -1 && nColIndex == nFieldNo)
                {
                    nRet = true;
                    break;
                }
            }

            return nRet;
        }

        // Check current column paired is valited
        // Requirement columns : PLU code, PLU name
        private bool ValidPairedColumns()
        {
            bool nRet = false;
            if (m_clExcelInfo.m_mapAppFieldToXlField.ContainsKey(1) && m_clExcelInfo.m_mapAppFieldToXlField.ContainsKey(2))
            {
                if (m_clExcelInfo.m_mapAppFieldToXlField[2] != -1)
                    nRet = true;
            }

            return nRet;
        }

        // Check Anything matched
        private bool CheckMatchAnything()
        {
            bool bRet = false;
            foreach(int nColIndex in m_clExcelInfo.m_mapAppFieldToXlField.Values)
            {
                if(nColIndex != -1)
                {
                    bRet = true;
                }
            }

            return bRet;
        }

        // Save current Pair setting
        private void ProcSaveCurrentPairSetting()
        {
            String strFilePath = AppPath.AppExcelSettingFilePath;
            String strTemp = String.Empty;
            List<String> arrStr = new List<string>();

            foreach (int nPlucode in m_clExcelInfo.m_mapAppFieldToXlField.Keys)
            {
                int nColIndex = m_clExcelInfo.m_mapAppFieldToXlField[nPlucode];
                
                strTemp = string.Format("{0},{1}", nPlucode, nColIndex);
                arrStr.Add(strTemp);
            }

            File.WriteAllLines(strFilePath, arrStr);
            MessageBox.Show(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ExcelImportForm, "MSG_EXCEL_SET", "Current setting is saved."), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        // Load current Pair setting
        private void ProcLoadcurrentPairSetting()
        {
            int nPlucode;
            int nColIndex;

            if (File.Exists(AppPath.AppExcelSettingFilePath))
            {
                string[] strLoadLines = File.ReadAllLines(AppPath.AppExcelSettingFilePath);
                if (strLoadLines.Count() > 0)
                {
                    InitPairInformation();

                    foreach (String strTemp in strLoadLines)
                    {
                        String[] strTokens = strTemp.Split(',');
                        // Lines that do not split into exactly two comma-separated tokens are
                        // skipped; two tokens that are not integers make Convert.ToInt32 throw.
                        if (strTokens.Count() == 2)
                        {
                            nPlucode = Convert.ToInt32(strTokens[0]);
                            nColIndex = Convert.ToInt32(strTokens[1]);

                            if (m_clExcelInfo.m_mapAppFieldToXlField.ContainsKey(nPlucode))
                            {
                                // The map takes the saved column even when no listed Excel column
                                // has that index; the grids only change when a matching Excel row
                                // is found.
                                m_clExcelInfo.m_mapAppFieldToXlField[nPlucode] = nColIndex;
                                if (nColIndex > -1)
                                {
                                    foreach (DataGridViewRow dgr in DgvExcelColList.Rows)
                                    {
                                        if (Convert.ToInt32(dgr.Cells[1].Value) == nColIndex)
                                        {
                                            dgr.DefaultCellStyle.BackColor = System.Drawing.Color.LightGray;
                                            foreach (DataGridViewRow dgr2 in DgvPairList.Rows)
                                            {
                                                if (Convert.ToInt32(dgr2.Cells[2].Value) == nPlucode)
                                                {
                                                    dgr2.Cells[1].Value = dgr.Cells[0].Value;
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
                MessageBox.Show(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ExcelImportForm, "ERR_EXCEL_NOSETFILE", "There is no setting file."), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            btnOK.Enabled = ValidPairedColumns();
            btnSaveSetting.Enabled = CheckMatchAnything();
        }

        // Matching the string name of field
        private void ProcAutoMatchField()
        {
            // 필드명이 완전히 동일할 경우 자동 매칭되도록 한다.
            for (int nExcelRow = 0; nExcelRow < DgvExcelColList.RowCount; nExcelRow++)
            {
                string strExcelFielName = DgvExcelColList[0, nExcelRow].Value.ToString();
                for (int nPairListRow = 0; nPairListRow < DgvPairList.RowCount; nPairListRow++)
                {
                   String strPairListRowName = DgvPairList[0, nPairListRow].Value.ToString();
                    if (strExcelFielName.ToUpper() == strPairListRowName.ToUpper())
                    {
                       m_nSelXlRowIndex = nExcelRow;
                       m_nSelAppRowIndex = nPairListRow;

                       ProcPairExcelFieldToAppField(false);
                    }
                }
            }

            // The pairing routine moved the selection as it went, so both grids are cleared and
            // scrolled back to the top when matching ends.
            DgvExcelColList.ClearSelection();
            DgvPairList.ClearSelection();
            if (DgvExcelColList.Rows.Count > 0)
            {
                DgvExcelColList.FirstDisplayedScrollingRowIndex = 0;
            }
            if (DgvPairList.Rows.Count > 0)
            {
                DgvPairList.FirstDisplayedScrollingRowIndex = 0;
            }
        }

        /// <summary>
        /// Runs when "use field ID" is checked: each ID read from the headers that equals a field's
        /// nPLUCode is paired through the single-pair routine. nXlRow counts the dictionary entries
        /// in order and serves as the Excel grid row.
        /// </summary>
        private void MatchFieldByID()
        {
            int nXlRow = 0;
            if (m_dicPLUFieldInfoOfCLWorks.Count > 0)
            {
                foreach (KeyValuePair<int, string> clItem in m_dicPLUFieldInfoOfCLWorks)
                {
                    for (int i = 0; i < m_arrListPairInfor.Count; i++)
                    {
                        if (clItem.Key == m_arrListPairInfor[i].nPLUCode)
                        {
                            m_nSelXlRowIndex = nXlRow;
                            m_nSelAppRowIndex = i;
                            ProcPairExcelFieldToAppField(false);
                        }
                    }
                    nXlRow += 1;
                }
                DgvExcelColList.ClearSelection();
                DgvPairList.ClearSelection();
                if (DgvExcelColList.Rows.Count > 0)
                {
                    DgvExcelColList.FirstDisplayedScrollingRowIndex = 0;
                }
                if (DgvPairList.Rows.Count > 0)
                {
                    DgvPairList.FirstDisplayedScrollingRowIndex = 0;
                }
            }
        }

        /// <summary>
        /// Lists sheet tables through OLE DB instead of interop. The .xls files use the Jet 4.0
        /// provider and .xlsx files the ACE 12.0 provider; HDR=Yes treats the first row as headers
        /// and IMEX=1 reads mixed columns as text.
        /// </summary>
        public List<string> GetSheetNamesByOleDB(string strFilePath)  
        {  
            List<string> sTableNameList = null;  

            //Create connection object by using the preferred connection string parameters   
            OleDbConnectionStringBuilder conStringBuilder = new OleDbConnectionStringBuilder();  
            string strExtendedInfo = string.Empty;  
            conStringBuilder.DataSource = strFilePath;  

            if (Path.GetExtension(strFilePath).Equals(".xls"))  
            {  
                conStringBuilder.Provider = "Microsoft.Jet.OLEDB.4.0";  
                strExtendedInfo = "Excel 8.0;HDR=Yes;IMEX=1";  
            }  
            else if (Path.GetExtension(strFilePath).Equals(".xlsx"))  
            {  
                conStringBuilder.Provider = "Microsoft.ACE.OLEDB.12.0";  
                strExtendedInfo = "Excel 12.0;HDR=Yes;IMEX=1";  
            }  

            // For any other extension no provider is set and the extended properties stay empty,
            // so con.Open fails.
            conStringBuilder.Add("Extended Properties", strExtendedInfo);  

            //Create connection to the excel workbook     
            using (OleDbConnection con = new OleDbConnection(conStringBuilder.ToString()))  
            {  
                //Open connection
                con.Open();  

                //Get the list of registered tables     
                DataTable sheetTable = con.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);  
                sTableNameList = new List<string>();  
                foreach (DataRow row in sheetTable.Rows)  
                {  
                    // Worksheet tables carry a '$' in their names (for example "Sheet1$"), which
                    // separates them from named ranges; the names are returned as the provider
                    // gives them.
                    if (row["TABLE_NAME"].ToString().Contains("$")) 
                    {  
                        sTableNameList.Add(row["TABLE_NAME"].ToString());  
                    }  
                }  
                con.Close();  
            }  

            return sTableNameList;  
        }  

        private void btnOpenExcel_Click(object sender, EventArgs e)
        {
            GetExcelFileToImport();
        }

        /// <summary>
        /// Selecting a sheet reloads its columns and drops all pairs, because the column indexes in
        /// the map belong to the sheet that was shown before.
        /// </summary>
        private void cmbSheetNames_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbSheetNames.SelectedIndex > -1)
            {
                ProLoadXLColumnToList();
                InitPairInformation();
            }
        }

        private void DgvExcelColList_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            ProcPairExcelFieldToAppField();
        }

        private void DgvPairList_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            ProcRemovePairFieldFromAppField();
        }

        private void DgvExcelColList_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header-row clicks report row -1 and are ignored so they cannot select a row that
            // does not exist.
            if (e.RowIndex < 0)
                return;

            m_nSelXlRowIndex = e.RowIndex;
        }

        private void DgvPairList_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;

            m_nSelAppRowIndex = e.RowIndex;
        }

        /// <summary>
        /// InitPairInformation leaves Excel rows grey, so they are cleared here to match the
        /// emptied map.
        /// </summary>
        private void btnResetField_Click(object sender, EventArgs e)
        {
            InitPairInformation();
            foreach (DataGridViewRow dgr in DgvExcelColList.Rows)
            {
                dgr.DefaultCellStyle.BackColor = System.Drawing.Color.Empty;
            }
        }

        private void btnPairOne_Click(object sender, EventArgs e)
        {
            ProcPairExcelFieldToAppField();
        }

        private void btnRemoveOne_Click(object sender, EventArgs e)
        {
            ProcRemovePairFieldFromAppField();
        }

        private void btnPairAll_Click(object sender, EventArgs e)
        {
            // Unchecked, rows are paired by position and the row counts must be equal. Checked,
            // fields are paired by the numeric IDs in the Excel headers.
            if(!chUseFiledMatch.Checked)
            {
                if (DgvExcelColList.RowCount == DgvPairList.RowCount)
                {
                    ProcPairExcelFieldToAppField(true);
                }
                else
                {
                    MessageBox.Show(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ExcelImportForm, "MSG_EXCEL_PAIR_ERROR", "Does not match the number of rows."), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                MatchFieldByID();
            }
        }

        private void btnRemoveAll_Click(object sender, EventArgs e)
        {
            ProcRemovePairFieldFromAppField(true);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The map in m_clExcelInfo already holds the pairs; only the file path and sheet name
            // are copied here before the dialog closes with OK.
            m_clExcelInfo.m_strExcelFileName = txtExcelFilePath.Text;
            m_clExcelInfo.m_strSheetName = cmbSheetNames.Text;

            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Runs however the form closes. The workbook is closed before Excel quits, and the COM
        /// references are released only after that.
        /// </summary>
        private void frmExcelImport_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (xlWorkBook != null)
            {
                xlWorkBook.Close();
            }
            xlApp.Quit();

            if (xlWorkBook != null)
            {
                releaseObject(xlWorkBook);
            }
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

        private void btnDefaultField_Click(object sender, EventArgs e)
        {
           // PerformClick runs the reset handler, so all pairs and grey marks are cleared before
           // names are matched again.
           btnResetField.PerformClick();
           ProcAutoMatchField();
        }
    }
}

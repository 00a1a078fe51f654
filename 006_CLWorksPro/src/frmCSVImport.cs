/*
 * Lets the user map columns of a delimited text file to PLU fields and stores that mapping in an
 * INI file. The constructor reads the file's line count and the saved start row, delimiter,
 * comment symbol and an 81-entry ID list from the INI, then builds a code-to-name map of PLU
 * fields from the schema. Load makes one grid row per map entry and fills each row's ID and field
 * name from the ID list by position. Refresh puts the first data line's values into the Value
 * column, one per row, while Up and Down swap ID and field name between rows so a field pairs with
 * another file column. Save writes the settings back to the INI, and OK leaves them in the public
 * fields and the static ID list before closing.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;


using GarveLor;
using Zaldetor;
using AlteVik;
using AD = AlteVik.AppDefines;
using AppStyle = AlteVik.AppStyle;
using FM = AlteVik.AppFunctions;

namespace CL_Works_Pro
{
    public partial class frmCSVImport : Form
    {
        public static List<StPairList> m_arrListPairInfor = new List<StPairList>();

        /// <summary>
        /// Column indices of the grid as declared in the designer: 0 number, 1 hidden ID, 2 file
        /// value, 3 field name; they must stay in step with that column order.
        /// </summary>
        private const int COLUMN_ID = 1;
        private const int COLUMN_VALUE = 2;
        private const int COLUMN_FIELD_NAME = 3;

        /// <summary>
        /// Number of entries in the ID_LIST section, read as keys 000 through 080.
        /// </summary>
        private const int ID_LIST_TOTAL_COUNT = 81;
        private const int MAX_PLU_CODE_NO = 300;

        private CExcelInfor m_clExcelInfo;
        public string m_strCommentSymbol  = string.Empty;

        /// <summary>
        /// Static, so every instance shares it; each construction overwrites it from the INI and OK
        /// writes grid IDs into it by row index. Entry i is the field code for grid row i, and 0
        /// means the row has no field.
        /// </summary>
        public static int[] m_arrIDList = new int[ID_LIST_TOTAL_COUNT];
        /// <summary>
        /// Built by SetSetting from the ID column, one entry per grid row, and written to the INI
        /// by SetConfiguration.
        /// </summary>
        private int[] m_arrReorderIdList;

        /// <summary>
        /// Count of data lines from the start row on, not counting comment lines; set only by
        /// RefreshData.
        /// </summary>
        private int m_nRowTotalCount = 0;
        public int m_nStartRow = 0;
        public char m_chDelimeter;
        /// <summary>
        /// Total line count of the file, used as the start-row upper bound and in the row-count
        /// label.
        /// </summary>
        private int m_startRowMaxCount = 0;

        /// <summary>
        /// Field code to field name for schema fields of level 1 or above; its Count fixes the
        /// number of grid rows. Grid rows relate to the ID list by position, not to the order of
        /// these keys.
        /// </summary>
        public Dictionary<int, string> m_mapPLUFieldInfo = new Dictionary<int, string>();       

        private const string COLUMN_CSV_NO = "colNo";
        private const string COLUMN_CSV_ID = "colID";
        private const string COLUMN_CSV_VALUE = "colValue";
        private const string COLUMN_CSV_FIELD_NAME = "colFieldName";
        
        /// <summary>
        /// Order matters: captions and grid style need the designer controls, InitControls needs
        /// m_clExcelInfo, and the ID list and field map must exist before Load builds the grid
        /// rows.
        /// </summary>
        public frmCSVImport(CExcelInfor clExcelInfor)
        {
            this.InitializeComponent();

            this.LoadCaption();
            this.InitGridView();

            m_clExcelInfo = clExcelInfor;

            this.InitControls();

            this.MakeDataIDList();
            this.MakeDataFromCSV();
        }
        // 캡션 글
        private void LoadCaption()
        {
            this.Text = FM.GetCaption(AD.AppCaptionCategory.CSVImportForm, "TITLE_IMPORT_CSV_FILE", "Import CSV File");
            
            this.lblFilePath.Text = FM.GetCaption(AD.AppCaptionCategory.CSVImportForm, "FILE_PATH", "File Path");
            // This count text is only a placeholder until RefreshData writes the real count.
            this.txtDataCount.Text = FM.GetCaption(AD.AppCaptionCategory.CSVImportForm, "DATACOUNT", "PLU Data (Total Count: 3)");
            this.txtSelectedRow.Text = FM.GetCaption(AD.AppCaptionCategory.CSVImportForm, "SELECT_DEFAULT", "No Select");

            this.lblStartRow.Text = FM.GetCaption(AD.AppCaptionCategory.CSVImportForm, "START_ROW", "Start Row:");
            this.lblDelimiter.Text = FM.GetCaption(AD.AppCaptionCategory.CSVImportForm, "DELIMITER", "Delimiter:");
            this.lblCommentSymbol.Text = FM.GetCaption(AD.AppCaptionCategory.CSVImportForm, "COMMENT_SYMBOL", "Comment Symbol:");
            this.lblSelectedValue.Text = FM.GetCaption(AD.AppCaptionCategory.CSVImportForm, "SELECTED_VALUE", "Selected Value");

            this.btnRefresh.Text = FM.GetCaption(AD.AppCaptionCategory.CSVImportForm, "BTN_REFRESH", "Refresh");
            this.btnSave.Text = FM.GetCaption(AD.AppCaptionCategory.CSVImportForm, "BTN_SAVE", "Save");
            this.btnDefault.Text = FM.GetCaption(AD.AppCaptionCategory.CSVImportForm, "BTN_DEFAULT", "Default");
            this.btnOK.Text = FM.GetCaption(AD.AppCaptionCategory.CSVImportForm, "BTN_OK", "OK");
            this.btnCancel.Text = FM.GetCaption(AD.AppCaptionCategory.CSVImportForm, "BTN_CANCEL", "Cancel");

            this.txtSelectedRow.Text = FM.GetCaption(AD.AppCaptionCategory.CSVImportForm, "SELECT_DEFAULT", "No Select");
            this.lblFileRowCount.Text = FM.GetCaption(AD.AppCaptionCategory.CSVImportForm, "FILE_ROW_COUNT", "0/0");

            this.DgvPLUList.Columns[COLUMN_CSV_NO].HeaderText = FM.GetCaption(AD.AppCaptionCategory.CSVImportForm, "COLUMN_NO", "No");
            this.DgvPLUList.Columns[COLUMN_CSV_ID].HeaderText = FM.GetCaption(AD.AppCaptionCategory.CSVImportForm, "COLUMN_ID", "ID");
            this.DgvPLUList.Columns[COLUMN_CSV_VALUE].HeaderText = FM.GetCaption(AD.AppCaptionCategory.CSVImportForm, "COLUMN_VALUE", "Value");
            this.DgvPLUList.Columns[COLUMN_CSV_FIELD_NAME].HeaderText = FM.GetCaption(AD.AppCaptionCategory.CSVImportForm, "COLUMN_FIELD_NAME", "Field Name");


        }
        /// <summary>
        /// call gridview style
        /// </summary>
        private void InitGridView()
        {
            // 그리드 뷰 스타일
            AppStyle.GridStyle.InitStyle(DgvPLUList);
        }

        /// <summary>
        /// Key i is formatted with three digits, so index 7 reads key 007 of the ID_LIST section.
        /// </summary>
        private void MakeDataIDList()
        {
            int nIDInfo = 0;
            
            for (int i = 0; i < ID_LIST_TOTAL_COUNT; i++)
            {
                nIDInfo = WinAPI.GetInIIntValue("ID_LIST", string.Format("{0:D3}", i), string.Empty, AppPath.AppImportCSVFilePath);
                m_arrIDList[i] = nIDInfo;
            }
        }

        private void InitControls()
        {
            // Reads the whole file just to count its lines; this bound includes comment lines,
            // unlike the count made in RefreshData.
            m_startRowMaxCount = File.ReadAllLines(m_clExcelInfo.m_strExcelFileName).Length;
            lblStatusMessage.Text = "";
            this.txtExcelFilePath.Text = m_clExcelInfo.m_strExcelFileName;

            // Hides the ID column and shades the Value column, which holds file data rather than
            // the mapping.
            DgvPLUList.Columns[1].Visible = false;
            DgvPLUList.Columns[2].DefaultCellStyle.BackColor = Color.LightGray;
            int nStartRow = WinAPI.GetInIIntValue("SETTING", "START_ROW", "1", AppPath.AppImportCSVFilePath);
            // Minimum and Maximum are set before Value, and a stored start row outside that range
            // is clamped to it.
            this.numStartRow.Minimum = 1;
            this.numStartRow.Maximum = m_startRowMaxCount;
            this.numStartRow.Value = Math.Max(this.numStartRow.Minimum, Math.Min(this.numStartRow.Maximum, nStartRow));
            
            this.txtCommentSymbol.Text = WinAPI.GetInIStrValue("SETTING", "COMMENT_SYMBOL", "#", AppPath.AppImportCSVFilePath);
            // MaxLength limits typing to one character; text assigned in code, like the INI value
            // below, is not cut to that length.
            txtDelimiter.MaxLength = 1;
            this.txtDelimiter.Text = WinAPI.GetInIStrValue("SETTING", "DELIMETER", ",", AppPath.AppImportCSVFilePath);
        }

        /// <summary>
        /// Builds m_mapPLUFieldInfo from the PLU field schema and reads no file. Only fields with a
        /// non-empty caption and nLevel of at least 1 are kept, and Dictionary.Add throws if two
        /// kept fields share a code.
        /// </summary>
        private void MakeDataFromCSV()
        {
            string stbLine = string.Empty;

            string strCaptionName = string.Empty;
            string strCaptionValue = string.Empty;
            string strCaptionDefaultValue = string.Empty;
            string strFirstLineValue = string.Empty;
            object objNull = System.Reflection.Missing.Value;

            foreach(FieldInfo field in AppInformation.GetPLUFieldSchema().Values)
            {
                strCaptionValue = FM.GetCaption(AD.AppCaptionCategory.CSVImportForm, field.strName, field.strName);

                if(!string.IsNullOrEmpty(strCaptionValue))
                {
                    if (field.nLevel >= 1)
                    {
                        m_mapPLUFieldInfo.Add((int)field.nCode, field.strName);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the ID and field-name cells of each grid row from the ID list entry at the same
        /// index. Rows past index 80, rows whose ID is 0, and IDs that do not fit Int16 (the empty
        /// catch skips them) stay blank. The grid rows must already exist, so this runs after Load
        /// adds them.
        /// </summary>
        private void MatchFieldNameAndValue()
        {
            int arrCSVIDValue = 0;
            string nCheckID = string.Empty;

            for (int index = 0; index < m_mapPLUFieldInfo.Count; index++)
            {
                if(index < m_arrIDList.Length)
                {
                    nCheckID = string.Format("{0}", m_arrIDList[index]);
                    try
                    {
                        arrCSVIDValue = Convert.ToInt16(nCheckID);
                        if (arrCSVIDValue != 0)
                        {
                            for (int ik = 0; ik < m_arrIDList.Length; ik++)
                            {
                                if (arrCSVIDValue == m_arrIDList[ik])
                                {
                                    DgvPLUList[1, index].Value = nCheckID;

                                    // An ID with no entry in the field map still shows in the ID
                                    // column but leaves Field Name blank; a name with a dot shows
                                    // its second segment, so "PLU.Price" shows "Price".
                                    if (m_mapPLUFieldInfo.ContainsKey(Convert.ToInt32(nCheckID)))
                                    {
                                        string[] arrvalue = m_mapPLUFieldInfo[Convert.ToInt32(nCheckID)].Split(new char[] { '.' });
                                        if (arrvalue.Length >= 2)
                                        {
                                            DgvPLUList[3, index].Value = arrvalue[1];
                                        }
                                        else
                                        {
                                            DgvPLUList[3, index].Value = arrvalue[0];
                                        }                                    
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        private void frmCSVImport_Load(object sender, EventArgs e)
        {
            // One row per field-map entry, numbered from 1; the empty strings keep later
            // Value.ToString() calls on these cells from meeting null.
            DgvPLUList.Rows.Clear();

            int index = 1;

            foreach( KeyValuePair<int, string> item in m_mapPLUFieldInfo)
            {
                DgvPLUList.Rows.Add(index++, "", "", "");
            }
            

            this.MatchFieldNameAndValue();

            // Control.Refresh only repaints; the Value column stays empty until the Refresh button
            // runs RefreshData.
            this.Refresh();
        }

        private void frmCSVImport_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// Copies non-blank grid IDs into the static ID list by row and takes delimiter, comment
        /// symbol and start row from the controls; nothing is written to the INI here.
        /// Convert.ToChar throws unless the delimiter box holds exactly one character.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            for (int index = 0; index < DgvPLUList.RowCount; index++)
            {
                if (!String.IsNullOrEmpty(DgvPLUList[COLUMN_ID, index].Value.ToString()))
                {
                    m_arrIDList[index] = Convert.ToInt16(DgvPLUList[1, index].Value);
                }
            }
            m_chDelimeter = Convert.ToChar(this.txtDelimiter.Text);
            m_strCommentSymbol = this.txtCommentSymbol.Text;
            m_nStartRow = Convert.ToInt16(this.numStartRow.Value);

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Copies the Value cell of the clicked row into the Selected Value box; an empty cell
        /// leaves the previous text in place.
        /// </summary>
        private void DgvDataList_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                int nCurrentrow = DgvPLUList.CurrentCell.RowIndex;
                int nReorderValue = 2;

                if (!String.IsNullOrEmpty(DgvPLUList[nReorderValue, nCurrentrow].Value.ToString()))
                {
                    txtSelectedRow.Text = DgvPLUList[nReorderValue, nCurrentrow].Value.ToString();
                }
            }
        }


        /// <summary>
        /// Swaps field name and ID of the current row with the row below and moves the selection
        /// with them. The Value column is not swapped, so the field now pairs with the next file
        /// column: moving row 0 down gives row 1's value to the field that was at row 0. The last
        /// row cannot move down.
        /// </summary>
        private void btnDown_Click(object sender, EventArgs e)
        {
            if (this.DgvPLUList.CurrentRow.Index < 0 || this.DgvPLUList.CurrentRow.Index + 1 == this.DgvPLUList.Rows.Count) return;

            lblStatusMessage.Text = "";

            int nCurrentrow = this.DgvPLUList.CurrentRow.Index;
            DataGridViewRow dgvRow = this.DgvPLUList.Rows[nCurrentrow];
            string nChangeValue = string.Empty;

            nCurrentrow = this.DgvPLUList.CurrentCell.RowIndex;

            nChangeValue = this.DgvPLUList[COLUMN_FIELD_NAME, nCurrentrow].Value.ToString();
            this.DgvPLUList[COLUMN_FIELD_NAME, nCurrentrow].Value = this.DgvPLUList[COLUMN_FIELD_NAME, nCurrentrow + 1].Value.ToString();
            this.DgvPLUList[COLUMN_FIELD_NAME, nCurrentrow + 1].Value = nChangeValue;

            nChangeValue = this.DgvPLUList[COLUMN_ID, nCurrentrow].Value.ToString();
            this.DgvPLUList[1, nCurrentrow].Value = this.DgvPLUList[COLUMN_ID, nCurrentrow + 1].Value.ToString();
            this.DgvPLUList[1, nCurrentrow + 1].Value = nChangeValue;
          
            this.DgvPLUList.Rows[nCurrentrow + 1].Selected = true;
            this.DgvPLUList.CurrentCell = this.DgvPLUList[this.DgvPLUList.CurrentCell.ColumnIndex, nCurrentrow + 1];
        }

        /// <summary>
        /// Mirror of btnDown_Click toward the row above; the first row cannot move up.
        /// </summary>
        private void btnUp_Click(object sender, EventArgs e)
        {
            if (this.DgvPLUList.CurrentRow.Index <= 0) return;

            lblStatusMessage.Text = "";

            int nCurrentrow = this.DgvPLUList.CurrentRow.Index;
            DataGridViewRow dgvRow = this.DgvPLUList.Rows[nCurrentrow];
            string nChangeValue = string.Empty;

            nCurrentrow = this.DgvPLUList.CurrentCell.RowIndex;

            nChangeValue = this.DgvPLUList[COLUMN_FIELD_NAME, nCurrentrow].Value.ToString();
            this.DgvPLUList[COLUMN_FIELD_NAME, nCurrentrow].Value = this.DgvPLUList[COLUMN_FIELD_NAME, nCurrentrow - 1].Value.ToString();
            this.DgvPLUList[COLUMN_FIELD_NAME, nCurrentrow - 1].Value = nChangeValue;

            nChangeValue = this.DgvPLUList[COLUMN_ID, nCurrentrow].Value.ToString();
            this.DgvPLUList[COLUMN_ID, nCurrentrow].Value = this.DgvPLUList[COLUMN_ID, nCurrentrow - 1].Value.ToString();
            this.DgvPLUList[COLUMN_ID, nCurrentrow - 1].Value = nChangeValue;

            this.DgvPLUList.Rows[nCurrentrow - 1].Selected = true;
            this.DgvPLUList.CurrentCell = this.DgvPLUList[this.DgvPLUList.CurrentCell.ColumnIndex, nCurrentrow - 1];
        }



        /// <summary>
        /// Writes the settings to the INI and shows the saved caption; the dialog stays open and
        /// the static ID list is not changed.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            SetConfiguration();
            lblStatusMessage.Text = FM.GetCaption(AD.AppCaptionCategory.CSVImportForm, "SAVE_SUCCESS", "Saved.");
        }


        /// <summary>
        /// SetSetting must run first, since it builds m_arrReorderIdList and sets the start row,
        /// delimiter and comment values written here.
        /// </summary>
        private void SetConfiguration()
        {
            string info = string.Empty;
            string nGetKey = string.Empty;

            SetSetting();

            info = string.Format("{0}", m_nStartRow);
            WinAPI.SetInIValue("SETTING", "START_ROW", info, AppPath.AppImportCSVFilePath);

            WinAPI.SetInIValue("SETTING", "COMMENT_SYMBOL", m_strCommentSymbol, AppPath.AppImportCSVFilePath);

            if(!string.IsNullOrEmpty(m_chDelimeter.ToString()))
            { 
                WinAPI.SetInIValue("SETTING", "DELIMETER", m_chDelimeter.ToString(), AppPath.AppImportCSVFilePath);

            }

            // Only keys 000 up to the field count minus one are written, so higher keys keep their
            // earlier values; a row with a blank ID is written as 0.
            for (int j = 0; j < m_mapPLUFieldInfo.Count; j++)
            {               
                nGetKey = string.Format("{0:D3}", j);
                info = string.Format("{0}", m_arrReorderIdList[j]);

                WinAPI.SetInIValue("ID_LIST", nGetKey, info, AppPath.AppImportCSVFilePath);
            }
        }

        /// <summary>
        /// Reads the grid and controls into the fields used by SetConfiguration, falling back to
        /// ',' for an empty delimiter and '#' for an empty comment symbol. Unlike RefreshData, it
        /// does not put those fallbacks back into the text boxes.
        /// </summary>
        private void SetSetting()
        {
            string nCheckid = string.Empty;
            m_arrReorderIdList = new int[m_mapPLUFieldInfo.Count];

            for (int cifi = 0; cifi < m_mapPLUFieldInfo.Count; cifi++)
            {
                nCheckid = DgvPLUList[COLUMN_ID, cifi].Value.ToString();

                if (!string.IsNullOrEmpty(nCheckid))
                {
                    m_arrReorderIdList[cifi] = Convert.ToInt16(nCheckid);
                }
            }
            
            if (numStartRow.Value == 0 || numStartRow.Value < 0)
            {
                numStartRow.Value = 1;
            }
            
            m_nStartRow = Convert.ToInt16(numStartRow.Value);

            char nCDelimiter = string.IsNullOrEmpty(txtDelimiter.Text) ? char.MinValue : Convert.ToChar(txtDelimiter.Text);
            if (nCDelimiter == char.MinValue)
            {
                nCDelimiter = ',';
            }
            m_chDelimeter = nCDelimiter;

            nCheckid = txtCommentSymbol.Text.ToString();
            if (String.IsNullOrEmpty(nCheckid))
            {
                nCheckid = "#";
            }
            m_strCommentSymbol = nCheckid;
        }

        /// <summary>
        /// Clears the mapping and refills it from the static ID list, which holds what the INI gave
        /// when this form was built, not what Save wrote since. Start row, comment symbol and
        /// delimiter return to 1, '#' and ','.
        /// </summary>
        private void btnDefault_Click(object sender, EventArgs e)
        {
            string nCheckvalue = string.Empty; 

            lblStatusMessage.Text = "";
            
			for (int index = 0; index < m_mapPLUFieldInfo.Count; index++)
            {
                DgvPLUList[COLUMN_FIELD_NAME, index].Value = string.Empty;
                DgvPLUList[COLUMN_ID, index].Value = string.Empty;
            }
            MatchFieldNameAndValue();
            // When the value changes, this fires numStartRow_ValueChanged, which updates the
            // row-count label.
            numStartRow.Value = 1;
            txtCommentSymbol.Text = "#";
            txtDelimiter.Text = ",";
        }



        private void btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshData();
            lblStatusMessage.Text = "";
        }

        /// <summary>
        /// Reads the file with the code page from AppInformation.AppLanguageCode, shows the first
        /// data line split on the delimiter in the Value column, and counts all data lines for
        /// txtDataCount. Empty delimiter and comment boxes are reset to ',' and '#' and shown
        /// again.
        /// </summary>
        private void RefreshData()
        {
            
            string stbLine = string.Empty;
            string sFinalColumnValue = string.Empty;
            string nCheckvalue = string.Empty;

            string sReplaceFindString = string.Empty;
            string sReplaceAlterString = string.Empty;

            string strCaptionValue = string.Empty;


            string stitchingValue = string.Empty;

            char chDelimeter = (char)0;
            char chCommentSymbol = (char)0;
            int r_index = 0;
            int stCifValue = 0;
            // DataGridClear 
            for (stCifValue = 0; stCifValue < m_mapPLUFieldInfo.Count; stCifValue++)
            {
                DgvPLUList[COLUMN_VALUE, stCifValue].Value = "";
            }

            if (numStartRow.Value == 0 || numStartRow.Value < 0)
            {
                numStartRow.Value = 1;
            }


            m_nStartRow = Convert.ToInt16(numStartRow.Value);


            chDelimeter = string.IsNullOrEmpty(txtDelimiter.Text) ? char.MinValue : Convert.ToChar(txtDelimiter.Text);

            if (chDelimeter == char.MinValue)
            {
                chDelimeter = ',';
                txtDelimiter.Text = chDelimeter.ToString();

            }
            m_chDelimeter = chDelimeter;

            nCheckvalue = txtCommentSymbol.Text.ToString();
            if (String.IsNullOrEmpty(nCheckvalue))
            {
                nCheckvalue = "#";
                txtCommentSymbol.Text = nCheckvalue;
            }
            m_strCommentSymbol = nCheckvalue;
            chCommentSymbol = m_strCommentSymbol[0];

            r_index = 0;
            using (StreamReader sr = new StreamReader(m_clExcelInfo.m_strExcelFileName, Encoding.GetEncoding(AppInformation.AppLanguageCode)))
            {
                while ((stbLine = sr.ReadLine()) != null)
                {
                    // Lines before the start row are skipped but counted, so r_index reaches
                    // m_nStartRow - 1 before any data line; comment lines are tested only after
                    // that and are not counted.
                    if (r_index < m_nStartRow - 1)
                    {

                        r_index++;
                        continue;
                    }
                    else if (stbLine.StartsWith(m_strCommentSymbol, StringComparison.Ordinal))
                    {

                        continue;
                    }

                    r_index++;
                    // Only the first data line is kept for display; later lines only raise the
                    // count.
                    if (String.IsNullOrEmpty(sFinalColumnValue))
                    {
                        sFinalColumnValue = stbLine;
                    }

                    m_nRowTotalCount = r_index - (m_nStartRow - 1);
                    if (m_nRowTotalCount < 0) { m_nRowTotalCount = 0; }

                    sReplaceFindString = string.Format("{0}{1}", chDelimeter, chDelimeter);
                    sReplaceAlterString = string.Format("{0} {1}", chDelimeter, chDelimeter);

                    sFinalColumnValue.Replace(sReplaceFindString, sReplaceAlterString);
                    sFinalColumnValue.Trim();

                    string[] arrfinalcolumnvalue = new string[sFinalColumnValue.Length];
                    arrfinalcolumnvalue = sFinalColumnValue.Split(new char[] { chDelimeter });

                    // The loop stops at the smaller of the file's column count and the grid's row
                    // count.
                    for (int k = 0; k < arrfinalcolumnvalue.Length && k < DgvPLUList.RowCount; k++)
                    {
                        nCheckvalue = string.Format("{0}", arrfinalcolumnvalue[k]);
                        nCheckvalue.Trim();

                        // A value with a dot shows only its second segment, so "Fruit.Apple" shows
                        // "Apple".
                        string[] arrCheckValue = nCheckvalue.Split(new char[] { '.' });

                        if (arrCheckValue.Length >= 2)
                        {
                            // Row k of the grid takes column k of the file. Columns beyond the
                            // grid's row count are not shown.
                            DgvPLUList[COLUMN_VALUE, k].Value = arrCheckValue[1];
                        }
                        else
                        {
                            DgvPLUList[COLUMN_VALUE, k].Value = arrCheckValue[0];
                        }
                    }

                    // The language of the count text comes from COUNTRY_NAME in the PLU schema
                    // file: TU gives Turkish, KR Korean, anything else English.
                    strCaptionValue = WinAPI.GetInIStrValue("FILE_INFO", "COUNTRY_NAME", "UN", AppPath.AppPLUSchemaFile);
                    switch (strCaptionValue)
                    {
                        case "TU":
                            nCheckvalue = string.Format("PLU Veri (Toplam sayısı: {0})", m_nRowTotalCount);
                            break;
                        case "KR":
                            nCheckvalue = string.Format("PLU 데이터 (총 개수: {0})", m_nRowTotalCount);
                            break;
                        default:
                            nCheckvalue = string.Format("PLU Data (Total Count: {0})", m_nRowTotalCount);
                            break;
                    }
                    // Rewritten for every data line, so the last one leaves the final count; with
                    // no data line, the earlier text and count remain.
                    txtDataCount.Text = nCheckvalue;
                }
            }
        }

        /// <summary>
        /// Closes without touching the public fields, the static ID list or the INI.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void numStartRow_ValueChanged(object sender, EventArgs e)
        {
            lblStatusMessage.Text = "";
            // Shows start row over file line count, for example "3/120" for start row 3 of a
            // 120-line file.
            lblFileRowCount.Text = string.Format("{0}/{1}", numStartRow.Value, m_startRowMaxCount);
        }
    }
}

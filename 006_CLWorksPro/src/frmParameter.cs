/*
 * Edits scale parameter values in a grid and moves them between .prm value files and the scale.
 * Rows come from the built-in parameter list plus a menu list, which is extended for Russia when
 * the PLU file name says RU. Captions are then replaced from a ROM file or from parameter and PLU
 * CSV files; those paths, like the last .prm path, are kept in the application's INI config. Host
 * function keys load or save the .prm file (F4 to F6), or go through SendDataToMain to send
 * checked rows to the scale (F9) or request their values (F10); ReceiveDataFromMain writes the
 * replies into the grid. Each finished cell edit is clamped or cleared by the input rule found for
 * its ID.
 */
using AlteVik;
using CommManager;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using AppDefines = AlteVik.AppDefines;
using AppStyle = AlteVik.AppStyle;

namespace CL_Works_Pro
{
    public partial class frmParameter : Form, AppDefines.IDataTransaction
    {
        /// <summary>
        /// Validation rule chosen for a cell in dgvParamList_CellEndEdit; None leaves the edited
        /// text untouched.
        /// </summary>
        private enum InputType
        {
            None,
            String,
            Number,
            IPAddress,
            YesNo,
        }

        /// <summary>
        /// Country read from the PLU CSV file name. GetCountry only ever yields RU or None, and
        /// GetCombinedDic extends the menu list only for RU.
        /// </summary>
        private enum Country
        {
            None,
            UN,
            KR,
            US,
            RU,
            TR
        }

        /// <summary>
        /// Parameter ID to value text read from the last .prm file; these values fill the Value
        /// column whenever the grid is rebuilt. It is created empty in the constructor so
        /// LoadValueFile can clear and refill it.
        /// </summary>
        private Dictionary<UInt16, string> m_dicReadParameterValue = null;
        /// <summary>
        /// Caption number to caption record, from a ROM file or a parameter CSV. Besides overriding
        /// captions, a non-empty map is what switches on value validation in
        /// dgvParamList_CellEndEdit.
        /// </summary>
        private Dictionary<UInt16, CAPTION_DATA> m_dicCaptionData = null;
        /// <summary>
        /// Caption number to PLU field caption, filled from the ROM file or from the PLU CSV.
        /// </summary>
        private Dictionary<int, string> m_dicPLUCaptionData = null;
        /// <summary>
        /// Menu rows shown below the parameter rows. dgvParamList_CellEndEdit also checks it to
        /// give PLU input rules to IDs that aren't parameters.
        /// </summary>
        private Dictionary<UInt16, Zaldetor.Scale.Data.Structure.PARAMETER_DATA> m_dicCombinedMenuList = null;

        #region Const

        /// <summary>
        /// Column names of the grid's backing DataTable. The check column is also addressed by the
        /// literal "V" in the click handlers, so renaming it means changing those too.
        /// </summary>
        private const string COL_CHECK = "V";

        private const string COL_ID = "ID";

        private const string COL_MENU = "Menu";

        private const string COL_CAPTION = "Caption";

        private const string COL_VALUE = "Value";

        /// <summary>
        /// Extensions compared with Path.GetExtension in InitParameter. The comparison is exact, so
        /// an upper-case ".ROM" or ".CSV" matches neither branch.
        /// </summary>
        public const string FILE_CSV = ".csv";
        public const string FILE_ROM = ".rom";

        /// <summary>
        /// Prefix stripped from the last underscore-separated part of a CSV file name before the
        /// code page is parsed; "cp1251" gives 1251.
        /// </summary>
        private const string CODE_PAGE_PREFIX = "cp";

        /// <summary>
        /// Matched by GetCountry against the fourth underscore-separated part of the PLU CSV file
        /// name.
        /// </summary>
        private const string COUNTRY_RU = "RU";
        private const string COUNTRY_TUR = "TUR";
        private const string COUNTRY_KR = "KR";
        #endregion Const

        #region DF Const

        /// <summary>
        /// Parameter IDs whose input rule GetInputTypeByParameter fixes by ID, whatever input type
        /// the CSV gives them.
        /// </summary>
        private const int DF_TIME_SEPARATOR_SIGN = 634;
        private const int DF_DATE_SEPARATOR_SIGN = 635;

        /// <summary>
        /// Feed adjustment is the one numeric ID clamped to the signed range -200..200 instead of
        /// its CSV min and max.
        /// </summary>
        private const int DF_FEED_ADJUSTMENT = 1775;
        private const int DF_DATE_SEPARATOR = 1808;
        private const int DF_TIME_SEPARATOR = 1809;

        /// <summary>
        /// Network address IDs; edits to them are checked with IPAddress.TryParse.
        /// </summary>
        private const int DF_SCALE_IP = 1910;
        private const int DF_GATEWAY = 1911;
        private const int DF_SUBNET_MASK = 1912;
        private const int DF_REMOTE_IP = 1914;
        private const int DF_REMOTE_IP2 = 1916;
        private const int DF_DNS1_IP = 1920;
        private const int DF_DNS2_IP = 1921;

        private const int DF_CATEGORY_NAME1 = 1482;
        private const int DF_CATEGORY_NAME2 = 1484;
        private const int DF_CATEGORY_NAME3 = 1486;
        private const int DF_CATEGORY_NAME4 = 1488;

        /// <summary>
        /// PLU field IDs that GetInputInfoByPLU treats as numeric 0..1 flags; any other menu-only
        /// ID becomes Yes/No.
        /// </summary>
        private const int DF_DEPARTMENT_NO = 1102;
        private const int DF_PLU_NO = 1103;
        private const int DF_PLU_TYPE = 1104;
        private const int DF_NAME = 1106;
        private const int DF_NAME2 = 1108;
        private const int DF_NAME3 = 1110;
        private const int DF_GROUP_NO = 1121;
        private const int DF_LABEL_NO = 1123;
        private const int DF_AUX_LABEL_NO = 1124;
        private const int DF_ORIGIN_NO = 1125;
        private const int DF_UNIT_WEIGHT = 1126;
        private const int DF_FIXED_WEIGHT = 1127;
        private const int DF_ITEM_CODE = 1129;
        private const int DF_PIECES = 1130;
        private const int DF_QTY_UNIT_NO = 1131;
        private const int DF_USE_FIXED_PRICE_TYPE = 1132;
        private const int DF_PRICE = 1133;
        private const int DF_SPECIAL_PRICE = 1134;
        private const int DF_TARE = 1137;
        private const int DF_TARE_NO = 1138;
        private const int DF_BARCODE_NO = 1141;
        private const int DF_BARCODE2_NO = 1142;
        private const int DF_PRODUCED_DATE = 1144;
        private const int DF_PACKED_DATE = 1146;
        private const int DF_PACKED_TIME = 1148;
        private const int DF_SELL_BY_DATE = 1150;
        private const int DF_KEY_PRESSED_ERROR = 1152;
        private const int DF_INGREDIENT_NO = 1154;
        private const int DF_NETWORK_CHECK_ERROR = 1155;
        private const int DF_BONUS = 1156;
        private const int DF_NUTRIFACT_NO = 1157;
        private const int DF_CHECK_MEMORY_TABLE_ERROR = 1158;
        private const int DF_INIT_AD_MODULE_ERROR = 1159;
        private const int DF_REFERENCE_PLU_NO = 1160;
        private const int DF_COUPLED_PLU_DEPT = 1161;
        private const int DF_COUPLED_PLU_NO = 1162;
        private const int DF_OF_LINK_PLU = 1163;
        private const int DF_LINK_PLU1_DEPT = 1164;
        private const int DF_LINK_PLU1_NO = 1165;
        private const int DF_LINK_PLU2_DEPT = 1166;
        private const int DF_LINK_PLU2_NO = 1167;
        private const int DF_INGREDIENT_TEXT = 1168;
        private const int DF_IMAGE_FILE = 1169;
        private const int DF_SHORTCUT_NAME = 1170;

        /// <summary>
        /// Required field counts for the header and data lines of a parameter CSV and of a PLU CSV.
        /// </summary>
        private const int DF_CSV_PARAMETER_FIELD_TOTAL_COUNT = 21;
        private const int DF_CSV_PLU_FIELD_TOTAL_COUNT = 12;

        /// <summary>
        /// Caption code 0x1480 is kept from a parameter CSV only when its input I-type byte equals
        /// DF_CATEGORY1_ENABLE_ITYPE_NUMERIC.
        /// </summary>
        private const int DF_CATEGORY1_ENABLE_HEX = 0x1480;
        private const int DF_CATEGORY1_ENABLE_ITYPE_NUMERIC = 0x4E;
        /// <summary>
        /// Values of 0x8000 or more in the PLU CSV field-number column have this subtracted before
        /// mapping.
        /// </summary>
        private const ushort DF_AND_CALCULATION_VALUE = 0x8000;
        #endregion DF Const

        #region Properties

        /// <summary>
        /// Host form used to send transfers to the scale and to show the loading dialog. It stays
        /// null when the constructor receives null.
        /// </summary>
        private frmMain m_frmMain
        {
            get;
            set;
        }

        /// <summary>
        /// Last selected parameter source, either a .rom or a parameter .csv path, kept under
        /// ROM_FILE in the PARAMETER section of the application INI. Each get reads the file and
        /// each set writes it; nothing is cached.
        /// </summary>
        private string m_strLastParameterFile
        {
            get
            {
                return WinAPI.GetInIStrValue("PARAMETER", "ROM_FILE", string.Empty, AppPath.AppConfigFilePath);
            }

            set
            {
                WinAPI.SetInIValue("PARAMETER", "ROM_FILE", value, AppPath.AppConfigFilePath);
            }
        }

        /// <summary>
        /// Last PLU CSV path, stored the same way under PLU_FILE.
        /// </summary>
        private string m_strLastPLUFile
        {
            get
            {
                return WinAPI.GetInIStrValue("PARAMETER", "PLU_FILE", string.Empty, AppPath.AppConfigFilePath);
            }

            set
            {
                WinAPI.SetInIValue("PARAMETER", "PLU_FILE", value, AppPath.AppConfigFilePath);
            }
        }

        /// <summary>
        /// Last .prm value file path, stored under PRM_FILE. F5 saves over this file when it still
        /// exists.
        /// </summary>
        private string m_strLastPRMFile
        {
            get
            {
                return WinAPI.GetInIStrValue("PARAMETER", "PRM_FILE", string.Empty, AppPath.AppConfigFilePath);
            }

            set
            {
                WinAPI.SetInIValue("PARAMETER", "PRM_FILE", value, AppPath.AppConfigFilePath);
            }
        }

        #endregion Properties

        #region Constructor
        /// <summary>
        /// InitializeComponent must run before LoadCaption, because LoadCaption writes the button
        /// text. The grid itself is filled later, in frmParameter_Load. For the IL and AR country
        /// codes every control is switched to right-to-left layout.
        /// </summary>
        public frmParameter(frmMain main)
        {
            if (main != null)
            {
                this.m_frmMain = main;
            }

            this.InitializeComponent();

            this.LoadCaption();

            this.m_dicReadParameterValue = new Dictionary<ushort, string>();

            if (AppInformation.AppCountryCode == AppDefines.AppCountryCodeName.IL ||
                AppInformation.AppCountryCode == AppDefines.AppCountryCodeName.AR)
            {
                AppFunctions.SetRTLToAllControl(this.Controls);
            }
        }
        #endregion Constructor

        #region OnCallFunctions
        /// <summary>
        /// Dispatches host function keys. F4 loads a .prm file. F5 saves to the remembered .prm
        /// file, or falls back to Save As when that file no longer exists. F6 always asks for a
        /// name. F9 and F10 go through SendDataToMain; the remaining keys do nothing. The result is
        /// always true.
        /// </summary>
        public bool OnCallFunctions(AppDefines.AppFuncCode functions)
        {
            bool blResult = true;

            switch (functions)
            {
                case AppDefines.AppFuncCode.F4:
                    this.LoadParameterValueFile();
                    break;

                case AppDefines.AppFuncCode.F5:
                    string strFile = this.m_strLastPRMFile;

                    if (File.Exists(strFile))
                    {
                        this.SaveParameterValueFile(strFile);
                    }
                    else
                    {
                        this.SaveAsParameterValueFile();
                    }
                    break;

                case AppDefines.AppFuncCode.F6:
                    this.SaveAsParameterValueFile();
                    break;

                case AppDefines.AppFuncCode.F9:
                case AppDefines.AppFuncCode.F10:
                    this.SendDataToMain(functions);
                    break;

                case AppDefines.AppFuncCode.F1:
                    break;

                case AppDefines.AppFuncCode.F2:
                    break;

                case AppDefines.AppFuncCode.F3:
                    break;

                case AppDefines.AppFuncCode.F7:
                    break;
            }

            return blResult;
        }
        #endregion OnCallFunctions


        #region Overrided - SendDataToMain
        /// <summary>
        /// Commits any cell still in edit mode first, which also runs the CellEndEdit validation,
        /// so the value that is sent is the adjusted one. F9 sends checked rows to the scale; F10
        /// asks the scale for their current values.
        /// </summary>
        public bool SendDataToMain(AppDefines.AppFuncCode functions)
        {
            bool blResult = true;

            this.dgvParamList.EndEdit();

            switch (functions)
            {
                case AppDefines.AppFuncCode.F9:
                    this.StartParameterDownload();
                    break;

                case AppDefines.AppFuncCode.F10:
                    this.StartParameterUpload();
                    break;
            }

            return blResult;
        }
        #endregion Overrided - SendDataToMain

        #region Overrided - ReceiveDataFromMain
        /// <summary>
        /// Handles the scale's reply to an F10 request: each returned item is matched to grid rows
        /// by ID and its value is written into the Value column. Each list element is cast to
        /// Parameter_and_menu, and the ID cell is unboxed as ushort, which matches the UInt16 type
        /// of the ID column.
        /// </summary>
        public void ReceiveDataFromMain(AppDefines.StRecvDataFromScale recvData)
        {
            if (recvData.objRecvData is List<Zaldetor.Scale.Data.IData>)
            {
                List<Zaldetor.Scale.Data.IData> listParam = recvData.objRecvData as List<Zaldetor.Scale.Data.IData>;

                if (listParam.Count > 0)
                {
                    foreach (Zaldetor.Scale.Data.Structure.Parameter_and_menu recv in listParam)
                    {
                        foreach (DataGridViewRow row in this.dgvParamList.Rows)
                        {
                            // Every matching row is updated, so an ID that appears in both the
                            // parameter and the menu list has both of its rows updated.
                            if ((ushort)row.Cells[COL_ID].Value == recv.nNo)
                            {
                                row.Cells[COL_VALUE].Value = recv.obValue;
                            }
                        }
                    }
                }
            }
        }
        #endregion Overrided - ReceiveDataFromMain

        #region Overrided - LoadCaption
        /// <summary>
        /// Sets the button text from the caption table, with the English text as the fallback.
        /// </summary>
        public void LoadCaption()
        {
            this.btnOpenROMFile.Text = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ParameterForm,
                                                            "BTN_OPEN_ROM_FILE",
                                                            "Open Parameter File...");
        }
        #endregion Overrided - LoadCaption

        #region Overrided - ConfirmCloseForm
        /// <summary>
        /// Never blocks closing; unsaved grid edits are not checked.
        /// </summary>
        public bool ConfirmCloseForm()
        {
            return true;
        }
        #endregion Overrided - ConfirmCloseForm

        /// <summary>
        /// Sends the checked rows that have values to the scale. A scan notes whether ID 1910
        /// (DF_SCALE_IP) is among them and whether any value is empty. A confirmation message is
        /// then shown for whichever of those cases applies, and answering No sends nothing. When
        /// neither case applies, the data is sent without asking.
        /// </summary>
        private void StartParameterDownload()
        {
            TransType tran = TransType.SEND_REQUEST_DATA_TYPE2;

            AppDefines.DataType dataType = AppDefines.DataType.PARAMETER;

            object objDownload = this.GetParametersToSend(this.dgvParamList.DataSource as DataTable);
            Zaldetor.Scale.Data.Structure.Parameter_and_menu para;
            bool blContains1910 = false;
            bool blExistEmptyValue = false;
            // The loop stops at the first 1910 entry, so empty values are only detected in entries
            // before it. A value that is not a string, such as DBNull, also counts as empty,
            // because "as string" yields null.
            foreach (Zaldetor.Scale.Data.IData data in objDownload as Zaldetor.Scale.Data.IData[])
            {
                para = data as Zaldetor.Scale.Data.Structure.Parameter_and_menu;
                if (para != null && para.nNo == 1910)
                {
                    blContains1910 = true;
                    break;
                }
                if (para != null && string.IsNullOrEmpty(para.obValue as string))
                {
                    blExistEmptyValue = true;
                }
            }

            if (blContains1910 && !blExistEmptyValue)
            {
                if (MessageBox.Show(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ParameterForm,
                                                                  "MSG_IP_CHANGE",
                                                                  "[1910] IP Address can be changed!\nDo you want to continue?"),
                                                                    Application.ProductName,
                                                                    MessageBoxButtons.YesNo,
                                                                    MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    this.m_frmMain.SendTransDataToScale(tran, dataType, objDownload);
                    return;
                }
            }
            else if (!blContains1910 && blExistEmptyValue)
            {
                if (MessageBox.Show(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ParameterForm,
                                                                  "MSG_EXIST_EMPTY_VALUE",
                                                                  "Empty Value Exist!\nDo you want to continue?"),
                                                                    Application.ProductName,
                                                                    MessageBoxButtons.YesNo,
                                                                    MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    this.m_frmMain.SendTransDataToScale(tran, dataType, objDownload);
                    return;
                }
            }
            else if (blContains1910 && blExistEmptyValue)
            {
                if (MessageBox.Show(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ParameterForm,
                                                                  "MSG_IP_CHANGE_EXIST_EMPY_VALUE",
                                                                  "[1910] IP Address can be changed and Empty Value Exist!\nDo you want to continue?"),
                                                                    Application.ProductName,
                                                                    MessageBoxButtons.YesNo,
                                                                    MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    this.m_frmMain.SendTransDataToScale(tran, dataType, objDownload);
                    return;
                }
            }
            else
            {
                this.m_frmMain.SendTransDataToScale(tran, dataType, objDownload);
                return;
            }
        }

        /// <summary>
        /// Builds an ID-only request for every checked row and passes it to the host; the values
        /// arrive later in ReceiveDataFromMain.
        /// </summary>
        private void StartParameterUpload()
        {
            TransType tran = TransType.REQUEST_DATA_TYPE2;

            AppDefines.DataType dataType = AppDefines.DataType.PARAMETER;

            object objDownload = this.GetParametersToReceive(this.dgvParamList.DataSource as DataTable);

            this.m_frmMain.SendTransDataToScale(tran, dataType, objDownload);
        }

        /// <summary>
        /// A row is sent only if its check cell parses as true, its ID parses as uint, its Value
        /// isn't null and Parameter_and_menu.ContainsParameter accepts the ID. Each item carries
        /// the raw cell value. A null table, or one with no rows or columns, gives an empty array.
        /// </summary>
        private Zaldetor.Scale.Data.IData[] GetParametersToSend(DataTable tblParam)
        {
            List<Zaldetor.Scale.Data.IData> listParam = new List<Zaldetor.Scale.Data.IData>();

            if (tblParam != null && tblParam.Rows.Count > 0 && tblParam.Columns.Count > 0)
            {
                uint nNo = 0;
                bool blValue = false;
                Zaldetor.Scale.Data.Structure.Parameter_and_menu para = null;

                foreach (DataRow row in tblParam.Rows)
                {
                    if (bool.TryParse(row[COL_CHECK].ToString(), out blValue) && blValue &&
                        uint.TryParse(row[COL_ID].ToString(), out nNo) && row[COL_VALUE] != null &&
                        Zaldetor.Scale.Data.Structure.Parameter_and_menu.ContainsParameter(nNo))
                    {
                        para = new Zaldetor.Scale.Data.Structure.Parameter_and_menu();
                        para.nNo = nNo;
                        para.obValue = row[COL_VALUE];
                        // Every parameter that is sent is flagged to reboot the scale.
                        para.blRebootScale = true;
                        listParam.Add(para);
                    }
                }
            }

            return listParam.ToArray();
        }

        /// <summary>
        /// Uses the same row filter as GetParametersToSend, except that IDs parse as UInt16. The
        /// items carry only the ID, so the scale answers with the values.
        /// </summary>
        private Zaldetor.Scale.Data.IData[] GetParametersToReceive(DataTable tblParam)
        {
            List<Zaldetor.Scale.Data.IData> listParam = new List<Zaldetor.Scale.Data.IData>();

            if (tblParam != null && tblParam.Rows.Count > 0 && tblParam.Columns.Count > 0)
            {
                UInt16 nNo = 0;
                bool blValue = false;
                Zaldetor.Scale.Data.Structure.Parameter_and_menu para = null;

                foreach (DataRow row in tblParam.Rows)
                {
                    if (bool.TryParse(row[COL_CHECK].ToString(), out blValue) && blValue &&
                        UInt16.TryParse(row[COL_ID].ToString(), out nNo) && row[COL_VALUE] != null &&
                        Zaldetor.Scale.Data.Structure.Parameter_and_menu.ContainsParameter(nNo))
                    {
                        para = new Zaldetor.Scale.Data.Structure.Parameter_and_menu();
                        para.nNo = nNo;
                        listParam.Add(para);
                    }
                }
            }

            return listParam.ToArray();
        }


        /// <summary>
        /// Lays a checkbox over the header cell of column 0. It is moved down by a quarter of the
        /// cell height and right by a quarter of the width plus one pixel. For a 30x28 cell that is
        /// 8 px right and 7 px down.
        /// </summary>
        private void AddCheckboxOnDatagridviewHeader(DataGridView dgv)
        {
            Rectangle rect = dgv.GetCellDisplayRectangle(0, -1, true);
            CheckBox cbx = new CheckBox();
            // AutoCheck is off, so the box only changes when CheckBoxHeader_Click flips it after
            // updating the rows.
            cbx.AutoCheck = false;
            cbx.Name = "checkboxHeader";
            cbx.Size = new Size(18, 18);
            cbx.BackColor = dgv.ColumnHeadersDefaultCellStyle.BackColor;
            rect.Y = rect.Location.Y + (rect.Height >> 2);
            rect.X = rect.Location.X + (rect.Width >> 2) + 1;
            cbx.Location = rect.Location;
            cbx.Click += new EventHandler(this.CheckBoxHeader_Click);
            dgv.Controls.Add(cbx);
        }

        /// <summary>
        /// When the box is unchecked or indeterminate, every row is checked and tinted. When it is
        /// checked, every row is cleared and its tint removed. The box state is then flipped by
        /// hand, and RefreshEdit redraws a cell that is in edit mode.
        /// </summary>
        private void CheckBoxHeader_Click(object sender, EventArgs e)
        {
            CheckBox cbx = (CheckBox)sender;

            switch (cbx.CheckState)
            {
                case (CheckState.Unchecked):
                case (CheckState.Indeterminate):
                    // check
                    foreach (DataGridViewRow row in this.dgvParamList.Rows)
                    {
                        row.Cells["V"].Value = true;
                        row.DefaultCellStyle.BackColor = AppStyle.GridStyle.CheckedRowColor;
                    }
                    break;
                case (CheckState.Checked):
                    foreach (DataGridViewRow row in this.dgvParamList.Rows)
                    {
                        row.Cells["V"].Value = false;
                        row.DefaultCellStyle.BackColor = Color.Empty;
                    }
                    break;
            }

            cbx.Checked = !cbx.Checked;
            this.dgvParamList.RefreshEdit();
        }

        /// <summary>
        /// Reads key=value lines into an ID-to-text map. A line is skipped when it doesn't split
        /// into exactly two parts or its key isn't a non-zero UInt16; for a repeated ID the first
        /// occurrence wins. ':' and "(Y/N)" are removed from the text, so "12=Use tare (Y/N):"
        /// gives 12 mapped to "Use tare". A missing file gives an empty map.
        /// </summary>
        private Dictionary<ushort, string> LoadListFile(string strFile)
        {
            Dictionary<UInt16, string> dicAllList = new Dictionary<UInt16, string>();

            if (File.Exists(strFile))
            {
                string[] strSplit = null;
                // No encoding is passed here, unlike LoadValueFile, which reads with
                // Encoding.Default.
                string[] strAllContent = File.ReadAllLines(strFile);
                UInt16 nValue = 0;

                foreach (string str in strAllContent)
                {
                    strSplit = AlteVik.Extensions.SplitCSVString(str, '=');

                    if (strSplit.Length == 2)
                    {
                        if (UInt16.TryParse(strSplit[0].Trim(), out nValue) && nValue != 0)
                        {
                            if (!dicAllList.ContainsKey(nValue))
                            {
                                dicAllList.Add(nValue, strSplit[1].Replace(":", string.Empty).Replace("(Y/N)", string.Empty).Trim());
                            }
                        }
                    }
                }
            }

            return dicAllList;
        }

        /// <summary>
        /// Replaces the contents of dicParam with key=value pairs from the file, read with
        /// Encoding.Default. The map is cleared first, so a missing file leaves it empty and
        /// returns false. Lines that don't split into two parts (such as a section header with no
        /// '='), and keys that aren't non-zero UInt16 values, are skipped. For a repeated ID the
        /// first value is kept.
        /// </summary>
        private bool LoadValueFile(string strFile, ref Dictionary<ushort, string> dicParam)
        {
            bool blResult = false;
            dicParam.Clear();

            if (File.Exists(strFile))
            {
                string[] strSplit = null;
                string[] strAllContent = File.ReadAllLines(strFile, Encoding.Default);
                UInt16 nValue = 0;

                foreach (string str in strAllContent)
                {
                    strSplit = AlteVik.Extensions.SplitCSVString(str, '=');

                    if (strSplit.Length == 2)
                    {
                        if (UInt16.TryParse(strSplit[0].Trim(), out nValue) && nValue != 0)
                        {
                            if (!dicParam.ContainsKey(nValue))
                            {
                                dicParam.Add(nValue, strSplit[1].Trim());
                            }
                        }
                    }
                }

                blResult = true;
            }

            return blResult;
        }

        /// <summary>
        /// Builds the grid's DataTable: one row per parameter entry, then one per menu entry. Each
        /// row starts unchecked and takes its menu code from dicID2MenuCode (empty if absent), the
        /// built-in caption, and its value from dicParamValue (empty if absent). An ID present in
        /// both lists yields two rows. Assigning DataSource fires dgvParamList_DataSourceChanged,
        /// which sizes the columns and adds the header checkbox.
        /// </summary>
        private void LoadParameterListOnGridview(Dictionary<ushort, Zaldetor.Scale.Data.Structure.PARAMETER_DATA> dicParamList, Dictionary<ushort, Zaldetor.Scale.Data.Structure.PARAMETER_DATA> dicMenuList, Dictionary<ushort, string> dicParamValue = null)
        {
            DataTable tbl = new DataTable();
            tbl.Columns.Add(COL_CHECK, typeof(bool));
            tbl.Columns.Add(COL_ID, typeof(UInt16));
            tbl.Columns.Add(COL_MENU, typeof(string));
            // Caption and Value are added without a type, so they are string columns.
            tbl.Columns.Add(COL_CAPTION);
            tbl.Columns.Add(COL_VALUE);

            DataRow row = null;
            string value = string.Empty;
            string menuCode = string.Empty;
            foreach (KeyValuePair<UInt16, Zaldetor.Scale.Data.Structure.PARAMETER_DATA> pData in dicParamList)
            {
                row = tbl.NewRow();
                Zaldetor.Scale.Data.Structure.PARAMETER_DATA pDataItem = pData.Value;
                row[COL_CHECK] = false;
                row[COL_ID] = pData.Key;
                row[COL_MENU] = Zaldetor.Scale.Data.Structure.dicID2MenuCode.TryGetValue(pData.Key, out menuCode) ? menuCode : string.Empty;
                row[COL_CAPTION] = pDataItem.strCaption;
                row[COL_VALUE] = dicParamValue != null && dicParamValue.TryGetValue(pData.Key, out value) ? value : string.Empty;

                tbl.Rows.Add(row);
            }

            foreach (KeyValuePair<UInt16, Zaldetor.Scale.Data.Structure.PARAMETER_DATA> pData in dicMenuList)
            {
                row = tbl.NewRow();
                Zaldetor.Scale.Data.Structure.PARAMETER_DATA pDataItem = pData.Value;
                row[COL_CHECK] = false;
                row[COL_ID] = pData.Key;
                row[COL_MENU] = Zaldetor.Scale.Data.Structure.dicID2MenuCode.TryGetValue(pData.Key, out menuCode) ? menuCode : string.Empty;
                row[COL_CAPTION] = pDataItem.strCaption;
                row[COL_VALUE] = dicParamValue != null && dicParamValue.TryGetValue(pData.Key, out value) ? value : string.Empty;

                tbl.Rows.Add(row);
            }

            this.dgvParamList.DataSource = tbl;
        }

        /// <summary>
        /// Overwrites the Caption cell of each row whose ID, converted by
        /// HandleRomFile.GetCaptionNoFromID, has an entry in dicCaption. An ID value that can't be
        /// converted is treated as 0. Unlike the PLU variants, no empty-caption check is made here.
        /// </summary>
        private void SetCaptionDataOnGridview(DataGridView dgvList, Dictionary<UInt16, CAPTION_DATA> dicCaption)
        {
            UInt16 CaptionNo = 0;
            CAPTION_DATA data;
            foreach (DataGridViewRow row in dgvList.Rows)
            {
                CaptionNo = HandleRomFile.GetCaptionNoFromID(row.Cells[COL_ID].Value.ToType<UInt16>(0));
                if (dicCaption.TryGetValue(CaptionNo, out data))
                {
                    row.Cells["Caption"].Value = data.strCaption;
                }
            }
        }

        /// <summary>
        /// PLU caption variant for a ROM source: the row ID is first mapped to a caption number,
        /// and empty captions are skipped so the built-in caption stays.
        /// </summary>
        private void SetPLUCaptionDataOnGridviewByRom(DataGridView dgvList, Dictionary<int, string> dicCaption)
        {
            UInt16 nCaptionNo = 0;
            string strCaption;
            foreach (DataGridViewRow row in dgvList.Rows)
            {
                nCaptionNo = HandleRomFile.GetCaptionNoFromID(row.Cells[COL_ID].Value.ToType<ushort>(0));
                if (dicCaption.TryGetValue(nCaptionNo, out strCaption))
                {
                    if (!string.IsNullOrEmpty(strCaption))
                    {
                        row.Cells[COL_CAPTION].Value = strCaption;
                    }
                }
            }
        }

        /// <summary>
        /// PLU caption variant for a CSV source. The map's keys are caption numbers taken from
        /// dicPLUFieldMappingInfo, and the row ID is used directly as the key, without
        /// GetCaptionNoFromID. Empty captions are skipped.
        /// </summary>
        private void SetPLUCaptionDataOnGridviewByCSV(DataGridView dgvList, Dictionary<int, string> dicCaption)
        {
            UInt16 nCaptionNo = 0;
            string strCaption;
            foreach (DataGridViewRow row in dgvList.Rows)
            {
                nCaptionNo = row.Cells[COL_ID].Value.ToType<ushort>(0);
                if (dicCaption.TryGetValue(nCaptionNo, out strCaption))
                {
                    if (!string.IsNullOrEmpty(strCaption))
                    {
                        row.Cells[COL_CAPTION].Value = strCaption;
                    }
                }
            }
        }

        /// <summary>
        /// Loads a user-chosen .prm file into m_dicReadParameterValue, remembers its path and
        /// rebuilds the grid through InitParameter so the values appear. The rebuild discards
        /// current grid edits and check marks. Cancelling the dialog changes nothing.
        /// </summary>
        private void LoadParameterValueFile()
        {
            OpenFileDialog ofd = new OpenFileDialog();

            ofd.Title = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ParameterForm, "OPEN_FILE_DIALOG_TITLE", "Select File to Open");
            ofd.Filter = "PRM File|*.prm";

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                this.LoadValueFile(ofd.FileName, ref this.m_dicReadParameterValue);

                this.m_strLastPRMFile = ofd.FileName;

                this.InitParameter();
            }
        }

        /// <summary>
        /// Saves to a known path; EndEdit first commits and validates any pending cell edit.
        /// </summary>
        private bool SaveParameterValueFile(string strFile)
        {
            this.dgvParamList.EndEdit();
            return this.SaveValueFile(strFile, this.dgvParamList.DataSource as DataTable);
        }

        /// <summary>
        /// Asks for a .prm path, with the dialog confirming any overwrite, and saves to it. Returns
        /// false on cancel or when the grid has no rows.
        /// </summary>
        private bool SaveAsParameterValueFile()
        {
            bool blResult = false;
            this.dgvParamList.EndEdit();

            SaveFileDialog sfd = new SaveFileDialog();

            sfd.Title = AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ParameterForm, "SAVE_FILE_DIALOG_TITLE", "Select File to Save");
            sfd.Filter = "PRM File|*.prm";

            sfd.CheckFileExists = false;
            sfd.CheckPathExists = true;
            sfd.OverwritePrompt = true;

            if (sfd.ShowDialog() == DialogResult.OK)
            {
                blResult = this.SaveValueFile(sfd.FileName, this.dgvParamList.DataSource as DataTable);
            }

            return blResult;
        }

        /// <summary>
        /// Writes every row, checked or not, as an INI entry in section ParameterValue, keyed by
        /// the ID with the value text as its value. On success the path becomes the remembered .prm
        /// file and the label is refreshed. A null or empty table writes nothing and returns false.
        /// </summary>
        private bool SaveValueFile(string strFile, DataTable tbl)
        {
            bool blResult = false;

            if (tbl != null && tbl.Rows.Count > 0)
            {
                int nID = 0;

                foreach (DataRow row in tbl.Rows)
                {
                    if (int.TryParse(row[COL_ID].ToString(), out nID) && row[COL_VALUE] != null)
                    {
                        WinAPI.SetInIValue("ParameterValue", ((int)nID).ToString(), row[COL_VALUE].ToString(), strFile);
                    }
                }

                this.m_strLastPRMFile = strFile;

                this.ShowCurrentFiles();

                blResult = true;
            }

            return blResult;
        }

        /// <summary>
        /// Shows the three remembered paths on separate lines of the label at the top of the form.
        /// </summary>
        private void ShowCurrentFiles()
        {
            this.lblFileIndicator.Text = string.Format("[Parameter] : {0}\n[PLU] : {1}\n[Data] : {2}",
                                                        this.m_strLastParameterFile,
                                                        this.m_strLastPLUFile,
                                                        this.m_strLastPRMFile);
        }

        /// <summary>
        /// Rebuilds the grid from the remembered files. If neither the parameter file nor the PLU
        /// file exists, every control except the open button is disabled and the grid is left as it
        /// was. Otherwise the rows are rebuilt, using the menu list for the country in the PLU file
        /// name, and captions are applied from the files. Parameter captions are applied last, so
        /// they win over PLU captions on the same row.
        /// </summary>
        private void InitParameter()
        {
            string strRomFile = this.m_strLastParameterFile;
            string strPLUFile = this.m_strLastPLUFile;

            // Both caption maps are reset so captions from an earlier file set never carry over.
            // With an unrecognised extension they stay empty and the built-in captions remain.
            this.m_dicCaptionData = new Dictionary<UInt16, CAPTION_DATA>();
            this.m_dicPLUCaptionData = new Dictionary<int, string>();

            if (File.Exists(strRomFile) || File.Exists(strPLUFile))
            {
                // A non-empty parameter path decides the branch by its own extension, even when
                // that file is missing and only the PLU file exists.
                string extension = !string.IsNullOrEmpty(strRomFile) ? Path.GetExtension(strRomFile) : Path.GetExtension(strPLUFile);

                foreach (Control control in this.Controls)
                {
                    control.Enabled = true;
                }

                // The loading dialog stays open until StopLoadingDlg at the end of this branch.
                this.m_frmMain.StartLoadingDlg("");
                this.ShowCurrentFiles();
                this.DoLoadParameterListOnGridview(GetCountry(strPLUFile));

                if (extension == FILE_ROM)
                {
                    // For a ROM source, both caption maps come from the ROM file, and the PLU CSV
                    // is not read.
                    HandleRomFile.GetCaptionDataFromRomFile(strRomFile, out this.m_dicCaptionData, out this.m_dicPLUCaptionData);
                    this.SetPLUCaptionDataOnGridviewByRom(this.dgvParamList, this.m_dicPLUCaptionData);
                }
                else if (extension == FILE_CSV)
                {
                    // In the CSV branch each file is read only when its path is set; a missing
                    // file still gives an empty map.
                    if (!string.IsNullOrEmpty(strPLUFile))
                    {
                        this.GetPLUCaptionDataFromCSVFile(strPLUFile, out this.m_dicPLUCaptionData);
                        this.SetPLUCaptionDataOnGridviewByCSV(this.dgvParamList, this.m_dicPLUCaptionData);
                    }

                    if (!string.IsNullOrEmpty(strRomFile))
                    {
                        this.GetCaptionDataFromCSVFile(strRomFile, out this.m_dicCaptionData);
                    }
                }

                this.SetCaptionDataOnGridview(this.dgvParamList, this.m_dicCaptionData);

                this.m_frmMain.StopLoadingDlg();
            }
            else
            {
                // No source file exists, so only the open button stays usable.
                foreach (Control control in this.Controls)
                {
                    control.Enabled = false;
                }

                this.btnOpenROMFile.Enabled = true;
            }
        }

        /// <summary>
        /// Chooses the menu list for the country and rebuilds the grid with the parameter list,
        /// that menu list and the loaded .prm values.
        /// </summary>
        private void DoLoadParameterListOnGridview(Country emCountry)
        {
            m_dicCombinedMenuList = GetCombinedDic(emCountry);
            this.LoadParameterListOnGridview(Zaldetor.Scale.Data.Structure.dicParameterList, m_dicCombinedMenuList, this.m_dicReadParameterValue);
        }

        /// <summary>
        /// On load, asks for source files when neither exists or a remembered path points to a
        /// missing file. The choice is stored only when at least one returned path is non-empty.
        /// The remembered .prm values are loaded if that file exists, then InitParameter builds the
        /// grid from the stored paths, not from these locals.
        /// </summary>
        private void frmParameter_Load(object sender, EventArgs e)
        {
            string strRomFile = this.m_strLastParameterFile;
            string strPLUFile = this.m_strLastPLUFile;
            string strPRMFile = this.m_strLastPRMFile;
            // For example, an empty ROM path with an existing PLU file skips the prompt, while a
            // ROM path whose file was deleted triggers it even if the PLU file exists.
            if ((!File.Exists(strRomFile) && !File.Exists(strPLUFile)) || (!string.IsNullOrEmpty(strRomFile) && !File.Exists(strRomFile)) || (!string.IsNullOrEmpty(strPLUFile) && !File.Exists(strPLUFile)))
            {
                this.GetParameterFile(ref strRomFile, ref strPLUFile);

                if (!string.IsNullOrEmpty(strRomFile) || !string.IsNullOrEmpty(strPLUFile))
                {
                    this.m_strLastParameterFile = strRomFile;
                    this.m_strLastPLUFile = strPLUFile;
                }
            }

            if (File.Exists(strPRMFile))
            {
                this.LoadValueFile(strPRMFile, ref this.m_dicReadParameterValue);
            }

            this.InitParameter();
        }

        /// <summary>
        /// Reads caption records from a parameter CSV. The file name must split on '_' into exactly
        /// four parts, the last being the code page with an optional "cp" prefix, so name_x_y_cp949
        /// is read with code page 949. An unknown code page makes Encoding.GetEncoding throw. The
        /// header must have 21 fields. Each later line is kept when its code is non-zero, its
        /// caption non-empty and its code not already present.
        /// </summary>
        private bool GetCaptionDataFromCSVFile(string strCSVFile, out Dictionary<UInt16, CAPTION_DATA> dicCaption)
        {
            bool blResult = false;
            dicCaption = new Dictionary<UInt16, CAPTION_DATA>();

            if (File.Exists(strCSVFile))
            {
                string[] arrSplitedValue = null;
                char cRegionDelimiter = char.MinValue;
                string strDelimiter = string.Empty;

                cRegionDelimiter = ',';

                strDelimiter = '_'.ToString();

                arrSplitedValue = AlteVik.Extensions.SplitCSVString(Path.GetFileNameWithoutExtension(strCSVFile), strDelimiter[0]);

                if (arrSplitedValue.Length == 4)
                {
                    int nDecimal = 0;

                    if (int.TryParse(arrSplitedValue[arrSplitedValue.Length - 1].Replace(CODE_PAGE_PREFIX, ""), out nDecimal))
                    {
                        string[] strAllContent = File.ReadAllLines(strCSVFile, Encoding.GetEncoding(nDecimal));

                        if (AlteVik.Extensions.SplitCSVString(strAllContent[0], cRegionDelimiter).Length == DF_CSV_PARAMETER_FIELD_TOTAL_COUNT)
                        {
                            CAPTION_DATA captionData;

                            for (int ii = 1; ii < strAllContent.Length; ii++)
                            {
                                arrSplitedValue = AlteVik.Extensions.SplitCSVString(strAllContent[ii], cRegionDelimiter);
                                // GetCsvData rejects lines that don't have exactly 21 fields.
                                if (GetCsvData(arrSplitedValue, out captionData) && captionData.nCode != 0)
                                {
                                    if (!dicCaption.ContainsKey(captionData.nCode) && !string.IsNullOrEmpty(captionData.strCaption))
                                    {
                                        // The duplicate check runs first, so a rejected 0x1480 row
                                        // doesn't stop a later qualifying 0x1480 row from being
                                        // added.
                                        if ((captionData.nCode != DF_CATEGORY1_ENABLE_HEX)
                                            || ((captionData.nCode == DF_CATEGORY1_ENABLE_HEX)
                                                         && (captionData.bInputIType == DF_CATEGORY1_ENABLE_ITYPE_NUMERIC)))
                                        {
                                            dicCaption.Add(captionData.nCode, captionData);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return blResult;
        }

        /// <summary>
        /// Reads PLU field captions from a PLU CSV. The file name must split on '_' into five or
        /// six parts with the code page last; GetCountry reads the fourth part of the same name.
        /// The header must have 12 fields. Each data line with 12 fields and a non-empty fifth
        /// field is mapped through dicPLUFieldMappingInfo to a caption number, and its fourth field
        /// becomes that caption.
        /// </summary>
        private bool GetPLUCaptionDataFromCSVFile(string strCSVFile, out Dictionary<int, string> dicPLUCaption)
        {
            bool blResult = false;
            dicPLUCaption = new Dictionary<int, string>();

            if (File.Exists(strCSVFile))
            {
                string[] arrSplitedValue = null;
                char cRegionDelimiter = char.MinValue;
                string strDelimiter = string.Empty;

                cRegionDelimiter = ',';

                strDelimiter = '_'.ToString();

                arrSplitedValue = AlteVik.Extensions.SplitCSVString(Path.GetFileNameWithoutExtension(strCSVFile), strDelimiter[0]);

                if (arrSplitedValue.Length == 5 || arrSplitedValue.Length == 6)
                {
                    int nDecimal = 0;

                    if (int.TryParse(arrSplitedValue[arrSplitedValue.Length - 1].Replace(CODE_PAGE_PREFIX, ""), out nDecimal))
                    {
                        string[] strAllContent = File.ReadAllLines(strCSVFile, Encoding.GetEncoding(nDecimal));

                        // The first line is always treated as the header; the data lines are read
                        // only when it has the expected field count.
                        if (AlteVik.Extensions.SplitCSVString(strAllContent[0], cRegionDelimiter).Length == DF_CSV_PLU_FIELD_TOTAL_COUNT)
                        {
                            ushort nCaptionNo = 0;
                            ushort nTargetValue = 0;
                            for (int ii = 1; ii < strAllContent.Length; ii++)
                            {
                                arrSplitedValue = AlteVik.Extensions.SplitCSVString(strAllContent[ii], cRegionDelimiter);
                                if (arrSplitedValue.Length == DF_CSV_PLU_FIELD_TOTAL_COUNT && !string.IsNullOrEmpty(arrSplitedValue[4]))
                                {
                                    // The fifth field is parsed as a ushort with 0 as the
                                    // fallback. Values of 0x8000 or more lose that offset, so
                                    // 32870 becomes 102, while 102 stays 102.
                                    nTargetValue = (AlteVik.Extensions.ConvertTo<ushort>(arrSplitedValue[4], 0) < DF_AND_CALCULATION_VALUE) ?
                                                        (AlteVik.Extensions.ConvertTo<ushort>(arrSplitedValue[4], 0)) :
                                                        (ushort)(AlteVik.Extensions.ConvertTo<ushort>(arrSplitedValue[4], 0) - DF_AND_CALCULATION_VALUE);
                                    if (Zaldetor.Scale.Data.Structure.dicPLUFieldMappingInfo.ContainsKey(nTargetValue))
                                    {
                                        // For a repeated caption number, the first row keeps its
                                        // caption.
                                        if (Zaldetor.Scale.Data.Structure.dicPLUFieldMappingInfo.TryGetValue(nTargetValue, out nCaptionNo) && !dicPLUCaption.ContainsKey((int)nCaptionNo))
                                        {
                                            // The first row that maps to a caption number
                                            // wins.
                                            dicPLUCaption.Add((int)nCaptionNo, arrSplitedValue[3]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return blResult;
        }

        /// <summary>
        /// Maps one split parameter CSV line onto a CAPTION_DATA. Fields 1, 6, 8, 9, 14 and 15 are
        /// read as hex and fields 10, 11 and 12 as decimal, each with 0 as the fallback. The
        /// caption is field 5. A line without exactly 21 fields returns false with a default
        /// record.
        /// </summary>
        private bool GetCsvData(string[] arrSplitedValue, out CAPTION_DATA captionData)
        {
            bool blResult = true;

            captionData = new CAPTION_DATA();

            if (arrSplitedValue.Length == DF_CSV_PARAMETER_FIELD_TOTAL_COUNT)
            {
                captionData.nCode = AlteVik.Extensions.ConvertHexStringTo<ushort>(arrSplitedValue[1], 0);
                captionData.strCaption = arrSplitedValue[5];
                captionData.nInputType = AlteVik.Extensions.ConvertHexStringTo<ushort>(arrSplitedValue[6], 0);
                captionData.nSaveAddr = AlteVik.Extensions.ConvertHexStringTo<uint>(arrSplitedValue[8], 0);
                captionData.nSubmenuID = AlteVik.Extensions.ConvertHexStringTo<ushort>(arrSplitedValue[9], 0);
                captionData.nInputLength = AlteVik.Extensions.ConvertTo<ushort>(arrSplitedValue[11], 0);
                // Field 12 is addressed through DF_CSV_PLU_FIELD_TOTAL_COUNT, whose value is 12.
                captionData.nInputDLength = AlteVik.Extensions.ConvertTo<ushort>(arrSplitedValue[DF_CSV_PLU_FIELD_TOTAL_COUNT], 0);
                captionData.nSubmenuN = 0;
                // The cast to byte keeps only the low 8 bits of the first character of field 13.
                captionData.bInputIType = !string.IsNullOrEmpty(arrSplitedValue[13]) ? (byte)arrSplitedValue[13][0] : (byte)0; // char
                captionData.bInputX = AlteVik.Extensions.ConvertTo<byte>(arrSplitedValue[10], 0);
                captionData.nInputMin = AlteVik.Extensions.ConvertHexStringTo<uint>(arrSplitedValue[14], 0);
                captionData.nInputMax = AlteVik.Extensions.ConvertHexStringTo<uint>(arrSplitedValue[15], 0);
            }
            else
            {
                blResult = false;
            }


            return blResult;
        }

        /// <summary>
        /// Returns RU when the PLU file name splits on '_' into five or six parts and the fourth
        /// part is exactly "RU", so plu_a_b_RU_cp1251 gives RU. A missing file, another part count
        /// or any other code gives None.
        /// </summary>
        private Country GetCountry(string strCSVFile)
        {
            Country emResult = Country.None;

            if (File.Exists(strCSVFile))
            {
                string[] arrSplitedValue = null;
                char cRegionDelimiter = char.MinValue;

                cRegionDelimiter = '_';

                arrSplitedValue = AlteVik.Extensions.SplitCSVString(Path.GetFileNameWithoutExtension(strCSVFile), cRegionDelimiter);

                if (arrSplitedValue.Length == 5 || arrSplitedValue.Length == 6)
                {
                    if (!string.IsNullOrEmpty(arrSplitedValue[3]))
                    {
                        switch (arrSplitedValue[3])
                        {
                            case COUNTRY_RU:
                                emResult = Country.RU;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }

            return emResult;
        }

        /// <summary>
        /// Runs whenever DataSource is assigned. It blanks the check column header, fixes the
        /// column widths and makes ID, Menu and Caption read-only, so only the check and Value
        /// cells can be edited. It then adds the header checkbox. It indexes the five named
        /// columns, so any table bound to the grid must have them.
        /// </summary>
        private void dgvParamList_DataSourceChanged(object sender, EventArgs e)
        {
            DataGridView dgv = sender as DataGridView;
            dgv.Columns[COL_CHECK].HeaderText = string.Empty;
            dgv.Columns[COL_CHECK].Width = 30;
            dgv.Columns[COL_ID].Width = 50;
            dgv.Columns[COL_MENU].Width = 50;
            dgv.Columns[COL_CAPTION].Width = 200;
            dgv.Columns[COL_VALUE].Width = 400;

            dgv.Columns[COL_ID].ReadOnly = true;
            dgv.Columns[COL_MENU].ReadOnly = true;
            dgv.Columns[COL_CAPTION].ReadOnly = true;
            this.AddCheckboxOnDatagridviewHeader(dgv);
        }

        /// <summary>
        /// Toggles the check cell of column 0 by hand, treating a null value as unchecked. A
        /// checked row is tinted and selected; an unchecked row loses its tint. EndEdit then
        /// commits the change. Clicks on the header row (-1) are ignored.
        /// </summary>
        private void dgvParamList_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 0 && e.RowIndex != -1)
            {
                DataGridView dgv = sender as DataGridView;
                DataGridViewCheckBoxCell cell = (DataGridViewCheckBoxCell)dgv.Rows[e.RowIndex].Cells["V"];
                cell.Value = !(cell.Value != null && (bool)cell.Value);

                if ((bool)cell.Value)
                {
                    dgv.Rows[e.RowIndex].DefaultCellStyle.BackColor = AppStyle.GridStyle.CheckedRowColor;
                    dgv.Rows[e.RowIndex].Selected = true;
                }
                else
                {
                    dgv.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.Empty;
                }

                dgv.EndEdit();
            }
        }

        /// <summary>
        /// Shows the file selection dialog, filled with the current paths. On OK, a non-empty
        /// parameter or PLU path from the dialog replaces both refs. Otherwise a ROM path goes into
        /// the parameter slot, together with the dialog's PLU path. If all paths are empty, a
        /// warning is shown and false is returned. Cancel returns true and leaves the refs
        /// unchanged.
        /// </summary>
        private bool GetParameterFile(ref string strParameterFile, ref string strPLUFile)
        {
            bool blResult = true;
            frmSelectParameterFile frmSelect = new frmSelectParameterFile(strParameterFile, strPLUFile);

            if (frmSelect.ShowDialog() == DialogResult.OK)
            {
                if (!string.IsNullOrEmpty(frmSelect.m_strParameterFile) || !string.IsNullOrEmpty(frmSelect.m_strPLUFile))
                {
                    strParameterFile = frmSelect.m_strParameterFile;
                    strPLUFile = frmSelect.m_strPLUFile;
                }
                else if (!string.IsNullOrEmpty(frmSelect.m_strROMFile))
                {
                    strParameterFile = frmSelect.m_strROMFile;
                    strPLUFile = frmSelect.m_strPLUFile;
                }
                else
                {
                    MessageBox.Show(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.ParameterForm,
                        "MSG_PARAMETER_NOT_SELECTED",
                        "Parameter file is not Selected"),
                        Application.ProductName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    blResult = false;
                }
            }

            return blResult;
        }

        /// <summary>
        /// Handles the open button. On success the paths are stored and the grid is rebuilt; when
        /// nothing was selected, the stored paths are cleared and the current rows removed. Because
        /// cancel counts as success, it stores the same paths again and rebuilds the grid.
        /// </summary>
        private void DoInitParameter()
        {
            string strRomFile = this.m_strLastParameterFile;
            string strPLUFile = this.m_strLastPLUFile;
            if (GetParameterFile(ref strRomFile, ref strPLUFile))
            {
                this.m_strLastParameterFile = strRomFile;
                this.m_strLastPLUFile = strPLUFile;
                this.InitParameter();
            }
            else
            {
                this.m_strLastParameterFile = string.Empty;
                this.m_strLastPLUFile = string.Empty;
                DataTable tbl = this.dgvParamList.DataSource as DataTable;
                if (tbl != null)
                {
                    tbl.Rows.Clear();
                }
            }
        }

        private void btnOpenROMFile_Click(object sender, EventArgs e)
        {
            this.DoInitParameter();
        }

        /// <summary>
        /// Picks the rule for a parameter: network address IDs use IP parsing, and separator and
        /// category name IDs are strings. Any other ID follows the CSV I-type byte: 'S' is a
        /// string, and every other value, including 'Y' and 0, is numeric.
        /// </summary>
        private void GetInputTypeByParameter(ushort nID, byte bInputIType, ref InputType type)
        {
            switch (nID)
            {
                case DF_SCALE_IP:
                case DF_GATEWAY:
                case DF_SUBNET_MASK:
                case DF_REMOTE_IP:
                case DF_REMOTE_IP2:
                case DF_DNS1_IP:
                case DF_DNS2_IP:
                    type = InputType.IPAddress;
                    break;
                case DF_TIME_SEPARATOR_SIGN:
                case DF_DATE_SEPARATOR_SIGN:
                case DF_DATE_SEPARATOR:
                case DF_TIME_SEPARATOR:
                    type = InputType.String;
                    break;
                case DF_CATEGORY_NAME1:
                case DF_CATEGORY_NAME2:
                case DF_CATEGORY_NAME3:
                case DF_CATEGORY_NAME4:
                    type = InputType.String;
                    break;
                default:
                    switch (bInputIType)
                    {
                        case (byte)'S':
                            type = InputType.String;
                            break;
                        case (byte)'N':
                        case (byte)'Y':
                        default:
                            type = InputType.Number;
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Sets the rule for menu-only IDs. The listed PLU field IDs become numbers limited to 0..1
        /// with length 1. Any other ID becomes Yes/No, and its length, min and max are left
        /// untouched.
        /// </summary>
        private void GetInputInfoByPLU(ushort nID, ref InputType type, ref UInt16 nInputLength, ref UInt64 nInputMin, ref UInt64 nInputMax)
        {
            switch (nID)
            {
                case DF_DEPARTMENT_NO:
                case DF_PLU_NO:
                case DF_PLU_TYPE:
                case DF_NAME:
                case DF_NAME2:
                case DF_NAME3:
                case DF_GROUP_NO:
                case DF_LABEL_NO:
                case DF_AUX_LABEL_NO:
                case DF_ORIGIN_NO:
                case DF_UNIT_WEIGHT:
                case DF_FIXED_WEIGHT:
                case DF_ITEM_CODE:
                case DF_PIECES:
                case DF_QTY_UNIT_NO:
                case DF_USE_FIXED_PRICE_TYPE:
                case DF_PRICE:
                case DF_SPECIAL_PRICE:
                case DF_TARE:
                case DF_TARE_NO:
                case DF_BARCODE_NO:
                case DF_BARCODE2_NO:
                case DF_PRODUCED_DATE:
                case DF_PACKED_DATE:
                case DF_PACKED_TIME:
                case DF_SELL_BY_DATE:
                case DF_KEY_PRESSED_ERROR:
                case DF_INGREDIENT_NO:
                case DF_NETWORK_CHECK_ERROR:
                case DF_BONUS:
                case DF_NUTRIFACT_NO:
                case DF_CHECK_MEMORY_TABLE_ERROR:
                case DF_INIT_AD_MODULE_ERROR:
                case DF_REFERENCE_PLU_NO:
                case DF_COUPLED_PLU_DEPT:
                case DF_COUPLED_PLU_NO:
                case DF_OF_LINK_PLU:
                case DF_LINK_PLU1_DEPT:
                case DF_LINK_PLU1_NO:
                case DF_LINK_PLU2_DEPT:
                case DF_LINK_PLU2_NO:
                case DF_INGREDIENT_TEXT:
                case DF_IMAGE_FILE:
                case DF_SHORTCUT_NAME:
                    type = InputType.Number;
                    nInputLength = 1;
                    nInputMin = 0;
                    nInputMax = 1;
                    break;
                default:
                    type = InputType.YesNo;
                    break;
            }
        }

        /// <summary>
        /// Normalises the Value cell after an edit, but only once caption data has been loaded. The
        /// rule comes from the caption record when the ID's caption number is in m_dicCaptionData;
        /// for IDs found only in the menu list it comes from GetInputInfoByPLU. With no rule the
        /// text is written back unchanged. The row is taken from CurrentCell rather than from e.
        /// </summary>
        private void dgvParamList_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (m_dicCaptionData != null && m_dicCaptionData.Count > 0)
            {
                DataGridView dgv = sender as DataGridView;
                UInt16 nID = dgv.Rows[dgv.CurrentCell.RowIndex].Cells[COL_ID].Value.ToType<ushort>(0);
                UInt16 nCaptionNo = HandleRomFile.GetCaptionNoFromID(nID);
                CAPTION_DATA data;

                InputType emType = InputType.None;
                byte bInputIType = 0;
                UInt16 nInputLength = 0;
                UInt64 nInputMin = 0;
                UInt64 nInputMax = 0;

                // IDs found in neither list keep InputType.None and are not adjusted.
                if (this.m_dicCombinedMenuList.ContainsKey(nID) || Zaldetor.Scale.Data.Structure.dicParameterList.ContainsKey(nID))
                {
                    // Caption records are keyed by caption number, which is why the ID was
                    // converted with GetCaptionNoFromID.
                    if (m_dicCaptionData.TryGetValue(nCaptionNo, out data))
                    {
                        // Parameter means m_dicCaptionData
                        bInputIType = data.bInputIType;
                        nInputLength = data.nInputLength;
                        nInputMin = data.nInputMin;
                        nInputMax = data.nInputMax;

                        this.GetInputTypeByParameter(nID, bInputIType, ref emType);
                    }
                    else
                    {
                        // Parameter-list IDs without a caption record also stay None; only
                        // menu-only IDs get PLU rules.
                        if (!Zaldetor.Scale.Data.Structure.dicParameterList.ContainsKey(nID) && this.m_dicCombinedMenuList.ContainsKey(nID))
                        {
                            this.GetInputInfoByPLU(nID, ref emType, ref nInputLength, ref nInputMin, ref nInputMax);
                        }
                    }

                }

                string value = dgv.Rows[dgv.CurrentCell.RowIndex].Cells["Value"].Value.ToType<string>(string.Empty);
                switch (emType)
                {
                    case InputType.Number:
                        // The text is parsed as UInt32, giving 0 when parsing fails, and clamped
                        // to [min, max]. With min 1 and max 99, "150" gives 99 and "abc" gives 1.
                        // If max is below min, the result is min.
                        if (nID != DF_FEED_ADJUSTMENT)
                        {
                            UInt32 nValue = 0;
                            UInt32.TryParse(value, out nValue);
                            value = Math.Max(Math.Min((ulong)nValue, nInputMax), nInputMin).ToString();
                        }
                        else
                        {
                            // Feed adjustment allows negative values: "-350" becomes -200, and
                            // "abc" becomes 0.
                            int nValue = 0;
                            int.TryParse(value, out nValue);
                            value = Math.Max(Math.Min(nValue, 200), -200).ToString();
                        }
                        break;
                    case InputType.String:
                        // Text longer than the input length, counted in bytes of the application
                        // language's encoding, is cut to that many bytes. With length 4 and a
                        // single-byte encoding, "ABCDEF" gives "ABCD".
                        byte[] bytes = Encoding.GetEncoding(AppInformation.AppLanguageCode).GetBytes(value);

                        if (bytes.Length > nInputLength)
                        {
                            value = Encoding.GetEncoding(AppInformation.AppLanguageCode).GetString(bytes, 0, nInputLength);
                        }
                        break;
                    case InputType.IPAddress:
                        IPAddress ip = null;
                        if (!IPAddress.TryParse(value, out ip))
                        {
                            value = "000.000.000.000";
                        }
                        break;
                    case InputType.YesNo:
                        // Yes/No accepts only "0" or "1"; anything else empties the cell.
                        if (value != "0" && value != "1")
                        {
                            value = string.Empty;
                        }
                        break;
                }


                dgv.Rows[dgv.CurrentCell.RowIndex].Cells["Value"].Value = value;
                dgv.RefreshEdit();
            }
        }

        /// <summary>
        /// Returns the shared dicMenuList itself for every country except RU. For RU a new
        /// dictionary merges it with dicMenuListRU, and ToDictionary throws if both contain the
        /// same key. KR, US and TR get the default list.
        /// </summary>
        private Dictionary<ushort, Zaldetor.Scale.Data.Structure.PARAMETER_DATA> GetCombinedDic(Country emCountry)
        {
            Dictionary<ushort, Zaldetor.Scale.Data.Structure.PARAMETER_DATA> dicRet = Zaldetor.Scale.Data.Structure.dicMenuList;
            switch (emCountry)
            {
                case Country.RU:
                    dicRet = Zaldetor.Scale.Data.Structure.dicMenuList.Concat(Zaldetor.Scale.Data.Structure.dicMenuListRU).ToDictionary(d => d.Key, d => d.Value);
                    break;
                case Country.KR:
                    break;
                case Country.US:
                    break;
                case Country.TR:
                    break;
                default:
                    break;
            }

            return dicRet;
        }
    }
}

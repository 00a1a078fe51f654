using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using AlteVik;
using DBManager;
using KeyPad;
using static Zaldetor.Scale.Data;         // PLU 이미지 여부 Flag
using static Zaldetor.Scale.Data.Structure;     // PLU 이미지 저장 데이터

using AlteVik.AppDefines;
using AlteVik.AppScale;
using System.Diagnostics.PerformanceData;
using CommManager;
using System.Drawing.Imaging;

namespace CL_Works_Pro
{
    public partial class frmKeyPad : Form, IDataTransaction
    {
        #region Constants

        // GridView - Page
        private const string COLUMN_PAGE_CHECK = "colPageChk";
        private const string COLUMN_PAGE_CODE = "colPageCode";
        private const string COLUMN_PAGE_NAME = "colPageName";

        // GridView - Category
        private const string COLUMN_CATEGORY_CHECK = "colCategoryChk";
        private const string COLUMN_CATEGORY_CODE = "colCategoryCode";
        private const string COLUMN_CATEGORY_NAME = "colCategoryName";
        private const string COLUMN_CATEGORY_IMAGE_NAME = "colCategoryImageName";
        private const string COLUMN_CATEGORY_CHECK_USE_CATEGORY = "colUseCategoryChk";

        // ItemList - Combo box
        public const string DISPLAY_MEMBER_NAME = "Name";
        public const string VALUE_MEMBER_ID = "ID";

        // Image List - Data table
        public const string COL_FILENAME = "Filename";

        public const string TAB_IMAGELIST_FILE = "tabFile";
        public const string TAB_IMAGELIST_EDIT = "tabEdit";
        public const string TAB_IMAGELIST_CATEGORYPAGE = "tabCategoryPage";

        public const string TAB_ITEM_PLU = "tabPLU";
        public const string TAB_ITEM_FUNCTION = "tabFunction";

        const int IMAGE_LIST_MAX_INDEX = 999;

        private const string IMPORT_TYPE_EXCEL97_2003 = "*.xls";
        private const string IMPORT_TYPE_PLU = "*.plu";
        private const string IMPORT_TYPE_CSV = "*.csv";
        private const string IMPORT_TYPE_TXT = "*.txt";
        private const string IMPORT_TYPE_DAT = "*.dat";
        private const string IMPORT_TYPE_EXCEL = "*.xlsx";

        private const int PRINT_LOWER_MARGIN_HEIGHT = 25;
        #endregion

        #region Definitions
        /// <summary>
        /// 현재 선택된 PLU 데이터 아이디
        /// </summary>
        private int m_nDBID;                // ID

        private DataTable m_tblPLUData;

        /// <summary>
        /// DepartmentAndGroup 데이터 테이블
        /// </summary>
        private DataTable m_tblDeptData;

        /// <summary>
        /// Tare 테이블
        /// </summary>
        private DataTable m_tblTareData;

        /// <summary>
        /// CategoryGroup 데이터 테이블
        /// </summary>
        private DataTable m_tblCategoryData;

        /// <summary>
        /// 저울 정보 리스트
        /// </summary>
        private List<ScaleInfo> m_lstScaleList;

        private CtrlKeyMain[][] m_ArrCtrlSpeedKey = null;
        private CtrlKeyMain[][] m_ArrCtrlFunctionKey = null;
        private CtrlKeyMain[][] m_ArrCtrlExtensionKey = null;

        /// <summary>
        /// 현재 편집 중인 키패드 데이터
        /// </summary>
        private IKeypadData m_currKeyPadData;

        private bool m_blDgvCategoryDragging;
        private bool m_blDgvFunctionListDraggin;
        private int m_pageNo;

        private frmStatusWindow m_dlgExcelStatus;
        private Bitmap m_bitmapImageToPrint;

        private IContainer components;
        private Panel pnlSpeedKey;
        private SplitContainer spnlMain;
        private Panel pnlExtensionKey;
        private Panel pnlFunctionKey;
        private Panel pnlKeyPad;
        private ImageList imageList;
        private ToolStrip toolStrip;
        private ToolStripButton btnFont;
        private ToolStripButton btnBackColor;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton btnLeft;
        private ToolStripButton btnCenter;
        private ToolStripButton btnRight;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton btnTop;
        private ToolStripButton btnMiddle;
        private ToolStripButton btnBottom;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton btnAddImage;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton btnClearKey;
        private ToolStripButton btnClearAllKey;
        private RadioButton rdoShift;
        private RadioButton rdoNormal;
        private Panel pnlEdit;
        private Label lblKeyTypeTitle;
        private Label lblKeyTextTitle;
        private TrackBar trackBarZoom;
        private Label lblZoomFactor;
        private Panel pnlZoom;
        private Panel pnlNormalShift;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripButton btnStyle;
        private ToolStripMenuItem menuMergeMenu;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton btnMerge;
        private ToolStripButton btnUnMerge;
        private FileSystemWatcher fileSystemWatcher;
        private ToolStripMenuItem menuStyle;
        private ToolStripMenuItem menuClearKey;
        private SplitContainer spnlRightMain;
        private ToolStripButton btnClearImage;
        private ToolStripMenuItem menuCopy;
        private ToolStripMenuItem menuPaste;
        private ToolStripSeparator toolStripSeparator6;
        private Label lblProductNoTitle;
        private TextBox txtProductNo;
        private ToolStripMenuItem menuDeleteKey;
        private ToolStripButton btnCut;
        private ToolStripButton btnCopy;
        private ToolStripButton btnPaste;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripButton btnEditImage;
        private ToolStripMenuItem menuCut;
        private ToolStripSeparator toolStripSeparator10;
        private RadioButton rdoProductNo;
        private RadioButton rdoShowPLU;
        private Panel pnlProductNo;
        private ToolStripMenuItem menuInsertKey;
        private ToolStripMenuItem menuInsertLeft;
        private ToolStripMenuItem menuInsertRight;
        private ToolStripButton btnDeleteKey;
        private ToolStripMenuItem imageToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem menuMerge;
        private ToolStripMenuItem menuUnMerge;
        private ToolStripMenuItem menuImage;
        private ToolStripMenuItem menuAddImage;
        private ToolStripMenuItem menuEditImage;
        private ToolStripMenuItem menuClearImage;
        private ToolStripMenuItem menuFont;
        private ToolStripMenuItem menuBackColor;
        private ToolStripButton btnInsertLeft;
        private ToolStripButton btnInsertRight;
        private ToolStripSeparator toolStripSeparator13;
        private ListBox lstImageName;
        private Button btnUpdate;
        private PageCategorySelecter pageCategorySelecter;
        private TabPage tabFile;
        private ReDesignDateGridView dgvFileList;
        private TabPage tabEdit;
        private TabControl tabItem;
        private TabPage tabPLU;
        private ReDesignDateGridView dgvItemList;
        private Panel pnlStoreGroup;
        private TextBox txtSearch;
        private ComboBox cmbSearchType;
        private TabPage tabFunction;
        private ReDesignDateGridView dgvFunctionList;
        private Panel panel1;
        private ComboBox cmbFunction;
        private ContextMenuStrip contextMenuStripFileList;
        private ToolStripMenuItem deleteFileToolStripMenuItem;
        private Label lblKeyType;
        private ReDesignDateGridView dgvCategory;
        private Button btnCategoryDelete;
        private Button btnCategoryAdd;
        private Button btnCategoryEdit;
        private TabControl tabLeft;
        private TabPage tabCategoryPage;
        private SplitContainer spnlCategory;
        private ReDesignDateGridView dgvPage;
        private Button btnPageDelete;
        private Button btnPageAdd;
        private Panel pnlCategory;
        private Panel pnlPage;
        private Label lblSelectedPage;
        private Button btnPageEdit;
        private Label lblCategory;
        private Label lblSelectedCategory;
        private Label lblPage;
        private Label lblSelectedCategory2;
        private Label lblCategory2;
        private ImageList tabImageList;
        private CheckBox chkIndexCategory;
        private DataGridViewCheckBoxColumn colCategoryChk;
        private DataGridViewTextBoxColumn colCategoryCode;
        private DataGridViewTextBoxColumn colCategoryName;
        private DataGridViewTextBoxColumn colCategoryImageName;
        private DataGridViewCheckBoxColumn colPageChk;
        private DataGridViewTextBoxColumn colPageCode;
        private DataGridViewTextBoxColumn colPageName;
        private ContextMenuStrip contextMenuStripCategory;
        private ToolStripMenuItem editCategoryToolStripMenuItem;
        private ToolStripMenuItem deleteCategoryToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator14;
        private ContextMenuStrip contextMenuStripPage;
        private ToolStripMenuItem editPageToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator15;
        private ToolStripMenuItem deletePageToolStripMenuItem;
        private Label lblKeyValue;
        private Label lblKeyValueTitle;
        private Button btnPLUAutoAssignment;
        private ToolStripButton btnPresetLayoutMerge;
        private CheckBox chkUseSubCategory;
        private TextBox txtKeyText;
        private Button btnChangingKeyText;
        private Label lblKeyText;

        /// <summary>
        /// 데이터전송 관련
        /// </summary>
        /// <param name="functions"></param>
        /// <returns></returns>
        public bool SendDataToMain(AppFuncCode functions)
        {
            var result = true;
            // 키패드 데이터 다운로드
            switch (functions)
            {
                // Send, save and cancel all pass through the same dispatcher. Whatever
                // StartKeyPadTransmit returns is ignored, so this method returns true once the
                // function code matches one of these cases.
                case AppFuncCode.SEND_KEY_PAD_DATA:     // 저울전송
                case AppFuncCode.SAVE_KEY_PAD_DATA:     // 파일저장
                case AppFuncCode.CANCEL_KEY_PAD_EDIT:        // 키패드취소
                    StartKeyPadTransmit(functions);
                    break;
            }
            return result;
        }

        /// <summary>
        /// 키패드 전송
        /// </summary>
        /// <param name="funtion"></param>
        /// <returns></returns>
        private int StartKeyPadTransmit(AppFuncCode funtion)
        {
            int nRet = 0;

            // With no layout loaded, nothing is sent and the result is 0. The helpers below read
            // m_currKeyPadData.Model without a null check, so this guard has to come first.
            if (m_currKeyPadData == null)
            {
                return nRet;
            }

            // KeyPadDataV2 is tested before KeyPadData so that a V2 layout always goes through the
            // category-based path. If KeyPadDataV2 derives from KeyPadData, swapping these checks
            // would send V2 data down the older path.
            if (m_currKeyPadData is KeyPadDataV2)
            {
                nRet = TransmitKeypadV2(funtion);
            }
            else if (m_currKeyPadData is KeyPadData)
            {
                // CL8000 layouts that are not V2 go through the dialog-and-packet path in
                // ProcSendKeyPad. Every other non-V2 model uses TransmitKeypad.
                if (m_currKeyPadData.Model == ScaleModel.CL8000)
                {
                    nRet = ProcSendKeyPad(funtion, DataType.SCALE);
                }
                else
                {
                    nRet = TransmitKeypad(funtion);
                }
            }
            return nRet;
        }

        /// <summary>
        /// 키패드 전송처리
        /// </summary>
        /// <param name="funtionCode"></param>
        /// <param name="rcvDataType"></param>
        /// <returns></returns>
        private int ProcSendKeyPad(AppFuncCode funtionCode, DataType rcvDataType = DataType.SCALE)
        {
            int nRet = 0;

            DialogResult dialogResult = DialogResult.Cancel;
            int nSelKeyset = 0;
            // For CL8000, only a send asks the user to pick a category. Save and cancel skip the
            // dialog and act as if it were confirmed, with nSelKeyset left at 0.
            if (m_currKeyPadData.Model == ScaleModel.CL8000)
            {
                if (funtionCode == AppFuncCode.SEND_KEY_PAD_DATA)
                {
                    frmCategorySelector frmSeletedCategory = new frmCategorySelector();
                    frmSeletedCategory.ShowDialog();
                    dialogResult = frmSeletedCategory.DialogResult;
                    nSelKeyset = frmSeletedCategory.nSelCategory;
                }
                else
                {
                    dialogResult = DialogResult.OK;
                }
            }
            else
            {
                // For other models, ProcSelectKeySetDialog shows the key-set dialog only when
                // sending. When saving, it sets the result to OK without showing the dialog, so
                // the default KeySet of the dialog is used.
                frmSelectKeySet frmSlectedKeySet = ProcSelectKeySetDialog(funtionCode);
                dialogResult = frmSlectedKeySet.DialogResult;
                nSelKeyset = frmSlectedKeySet.KeySet;
            }

            if (dialogResult == DialogResult.OK)
            {
                // 로딩창
                ShowLoading("");

                // 전송 타입 결정
                TransType transType = GetTransType(funtionCode);

                // The packet is built while the loading window is up. The window is hidden before
                // sending because SendKeyPadData may open its own UI through the main form.
                object[] objSendKeyPadData = GetSendKeyPadData(transType, nSelKeyset);

                HideLoading();

                SendKeyPadData(transType, objSendKeyPadData);

                // 키패드 파일저장이면,
                if (funtionCode == AppFuncCode.SAVE_KEY_PAD_DATA)
                {
                    // Reading the layout back for a file save marks the form as modified, so the
                    // saved data is treated as a pending change.
                    m_blModified = true;
                }
            }

            return nRet;
        }

        /// <summary>
        /// 코드값에 대한 DataType 리턴
        /// </summary>
        /// <param name="dataType"></param>
        /// <returns></returns>
        private DataType GetDataType(DataType dataType)
        {
            // On CL8000 a SCALE request is changed to KEYPAD. Other data types, and all other
            // models, pass through unchanged.
            if (m_currKeyPadData.Model == ScaleModel.CL8000)
            {
                if (dataType == DataType.SCALE)
                {
                    dataType = DataType.KEYPAD;
                }
            }
            return dataType;
        }

        /// <summary>
        /// 전송대상 키패드 데이터 획득
        /// </summary>
        /// <param name="transType"></param>
        /// <param name="nSelKeySet"></param>
        /// <returns></returns>
        private object[] GetSendKeyPadData(TransType transType, int nSelKeySet)
        {
            object[] objSendKeyPadData = null;
            if (m_currKeyPadData.Model == ScaleModel.CL8000)
            {
                // The CL8000 packet is two slots: [0] holds the grid size, and [1] holds the key
                // data only for a send (TT1000). For a save (TT2000), slot [1] stays null because
                // the layout is read from the scale and not built here.
                objSendKeyPadData = new object[2];
                objSendKeyPadData[0] = GetKeyPadSizeData();

                if (transType == TransType.TT1000)
                {
                    objSendKeyPadData[1] = ProcMakeKeyPadData(transType, nSelKeySet);
                }
            }
            else
            {
                objSendKeyPadData = ProcMakeKeyPadData(transType, nSelKeySet);
            }
            return objSendKeyPadData;
        }

        private IData[] GetKeyPadSizeData()
        {
            IData[] data = new IData[1];
            KeyPadSize keySize = new KeyPadSize();
            // Rows and columns are copied from the grid size in the ScaleType name, for example
            // 11x7 gives nCol 11 and nRow 7. A type not listed leaves KeyPadSize at its defaults.
            switch (m_currKeyPadData.Type)
            {
                case KeyPad.ScaleType.CL8000_Standard_15in_full_11x7:
                    keySize.nCol = 11;
                    keySize.nRow = 7;
                    break;
                case KeyPad.ScaleType.CL8000_Standard_15in_full_9x6:
                    keySize.nCol = 9;
                    keySize.nRow = 6;
                    break;
                case KeyPad.ScaleType.CL8000_Standard_10in_full_8x6:
                case KeyPad.ScaleType.CL8000_Standard_15in_fixed_8x6:
                    keySize.nCol = 8;
                    keySize.nRow = 6;
                    break;
                case KeyPad.ScaleType.CL7200_Self_8x5:
                case KeyPad.ScaleType.CL8000_Self_8x5:
                    keySize.nCol = 8;
                    keySize.nRow = 5;
                    break;
                case KeyPad.ScaleType.CL8000_Standard_10in_full_7x5:
                case KeyPad.ScaleType.CL8000_Standard_15in_fixed_7x5:
                    keySize.nCol = 7;
                    keySize.nRow = 5;
                    break;
                case KeyPad.ScaleType.CL7200_Self_7x4:
                case KeyPad.ScaleType.CL8000_Standard_15in_full_7x4:
                case KeyPad.ScaleType.CL8000_Self_7x4:
                    keySize.nCol = 7;
                    keySize.nRow = 4;
                    break;
                case KeyPad.ScaleType.CL8000_Standard_10in_full_6x4:
                    keySize.nCol = 6;
                    keySize.nRow = 4;
                    break;
                case KeyPad.ScaleType.CL7200_Self_6x3:
                case KeyPad.ScaleType.CL8000_Self_6x3:
                    keySize.nCol = 6;
                    keySize.nRow = 3;
                    break;
                // This fixed 10-inch type puts the larger number on rows: 5 columns by 6 rows, not
                // 6 by 5.
                case KeyPad.ScaleType.CL8000_Standard_10in_fixed_5x6:
                    keySize.nCol = 5;
                    keySize.nRow = 6;
                    break;
                case KeyPad.ScaleType.CL8000_Standard_10in_full_5x4:
                case KeyPad.ScaleType.CL8000_Standard_15in_fixed_5x4:
                    keySize.nCol = 5;
                    keySize.nRow = 4;
                    break;
                case KeyPad.ScaleType.CL8000_Standard_15in_full_5x3:
                case KeyPad.ScaleType.CL8000_Self_5x3:
                    keySize.nCol = 5;
                    keySize.nRow = 3;
                    break;
                // Here too rows exceed columns: 4 columns by 5 rows.
                case KeyPad.ScaleType.CL8000_Standard_10in_fixed_4x5:
                    keySize.nCol = 4;
                    keySize.nRow = 5;
                    break;
                case KeyPad.ScaleType.CL8000_Standard_10in_full_4x3:
                case KeyPad.ScaleType.CL8000_Standard_15in_fixed_4x3:
                    keySize.nCol = 4;
                    keySize.nRow = 3;
                    break;
                case KeyPad.ScaleType.CL8000_Standard_15in_full_4x2:
                case KeyPad.ScaleType.CL8000_Self_4x2:
                    keySize.nCol = 4;
                    keySize.nRow = 2;
                    break;
                case KeyPad.ScaleType.CL8000_Standard_10in_fixed_3x3:
                    keySize.nCol = 3;
                    keySize.nRow = 3;
                    break;
                case KeyPad.ScaleType.CL8000_Standard_10in_full_3x2:
                case KeyPad.ScaleType.CL8000_Standard_15in_fixed_3x2:
                case KeyPad.ScaleType.CL8000_Self_3x2:
                    keySize.nCol = 3;
                    keySize.nRow = 2;
                    break;
                case KeyPad.ScaleType.CL8000_Standard_10in_fixed_2x2:
                    keySize.nCol = 2;
                    keySize.nRow = 2;
                    break;
                case KeyPad.ScaleType.CL8000_Self_2x1:
                    keySize.nCol = 2;
                    keySize.nRow = 1;
                    break;
                case KeyPad.ScaleType.CL8000_Self_1x1:
                    keySize.nCol = 1;
                    keySize.nRow = 1;
                    break;
                case KeyPad.ScaleType.CL8000_15INCH_EXTENDED_TYPE_7x5:
                    keySize.nCol = 7;
                    keySize.nRow = 5;
                    break;
                case KeyPad.ScaleType.CL8000_15INCH_EXTENDED_TYPE_6x4:
                    keySize.nCol = 6;
                    keySize.nRow = 4;
                    break;
                case KeyPad.ScaleType.CL8000_15INCH_EXTENDED_TYPE_5x3:
                    keySize.nCol = 5;
                    keySize.nRow = 3;
                    break;
                case KeyPad.ScaleType.CL8000_15INCH_EXTENDED_TYPE_4x2:
                    keySize.nCol = 4;
                    keySize.nRow = 2;
                    break;
                case KeyPad.ScaleType.CL8000_10INCH_EXTENDED_TYPE_5x4:
                    keySize.nCol = 5;
                    keySize.nRow = 4;
                    break;
                case KeyPad.ScaleType.CL8000_10INCH_EXTENDED_TYPE_4x4:
                    keySize.nCol = 4;
                    keySize.nRow = 4;
                    break;
                case KeyPad.ScaleType.CL8000_10INCH_EXTENDED_TYPE_3x3:
                    keySize.nCol = 3;
                    keySize.nRow = 3;
                    break;

                case KeyPad.ScaleType.CL8000_10INCH_EXTENDED_TYPE_3x2:
                    keySize.nCol = 3;
                    keySize.nRow = 2;
                    break;
            }

            data[0] = keySize;
            return data;
        }

        /// <summary>
        /// 저울로 데이터 전송
        /// </summary>
        /// <param name="transType"></param>
        /// <param name="objSendKeyPadData"></param>
        /// <returns></returns>
        private int SendKeyPadData(TransType transType, object[] objSendKeyPadData)
        {
            int nRet = 0;
            ScaleModel model = m_currKeyPadData.Model;
            switch (model)
            {
                case ScaleModel.CL7200:
                    nRet = m_frmMain.SendTransDataToScale(transType, DataType.KEY_CL7200, objSendKeyPadData);
                    break;
                case ScaleModel.CL8000:
                    // A transType other than TT1000 or TT2000 leaves DataType.NONE for the CL8000
                    // request.
                    DataType dataType = DataType.NONE;
                    if (transType == TransType.TT1000)
                    {
                        dataType = DataType.SETTING_KEYPAD;
                    }
                    else if (transType == TransType.TT2000)
                    {
                        dataType = DataType.BROWSE_KEYPAD;
                    }
                    nRet = m_frmMain.SendTransDataToScale(TransType.TT2001, dataType, objSendKeyPadData);
                    break;
            }
            return nRet;
        }

        /// <summary>
        /// 전송 가능한 형태로 키패드 데이터 전환
        /// </summary>
        /// <param name="transType"></param>
        /// <param name="nSelKeySet"></param>
        /// <returns></returns>
        private object[] ProcMakeKeyPadData(TransType transType, int nSelKeySet)
        {

            // The keys being edited on screen are written back into the layout before the packet
            // is built, so the current category and page are included.
            ApplyAllCtrlKeyData(m_nCurrCategoryIndex, m_nCurrPageIndex);
            Plu_ImageName[] arrPLUImageInfo;
            Plu_image[] arrPLUImages;
            if (m_currKeyPadData.Model == ScaleModel.CL8000)
            {
                MakePLUImageData8000(m_currKeyPadData, false, nSelKeySet, m_tblPLUData, out arrPLUImageInfo, out arrPLUImages);
            }
            else
            {
                MakePLUImageData(transType, m_currKeyPadData, false, nSelKeySet, out arrPLUImageInfo, out arrPLUImages);
            }


            // The result is three slots: [0] is the key layout, [1] is the PLU image name list,
            // and [2] is the image data, or null when there are no images. The image name list
            // from MakePLUImageData is passed into the layout builder, so it must be made first.
            object[] objData = new object[3];
            if (m_currKeyPadData.Model == ScaleModel.CL8000)
            {
                objData[0] = MakeTransmissionKeyPad8000Data(transType, m_currKeyPadData, false, nSelKeySet, arrPLUImageInfo);
            }
            else
            {
                objData[0] = MakeTransmissionKeyPadData(transType, m_currKeyPadData, false, nSelKeySet, arrPLUImageInfo);
            }
            objData[1] = arrPLUImageInfo;
            // An empty image array is sent as null and not as a zero-length array.
            objData[2] = arrPLUImages.Length > 0 ? arrPLUImages : null;
            return objData;
        }

        /// <summary>
        /// 전송 타입 획득
        /// </summary>
        /// <param name="funtionCode"></param>
        /// <returns></returns>
        private TransType GetTransType(AppFuncCode funtionCode)
        {
            // Only send and save have their own type. Any other code, such as cancel, gives
            // TT0000.
            TransType transType = TransType.TT0000;
            if (funtionCode == AppFuncCode.SEND_KEY_PAD_DATA)
            {
                transType = TransType.TT1000;
            }
            else if (funtionCode == AppFuncCode.SAVE_KEY_PAD_DATA)
            {
                transType = TransType.TT2000;
            }
            return transType;
        }

        /// <summary>
        /// 전송인 경우와 저장의 경우 얻는 설정에 따른 코드 처리
        /// </summary>
        /// <param name="funtionCode"></param>
        /// <returns></returns>
        private frmSelectKeySet ProcSelectKeySetDialog(AppFuncCode funtionCode)
        {
            frmSelectKeySet frmSelectKeySet = new frmSelectKeySet(m_currKeyPadData.Model, m_currKeyPadData.Type);
            if (funtionCode == AppFuncCode.SEND_KEY_PAD_DATA)
            {
                frmSelectKeySet.ShowDialog();
            }
            else if (funtionCode == AppFuncCode.SAVE_KEY_PAD_DATA)
            {
                // A save presets OK without showing the dialog, so callers treat it as confirmed.
                frmSelectKeySet.DialogResult = DialogResult.OK;
            }
            return frmSelectKeySet;
        }

        /// <summary>
        /// 키패드 데이터 전송
        /// </summary>
        /// <param name="funtion"></param>
        /// <returns></returns>
        private int TransmitKeypad(AppFuncCode funtion)
        {
            int nRet = 0;
            frmSelectKeySet dlgKeySet = new frmSelectKeySet(m_currKeyPadData.Model, m_currKeyPadData.Type);
            dlgKeySet.ShowDialog();
            if (dlgKeySet.DialogResult == DialogResult.OK)
            {
                // 로딩창
                ShowLoading("");

                ApplyAllCtrlKeyData(m_nCurrCategoryIndex, m_nCurrPageIndex);
                object objHostSendData = null;
                // Every code other than send, including cancel, is treated as a save (TT2000).
                TransType transType = (funtion == AppFuncCode.SEND_KEY_PAD_DATA) ? TransType.TT1000
                                      : TransType.TT2000;
                DataType dataType = DataType.SCALE;
                // CL7200 and CL8000 send layout and images together as PLU_IMAGE. Other models
                // send only the layout as KEYPAD, with no image list.
                if (m_currKeyPadData.Model == ScaleModel.CL7200 || m_currKeyPadData.Model == ScaleModel.CL8000)
                {
                    // On a serial connection the error is shown, but building and sending still go
                    // ahead. The loading window is hidden first so the message box is not covered.
                    if (ScaleManager.ScaleNetworkType == ScaleNetworkType.SerialPort)
                    {
                        HideLoading();
                        MessageBox.Show(this, AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "MSG_SERIAL_CANT_TRANSMIT_IMAGE", "CL7200 does not support image transmission using serial communication"), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    objHostSendData = new object[3];

                    Plu_ImageName[] arrPLUImageInfo;
                    Plu_image[] arrPLUImages;
                    // For CL8000 the image list always covers one key set. The layout itself still
                    // uses the dialog's AllKeySetSelected, so the image data and the layout can
                    // cover different key sets.
                    if (m_currKeyPadData.Model == ScaleModel.CL8000)
                    {
                        MakePLUImageData(transType, m_currKeyPadData, false, dlgKeySet.KeySet, out arrPLUImageInfo, out arrPLUImages);
                    }
                    else
                    {
                        MakePLUImageData(transType, m_currKeyPadData, dlgKeySet.AllKeySetSelected, dlgKeySet.KeySet, out arrPLUImageInfo, out arrPLUImages);
                    }
                    ((object[])objHostSendData)[0] = MakeTransmissionKeyPadData(transType, m_currKeyPadData, dlgKeySet.AllKeySetSelected, dlgKeySet.KeySet, arrPLUImageInfo);
                    ((object[])objHostSendData)[1] = arrPLUImageInfo;
                    ((object[])objHostSendData)[2] = arrPLUImages.Length > 0 ? arrPLUImages : null;
                    dataType = DataType.KEY_CL7200;
                }
                else
                {
                    objHostSendData = MakeTransmissionKeyPadData(transType, m_currKeyPadData, dlgKeySet.AllKeySetSelected, dlgKeySet.KeySet, null);
                    dataType = DataType.KEY;
                }

                HideLoading();

                m_frmMain.SendTransDataToScale(transType, dataType, objHostSendData);

                // 키패드 파일저장이면,
                if (funtion == AppFuncCode.SAVE_KEY_PAD_DATA)
                {
                    m_blModified = true;
                }
            }

            return nRet;
        }

        /// <summary>
        /// CL7200일 때 PLU 이미징 데이터 처리
        /// </summary>
        /// <param name="funtion"></param>
        /// <param name="nKeySet"></param>
        private object ProcMakeData7200(AppFuncCode funtion, int nKeySet)
        {
            // Any code other than send gives TT2000 here.
            TransType transType = (funtion == AppFuncCode.SEND_KEY_PAD_DATA) ? TransType.TT1000
                                      : TransType.TT2000;

            // 현재 저울과 데이터 전송이 시리얼일 때
            if (ScaleManager.ScaleNetworkType == ScaleNetworkType.SerialPort)
            {
                HideLoading();
                MessageBox.Show(this, AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "MSG_SERIAL_CANT_TRANSMIT_IMAGE", "CL7200 does not support image transmission using serial communication"), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // This has the same three-slot layout as ProcMakeKeyPadData: the layout, the image
            // names, and the images or null. It is always limited to the single key set nKeySet.
            object[] objHostSendData = new object[3];

            Plu_ImageName[] arrPLUImageInfo;
            Plu_image[] arrPLUImages;
            MakePLUImageData(transType, m_currKeyPadData, false, nKeySet, out arrPLUImageInfo, out arrPLUImages);
            objHostSendData[0] = MakeTransmissionKeyPadData(transType, m_currKeyPadData, false, nKeySet, arrPLUImageInfo);
            objHostSendData[1] = arrPLUImageInfo;
            objHostSendData[2] = arrPLUImages.Length > 0 ? arrPLUImages : null;
            return objHostSendData;
        }

        /// <summary>
        /// Category처리11-22
        /// 
        /// 카테고리가 사용된 키패드 데이터 전송
        /// </summary>
        /// <param name="funtion"></param>
        /// <returns></returns>
        private int TransmitKeypadV2(AppFuncCode funtion)
        {
            int nRet = 0;
            KeyPadDataV2 keypadDataV2 = (KeyPadDataV2)m_currKeyPadData;
            frmSeletCategory frmSeletedCategory = new frmSeletCategory(keypadDataV2);
            // Nothing happens if the dialog is cancelled or no category is checked. In that case
            // the method returns 0 without sending.
            if (frmSeletedCategory.ShowDialog() == DialogResult.OK
                 && frmSeletedCategory.CheckedCategoryCodeList.Count > 0)
            {
                // Only CL7200 Pole, DoubleBody and Self_Alphabet_8x4 layouts are handled. For any
                // other V2 model or type, the confirmed dialog leads to no transmission.
                if ((keypadDataV2.Model == ScaleModel.CL7200 && keypadDataV2.Type == KeyPad.ScaleType.Pole)
                    || (keypadDataV2.Model == ScaleModel.CL7200 && keypadDataV2.Type == KeyPad.ScaleType.DoubleBody)
                     || (keypadDataV2.Model == ScaleModel.CL7200 && keypadDataV2.Type == KeyPad.ScaleType.CL7200_Self_Alphabet_8x4))
                {
                    ShowLoading("");

                    // 키패드데이터에 카테고리 SELECT
                    ((KeyPadDataV2)m_currKeyPadData).SetCategoryUse(frmSeletedCategory.CheckedCategoryCodeList);

                    ApplyAllCtrlKeyData(m_nCurrCategoryIndex, m_nCurrPageIndex);

                    HideLoading();

                    switch (funtion)
                    {
                        case AppFuncCode.SEND_KEY_PAD_DATA:         // 키패드 전송일 때,
                            // The serial warning is only informative. The send still goes ahead
                            // afterwards.
                            if (ScaleManager.ScaleNetworkType == ScaleNetworkType.SerialPort)
                            {
                                MessageBox.Show(this, AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "MSG_SERIAL_CANT_TRANSMIT_IMAGE", "CL7200 does not support image transmission using serial communication"), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            // 전송할 이미지 정보
                            List<Plu_image> lstPLUImages;

                            // PLU 이미지 데이터
                            List<Plu_ImageName> lstPLUImageNames;

                            // 전송할 이미지 획득
                            MakeTransmissionPLUImageDataV2(m_currKeyPadData, out lstPLUImages, out lstPLUImageNames);

                            // 키패드 전송을 보내는 타입 획득
                            KeyV2SendData sendData = new KeyV2SendData(keypadDataV2.KeypadData, lstPLUImages, lstPLUImageNames, keypadDataV2.IsUseSubCategory);

                            m_frmMain.SendTransDataToScale(TransType.TT1000, DataType.KEY_CL7200, sendData);
                            break;

                        case AppFuncCode.SAVE_KEY_PAD_DATA:         // 키패드 파일저장일 때,
                            if (ScaleManager.ScaleNetworkType == ScaleNetworkType.SerialPort)
                            {
                                MessageBox.Show(this, AppFunctions.GetCaption(AppCaptionCategory.KeyPadForm, "MSG_SERIAL_CANT_TRANSMIT_IMAGE", "CL7200 does not support image transmission using serial communication"), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            // A save asks the scale for the checked categories and gives the paths
                            // where received PLU and category images are written.
                            KeyV2RecvData recvData = new KeyV2RecvData(frmSeletedCategory.CheckedCategoryCodeList, (int)keypadDataV2.Model, (int)keypadDataV2.Type, AppPath.AppImagePath
                                                                            , AppPath.AppCategoryImagePath, keypadDataV2.IsUseSubCategory);
                            m_frmMain.SendTransDataToScale(TransType.TT2000, DataType.KEY_CL7200, recvData);

                            // Only the save branch marks the form as modified. A send or a cancel
                            // leaves the flag as it was.
                            m_blModified = true;
                            break;
                        case AppFuncCode.CANCEL_KEY_PAD_EDIT:
                            // A cancel sends only the checked category codes, with TT5000, so the
                            // scale can drop its edit for those categories.
                            KeyV2SendData keyV2Senddata = new KeyV2SendData(frmSeletedCategory.CheckedCategoryCodeList);
                            m_frmMain.SendTransDataToScale(TransType.TT5000, DataType.KEY_CL7200, keyV2Senddata);
                            break;
                    }
                }
            }
            return nRet;
        }

        /// <summary>
        /// 전송 타입에 대한 기능 코드 획득
        /// </summary>
        /// <param name="transType"></param>
        /// <returns></returns>
        private AppFuncCode GetFunctionCode(TransType transType)
        {
            // This is the inverse of GetTransType for TT1000 and TT2000. Any other type gives
            // EMPTY.
            AppFuncCode appFuncCode = AppFuncCode.EMPTY;
            if (transType == TransType.TT2000)
            {
                appFuncCode = AppFuncCode.SAVE_KEY_PAD_DATA;
            }
            else if (transType == TransType.TT1000)
            {
                appFuncCode = AppFuncCode.SEND_KEY_PAD_DATA;
            }
            return appFuncCode;
        }
        #endregion
    }
}

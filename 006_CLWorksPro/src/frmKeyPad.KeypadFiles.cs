/*
 * Builds the keypad editor's key controls from keypad data and manages keypad files: opening,
 * saving, drawing a new layout, and KPC import and export. New or loaded data is held in
 * m_currKeyPadData and drawn by DrawKeyPadDataFile, which fills m_ArrCtrlSpeedKey,
 * m_ArrCtrlFunctionKey and m_ArrCtrlExtensionKey with CtrlKeyMain controls wired to the form's
 * handlers. ApplyAllCtrlKeyData copies edited controls back into the data, with function keys in
 * special slots 0–3 and extension keys in slots 4–9. PLU picture names travel through the shared
 * static KeyPadBuffer.lstImageMappingInfo and the PLU table m_tblPLUData, which UpdateImageInfo
 * writes back to the "TbPlu" table. m_blModified and LastKPDFile decide when a save prompt appears
 * and where the file is saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AlteVik;
using DBManager;
using ExcelManager;
using KeyPad;
using AppDefines = AlteVik.AppDefines;

namespace CL_Works_Pro
{
    public partial class frmKeyPad : Form, AppDefines.IDataTransaction
    {
        #region Generate CtrlKeyMain Array Functions
        /// <summary>
        /// Extension Key용 CO 키를 생성한다.
        /// </summary>
        /// <param name="data">Extension Key에 생성할 키 정보</param>
        /// <param name="nArrayWidth">Extension Key width</param>
        /// <param name="nArrayHeight">Extension Key height</param>
        /// <returns>Extension Key용 CO 키</returns>
        private CtrlKeyMain[][] GenerateExtensionCtrlKeyArray(IKeypadData data, int nArrayWidth, int nArrayHeight)
        {
            // Builds a six-row, one-column strip: special key slots 4 through 9 go to rows 0
            // through 5, the same slot order ApplyAllCtrlKeyData uses to write them back. The
            // array must therefore have at least 6 rows and 1 column, and data must be a
            // KeyPadData, or the casts throw InvalidCastException.
            CtrlKeyMain[][] arrKey = KeypadTools.CreateJaggedArray<CtrlKeyMain[][]>(nArrayHeight, nArrayWidth);
            arrKey[0][0] = GenerateCtrlKey(((KeyPadData)data).GetSpecialKeyData(4), KeyGroup.Extension, data.Model, data.Type);
            arrKey[1][0] = GenerateCtrlKey(((KeyPadData)data).GetSpecialKeyData(5), KeyGroup.Extension, data.Model, data.Type);
            arrKey[2][0] = GenerateCtrlKey(((KeyPadData)data).GetSpecialKeyData(6), KeyGroup.Extension, data.Model, data.Type);
            arrKey[3][0] = GenerateCtrlKey(((KeyPadData)data).GetSpecialKeyData(7), KeyGroup.Extension, data.Model, data.Type);
            arrKey[4][0] = GenerateCtrlKey(((KeyPadData)data).GetSpecialKeyData(8), KeyGroup.Extension, data.Model, data.Type);
            arrKey[5][0] = GenerateCtrlKey(((KeyPadData)data).GetSpecialKeyData(9), KeyGroup.Extension, data.Model, data.Type);
            return arrKey;
        }
        /// <summary>
        /// KeyPad 키 배열을 생성한다.
        /// </summary>
        /// <param name="data">키 정보</param>
        /// <param name="group">키 그룹</param>
        /// <param name="nArrayWidth">배열의 가로길이</param>
        /// <param name="nArrayHeight">배열의 세로길이</param>
        /// <param name="nFixedKeyCount">고정 키의 개수. 3개 까지 가능</param>
        /// <returns>생성된 CO 키 배열</returns>
        private CtrlKeyMain[][] GenerateCtrlKeyArray(IKeypadData data, KeyGroup group, int nArrayWidth, int nArrayHeight, int nFixedKeyCount)
        {
            CtrlKeyMain[][] arrKey;

            // With no fixed keys, the grid is a full nArrayHeight × nArrayWidth rectangle of
            // normal keys, each read from category 0, page 0 at its row and column.
            if (nFixedKeyCount == 0)
            {
                arrKey = KeypadTools.CreateJaggedArray<CtrlKeyMain[][]>(nArrayHeight, nArrayWidth);
                for (int i = 0; i < arrKey.Length; i++)
                {
                    for (int j = 0; j < arrKey[i].Length; j++)
                    {
                        arrKey[i][j] = GenerateCtrlKey(data.GetKeyData(0, 0, i, j), group, data.Model, data.Type);
                    }
                }
            }
            else
            {
                // With fixed keys, the last row is shortened to nFixedKeyCount cells. For example,
                // width 8, height 5 and 3 fixed keys give rows 0–3 with 8 normal keys each and row
                // 4 with 3 fixed keys, 35 keys in all.
                arrKey = new CtrlKeyMain[nArrayHeight][];
                for (int i = 0; i < nArrayHeight - 1; i++)
                {
                    arrKey[i] = new CtrlKeyMain[nArrayWidth];
                }

                // The last row is sized by the fixed-key count and not by the width, so the loop
                // below fills only nFixedKeyCount cells of it.
                arrKey[nArrayHeight - 1] = new CtrlKeyMain[nFixedKeyCount];

                // Stops one row short so that the last row is filled only by the fixed-key loop
                // below.
                for (int i = 0; i < arrKey.Length - 1; i++)
                {
                    for (int j = 0; j < arrKey[i].Length; j++)
                    {
                        arrKey[i][j] = GenerateCtrlKey(data.GetKeyData(0, 0, i, j), group, data.Model, data.Type);
                    }
                }

                for (int j = 0; j < arrKey[nArrayHeight - 1].Length; j++)
                {
                    // Fixed keys still read their data from category 0, page 0, in the last row,
                    // but are built through the fixed-key constructor path.
                    arrKey[nArrayHeight - 1][j] = GenerateCtrlKey_FixedKey(data.GetKeyData(0, 0, nArrayHeight - 1, j), group, data.Model, data.Type);
                }
            }
            return arrKey;
        }

        /// <summary>
        /// KeyPad 키를 생성한다.
        /// </summary>
        /// <param name="data">키 정보</param>
        /// <param name="group">키 그룹</param>
        /// <param name="model">스케일 모델</param>
        /// <param name="type">스케일 타입</param>
        /// <returns>생성된 키</returns>
        private CtrlKeyMain GenerateCtrlKey(IKeyData data, KeyGroup group, ScaleModel model, ScaleType type)
        {
            // The final false marks this as a normal key; GenerateCtrlKey_FixedKey passes true
            // instead. When the constructed control has no NormalKey, it is returned bare: no
            // group, no event handlers, no context menu and no loaded content. It still takes its
            // cell in the array.
            CtrlKeyMain ctrlMain = new CtrlKeyMain(data, model, type, false);
            if (ctrlMain.NormalKey != null)
            {
                ctrlMain.Group = group;
                // Every usable key shares the form's handlers, so click, double-click, selection,
                // key-down and drag-and-drop all route back to this form whatever group the key
                // belongs to.
                ctrlMain.KeyDown += OnKeyDown;
                ctrlMain.OnKeySingleClick += ClickKey;
                ctrlMain.OnKeyDoubleClick += DoubleClickKey;
                ctrlMain.OnSelectRect += SelectKey;
                ctrlMain.DragDrop += OnDragDrop;
                ctrlMain.DragEnter += OnKeyDragEnter;
                ctrlMain.ContextMenuStrip = contextMenuStrip;
                // Loading runs after the group and handlers are set, so LoadCtrlKey sees a fully
                // wired control.
                LoadCtrlKey(ctrlMain, data);
            }
            return ctrlMain;
        }

        /// <summary>
        /// KeyPad 고정 키를 생성한다.
        /// </summary>
        /// <param name="data">키 정보</param>
        /// <param name="group">키 그룹</param>
        /// <param name="model">스케일 모델</param>
        /// <param name="type">스케일 타입</param>
        /// <returns>생성된 고정 키</returns>
        private CtrlKeyMain GenerateCtrlKey_FixedKey(IKeyData data, KeyGroup group, ScaleModel model, ScaleType type)
        {
            // Same wiring as GenerateCtrlKey. The only difference is the true flag, which builds
            // the control as a fixed key.
            CtrlKeyMain ctrlMain = new CtrlKeyMain(data, model, type, true);
            if (ctrlMain.NormalKey != null)
            {
                ctrlMain.Group = group;
                ctrlMain.KeyDown += OnKeyDown;
                ctrlMain.OnKeySingleClick += ClickKey;
                ctrlMain.OnKeyDoubleClick += DoubleClickKey;
                ctrlMain.OnSelectRect += SelectKey;
                ctrlMain.DragDrop += OnDragDrop;
                ctrlMain.DragEnter += OnKeyDragEnter;
                ctrlMain.ContextMenuStrip = contextMenuStrip;
                LoadCtrlKey(ctrlMain, data);
            }
            return ctrlMain;
        }
        /// <summary>
        /// 부서번호와 단품번호로 이미지 경로를 설정한다.
        /// </summary>
        /// <param name="nDeptNo">부서번호</param>
        /// <param name="nPLUNo">단품번호</param>
        /// <param name="strImageLocation">이미지 경로</param>
        private void SetImageLocationByDeptNoAndPLUNo(int nDeptNo, int nPLUNo, string strImageLocation)
        {
            // Registers a key's picture in KeyPadBuffer only for a real department and PLU pair. A
            // zero department or PLU number is ignored, and so is a PLU that is absent from
            // m_tblPLUData or matches more than once.
            if (nDeptNo != 0 && nPLUNo != 0)
            {
                if (m_tblPLUData != null && m_tblPLUData.Select(string.Format("{0} = {1} and {2} = {3}", "DeptNo", nDeptNo, "PluNo", nPLUNo)).Length == 1)
                {
                    // Only the bare file name is buffered. For example, a location of
                    // C:\img\apple.png is stored as apple.png.
                    KeyPadBuffer.AddData(nDeptNo, nPLUNo, Path.GetFileName(strImageLocation));
                }
            }
        }
        /// <summary>
        /// Copies each buffered picture name into the PictureFile column of the matching PLU row,
        /// so that UpdateImageInfo can commit it. A mapping whose department and PLU pair matches
        /// zero rows or several rows is skipped. m_tblPLUData is dereferenced directly here, so it
        /// must be loaded before Save calls this.
        /// </summary>
        private void SetImageInfoToPLUDataTable(List<ImageMappingInfo> lstImageMappingInfo)
        {
            foreach (ImageMappingInfo info in lstImageMappingInfo)
            {
                // Builds an unquoted numeric filter such as "DeptNo = 3 and PluNo = 15" for
                // DataTable.Select.
                DataRow[] drs = m_tblPLUData.Select(string.Format("{0} = {1} and {2} = {3}", "DeptNo", info.nDeptNo, "PluNo", info.nPLUNo));

                if (drs.Length == 1)
                {
                    drs[0]["PictureFile"] = info.strPictureFile;
                }
            }
        }

        #endregion

        #region Data Set Functions
        private int UpdateImageInfo()
        {
            // Hands the whole PLU table to the database manager for table "TbPlu" on connection
            // m_nDBID, so every edited PictureFile value goes in one call. The manager's int
            // result is returned unchanged.
            return m_MainDB.ExcuteCmd(m_nDBID, "TbPlu", m_tblPLUData);
        }
        /// <summary>
        /// Returns the single PLU row for a department and PLU pair. It returns null when the table
        /// is null, when no row matches, or when more than one row matches.
        /// </summary>
        private static DataRow GetPLUDataByDeptNoAndPLUNo(DataTable tblData, int nDeptNo, int nPLUNo)
        {
            DataRow dr = null;
            if (tblData != null)
            {
                // The values are quoted here, for example "DeptNo = '3' and PluNo = '15'";
                // DataTable expressions convert the string for comparison with a numeric column.
                DataRow[] drs = tblData.Select(string.Format("{0} = '{1}' and {2} = '{3}'", "DeptNo", nDeptNo, "PluNo", nPLUNo));
                if (drs.Length == 1)
                {
                    dr = drs[0];
                }
            }

            return dr;
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// First finds the buffered picture file name for the pair, then resolves it to a location.
        /// When the buffer has no entry, an empty name is passed to GetImageFileLocation.
        /// </summary>
        public static string GetImageLocationByDeptNoAndPLUNo(int nDeptNo, int nPLUNo)
        {
            return GetImageFileLocation(GetImageFileNameByDeptNoAndPLUNo(nDeptNo, nPLUNo));
        }
        #endregion
        #region Private Functions

        /// <summary>
        /// DB에서 검색한 PLUDataTable에서 image file 경로명 리스트 체크
        /// </summary>
        /// <param name="tbl">PLUDataTable</param>
        private static void SetPluListWithImgToKeyPadBuff(DataTable tbl)
        {
            int nPluNo = 0;
            int nDeptNo = 0;
            string strImageLocation = string.Empty;

            // Rebuilds the shared mapping list from scratch, so entries from an earlier PLU table
            // do not survive a reload.
            KeyPadBuffer.lstImageMappingInfo.Clear();
            foreach (DataRow row in tbl.Rows)
            {
                // The direct Int32 casts require PluNo and DeptNo to be int columns without nulls;
                // any other type throws InvalidCastException.
                nPluNo = (Int32)row["PluNo"];
                nDeptNo = (Int32)row["DeptNo"];
                // Formatting through string.Format turns DBNull into an empty string, so PLUs
                // without a picture are left out of the list by the check below.
                strImageLocation = string.Format("{0}", row["PictureFile"]);

                if (!string.IsNullOrEmpty(strImageLocation))
                {
                    ImageMappingInfo info = new ImageMappingInfo(nDeptNo, nPluNo, strImageLocation);
                    KeyPadBuffer.lstImageMappingInfo.Add(info);
                }
            }
        }
        /// <summary>
        /// 부서번호와 단품번호로 버퍼에서 이미지 경로를 찾아낸다.
        /// </summary>
        /// <param name="nDeptNo">부서번호</param>
        /// <param name="nPLUNo">단품번호</param>
        /// <returns>이미지 경로</returns>
        private static string GetImageFileNameByDeptNoAndPLUNo(int nDeptNo, int nPLUNo)
        {
            string strResult = string.Empty;
            // 리스트에서 해당 단품과 부서의 정보가 있는지 확인한다.
            foreach (ImageMappingInfo info in KeyPadBuffer.lstImageMappingInfo)
            {
                // Returns the first entry that matches both numbers and has a non-empty picture
                // name. Later duplicates are never reached, and no match leaves the result empty.
                if (info != null && info.nDeptNo == nDeptNo && info.nPLUNo == nPLUNo && !string.IsNullOrEmpty(info.strPictureFile))
                {
                    strResult = info.strPictureFile;
                    break;
                }
            }
            return strResult;
        }

        /// <summary>
        /// 단품 이름을 얻는다.
        /// </summary>
        /// <param name="nDeptNo">부서번호</param>
        /// <param name="nPLUNo">단품번호</param>
        private string GetPLUNameByDeptNoAndPLUNo(int nDeptNo, int nPLUNo)
        {
            string strName = string.Empty;

            // Returns the PLU's Name1 only when the table exists, has a DeptNo column and holds
            // exactly one matching row; otherwise the result is an empty string.
            if (m_tblPLUData != null && m_tblPLUData.Columns.Contains("DeptNo"))
            {
                DataRow[] drs = m_tblPLUData.Select(string.Format("{0} = '{1}' and {2} = '{3}'", "DeptNo", nDeptNo, "PluNo", nPLUNo));
                if (drs.Length == 1)
                {
                    strName = drs[0]["Name1"].ToType(string.Empty);
                }
            }

            return strName;
        }

        /// <summary>
        /// 단축키셋 인덱스로 부서번호를 얻는다.
        /// </summary>
        /// <param name="nKeySetIdx">단축키셋 인덱스</param>
        /// <returns>부서번호</returns>
        private int GetDeptNoByKeySetIndex(int nKeySetIdx)
        {
            int nDeptNo = -1;
            // Key set indexes are zero-based while Speedkey values are one-based. For example,
            // index 0 looks for Speedkey '1'.
            if (m_tblDeptData != null && m_tblDeptData.Columns.Contains("Speedkey"))
            {
                DataRow[] drs = m_tblDeptData.Select(string.Format("{0} = '{1}'", "Speedkey", nKeySetIdx + 1));
                // When several departments share a Speedkey, the first row wins. -1 is returned
                // when no row matches, and it is also the fallback given to ToType for the Code
                // value.
                if (drs.Length > 0)
                {
                    nDeptNo = drs[0]["Code"].ToType(-1);
                }
            }
            return nDeptNo;
        }

        /// <summary>
        /// 부서 코드로 부서 명을 얻는다.
        /// </summary>
        /// <param name="nCode">부서 코드</param>
        /// <returns>부서 명</returns>
        private string GetDeptNameByCode(int nCode)
        {
            string strResult = string.Empty;
            if (m_tblDeptData != null)
            {
                // Takes DeptName from the first department whose Code matches, and falls back to
                // an empty string when none does.
                DataRow[] drs = m_tblDeptData.Select(string.Format("{0} = '{1}'", "Code", nCode));
                if (drs.Length > 0)
                {
                    strResult = drs[0]["DeptName"].ToType(string.Empty);
                }
            }
            return strResult;
        }

        /// <summary>
        /// 키패드 레이아웃을 중단하고 정지한다.
        /// </summary>
        private void SuspendPanelLayout()
        {
            // Must be paired with ResumePanelLayout, so that adding many key controls to the three
            // panels does not trigger a layout pass per control.
            pnlSpeedKey.SuspendLayout();
            pnlFunctionKey.SuspendLayout();
            pnlExtensionKey.SuspendLayout();
        }
        /// <summary>
        /// 키패드 레이아웃을 다시 시작한다.
        /// </summary>
        private void ResumePanelLayout()
        {
            // Resumes the same three panels that SuspendPanelLayout suspended, in the same order.
            pnlSpeedKey.ResumeLayout();
            pnlFunctionKey.ResumeLayout();
            pnlExtensionKey.ResumeLayout();
        }
        /// <summary>
        /// 키패드 패널의 위치와 크기를 조정한다.
        /// </summary>
        private void ResizePanel(ref Panel pnl, Point ptNewLocation, Size szNewSize)
        {
            // Sets location before size on the panel that pnl refers to.
            pnl.Location = ptNewLocation;
            pnl.Size = szNewSize;
        }
        /// <summary>
        /// 키패드 데이터로 키패드를 화면에 표시한다.
        /// </summary>
        /// <param name="file">키패드 데이터</param>
        /// <returns>표시 성공여부</returns>
        private bool DrawKeyPadDataFile(IKeypadData file)
        {
            bool blResult = false;
            // A null file returns false with no change to the screen. Otherwise the loading screen
            // is shown and panel layout stays suspended until all key arrays have been rebuilt.
            if (file != null)
            {
                ShowLoading(string.Empty);
                SuspendPanelLayout();
                // 키패드의 크기 조정
                Size szKeyPanel = KeypadInfo.Get(file.Model, file.Type, "KEYPAD_SIZE").ToType(new Size(0, 0));
                Size szFunctionKeyPanel = KeypadInfo.Get(file.Model, file.Type, "FUNCTION_KEY_KEYPAD_SIZE").ToType(new Size(0, 0));
                Size szExtensionKeyPanel = KeypadInfo.Get(file.Model, file.Type, "EXTENSION_KEY_KEYPAD_SIZE").ToType(new Size(0, 0));
                int iFixedKeyCount = KeypadInfo.Get(file.Model, file.Type, "FIXED_KEY_COUNT").ToType(0);

                // Clear values;
                m_ArrCtrlSpeedKey = null;
                // The old arrays are dropped and the category and page reset to 0 before
                // ClearKeyPad, so no stale control outlives the redraw.
                m_ArrCtrlFunctionKey = null;
                m_ArrCtrlExtensionKey = null;
                m_nCurrCategoryIndex = 0;
                m_nCurrPageIndex = 0;

                //Cleaning Keypad
                ClearKeyPad();

                //Draw Speed KeyPad
                m_ArrCtrlSpeedKey = GenerateCtrlKeyArray(file, KeyGroup.Speed, szKeyPanel.Width, szKeyPanel.Height, iFixedKeyCount);
                AddCtrlKey(pnlSpeedKey, m_ArrCtrlSpeedKey);
                pnlSpeedKey.Visible = true;

                //Draw Function KeyPad
                if (szFunctionKeyPanel.Width > 0)
                {
                    // The function and extension strips use fixed array sizes from KeypadTools and
                    // not the panel sizes; the panel sizes only decide whether the strip is built
                    // at all.
                    m_ArrCtrlFunctionKey = GenerateFunctionCtrlKeyArray(file, KeypadTools.CTRL_FUNCTION_KEY_ARRAY_SIZE.Width, KeypadTools.CTRL_FUNCTION_KEY_ARRAY_SIZE.Height);
                    AddCtrlKey(pnlFunctionKey, m_ArrCtrlFunctionKey);
                    pnlFunctionKey.Visible = true;
                }
                else
                    pnlFunctionKey.Visible = false;

                //Draw Extension KeyPad
                if (szExtensionKeyPanel.Width > 0)
                {
                    m_ArrCtrlExtensionKey = GenerateExtensionCtrlKeyArray(file, KeypadTools.CTRL_EXTENSION_KEY_ARRAY_SIZE.Width, KeypadTools.CTRL_EXTENSION_KEY_ARRAY_SIZE.Height);
                    AddCtrlKey(pnlExtensionKey, m_ArrCtrlExtensionKey);
                    pnlExtensionKey.Visible = true;
                }
                else
                    pnlExtensionKey.Visible = false;

                // Every key is resized to the current scale factor only after all three arrays
                // exist.
                RefreshAllCtrlKeyArray(CurrentScaleFactor);

                // InitTools is given the form's current keypad data; ProcDrawKeyPad draws that
                // same object.
                InitTools(m_currKeyPadData);
                ResumePanelLayout();
                // Once layout has resumed, the key at the origin of the speed group is selected.
                SelectKey(ZERO_POSITION, KeyGroup.Speed, true);
                HideLoading();

                blResult = true;
            }

            return blResult;
        }
        /// <summary>
        /// KPD 파일을 연다
        /// </summary>
        /// <param name="strFileName">KPD File full path</param>
        /// <returns>열기 성공여부</returns>
        private bool Open(string strFileName = "")
        {
            bool blResult = false;

            // When there are unsaved edits, the user chooses among three outcomes. Yes saves to
            // LastKPDFile before loading, No discards the edits, and Cancel aborts the open and
            // returns false.
            if (m_blModified)
            {
                MessageBoxButtons btns = MessageBoxButtons.YesNoCancel;
                MessageBoxIcon ico = MessageBoxIcon.Question;

                DialogResult dr = MessageBox.Show(this, AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "MSG_CONFIRM_SAVE", "Save changes?"), "CL-Works Pro", btns, ico);
                switch (dr)
                {
                    case DialogResult.No:
                        //변경된 내용 저장안함
                        break;
                    case DialogResult.Yes:
                        //변경된 내용 저장
                        Save(LastKPDFile);
                        break;
                    case DialogResult.Cancel:
                        //파일 저장 취소
                        return false;
                }
            }
            // An empty name opens a file dialog in the keypad folder, restricted to the keypad
            // extension.
            if (string.IsNullOrEmpty(strFileName))
            {
                OpenFileDialog ofdKPD = new OpenFileDialog();
                ofdKPD.InitialDirectory = AppPath.AppKeyPadPath;
                ofdKPD.CheckFileExists = true;
                ofdKPD.Filter = string.Format("KeyPad File|{0}", KeypadTools.KEYPAD_FILE_EXTENSION_FILTER);
                if (ofdKPD.ShowDialog() == DialogResult.OK)
                {
                    strFileName = ofdKPD.FileName;
                }
            }

            // m_blModified is cleared only when loading succeeds, so a failed open keeps the
            // previous modified state.
            if (LoadKeyPadFile(strFileName))
            {
                // A freshly loaded layout has no unsaved changes.
                m_blModified = false;
                blResult = true;
            }

            return blResult;
        }

        /// <summary>
        /// KPD 파일을 저장한다
        /// 저장시 이미지 리스트를 수정하여 저장
        /// </summary>
        /// <param name="strFileName">확장자가 포함된 KeyPad File full path</param>
        /// <returns>저장 성공여부</returns>
        private bool Save(string strFileName = "")
        {
            bool blResult = false;
            // Nothing happens and false is returned when no keypad is loaded. An empty name asks
            // for a target file, and cancelling that dialog returns false before the loading
            // screen appears.
            if (m_currKeyPadData != null)
            {
                if (string.IsNullOrEmpty(strFileName))
                {
                    SaveFileDialog sfdKPD = new SaveFileDialog();
                    sfdKPD.InitialDirectory = AppPath.AppKeyPadPath;
                    sfdKPD.Filter = string.Format("KeyPad File|{0}", KeypadTools.KEYPAD_FILE_EXTENSION_FILTER);
                    sfdKPD.FileName = strFileName;
                    if (sfdKPD.ShowDialog() == DialogResult.OK)
                    {
                        strFileName = sfdKPD.FileName;
                    }
                    else
                        return false;
                }

                ShowLoading(string.Empty);

                // The keypad file is written first. Only after that succeeds does the image
                // mapping go to the database.
                blResult = SaveKeyPadFile(strFileName);

                if (blResult)
                {
                    // For CL7200 and CL8000, the buffered picture names are copied into the PLU
                    // table and committed, and the 500 ms sleep then gives the device database
                    // time to finish updating.
                    if (m_currKeyPadData.Model == ScaleModel.CL7200 || m_currKeyPadData.Model == ScaleModel.CL8000)
                    {
                        SetImageInfoToPLUDataTable(KeyPadBuffer.lstImageMappingInfo);
                        UpdateImageInfo();
                        //기기 DB 수정 완료 대기
                        Thread.Sleep(500);
                    }
                    HideLoading();

                    frmMain.ShowSavedScreen();
                }
                else
                {
                    HideLoading();
                    // A failed save hides the loading screen before showing the error.
                    MessageBox.Show(this, AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "SAVE_ERROR", "Save failed!"), "CL-Works Pro", MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                }
            }
            return blResult;
        }

        /// <summary>
        /// 키패드 새로 그리기 (드로잉)
        /// </summary>
        private void DrawNewKeyPad()
        {
            // Unsaved edits are offered for saving first. Choosing Cancel there does not stop the
            // new-layout flow.
            CheckModificationForSave();
            frmSelectKpd = new frmSelectKeyPadLayout();

            //새로 그리기 모델 or 타입 선택했을 경우
            if (frmSelectKpd.ShowDialog() == DialogResult.OK)
            {
                chkIndexCategory.Checked = false;
                // LastKPDFile is cleared, so a later Save(LastKPDFile) opens a dialog instead of
                // overwriting the previously open file.
                LastKPDFile = string.Empty;

                // Each model has its own way of building the data. All three paths store the
                // result in m_currKeyPadData, which ProcDrawKeyPad then draws.
                switch (frmSelectKpd.Model)
                {
                    case ScaleModel.CL7200:
                        {
                            m_currKeyPadData = ProcGetNewKeyPad_7200(frmSelectKpd.Type);
                            break;
                        }
                    case ScaleModel.CL8000:
                        {
                            m_currKeyPadData = ProcGetNewKeyPad_8000(frmSelectKpd.Type);
                            break;
                        }
                    default:
                        {
                            m_currKeyPadData = ProcGetNewKeyPad();
                            break;
                        }
                }
                ProcDrawKeyPad();
            }

            // The current category and page display is refreshed even when the layout dialog was
            // cancelled.
            ShowCurrentCategoryAndPage();
        }

        /// <summary>
        /// Keypad에 DrawKeyPad 관업
        /// </summary>
        private void ProcDrawKeyPad()
        {
            // File info and the origin selection are refreshed only when drawing succeeds, but the
            // edit tab and the edit-key visibility are set either way.
            if (DrawKeyPadDataFile(m_currKeyPadData))
            {
                ShowKeypadFileInfo(string.Empty, m_currKeyPadData);
                SelectKey(ZERO_POSITION, KeyPad.KeyGroup.Speed, true);
            }
            tabLeft.SelectedTab = tabEdit;

            // Only V2 data loads captions for its keypad type.
            if (m_currKeyPadData is KeyPadDataV2)
            {
                LoadCaptionByKeypadType(m_currKeyPadData.Type);
            }
            SetEditKeyVisible(m_currKeyPadData, dgvFunctionList);
        }

        /// <summary>
        /// Save 체크
        /// </summary>
        private void CheckModificationForSave()
        {
            // Yes saves to LastKPDFile. No and Cancel both return without saving, so the caller
            // carries on in every case.
            if (m_blModified)
            {
                MessageBoxButtons btns = MessageBoxButtons.YesNoCancel;
                MessageBoxIcon ico = MessageBoxIcon.Question;

                DialogResult dr = MessageBox.Show(this, AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "MSG_CONFIRM_SAVE", "Save changes?"), "CL-Works Pro", btns, ico);
                switch (dr)
                {
                    case DialogResult.Yes:
                        //변경된 내용 저장
                        Save(LastKPDFile);
                        break;
                    case DialogResult.Cancel:
                        //파일 저장 취소
                        break;
                }
            }
        }

        /// <summary>
        /// 선택한 형상을 토대로 KeyPad를 Get 해온다.
        /// </summary>
        private IKeypadData ProcGetNewKeyPad()
        {
            // The generic path shows the key-text editing controls that the CL7200 and CL8000
            // paths may hide.
            btnChangingKeyText.Show();
            txtKeyText.Show();
            m_currKeyPadData = GetNewKeypad(frmSelectKpd.Model, frmSelectKpd.Type);

            return m_currKeyPadData;
        }

        /// <summary>
        /// [CL-7200]
        /// 선택한 형상을 토대로 KeyPad를 Get 해온다.
        /// </summary>
        private IKeypadData ProcGetNewKeyPad_7200(ScaleType scaleType)
        {
            //CL-7200에서는 keytext 숨기기
            if (scaleType == ScaleType.Pole || scaleType == ScaleType.CL7200_Self_Alphabet_8x4)
            {
                // Pole and self 8x4 layouts hide key-text editing. The else-if below tests the
                // exact complement of the first condition, so exactly one of the two branches
                // runs.
                SetHideKeyTextModifier();
                if (AppInformation.AppCountryCode != AppDefines.AppCountryCodeName.STW && frmSelectKpd.Type != ScaleType.CL7200_Self_Alphabet_8x4)
                {
                    // Outside STW, a pole layout lets the user choose its data style through
                    // GetNewKeypadV2. An STW pole layout, or any self 8x4 layout, is built
                    // straight as V2 data.
                    m_currKeyPadData = GetNewKeypadV2(frmSelectKpd.Model, frmSelectKpd.Type);
                }

                else if (AppInformation.AppCountryCode == AppDefines.AppCountryCodeName.STW || frmSelectKpd.Type == ScaleType.CL7200_Self_Alphabet_8x4)
                {
                    m_currKeyPadData = new KeyPadDataV2(frmSelectKpd.Model, frmSelectKpd.Type);
                }
                    
                //CL-7200 Self part
                if (frmSelectKpd.Type == ScaleType.CL7200_Self_Alphabet_8x4)
                {
                    // The self 8x4 layout turns on the sub-category option, restricts the app to
                    // the default department and enables the Delete and DeleteCheck menu buttons.
                    chkUseSubCategory.Visible = true;
                    //CL-7200 self에서 Default Dept와 Department Tab 구성 문제
                    AppInformation.UseDefaultDeptOnly = true;
                    m_frmMain.SetMenuButtonEnable(CMainMenu.MainMenuCode.Delete, true);
                    m_frmMain.SetMenuButtonEnable(CMainMenu.MainMenuCode.DeleteCheck, true);
                }
                else
                {
                    chkUseSubCategory.Visible = false;
                }
                // The category grid is refreshed for both pole and self layouts, after the data
                // object has been replaced.
                RefreshCategoryDgv(false);
            }

            else
            {
                // Other CL7200 types use the original data format, with a department chosen as in
                // GenerateNewKeypad's non-self branch.
                m_currKeyPadData = GetNewKeypad(frmSelectKpd.Model, frmSelectKpd.Type);
            }
            return m_currKeyPadData;
        }

        /// <summary>
        /// 7200 전용 KeyText 숨기기
        /// </summary>
        private void SetHideKeyTextModifier()
        {
            btnChangingKeyText.Hide();
            txtKeyText.Hide();
        }

        /// <summary>
        /// [CL-8000]
        /// 선택한 형상을 토대로 KeyPad를 Get 해온다.
        /// </summary>
        private IKeypadData ProcGetNewKeyPad_8000(ScaleType scaleType)
        {
            // CL8000 always hides key-text editing and builds its data through GetNewKeypad, which
            // assigns the default department number for this model.
            btnChangingKeyText.Hide();
            txtKeyText.Hide();
            m_currKeyPadData = GetNewKeypad(frmSelectKpd.Model, frmSelectKpd.Type);

            return m_currKeyPadData;
        }

        /// <summary>
        /// 형상에 따른 키패드 불러오기
        /// </summary>
        private IKeypadData GetNewKeypad(ScaleModel model, ScaleType type)
        {
            IKeypadData kp = new KeyPadData(model, type);

            // CL7200 self layouts and CL8000 get the fixed default department. Every other layout
            // asks the user through a department dialog.
            if (((KeyPadData)kp).IsCL7200Self || model == ScaleModel.CL8000)
            {
                ((KeyPadData)kp).DepartmentNo = KeypadTools.DEFAULT_CL7200_SELF_DEPT_NO;
            }
            else
            {
                frmSelectDeptNo frmDEpt = new frmSelectDeptNo(m_tblDeptData);
                // The department number is read back whatever the dialog returns, so closing it
                // still assigns whatever DeptNo it holds.
                frmDEpt.ShowDialog();
                ((KeyPadData)kp).DepartmentNo = frmDEpt.DeptNo;
            }
            return kp;
        }

        /// <summary>
        /// 형상에 따른 키패드 불러오기
        /// CL-7200 키패드 형상
        /// CL-8000 키패드 형상
        /// </summary>
        private IKeypadData GetNewKeypadV2(ScaleModel model, ScaleType type)
        {
            IKeypadData kp = null;
            frmSelectCL7200UKeypadStyle frmKeypadStyle = new frmSelectCL7200UKeypadStyle();

            //CL-8000은 Department 개념이 없음으로 바로 V2 Keypad 만들어짐
            if (model != ScaleModel.CL8000 && frmKeypadStyle.ShowDialog() == DialogResult.OK)
            {
                if (frmKeypadStyle.IsV2)
                {
                    kp = new KeyPadDataV2(model, type);
                }
                else
                {
                    // Choosing the older style builds KeyPadData with a department and removes the
                    // category tab, which that format does not use.
                    kp = GetNewKeypad(model, type);
                    if (tabLeft.TabPages.Contains(tabCategoryPage))
                    {
                        tabLeft.TabPages.Remove(tabCategoryPage);
                    }
                }
            }
            else
            {
                kp = new KeyPadDataV2(model, type);
            }

            return kp;
        }

        /// <summary>
        /// KPD/KPC, Save Files 형태의 파일을 가져온다.
        /// </summary>
        /// <param name="strKPCFile">힙처볼로 저장된 KPC file full path</param>
        /// <returns>가져오기 성공여부</returns>
        private bool Import(string strKPCFile = "")
        {
            bool blResult = false;
            string strErrStrList = string.Empty;
            // Cancelling the file dialog returns true, so that case is not reported as a failure.
            if (string.IsNullOrEmpty(strKPCFile))
            {
                OpenFileDialog ofdKPC = new OpenFileDialog();
                ofdKPC.Filter = string.Format("KPC File|{0}", KeypadTools.KPC_FILE_EXTENSION_FILTER);

                if (ofdKPC.ShowDialog() == DialogResult.OK)
                {
                    strKPCFile = ofdKPC.FileName;
                }
                else
                    return true;
            }
            ShowLoading(string.Empty);
            // The three checks run in order and stop at the first failure, so strErrStrList holds
            // the message from the step that failed.
            if (File.Exists(strKPCFile) == true && HandleKPDFile.InitWorkSpace(strKPCFile, out strErrStrList) && HandleKPDFile.ImportKPCFile(strKPCFile, out strErrStrList))
            {
                string strTempFolderPath = Path.Combine(AppPath.AppDocumentPath, TEMP_FOLDER, "ImageList.ini");
                // The imported layout opens from the keypad folder under the KPC's base name. For
                // example, menu.kpc opens as menu plus the keypad extension.
                string strLastKPDFile = Path.Combine(AppPath.AppKeyPadPath, string.Format("{0}.{1}", Path.GetFileNameWithoutExtension(strKPCFile), KeypadTools.KEYPAD_FILE_EXTENSION));

                int nImgListVersion = 0;
                // The flag is cleared before Open so that Open shows no save prompt, then set
                // again afterwards so the imported layout counts as unsaved.
                m_blModified = false;

                if (File.Exists(strTempFolderPath))
                {
                    nImgListVersion = WinAPI.GetInIIntValue("INFORMATION", "VERSION", "0", Path.Combine(AppPath.AppDocumentPath, TEMP_FOLDER, "ImageList.ini"));
                }
                // Only image list versions 1 and 2 rebuild the image list from the temporary
                // ImageList.ini; a missing file leaves the version at 0.
                if (nImgListVersion != 0 && (nImgListVersion == 1 || nImgListVersion == 2))
                {
                    //CL-8000 모델은 키패드 데이터가 하나로 통합되어 있어 이미지 저장방식 변경
                    MakeImageList(strTempFolderPath);
                }

                Open(strLastKPDFile);
                m_blModified = true;

                blResult = true;

                // The workspace is closed on both the success and the failure path.
                HandleKPDFile.CloseWorkspace(out strErrStrList);

                HideLoading();
                MessageBox.Show(AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "IMPORT_COMPLETE", "Import complete."), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                HideLoading();
                MessageBox.Show(this, AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "IMPORT_ERROR", string.Format("Import Error!\n{0}", strErrStrList)), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                HandleKPDFile.CloseWorkspace(out strErrStrList);
            }
            return blResult;
        }


        /// <summary>
        /// Excel로 Export
        /// </summary>
        /// <param name="strExcelFile">Excel file full path</param>
        /// <returns>진행 여부</returns>
        private bool ExportExcel(string strExcelFile = "")
        {
            bool result = true;
            string strMessageList = string.Empty;

            // Only the save prompt runs here. The result is false only on Cancel, and a failed
            // save does not change it.
            if (m_blModified)
            {
                DialogResult dr = MessageBox.Show(this, AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "MSG_CONFIRM_SAVE", "Save changes?"), "CL-Works Pro", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                switch (dr)
                {
                    case DialogResult.No:
                        //변경된 내용 저장안함
                        break;
                    case DialogResult.Yes:
                        //변경된 내용 저장
                        Save();
                        break;
                    case DialogResult.Cancel:
                        //파일 저장 취소
                        return false;
                }
            }
            return result;
        }

        /// <summary>
        /// 키패드 정보 설정파일을 가져간다. 
        /// </summary>
        /// <param name="strKPCFile">힙처볼로 저장될 KPC file full path</param>
        /// <returns>내보내기 성공여부</returns>
        private bool Export(string strKPCFile = "")
        {
            bool blResult = true;
            string strErrStrList = string.Empty;

            if (m_blModified)
            {
                DialogResult dr = MessageBox.Show(this, AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "MSG_CONFIRM_SAVE", "Save changes?"), "CL-Works Pro", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                switch (dr)
                {
                    case DialogResult.No:
                        //변경된 내용 저장안함
                        break;
                    // A Yes answer saves through a file dialog, and its result decides whether
                    // export continues.
                    case DialogResult.Yes:
                        //변경된 내용 저장
                        blResult = Save();
                        break;
                    case DialogResult.Cancel:
                        //파일 저장 취소
                        return false;
                }
            }

            // Export packs the saved KPD at LastKPDFile, so that file must exist on disk;
            // otherwise an error is shown and false is returned.
            if (File.Exists(LastKPDFile) == false)
            {
                blResult = false;
                strErrStrList = "Saved file does not exists!";
                MessageBox.Show(this, AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "EXPORT_ERROR", string.Format("Export Error!\n{0}", strErrStrList)), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (!blResult)
            {
                return blResult;
            }


            if (string.IsNullOrEmpty(strKPCFile))
            {
                SaveFileDialog sfdKPC = new SaveFileDialog();
                sfdKPC.Filter = string.Format("KPC File|{0}", KeypadTools.KPC_FILE_EXTENSION_FILTER);
                // The saved-screen notice is closed before the KPC dialog. Cancelling that dialog
                // returns true.
                frmMain.CloseSavedScreen();
                if (sfdKPC.ShowDialog() == DialogResult.OK)
                {
                    strKPCFile = sfdKPC.FileName;
                }
                else
                    return true;
            }
            ShowLoading(string.Empty);

            // The KPC is built from the in-memory keypad data together with the saved KPD file.
            blResult = HandleKPDFile.ExportKPCFile(m_currKeyPadData, LastKPDFile, strKPCFile, out strErrStrList);

            HideLoading();

            if (blResult)
            {
                MessageBox.Show(this, AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "EXPORT_COMPLETE", "Export complete."), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                MessageBox.Show(this, AppFunctions.GetCaption(AppDefines.AppCaptionCategory.CommonCaption, "EXPORT_ERROR", string.Format("Export Error!\n{0}", strErrStrList)), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return blResult;
        }

        /// <summary>
        /// 변경된 키의 데이터를 키패드 데이터에 반영
        /// </summary>
        /// <param name="nCategoryIdx">적용할 category index</param>
        /// <param name="nPageIdx">적용할 page index</param>
        private void ApplyAllCtrlKeyData(int nCategoryIdx, int nPageIdx)
        {
            //적용
            CtrlKeyToKeyData(m_ArrCtrlSpeedKey, ref m_currKeyPadData, nCategoryIdx, nPageIdx, 0);

            //special 키 적용
            if (m_ArrCtrlFunctionKey != null)
            {
                // Only KeyPadData holds special keys. The four function keys in row 0, columns
                // 0–3, go to special slots 0–3.
                if (m_currKeyPadData is KeyPadData)
                {
                    ((KeyPadData)m_currKeyPadData).SetSpecialKeyData(m_ArrCtrlFunctionKey[0][0], 0);
                    ((KeyPadData)m_currKeyPadData).SetSpecialKeyData(m_ArrCtrlFunctionKey[0][1], 1);
                    ((KeyPadData)m_currKeyPadData).SetSpecialKeyData(m_ArrCtrlFunctionKey[0][2], 2);
                    ((KeyPadData)m_currKeyPadData).SetSpecialKeyData(m_ArrCtrlFunctionKey[0][3], 3);
                }
            }

            //Extension Key가 있는경우
            if (m_ArrCtrlExtensionKey != null)
            {
                // The six extension keys in rows 0–5 of column 0 go to special slots 4–9,
                // mirroring GenerateExtensionCtrlKeyArray.
                if (m_currKeyPadData is KeyPadData)
                {
                    ((KeyPadData)m_currKeyPadData).SetSpecialKeyData(m_ArrCtrlExtensionKey[0][0], 4);
                    ((KeyPadData)m_currKeyPadData).SetSpecialKeyData(m_ArrCtrlExtensionKey[1][0], 5);
                    ((KeyPadData)m_currKeyPadData).SetSpecialKeyData(m_ArrCtrlExtensionKey[2][0], 6);
                    ((KeyPadData)m_currKeyPadData).SetSpecialKeyData(m_ArrCtrlExtensionKey[3][0], 7);
                    ((KeyPadData)m_currKeyPadData).SetSpecialKeyData(m_ArrCtrlExtensionKey[4][0], 8);
                    ((KeyPadData)m_currKeyPadData).SetSpecialKeyData(m_ArrCtrlExtensionKey[5][0], 9);
                }
            }

            // For CL7200, speed-key pictures are also pushed into the buffer and the database
            // under the current department.
            if (m_currKeyPadData.Model == ScaleModel.CL7200)
            {
                SetImageLocation(m_ArrCtrlSpeedKey, GetCurrentDeptNo());
            }
        }
        /// <summary>
        /// PLU 키에 이미지를 설정한다.
        /// </summary>
        /// <param name="arrCtrlKey">PLU 키 박스 배열</param>
        /// <param name="nDeptNo">부서번호</param>
        private void SetImageLocation(CtrlKeyMain[][] arrCtrlKey, int nDeptNo)
        {
            // Clerk keys carry no picture mapping. Category keys store their image in the V2
            // keypad data, and every other key is treated as a PLU key whose Value is the PLU
            // number.
            if (arrCtrlKey == null)
                return;
            int nPLUNo = 0;
            for (int i = 0; i < arrCtrlKey.Length; i++)
            {
                for (int j = 0; j < arrCtrlKey[i].Length; j++)
                {
                    if (arrCtrlKey[i][j].NormalKey.Item == KeyItem.Clerk)
                    {
                        continue;
                    }
                    else if (arrCtrlKey[i][j].NormalKey.Item == KeyItem.Category)
                    {
                        SetCategoryImageToKeyPadDataV2(arrCtrlKey[i][j].NormalKey.Value, arrCtrlKey[i][j].BackgroundImageLocation);
                    }
                    else
                    {
                        nPLUNo = arrCtrlKey[i][j].NormalKey.Value != 0 ? arrCtrlKey[i][j].NormalKey.Value : 0;
                        // A Value of 0 reaches SetImageLocationByDeptNoAndPLUNo as PLU 0, which
                        // that method ignores.
                        SetImageLocationByDeptNoAndPLUNo(nDeptNo, nPLUNo, arrCtrlKey[i][j].BackgroundImageLocation);
                    }
                }
            }
            // CL7200 commits the updated PLU table right after mapping the images.
            if (m_currKeyPadData.Model == ScaleModel.CL7200)
            {
                // DB 수정
                UpdateImageInfo();
            }
        }




        #endregion

        #region Event Handle Functions
        #endregion
    }
}

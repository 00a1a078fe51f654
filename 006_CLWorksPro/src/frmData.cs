/*
 * Runs the data-editing screen. A left grid lists the sub menus, each titled with its record count
 * from the main database, and a right panel holds one embedded editor form at a time. The
 * constructor opens the database and fetches the menu map, and the Load handler builds the rows
 * (titles, then icons) and opens row 0. Entering a row goes through ProcLoadSubForm, which lets
 * the current editor refuse the switch, records m_lastMenuIndex, and has LoadSubForm build, dock
 * and show the new editor before closing the old one. SelectionChanged keeps the grid highlight on
 * m_lastMenuIndex, and the IDataTransaction calls from the main window are forwarded to the editor
 * held in m_frmDataSubMenu.
 */
using AlteVik;
using AppDefines = AlteVik.AppDefines;
using CL_Works_Pro.Properties;
using DBManager;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace CL_Works_Pro
{
    public partial class frmData : Form, AppDefines.IDataTransaction
    {
        // CL-Works 메인화면의 클래스
        private frmMain frmMainFrame;
        // CL-Works 데이터 작업의 메뉴 화면
        private object m_frmDataSubMenu;
        // CL-Works 데이터 작업의 메인메뉴의 물품군, 부서, 저울코드, HACCP 이력추적
        private Dictionary<AppDefines.DataSubMenuCode, string> m_mapMenuList;
        // CL-Works 데이터 작업의 마지막 메뉴 index
        private int m_lastMenuIndex;

        /// <summary>
        /// One database manager per data screen. OpenMainDB opens the main database through it, and
        /// GetDataCountFromDB runs its count queries on the handle that OpenDB returns.
        /// </summary>
        CDBManager m_MainDBManager = new CDBManager();
        /// <summary>
        /// Handle filled by OpenDB's out parameter. GetDataCountFromDB treats only values above
        /// zero as an open database; for any other value it reports a count of 0 without querying.
        /// </summary>
        private int m_nDBID;

        /// <summary>
        /// Construction order matters: InitializeComponent builds the controls, OpenMainDB sets
        /// m_nDBID, and then the menu map is fetched. The Load handler later needs both m_nDBID and
        /// m_mapMenuList to build the menu rows.
        /// </summary>
        public frmData(frmMain fMain)
        {
            // frmMainFrame has no initializer, so it is null on entry here and fMain is always
            // stored.
            if (frmMainFrame == null)
            {
                frmMainFrame = fMain;
            }

            InitializeComponent();

            // The int result is not kept; whether the database opened is judged later only through
            // m_nDBID.
            OpenMainDB();

            m_mapMenuList = AppInformation.GetDataSubMenuList();
        }

        #region Private Method

        /// <summary>
        /// CL-Works 데이터 작업의 서브 메뉴를 바꿀 때
        /// 이전에 선택한 메뉴의 폼을 닫고
        /// 선택한 새로운 메뉴의 폼을 데이터 패널에 보여준다.
        /// </summary>
        private void LoadSubForm(AppDefines.DataSubMenuCode enumCode)
        {
            // m_frmDataSubMenu holds the editor currently embedded in pnlDataMain, or null before
            // the first load. Its Tag carries the menu code that was stored when it was embedded.
            Form LastSubForm = m_frmDataSubMenu as Form;
            Form frmDataSub = null;

            if (LastSubForm != null)
            {
                // Picking the code that is already shown returns before any button state changes
                // or a new form is built, so the open editor keeps its state.
                if ((AppDefines.DataSubMenuCode) LastSubForm.Tag == enumCode)
                {
                    return;
                }
            }
            #region 메인 버튼들 중 사용하지 않는 버튼을 disable 상태로 한다.
            // Save, upload and delete are enabled for every code. Only the TTFFont case turns them
            // off again below, so moving from that editor to any other restores them.
            frmMainFrame.SetMenuButtonEnable(CMainMenu.MainMenuCode.DataSave, true);
            frmMainFrame.SetMenuButtonEnable(CMainMenu.MainMenuCode.Upload, true);
            frmMainFrame.SetMenuButtonEnable(CMainMenu.MainMenuCode.Delete, true);
            #endregion
            // Each case builds a new editor and passes it both the main window and this form. A
            // code with no case leaves frmDataSub null, so the current editor stays, although the
            // buttons above have already been enabled.
            switch (enumCode)
            {
                #region Sub 메뉴 중 미리 정해진 메뉴는 서브 FORM을 가져와 초기화 한다.
                case AppDefines.DataSubMenuCode.Discount:       // "할인"
                    frmDataSub = new frmDataDiscount(frmMainFrame, this);
                    break;
                case AppDefines.DataSubMenuCode.Department:     // "부서"
                    frmDataSub = new frmDataDepartment(frmMainFrame, this);
                    break;
                case AppDefines.DataSubMenuCode.Group:          // "물품군"
                    frmDataSub = new frmDataGroup(frmMainFrame, this);
                    break;
                case AppDefines.DataSubMenuCode.TaxRate:            // "부가세"
                    frmDataSub = new frmDataTax(frmMainFrame, this);
                    break;
                case AppDefines.DataSubMenuCode.LabelSaleMessage:            // "판매단위"
                    frmDataSub = new frmDataSaleMsg(frmMainFrame, this);
                    break;
                case AppDefines.DataSubMenuCode.Origin:         // "원산지"
                    frmDataSub = new frmDataOrigin(frmMainFrame, this);
                    break;
                case AppDefines.DataSubMenuCode.Barcode:        // "바코드"
                    frmDataSub = new frmDataBarcode(frmMainFrame, this);
                    break;
                case AppDefines.DataSubMenuCode.Tare:           // "용기"
                    frmDataSub = new frmDataTare(frmMainFrame, this);
                    break;
                case AppDefines.DataSubMenuCode.PCS:         // "기호"
                    frmDataSub = new frmDataSymbol(frmMainFrame, this);
                    break;
                case AppDefines.DataSubMenuCode.Ingredient:         // "성분명"
                    frmDataSub = new frmDataIngredient(frmMainFrame, this);
                    break;
                case AppDefines.DataSubMenuCode.Nutrition:    // "영양성분"
                    frmDataSub = new frmDataNutri(frmMainFrame, this);
                    break;
                case AppDefines.DataSubMenuCode.Traceability:     // "이력추적"
                    frmDataSub = new frmDataTraceability(frmMainFrame, this);
                    break;
                case AppDefines.DataSubMenuCode.SlaughterHouse:     // "도살장"
                    frmDataSub = new frmDataSlaughterHouse(frmMainFrame, this);
                    break;
                case AppDefines.DataSubMenuCode.CuttingHall:     // "발골장"
                    frmDataSub = new frmDataCuttinghall(frmMainFrame, this);
                    break;
                case AppDefines.DataSubMenuCode.Country:    // "국가정보"
                    frmDataSub = new frmDataCountry(frmMainFrame, this);
                    break;
                case AppDefines.DataSubMenuCode.KrTraceability:     // "이력추적(099)"
                    frmDataSub = new frmDataKTraceability(frmMainFrame, this);
                    break;
                case AppDefines.DataSubMenuCode.KrSlaughter:     // "도축장(099)"
                    frmDataSub = new frmDataKSlaught(frmMainFrame, this);
                    break;
                case AppDefines.DataSubMenuCode.KrUse:     // "용도(099)"
                    frmDataSub = new frmDataKUse(frmMainFrame, this);
                    break;
                case AppDefines.DataSubMenuCode.KrPart:     // "부위(099)"
                    frmDataSub = new frmDataKPart(frmMainFrame, this);
                    break;
                case AppDefines.DataSubMenuCode.KrGrade:     // "등급(099)"
                    frmDataSub = new frmDataKGrade(frmMainFrame, this);
                    break;
                case AppDefines.DataSubMenuCode.DiscountKey:    // "할인판매키"
                    frmDataSub = new frmDataDiscountKey(frmMainFrame, this);
                    break;
                case AppDefines.DataSubMenuCode.TTFFont:       // "POPUP DESIGN TAG FONT"
                    frmDataSub = new frmDataTTFFont(frmMainFrame, this);
                    #region 메인 버튼들 중 사용하지 않는 버튼을 disable 상태로 한다.
                    // The font editor is shown with save, upload and delete disabled on the main
                    // window.
                    frmMainFrame.SetMenuButtonEnable(CMainMenu.MainMenuCode.DataSave, false);
                    frmMainFrame.SetMenuButtonEnable(CMainMenu.MainMenuCode.Upload, false);
                    frmMainFrame.SetMenuButtonEnable(CMainMenu.MainMenuCode.Delete, false);
                    #endregion
                    break;
                    #endregion
            }

            if (frmDataSub != null)
            {
                // TopLevel must be false before the form is added to pnlDataMain.Controls, because
                // Windows Forms refuses to add a top-level form as a child control. Tag stores
                // enumCode so the early-return check above can recognise this editor next time.
                frmDataSub.FormBorderStyle = FormBorderStyle.None;
                frmDataSub.Tag = enumCode;
                frmDataSub.TopLevel = false;
                this.pnlDataMain.Controls.Add(frmDataSub);
                frmDataSub.Dock = DockStyle.Fill;
                frmDataSub.Size = this.pnlDataMain.Size;
                // A child form added to a Controls collection is not visible until Show is called.
                frmDataSub.Show();

                // The old editor is closed only after the new one is docked and shown. Its
                // ConfirmCloseForm was already asked by ProcLoadSubForm, not here.
                if (LastSubForm != null)
                {
                    LastSubForm.Close();
                    LastSubForm = null;
                }
                // From here on, OnCallFunctions, ReceiveDataFromMain and ConfirmCloseForm forward
                // to the new editor.
                m_frmDataSubMenu = frmDataSub;
            }
        }

        /// <summary>
        /// Passes the main database's connection type and database type, each cast to byte, plus
        /// the connection info. The handle comes back through m_nDBID, and the return value is
        /// OpenDB's.
        /// </summary>
        private int OpenMainDB()
        {
            return m_MainDBManager.OpenDB((byte)AppDatabase.GetMainDBConnectionType()
                                         , (byte)AppDatabase.GetMainDatabaseType()
                                         , AppDatabase.AppDBConnectInfo()
                                         , out m_nDBID);
        }

        /// <summary>
        /// CL-Works 메인화면의 메인 DB에서 서브 메뉴의 등록된 데이터의 개수를 카운터함
        /// </summary>
        /// <returns>등록된 데이터의 개수, 조회 실패 시 -1</returns>
        /// <param name="enumCode">Enum code.</param>
        private int GetDataCountFromDB(AppDefines.DataSubMenuCode enumCode)
        {
            // Result rules: 0 when m_nDBID is not above zero. Otherwise, when SelectCmd returns 1,
            // the count is the first cell of the first returned row; any other return value, or a
            // code with no case, gives -1. For example, a return of 1 with a cell holding 37 gives
            // 37, and a return of 0 gives -1.
            int ret = 0;
            if (m_nDBID > 0)
            {
                try
                {
                    DataTable dtMainData = null;
                    string strMainSql = string.Empty;

                    // Each case runs its own count query id. The third argument is 1 for Discount,
                    // 2 for Department and 0 for all others, and it is passed to SelectCmd
                    // unchanged with no parameter list.
                    switch (enumCode)
                    {
                        case AppDefines.DataSubMenuCode.Discount:
                            ret = m_MainDBManager.SelectCmd(m_nDBID, (int)AppDefines.QueryCmd.DB_M_Select_DiscountCount
                                                           , 1, null, out dtMainData);
                            break;
                        case AppDefines.DataSubMenuCode.DiscountKey:
                            ret = m_MainDBManager.SelectCmd(m_nDBID, (int)AppDefines.QueryCmd.DB_M_Select_DiscountKeyCount
                                                           , 0, null, out dtMainData);
                            break;
                        case AppDefines.DataSubMenuCode.Department:
                            ret = m_MainDBManager.SelectCmd(m_nDBID, (int)AppDefines.QueryCmd.DB_M_Select_DepartmentCount
                                                           , 2, null, out dtMainData);
                            break;
                        case AppDefines.DataSubMenuCode.Group:
                            ret = m_MainDBManager.SelectCmd(m_nDBID, (int)AppDefines.QueryCmd.DB_M_Select_GroupCount
                                                           , 0, null, out dtMainData);
                            break;
                        case AppDefines.DataSubMenuCode.TaxRate:
                            ret = m_MainDBManager.SelectCmd(m_nDBID, (int)AppDefines.QueryCmd.DB_M_Select_TaxCount
                                                           , 0, null, out dtMainData);
                            break;
                        case AppDefines.DataSubMenuCode.LabelSaleMessage:
                            ret = m_MainDBManager.SelectCmd(m_nDBID, (int)AppDefines.QueryCmd.DB_M_Select_SaleMsgCount
                                                           , 0, null, out dtMainData);
                            break;
                        case AppDefines.DataSubMenuCode.Origin:
                            ret = m_MainDBManager.SelectCmd(m_nDBID, (int)AppDefines.QueryCmd.DB_M_Select_OriginCount
                                                           , 0, null, out dtMainData);
                            break;
                        case AppDefines.DataSubMenuCode.Barcode:
                            ret = m_MainDBManager.SelectCmd(m_nDBID, (int)AppDefines.QueryCmd.DB_M_Select_BarcodeCount
                                                           , 0, null, out dtMainData);
                            break;
                        case AppDefines.DataSubMenuCode.Tare:
                            ret = m_MainDBManager.SelectCmd(m_nDBID, (int)AppDefines.QueryCmd.DB_M_Select_TareCount
                                                           , 0, null, out dtMainData);
                            break;
                        case AppDefines.DataSubMenuCode.PCS:
                            ret = m_MainDBManager.SelectCmd(m_nDBID, (int)AppDefines.QueryCmd.DB_M_Select_PcsUnitCount
                                                           , 0, null, out dtMainData);
                            break;
                        case AppDefines.DataSubMenuCode.Ingredient:
                            ret = m_MainDBManager.SelectCmd(m_nDBID, (int)AppDefines.QueryCmd.DB_M_Select_IngredientCount
                                                           , 0, null, out dtMainData);
                            break;
                        case AppDefines.DataSubMenuCode.Nutrition:
                            ret = m_MainDBManager.SelectCmd(m_nDBID, (int)AppDefines.QueryCmd.DB_M_Select_NutritionCount
                                                           , 0, null, out dtMainData);
                            break;
                        case AppDefines.DataSubMenuCode.Traceability:
                            ret = m_MainDBManager.SelectCmd(m_nDBID, (int)AppDefines.QueryCmd.DB_M_Select_TraceabilityCount
                                                           , 0, null, out dtMainData);
                            break;
                        case AppDefines.DataSubMenuCode.SlaughterHouse:
                            ret = m_MainDBManager.SelectCmd(m_nDBID, (int)AppDefines.QueryCmd.DB_M_Select_SlaughterHouseCount
                                                           , 0, null, out dtMainData);
                            break;
                        case AppDefines.DataSubMenuCode.CuttingHall:
                            ret = m_MainDBManager.SelectCmd(m_nDBID, (int)AppDefines.QueryCmd.DB_M_Select_CuttinghallCount
                                                           , 0, null, out dtMainData);
                            break;
                        case AppDefines.DataSubMenuCode.Country:
                            ret = m_MainDBManager.SelectCmd(m_nDBID, (int)AppDefines.QueryCmd.DB_M_Select_CountryInfoCount
                                                           , 0, null, out dtMainData);
                            break;
                        case AppDefines.DataSubMenuCode.KrTraceability:
                            ret = m_MainDBManager.SelectCmd(m_nDBID, (int)AppDefines.QueryCmd.DB_M_Select_KorHACCPCount
                                                           , 0, null, out dtMainData);
                            break;
                        case AppDefines.DataSubMenuCode.KrSlaughter:
                            ret = m_MainDBManager.SelectCmd(m_nDBID, (int)AppDefines.QueryCmd.DB_M_Select_KorSlaughterCount
                                                           , 0, null, out dtMainData);
                            break;
                        case AppDefines.DataSubMenuCode.KrUse:
                            ret = m_MainDBManager.SelectCmd(m_nDBID, (int)AppDefines.QueryCmd.DB_M_Select_KorUseCount
                                                           , 0, null, out dtMainData);
                            break;
                        case AppDefines.DataSubMenuCode.KrPart:
                            ret = m_MainDBManager.SelectCmd(m_nDBID, (int)AppDefines.QueryCmd.DB_M_Select_KorPartCount
                                                           , 0, null, out dtMainData);
                            break;
                        case AppDefines.DataSubMenuCode.KrGrade:
                            ret = m_MainDBManager.SelectCmd(m_nDBID, (int)AppDefines.QueryCmd.DB_M_Select_KorGradeCount
                                                           , 0, null, out dtMainData);
                            break;
                        case AppDefines.DataSubMenuCode.TTFFont:
                            ret = m_MainDBManager.SelectCmd(m_nDBID, (int)AppDefines.QueryCmd.DB_M_Select_DisplayFontCount
                                                          , 0, null, out dtMainData);

                            break;
                        // A code with no case leaves ret at 0, which the check below turns into
                        // -1.
                        default:
                            break;
                    }
                    // Only a return of exactly 1 counts as success. The count is then converted
                    // from the first column of the first row of the returned table.
                    if (ret == 1)
                    {
                        ret = Convert.ToInt32(dtMainData.Rows[0][0]);
                    }
                    else
                    {
                        ret = -1;
                    }
                }
                catch (Exception ex)
                {
                    string strError = ex.Message.ToString();
                }
            }

            // An exception arrives here with ret as it was when thrown: 0 if SelectCmd itself
            // threw, 1 if reading or converting the row threw.
            return ret;
        }

        /// <summary>
        /// Rewrites the title of row m_lastMenuIndex with a new count. For count 15, "부서 (12)"
        /// becomes "부서" through GetSubMenuTitle and then "부서 (15)". As in InitDataType, the text
        /// goes to both the icon cell's tooltip and the text cell, and m_lastMenuIndex must be a
        /// valid row.
        /// </summary>
        public void SetSubMenuItemCount(int count)
        {
            string strText = string.Format("{0} ({1})", GetSubMenuTitle(m_lastMenuIndex), count);
            this.dgvDataType.Rows[m_lastMenuIndex].Cells[0].ToolTipText = strText;
            this.dgvDataType.Rows[m_lastMenuIndex].Cells[1].Value = strText;
        }

        /// <summary>
        /// Recovers the bare title by cutting at the first '(' and trimming, so "부서 (12)" gives
        /// "부서". A '(' at position 0 is not cut because the test is &gt; 0. A title that itself
        /// contains '(' would be cut short and would no longer match m_mapMenuList in
        /// ProcLoadSubForm. The cell value must be non-null; ProcLoadSubForm checks that first.
        /// </summary>
        private string GetSubMenuTitle(int rowIndex)
        {
            string strTitle = this.dgvDataType[1, rowIndex].Value.ToString();

            if (strTitle.IndexOf('(') > 0)
            {
                strTitle = strTitle.Substring(0, strTitle.IndexOf('(')).Trim();
            }
            return strTitle;
        }

        #endregion


        /// <summary>
        /// Descriptionc : Load Sub Icon
        /// </summary>
        private void LoadSubIcon()
        {
            Bitmap surImage;
            int nRow = 0;
            // Icons are placed by row position. This loop walks m_mapMenuList the same way
            // InitDataType did with no change in between, so the n-th entry's icon lands in row n.
            foreach (KeyValuePair<AppDefines.DataSubMenuCode, string> list in m_mapMenuList)
            {
                // Starting value only; every listed case reassigns it, and the default case skips
                // the row.
                surImage = Resources.sub_icon_department;

                switch (list.Key)
                {
                    case AppDefines.DataSubMenuCode.Discount:
                        surImage = Resources.sub_icon_discount;
                        break;
                    case AppDefines.DataSubMenuCode.DiscountKey:
                        surImage = Resources.sub_icon_discount_key;
                        break;
                    case AppDefines.DataSubMenuCode.Department:
                        surImage = Resources.sub_icon_department;
                        break;
                    case AppDefines.DataSubMenuCode.Group:
                        surImage = Resources.sub_icon_group;
                        break;
                    case AppDefines.DataSubMenuCode.Country:
                        surImage = Resources.sub_icon_country;
                        break;
                    case AppDefines.DataSubMenuCode.TaxRate:
                        surImage = Resources.sub_icon_tax;
                        break;
                    case AppDefines.DataSubMenuCode.LabelSaleMessage:
                        surImage = Resources.sub_icon_message;
                        break;
                    case AppDefines.DataSubMenuCode.Origin:
                        surImage = Resources.sub_icon_origin;
                        break;
                    case AppDefines.DataSubMenuCode.Barcode:
                        surImage = Resources.sub_icon_barcode;
                        break;
                    case AppDefines.DataSubMenuCode.Tare:
                        surImage = Resources.sub_icon_tare;
                        break;
                    case AppDefines.DataSubMenuCode.PCS:
                        surImage = Resources.sub_icon_pcsunit;
                        break;
                    case AppDefines.DataSubMenuCode.Ingredient:
                        surImage = Resources.sub_icon_ingredient;
                        break;
                    case AppDefines.DataSubMenuCode.Nutrition:
                        surImage = Resources.sub_icon_nutri;
                        break;
                    case AppDefines.DataSubMenuCode.Traceability:
                        surImage = Resources.sub_icon_traceability;
                        break;
                    case AppDefines.DataSubMenuCode.SlaughterHouse:
                        surImage = Resources.sub_icon_slaughter;
                        break;
                    case AppDefines.DataSubMenuCode.CuttingHall:
                        surImage = Resources.sub_icon_cuttinghall;
                        break;
                    case AppDefines.DataSubMenuCode.KrTraceability:
                        surImage = Resources.sub_icon_traceability;
                        break;
                    case AppDefines.DataSubMenuCode.KrSlaughter:
                        surImage = Resources.sub_icon_slaughter;
                        break;
                    case AppDefines.DataSubMenuCode.KrUse:
                        surImage = Resources.sub_icon_use;
                        break;
                    case AppDefines.DataSubMenuCode.KrPart:
                        surImage = Resources.sub_icon_meatpart;
                        break;
                    case AppDefines.DataSubMenuCode.KrGrade:
                        surImage = Resources.sub_icon_grade;
                        break;
                    case AppDefines.DataSubMenuCode.TTFFont:
                        surImage = Resources.sub_icon_ttf_font;
                        break;
                    // continue also skips nRow++, so the icons stay aligned with their rows only
                    // while every code in the map has a case here.
                    default:
                        continue;
                }
                // Puts the unselected icon in column 0 (colImage). ProcLoadSubForm calls this to
                // clear an earlier selected icon before SelectSubIcon marks the new row.
                this.dgvDataType.Rows[nRow++].Cells[0].Value = surImage;
            }
        }

        /// <summary>
        /// Descriptionc : Select Sub Icon
        /// </summary>
        /// <param name="enumCode">Enum code.</param>
        /// <param name="menuIndex">Menu index.</param>
        private void SelectSubIcon(AppDefines.DataSubMenuCode enumCode, int menuIndex)
        {
            // Replaces the icon in column 0 of row menuIndex with the selected variant for
            // enumCode; a code without a case keeps its unselected icon. As in LoadSubIcon,
            // KrTraceability and KrSlaughter use the Traceability and SlaughterHouse images.
            switch (enumCode)
            {
                case AppDefines.DataSubMenuCode.Department:
                    dgvDataType[0, menuIndex].Value = Resources.sub_icon_department_select;
                    break;
                case AppDefines.DataSubMenuCode.Group:
                    dgvDataType[0, menuIndex].Value = Resources.sub_icon_group_select;
                    break;
                case AppDefines.DataSubMenuCode.TaxRate:
                    dgvDataType[0, menuIndex].Value = Resources.sub_icon_tax_select;
                    break;
                case AppDefines.DataSubMenuCode.LabelSaleMessage:
                    dgvDataType[0, menuIndex].Value = Resources.sub_icon_message_select;
                    break;
                case AppDefines.DataSubMenuCode.Origin:
                    dgvDataType[0, menuIndex].Value = Resources.sub_icon_origin_select;
                    break;
                case AppDefines.DataSubMenuCode.Barcode:
                    dgvDataType[0, menuIndex].Value = Resources.sub_icon_barcode_select;
                    break;
                case AppDefines.DataSubMenuCode.Tare:
                    dgvDataType[0, menuIndex].Value = Resources.sub_icon_tare_select;
                    break;
                case AppDefines.DataSubMenuCode.PCS:
                    dgvDataType[0, menuIndex].Value = Resources.sub_icon_pcsunit_select;
                    break;
                case AppDefines.DataSubMenuCode.Discount:
                    dgvDataType[0, menuIndex].Value = Resources.sub_icon_discount_select;
                    break;
                case AppDefines.DataSubMenuCode.DiscountKey:
                    dgvDataType[0, menuIndex].Value = Resources.sub_icon_discount_key_select;
                    break;
                case AppDefines.DataSubMenuCode.Ingredient:
                    dgvDataType[0, menuIndex].Value = Resources.sub_icon_ingredient_select;
                    break;
                case AppDefines.DataSubMenuCode.Nutrition:
                    dgvDataType[0, menuIndex].Value = Resources.sub_icon_nutri_select;
                    break;
                case AppDefines.DataSubMenuCode.Traceability:
                    dgvDataType[0, menuIndex].Value = Resources.sub_icon_traceability_select;
                    break;
                case AppDefines.DataSubMenuCode.Country:
                    dgvDataType[0, menuIndex].Value = Resources.sub_icon_country_select;
                    break;
                case AppDefines.DataSubMenuCode.SlaughterHouse:
                    dgvDataType[0, menuIndex].Value = Resources.sub_icon_slaughter_select;
                    break;
                case AppDefines.DataSubMenuCode.CuttingHall:
                    dgvDataType[0, menuIndex].Value = Resources.sub_icon_cuttinghall_select;
                    break;
                case AppDefines.DataSubMenuCode.KrTraceability:
                    dgvDataType[0, menuIndex].Value = Resources.sub_icon_traceability_select;
                    break;
                case AppDefines.DataSubMenuCode.KrSlaughter:
                    dgvDataType[0, menuIndex].Value = Resources.sub_icon_slaughter_select;
                    break;
                case AppDefines.DataSubMenuCode.KrUse:
                    dgvDataType[0, menuIndex].Value = Resources.sub_icon_use_select;
                    break;
                case AppDefines.DataSubMenuCode.KrPart:
                    dgvDataType[0, menuIndex].Value = Resources.sub_icon_meatpart_select;
                    break;
                case AppDefines.DataSubMenuCode.KrGrade:
                    dgvDataType[0, menuIndex].Value = Resources.sub_icon_grade_select;
                    break;
                case AppDefines.DataSubMenuCode.TTFFont:
                    dgvDataType[0, menuIndex].Value = Resources.sub_icon_ttf_font_select;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// CL-Works 데이터 작업의 서브 메뉴에서 이전에 작업하던 폼에 OnCallFunctions를 호출해
        /// 이전 폼에 추가/수정 내용을 저장하도록 한다.
        /// </summary>
        /// <returns><c>true</c>, if call functions was oned, <c>false</c> otherwise.</returns>
        /// <param name="functions">Functions.</param>
        public bool OnCallFunctions(AppDefines.AppFuncCode functions)
        {
            // Forwards the main window's function request to the embedded editor and returns its
            // answer. An embedded editor that implements IDataTransaction must be loaded; with
            // none, the as-cast yields null and the call throws NullReferenceException.
            return (m_frmDataSubMenu as AppDefines.IDataTransaction).OnCallFunctions(functions);
        }

        /// <summary>
        /// CL-Works 데이터 작업의 서브 메뉴에서 이전에 작업하던 폼에서 체크한 정보를 메인화면에 전달
        /// </summary>
        /// <returns><c>true</c>, if data to main was sent, <c>false</c> otherwise.</returns>
        public bool SendDataToMain(AppDefines.AppFuncCode functions)
        {
            // Returns true without contacting the embedded editor or the main window.
            return true;
        }

        /// <summary>
        /// 메인화면에서 저울에서 수신한 바코드 정보를 CL-Works 데이터 작업의 
        /// 서브 메뉴의 폼에 알려 데이터 수신 시 버튼 이벤트를 발생시킨다.
        /// </summary>
        /// <param name="recvData">Receive data.</param>
        public void ReceiveDataFromMain(AppDefines.StRecvDataFromScale recvData)
        {
            (m_frmDataSubMenu as AppDefines.IDataTransaction).ReceiveDataFromMain(recvData);
        }

        /// <summary>
        /// CL-Works 프로그램의 언어 보험을 위해 각 폼에 Caption으로 텍스트 출력
        /// </summary>
        public void LoadCaption()
        {
        }

        /// <summary>
        /// Same forwarding and same precondition as OnCallFunctions: the main window gets the
        /// embedded editor's answer on whether it may close.
        /// </summary>
        public bool ConfirmCloseForm()
        {
            return (m_frmDataSubMenu as AppDefines.IDataTransaction).ConfirmCloseForm();
        }

        #region event method

        #region frmData 컨트롤러 이벤트

        /// <summary>
        /// CL-Works 데이터 작업 폼 시작 시 서브 메뉴를 초기화하고, 
        /// 초기 선택한 폼을 보여주기 위해서 0번째 Row 보여주기
        /// </summary>
        private void frmData_Load(object sender, EventArgs e)
        {
            // InitDataForm must fill the rows first because ProcLoadSubForm(0) reads row 0's text;
            // with an empty menu map there is no row 0 and the grid indexer throws.
            // m_lastMenuIndex is still 0 here, which matches the row being opened.
            InitDataForm();
            ProcLoadSubForm(0);

            if (frmMainFrame != null)
            {
                // Closes the main window's loading dialog once the first editor is up.
                frmMainFrame.StopLoadingDlg();
            }
        }

        private void InitDataForm()
        {
            // LoadCaption has an empty body, so InitDataType does all the work here.
            LoadCaption();
            InitDataType();
        }

        private void InitDataType()
        {
            // Clearing first leaves exactly one row per map entry, which LoadSubIcon's row counter
            // and the index-based lookups rely on.
            dgvDataType.Rows.Clear();

            string strText = "";
            foreach (KeyValuePair<AppDefines.DataSubMenuCode, string> list in m_mapMenuList)
            {
                // CL-Works 프로그램 시작 시 서브 메뉴의 타이틀(문자) 텍스트
                strText = string.Format("{0} ({1})", list.Value, GetDataCountFromDB(list.Key));

                // Each row is added empty and then filled. Its title is "name (count)", with the
                // count from GetDataCountFromDB, so a failed query shows "(-1)" and an unopened
                // database shows "(0)". If RowEnter fires for a row before its text is set,
                // ProcLoadSubForm's null check makes that call do nothing.
                dgvDataType.Rows.Add();
                // RowCount - 1 is the row just added: AllowUserToAddRows is false, so there is no
                // new-row placeholder at the end.
                dgvDataType.Rows[this.dgvDataType.RowCount - 1].Cells[0].ToolTipText = strText;
                dgvDataType.Rows[this.dgvDataType.RowCount - 1].Cells[1].Value = strText;
            }
            // 서브 메뉴의 타이틀을 채운 다음 아이콘 이미지를 Cell에 표시해 준다.
            LoadSubIcon();
        }

        #endregion

        /// <summary>
        /// CL-Works 프로그램의 데이터 작업 화면에서 서브 메뉴 이벤트(Row Enter)
        /// CL-Works 서브 메뉴의 폼을 보여주기 위해 사용
        /// </summary>
        private void dgvDataType_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Every row entry, by mouse or keyboard, goes through ProcLoadSubForm, which may
            // refuse the change.
            ProcLoadSubForm(e.RowIndex);
        }

        private void dgvDataType_SelectionChanged(object sender, EventArgs e)
        {
            // SelectedRows[0] throws when no row is selected, for example while the grid is empty;
            // the empty catch ignores that case.
            try
            {
                // Keeps the highlighted row equal to m_lastMenuIndex. When ProcLoadSubForm refused
                // a change because the editor declined ConfirmCloseForm, m_lastMenuIndex still
                // names the old row, so the highlight moves back. After an accepted change the two
                // already match.
                if (this.dgvDataType.SelectedRows[0].Index != m_lastMenuIndex)
                {
                    // Setting CurrentCell re-enters the old row. ProcLoadSubForm then finds that
                    // row's title already in lblSubTitle and returns, so moving back does not
                    // reload an editor.
                    this.dgvDataType.CurrentCell = this.dgvDataType.Rows[m_lastMenuIndex].Cells[1];
                    this.dgvDataType.Rows[m_lastMenuIndex].Selected = true;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// CL-Works 서브 메뉴 아이콘을 접기/펼치기 기능 버튼 이벤트, 디자인 수정
        /// </summary>
        private void btnSubMenuHidden_Click(object sender, EventArgs e)
        {
            // The button's own text is the state: "<" means expanded. Collapsing sets the column
            // to 43 and the panel to 44, which leaves room only for colImage (width 40); expanding
            // restores the designer's 219 and 220. The scroll bar and title label are hidden while
            // collapsed.
            if (this.btnSubMenuHidden.Text == "<")
            {
                this.btnSubMenuHidden.Text = ">";
                this.dgvDataType.ScrollBars = System.Windows.Forms.ScrollBars.None;
                this.lblSubTitle.Visible = false;
                this.tableLayoutPanelSubMenu.ColumnStyles[0].Width = 43;
                this.pnlDataType.Width = 44;
            }
            else
            {
                this.btnSubMenuHidden.Text = "<";
                this.dgvDataType.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
                this.lblSubTitle.Visible = true;
                this.tableLayoutPanelSubMenu.ColumnStyles[0].Width = 219;
                this.pnlDataType.Width = 220;
            }
        }
        #endregion

        #region Process method

        /// <summary>
        /// CL-Works 데이터 작업의 서브메뉴를 눌렀을 때 이전 폼의 종료 확인을
        /// 호출하고 선택한 서브 메뉴 폼을 보여준다.
        /// </summary>
        /// <param name="rowIndex">Row index.</param>
        private void ProcLoadSubForm(int rowIndex)
        {
            // A row whose text cell is still empty is ignored; GetSubMenuTitle would otherwise
            // throw on the null value.
            if (this.dgvDataType[1, rowIndex].Value == null)
            {
                return;
            }

            // The title without its count suffix: "물품군 (8)" gives "물품군".
            string strText = GetSubMenuTitle(rowIndex);

            // 현재 타이틀의 서브 메뉴가 이미 선택해 있을 경우
            if (this.lblSubTitle.Text == strText)
            {
                // A title already shown means its editor is open. This check also ends the
                // re-entry caused when SelectionChanged moves the selection back.
                return;
            }

            // 순수 서브 메뉴의 타이틀만 추출
            string strCutText = strText;

            // 서브 메뉴 중 해당 서브 메뉴가 있을 경우에만 서브 폼 로드
            if (!m_mapMenuList.ContainsValue(strCutText))
            {
                // Only titles that are values in m_mapMenuList load a form. The count suffix must
                // be stripped before this check, or no title would match.
                return;
            }

            // 폼 종료 전 체크 함수 호출
            Form frmDataSub = m_frmDataSubMenu as Form;
            // The current editor can veto the switch. On a veto nothing below runs, so lblSubTitle
            // and m_lastMenuIndex keep the old row and SelectionChanged moves the highlight back.
            if (frmDataSub != null)
            {
                // The as-cast requires the embedded form to implement IDataTransaction; a form
                // that does not makes this call throw NullReferenceException.
                if (!(frmDataSub as AppDefines.IDataTransaction).ConfirmCloseForm())
                {
                    return;
                }
            }

            // CL-Works 서브 메뉴의 폼을 보여주고 서브 메뉴의 Title에 선택한 서브 메뉴를 표시한다.
            this.lblSubTitle.Text = strCutText;
            AppDefines.DataSubMenuCode enumCode;
            // The index is the row entered. RowEnter fires before the selection moves, so the
            // selected row is still the old one here; the SelectionChanged handler then pins the
            // selection to this index.
            m_lastMenuIndex = rowIndex;

            // Finds the code by title; the first entry whose value equals it wins, so titles
            // should be unique in the map. The editor is loaded, then all icons are reset, then
            // only this row's icon is marked as selected.
            foreach (KeyValuePair<AppDefines.DataSubMenuCode, string> list in m_mapMenuList)
            {
                if (list.Value.Equals(strCutText))
                {
                    enumCode = list.Key;
                    LoadSubForm(enumCode);
                    // 아이콘이 선택된 표시의 아이콘으로 변경된 경우 다시 원복
                    LoadSubIcon();
                    SelectSubIcon(enumCode, m_lastMenuIndex);
                    break;
                }
            }
        }

        #endregion
    }
}

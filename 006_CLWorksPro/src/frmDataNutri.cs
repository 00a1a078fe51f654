/*
 * Shows the rows of the nutrition-fact table in a grid with a leading check column, and lets the
 * user search, add, edit, delete, import from and export to Excel, and send every row to the
 * scales. The constructor opens a database handle and LoadData fills m_dtData. That table is the
 * grid's DataSource and the state every method shares; the RowFilter on its DefaultView drives
 * search and the status counts. The edit dialogs get this form and hand changed rows back through
 * SaveNutriData, which writes the whole table and then accepts its changes. For editing and
 * sending, each grid row is turned into a scale record whose decimals become integers scaled by 10
 * or 100.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using AlteVik;
using AlteVik.AppDefines;
using static Zaldetor.Scale.Data.Structure;
using CommManager;
using DBManager;
using System.Linq;

namespace CL_Works_Pro
{
    public partial class frmDataNutri : Form, AlteVik.AppDefines.IDataTransaction
    {
        #region 멤버 변수
        // CL-Works 메인화면의 클래스
        private frmMain frmMainFrame;
        // CL-Works 데이터 작업의 메뉴 화면
        private frmData m_frmData;

        private CDBManager m_MainDBManager = new CDBManager();
        /// <summary>
        /// Handle returned by OpenDB. LoadData, SaveNutriData and ProcDeleteDataFromDB treat a
        /// value of zero or below as having no database and skip their database calls.
        /// </summary>
        private int m_nDBID;
        // TbNutriFact 의 전체 데이터 (grid 의 DataSource)
        private DataTable m_dtData;
        // 편집 창에서 새로 추가한 Row
        private DataRow m_drNewRow;
        // 체크한 Row 의 개수
        private int m_nCheckedData;
        // Excel 가져오기 중
        private bool m_nUpdateData;
        // Excel 가져오기/내보내기
        private CDataExcelManager m_clExcelManager = new CDataExcelManager();

        /// <summary>
        /// A new dialog is built for each add or edit, and it gets this form. Which of the three is
        /// used depends on the EU regulation flag and, outside the EU path, on the country code.
        /// </summary>
        private frmEditNutri m_frmEdit;
        private frmEditNutriUS_CA m_frmEditUS_CA;
        private frmEditNutrifactEU m_frmEditEU;

        /// <summary>
        /// Name used for the select and for the table writes; delete-all goes through a different
        /// ExcuteCmd overload with numeric arguments.
        /// </summary>
        private const string NUTRI_TABLE_NAME = "TbNutriFact";
        #endregion

        public frmDataNutri(frmMain fMain, frmData fData)
        {
            frmMainFrame = fMain;
            m_frmData = fData;

            // Must come before LoadData, which builds columns on dgvDataView.
            InitializeComponent();

            // OpenDB runs before LoadData so that m_nDBID is set when LoadData tests it.
            m_MainDBManager.OpenDB((byte)AppDatabase.GetMainDBConnectionType()
                                  , (byte)AppDatabase.GetMainDatabaseType()
                                  , AppDatabase.AppDBConnectInfo()
                                  , out m_nDBID);
            // LoadCaption follows LoadData because it relabels the data-bound columns that binding
            // the table creates.
            LoadData();
            LoadCaption();
        }

        #region 클래스 틀
        /// <summary>
        /// Reads TbNutriFact into the grid, behind a check column with its header check box.
        /// </summary>
        private void LoadData()
        {
            DataTable dtData = null;
            // SelectCmd signals success with 1. On any other result, or a null table, an empty
            // table with no columns is bound instead, so the grid still has a DataSource.
            if (m_nDBID > 0 && m_MainDBManager.SelectCmd(m_nDBID, NUTRI_TABLE_NAME, out dtData) == 1 && dtData != null)
                m_dtData = dtData;
            else
                m_dtData = new DataTable(NUTRI_TABLE_NAME);

            // Clearing first keeps repeated loads from stacking check columns. Adding the check
            // column before binding leaves it at index 0, which every check test (Cells[0],
            // ColumnIndex == 0) relies on.
            dgvDataView.Columns.Clear();
            DataGridViewCheckBoxColumn colCheck = new DataGridViewCheckBoxColumn();
            colCheck.Name = "colCheck";
            colCheck.HeaderText = "";
            colCheck.Width = 30;
            dgvDataView.Columns.Add(colCheck);
            dgvDataView.DataSource = m_dtData;
            // Only the check column can be edited in place; data cells change only through the
            // edit dialogs, Excel import or delete.
            foreach (DataGridViewColumn col in dgvDataView.Columns)
                col.ReadOnly = col.Index != 0;

            // The header check box is a child control laid over the header cell of column 0.
            // SetCheckboxInit finds it again by the name "CheckBoxHeader".
            CheckBox hcb = new CheckBox();
            hcb.Name = "CheckBoxHeader";
            hcb.Size = new System.Drawing.Size(15, 15);
            hcb.Location = new System.Drawing.Point(8, 4);
            hcb.CheckedChanged += (s, e) =>
            {
                // Rows are only set while the box has focus, i.e. when the user clicked it. A
                // programmatic change, as in SetCheckboxInit, made while focus is elsewhere leaves
                // the rows alone.
                if (hcb.Focused)
                {
                    foreach (DataGridViewRow row in dgvDataView.Rows)
                        row.Cells[0].Value = hcb.Checked;
                    // Setting each Cells[0].Value raises CellValueChanged for column 0, so
                    // m_nCheckedData is recounted by that handler.
                    dgvDataView.EndEdit();
                }
            };
            dgvDataView.Controls.Add(hcb);

            // Check cells of freshly bound rows hold no value, so the count starts at zero.
            m_nCheckedData = 0;
            UpdateStatusInfor();
        }

        /// <summary>
        /// Stores one nutrition row from the edit dialog: the row of its code is changed, or a
        /// new row is added, and the table is written back.
        /// </summary>
        /// <param name="values">column name -> value (Code among them)</param>
        public bool SaveNutriData(System.Collections.Generic.Dictionary<string, object> values)
        {
            // The dictionary indexer throws KeyNotFoundException when "Code" is missing; the code
            // decides between update and insert.
            int nCode = Convert.ToInt32(values["Code"]);
            // Deleted rows are skipped because reading a field of a deleted row throws. If codes
            // repeat, the first live match is updated.
            DataRow drTarget = m_dtData.AsEnumerable().FirstOrDefault(dr => dr.RowState != DataRowState.Deleted
                                                                          && Convert.ToInt32(dr["Code"]) == nCode);
            bool blNew = drTarget == null;
            if (blNew)
                drTarget = m_dtData.NewRow();

            // Keys that name no column are ignored, and a null value is stored as DBNull.
            foreach (var item in values)
            {
                if (m_dtData.Columns.Contains(item.Key))
                    drTarget[item.Key] = item.Value ?? DBNull.Value;
            }
            if (blNew)
            {
                // Set before Rows.Add so that dgvDataView_RowsAdded, raised while the grid picks
                // up the new row, sees it in the Added state and scrolls to and selects it.
                m_drNewRow = drTarget;
                m_dtData.Rows.Add(drTarget);
            }

            // The whole table, with all its pending changes, goes to ExcuteCmd; only a return of 1
            // counts as success.
            if (m_nDBID <= 0 || m_MainDBManager.ExcuteCmd(m_nDBID, NUTRI_TABLE_NAME, m_dtData) != 1)
            {
                // RejectChanges rolls back every pending change in the table, not just this row; a
                // row added above is removed again.
                m_dtData.RejectChanges();
                m_drNewRow = null;
                return false;
            }
            // Marks all rows Unchanged, so later RowState checks such as GetChanges in
            // ProcExcelImport see only newer edits.
            m_dtData.AcceptChanges();
            m_drNewRow = null;

            // A saved row may not match the active filter and would drop out of view.
            // ProcResetFilter ORs its code in: "Description like '%milk%' " with code 7 becomes
            // "Description like '%milk%'  or Code=7".
            if (m_dtData.DefaultView.RowFilter != "")
                ProcResetFilter(nCode);
            UpdateStatusInfor();
            UpdateSubMenuCount();
            return true;
        }

        /// <summary>
        /// Opens the edit dialog of the row, filled from the same record the scales get.
        /// </summary>
        private void ProcEditData(int nRowIndex)
        {
            // Rejects -1 from a header double-click and any stale index.
            if (nRowIndex < 0 || nRowIndex >= dgvDataView.Rows.Count)
                return;
            DataGridViewRow dgRow = dgvDataView.Rows[nRowIndex];
            // A flag of 0 means the non-EU Nutrition record: the US/CA dialog for those two
            // countries, the general dialog otherwise. Any other value uses the EU dialog with
            // NutritionEU. The dialogs are filled through the same conversion used for sending, so
            // they see the scaled integers.
            if (AlteVik.AppInformation.AppApplyEURegulation == 0)
            {
                switch (AlteVik.AppInformation.AppCountryCode)
                {
                    case AlteVik.AppDefines.AppCountryCodeName.US:
                    case AlteVik.AppDefines.AppCountryCodeName.CA:
                        m_frmEditUS_CA = new frmEditNutriUS_CA(this);
                        m_frmEditUS_CA.m_blNew = false;
                        m_frmEditUS_CA.SetFormDataToEdit(GetNutritionFromDataRow_UK(dgRow));
                        m_frmEditUS_CA.ShowDialog();
                        break;
                    default:
                        m_frmEdit = new frmEditNutri(this);
                        m_frmEdit.m_blNew = false;
                        m_frmEdit.SetFormDataToEdit(GetNutritionFromDataRow_UK(dgRow));
                        m_frmEdit.ShowDialog();
                        break;
                }
            }
            else
            {
                m_frmEditEU = new frmEditNutrifactEU(this);
                m_frmEditEU.AddData = false;
                m_frmEditEU.SetFormDataToEdit(GetNutritionFromDataRow_EU(dgRow));
                m_frmEditEU.ShowDialog();
            }
        }

        /// <summary>
        /// Sends every nutrition row to the scales, as the EU or the other record.
        /// </summary>
        public bool ProcSendToScale()
        {
            // Clears the filter and commits any pending edit, because the send reads
            // dgvDataView.Rows, which holds only rows passing the filter.
            ProcSearchData(true);
            if (dgvDataView.Rows.Count == 0)
                return false;
            // CommManager reads Nutrition[] or NutritionEU[] as the EU rule says.
            object obSend;
            // Builds one array with one record per grid row, in grid order.
            if (AlteVik.AppInformation.AppApplyEURegulation == 0)
                obSend = dgvDataView.Rows.Cast<DataGridViewRow>().Select(r => GetNutritionFromDataRow_UK(r)).ToArray();
            else
                obSend = dgvDataView.Rows.Cast<DataGridViewRow>().Select(r => GetNutritionFromDataRow_EU(r)).ToArray();
            frmMainFrame.SendTransDataToScale(TransType.Download, DataType.DATA_NUTRITION, obSend);
            return true;
        }

        /// <summary>
        /// Shows "visible / total": DefaultView.Count honours RowFilter, while the second figure
        /// counts every row not marked Deleted. Three matches out of ten rows show "3 / 10".
        /// </summary>
        private void UpdateStatusInfor()
        {
            lblStatus.Text = string.Format("{0} / {1}", m_dtData.DefaultView.Count,
                                           m_dtData.AsEnumerable().Count(dr => dr.RowState != DataRowState.Deleted));
        }

        /// <summary>
        /// Pushes the live row count to the data menu; the menu form may be null.
        /// </summary>
        private void UpdateSubMenuCount()
        {
            if (m_frmData != null)
                m_frmData.SetSubMenuItemCount(m_dtData.AsEnumerable().Count(dr => dr.RowState != DataRowState.Deleted));
        }

        /// <summary>
        /// Ends the grid's current edit; false when it cannot be committed.
        /// </summary>
        private bool CommitCurrentEdit(bool blShowMessage)
        {
            // Only an edit in progress is ended. An exception from committing is turned into
            // false, with a message only when asked: ConfirmCloseForm asks, ProcSearchData does
            // not.
            try
            {
                if (dgvDataView.IsCurrentCellInEditMode)
                    dgvDataView.EndEdit();
                return true;
            }
            catch (Exception ex)
            {
                if (blShowMessage)
                    MessageBox.Show(ex.Message, "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        /// <summary>
        /// Committing on click makes CellValueChanged fire now instead of when the cell loses
        /// focus, so m_nCheckedData is current. RowIndex -1 is the header row.
        /// </summary>
        private void dgvDataView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // 체크 박스는 클릭 즉시 값을 반영한다.
            if (e.ColumnIndex == 0 && e.RowIndex >= 0)
                dgvDataView.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void dgvDataView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex != 0)
                return;
            // Recounts every row instead of adding or subtracting one, so bulk changes from the
            // header box stay correct. An unset cell (null) converts to false.
            m_nCheckedData = 0;
            foreach (DataGridViewRow row in dgvDataView.Rows)
            {
                if (Convert.ToBoolean(row.Cells[0].Value))
                    m_nCheckedData++;
            }
        }

        private void dgvDataView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click on the check column only toggles it; any other cell opens the editor,
            // and ProcEditData drops a header index of -1.
            if (e.ColumnIndex != 0)
                ProcEditData(e.RowIndex);
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            ProcExcelImport();
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            ProcExcelExport();
        }
        #endregion

        #region IDataTransaction
        /// <summary>
        /// The main window's buttons: Download (to the scales), Delete (checked rows), DeleteAll,
        /// Import and Export (Excel).
        /// </summary>
        public bool OnCallFunctions(AppFuncCode functions)
        {
            // Delete and DeleteAll return true only when at least one row was removed or cleared.
            // Import, Export and any other code return true.
            switch (functions)
            {
                case AppFuncCode.Download:
                    return ProcSendToScale();
                case AppFuncCode.Delete:
                    return ProcDeleteDataFromDB(false) > 0;
                case AppFuncCode.DeleteAll:
                    return ProcDeleteDataFromDB(true) > 0;
                case AppFuncCode.Import:
                    ProcExcelImport();
                    break;
                case AppFuncCode.Export:
                    ProcExcelExport();
                    break;
            }
            return true;
        }

        public bool SendDataToMain(AppFuncCode functions)
        {
            return true;
        }

        public void ReceiveDataFromMain(StRecvDataFromScale recvData)
        {
        }

        public void LoadCaption()
        {
            // Each caption is looked up by key with the English text as fallback. Item 0 must stay
            // Code and item 1 Description, because ProcSearchData and txtSearchValue_KeyPress
            // switch on those indices.
            AppCaptionCategory cat = AppCaptionCategory.NutritionForm;
            cmbSearchType.Items.Clear();
            cmbSearchType.Items.Add(AlteVik.AppFunctions.GetCaption(cat, "CODE", "Code"));
            cmbSearchType.Items.Add(AlteVik.AppFunctions.GetCaption(cat, "DESCRIPTION", "Description"));
            // Description is the default search. Setting the index raises
            // cmbSearchType_SelectedIndexChanged, which empties the search text.
            cmbSearchType.SelectedIndex = 1;
            btnSearch.Text = AlteVik.AppFunctions.GetCaption(cat, "SEARCH", "Search");
            btnShowAll.Text = AlteVik.AppFunctions.GetCaption(cat, "SHOW_ALL", "Show all");
            btnAdd.Text = AlteVik.AppFunctions.GetCaption(cat, "ADD", "Add");
            btnDelete.Text = AlteVik.AppFunctions.GetCaption(cat, "DELETE", "Delete");
            btnImport.Text = AlteVik.AppFunctions.GetCaption(cat, "EXCEL_IMPORT", "Excel import");
            btnExport.Text = AlteVik.AppFunctions.GetCaption(cat, "EXCEL_EXPORT", "Excel export");
            // Bound columns are relabelled by their DataPropertyName; the check column has none
            // and keeps its blank header.
            foreach (DataGridViewColumn col in dgvDataView.Columns)
            {
                if (!string.IsNullOrEmpty(col.DataPropertyName))
                    col.HeaderText = AlteVik.AppFunctions.GetCaption(cat, col.DataPropertyName, col.DataPropertyName);
            }
        }

        /// <summary>
        /// Nutrition rows are saved as soon as their edit dialog closes, so nothing is left to ask.
        /// </summary>
        public bool ConfirmCloseForm()
        {
            return CommitCurrentEdit(true);
        }
        #endregion

        #region 멤버 함수
        /// <summary>
        /// Reads cells by column name, so a missing column throws. Numbers pass through float and
        /// Convert.ToUInt32, which rounds to the nearest integer with ties to even and throws
        /// OverflowException for values under -0.5. DBNull becomes 0 or an empty string.
        /// </summary>
        private Zaldetor.Scale.Data.Structure.Nutrition GetNutritionFromDataRow_UK(DataGridViewRow dgRow)
        {
            Zaldetor.Scale.Data.Structure.Nutrition tmp = new Zaldetor.Scale.Data.Structure.Nutrition();
            // The two factors are 10 and 100: one or two decimal places kept as an integer.
            int nDigit1 = (int)Math.Pow((double)10, (double)1);
            int nDigit2 = (int)Math.Pow((double)10, (double)2);
            tmp.nNo = (dgRow.Cells["Code"].Value != System.DBNull.Value) ? Convert.ToUInt32(dgRow.Cells["Code"].Value) : 0;
            tmp.strName = (dgRow.Cells["Description"].Value != System.DBNull.Value)
                ? Convert.ToString(dgRow.Cells["Description"].Value)
                : string.Empty;
            tmp.strServingSize = (dgRow.Cells["ServSizeText"].Value != System.DBNull.Value)
                ? Convert.ToString(dgRow.Cells["ServSizeText"].Value)
                : string.Empty;
            tmp.strServingPer = (dgRow.Cells["ServPer"].Value != System.DBNull.Value)
                ? Convert.ToString(dgRow.Cells["ServPer"].Value)
                : string.Empty;
            // The unit code is taken as it is, with no float step and no scaling.
            tmp.nServingUnit = (dgRow.Cells["NutriUnit"].Value != System.DBNull.Value) ? Convert.ToUInt32(dgRow.Cells["NutriUnit"].Value) : 0;
            tmp.nServingSize = (dgRow.Cells["ServSize"].Value != System.DBNull.Value)
                ?Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["ServSize"].Value))
                :0;
            // Base size keeps one decimal here: 100 becomes 1000. The EU path sends it unscaled.
            tmp.nBaseSize = (dgRow.Cells["BaseSize"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["BaseSize"].Value) * nDigit1)
                : 0;
            // Seventeen values, indices 0 to 16, in the record's fixed order. Calories,
            // cholesterol, sodium, vitamins A and C, calcium, iron and energy are whole numbers.
            // Fats, carbohydrate, fibre, sugars and protein are ×10 (TotalFat 3.5 becomes 35), and
            // salt is ×100 (1.25 becomes 125).
            tmp.arrValue[0] = (dgRow.Cells["Calories"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Calories"].Value))
                : 0;
            tmp.arrValue[1] = (dgRow.Cells["CaloriesFat"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["CaloriesFat"].Value) * nDigit1)
                : 0;
            tmp.arrValue[2] = (dgRow.Cells["TotalFat"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["TotalFat"].Value) * nDigit1)
                : 0;
            tmp.arrValue[3] = (dgRow.Cells["SaturatedFat"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["SaturatedFat"].Value) * nDigit1)
                : 0;
            tmp.arrValue[4] = (dgRow.Cells["TransFat"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["TransFat"].Value) * nDigit1)
                : 0;
            tmp.arrValue[5] = (dgRow.Cells["Cholesterole"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Cholesterole"].Value))
                : 0;
            tmp.arrValue[6] = (dgRow.Cells["Sodium"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Sodium"].Value))
                : 0;
            tmp.arrValue[7] = (dgRow.Cells["Carbohydrate"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Carbohydrate"].Value) * nDigit1)
                : 0;
            tmp.arrValue[8] = (dgRow.Cells["DietaryFibers"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["DietaryFibers"].Value) * nDigit1)
                : 0;
            tmp.arrValue[9] = (dgRow.Cells["Sugars"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Sugars"].Value) * nDigit1)
                : 0;
            tmp.arrValue[10] = (dgRow.Cells["Protein"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Protein"].Value) * nDigit1)
                : 0;
            tmp.arrValue[11] = (dgRow.Cells["VitaminA"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["VitaminA"].Value))
                : 0;
            tmp.arrValue[12] = (dgRow.Cells["Calcium"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Calcium"].Value))
                : 0;
            tmp.arrValue[13] = (dgRow.Cells["VitaminC"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["VitaminC"].Value))
                : 0;
            tmp.arrValue[14] = (dgRow.Cells["Iron"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Iron"].Value))
                : 0;
            tmp.arrValue[15] = (dgRow.Cells["Salt"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Salt"].Value) * nDigit2)
                : 0;
            tmp.arrValue[16] = (dgRow.Cells["Energy"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Energy"].Value))
                : 0;

            return tmp;
        }
        /// <summary>
        /// Same reading rules as the non-EU conversion, but the record holds 39 values, indices 0
        /// to 38, and several nutrients use a different scale.
        /// </summary>
        private Zaldetor.Scale.Data.Structure.NutritionEU GetNutritionFromDataRow_EU(DataGridViewRow dgRow)
        {
            Zaldetor.Scale.Data.Structure.NutritionEU tmp = new Zaldetor.Scale.Data.Structure.NutritionEU();
            int nDigit1 = (int)Math.Pow((double)10, (double)1);
            int nDigit2 = (int)Math.Pow((double)10, (double)2);
            tmp.nNo = (dgRow.Cells["Code"].Value != System.DBNull.Value) ? Convert.ToUInt32(dgRow.Cells["Code"].Value) : 0;
            tmp.strName = (dgRow.Cells["Description"].Value != System.DBNull.Value)
                ? Convert.ToString(dgRow.Cells["Description"].Value)
                : string.Empty;
            tmp.strServingSize = (dgRow.Cells["ServSizeText"].Value != System.DBNull.Value)
                ? Convert.ToString(dgRow.Cells["ServSizeText"].Value)
                : string.Empty;
            tmp.strServingPer = (dgRow.Cells["ServPer"].Value != System.DBNull.Value)
                ? Convert.ToString(dgRow.Cells["ServPer"].Value)
                : string.Empty;
            tmp.nServingUnit = (dgRow.Cells["NutriUnit"].Value != System.DBNull.Value) ? Convert.ToUInt32(dgRow.Cells["NutriUnit"].Value) : 0;
            // Serving size, base size and calories are whole numbers with no scaling. As on the
            // non-EU path they go through float first, so a fractional value is rounded.
            tmp.nServingSize = (dgRow.Cells["ServSize"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["ServSize"].Value))
                : 0;
            tmp.nBaseSize = (dgRow.Cells["BaseSize"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["BaseSize"].Value))
                : 0;
            tmp.arrValue[0] = (dgRow.Cells["Calories"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Calories"].Value))
                : 0;
            // The fat group is ×100 on this path, not ×10: TotalFat 3.5 becomes 350.
            tmp.arrValue[1] = (dgRow.Cells["TotalFat"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["TotalFat"].Value) * nDigit2)
                : 0;
            tmp.arrValue[2] = (dgRow.Cells["SaturatedFat"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["SaturatedFat"].Value) * nDigit2)
                : 0;
            tmp.arrValue[3] = (dgRow.Cells["MonoUnsaturates"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["MonoUnsaturates"].Value) * nDigit2)
                : 0;
            tmp.arrValue[4] = (dgRow.Cells["PolyUnsaturates"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["PolyUnsaturates"].Value) * nDigit2)
                : 0;
            // Carbohydrate, sugars, polyols, starch and fibre keep one decimal: 12.3 becomes 123.
            tmp.arrValue[5] = (dgRow.Cells["Carbohydrate"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Carbohydrate"].Value) * nDigit1)
                : 0;
            tmp.arrValue[6] = (dgRow.Cells["Sugars"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Sugars"].Value) * nDigit1)
                : 0;
            tmp.arrValue[7] = (dgRow.Cells["Polyols"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Polyols"].Value) * nDigit1)
                : 0;
            tmp.arrValue[8] = (dgRow.Cells["Starch"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Starch"].Value) * nDigit1)
                : 0;
            tmp.arrValue[9] = (dgRow.Cells["DietaryFibers"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["DietaryFibers"].Value) * nDigit1)
                : 0;
            // Protein and salt are ×100: Protein 12.34 becomes 1234.
            tmp.arrValue[10] = (dgRow.Cells["Protein"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Protein"].Value) * nDigit2)
                : 0;
            tmp.arrValue[11] = (dgRow.Cells["Salt"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Salt"].Value) * nDigit2)
                : 0;
            // Vitamins and minerals from here to index 38 use ×10 or ×100 per nutrient. VitaminA
            // 800 becomes 8000, and VitaminD 5.5 becomes 550.
            tmp.arrValue[12] = (dgRow.Cells["VitaminA"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["VitaminA"].Value) * nDigit1)
                : 0;
            tmp.arrValue[13] = (dgRow.Cells["VitaminD"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["VitaminD"].Value) * nDigit2)
                : 0;
            tmp.arrValue[14] = (dgRow.Cells["VitaminE"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["VitaminE"].Value) * nDigit1)
                : 0;
            tmp.arrValue[15] = (dgRow.Cells["VitaminK"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["VitaminK"].Value) * nDigit1)
                : 0;
            tmp.arrValue[16] = (dgRow.Cells["VitaminC"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["VitaminC"].Value) * nDigit1)
                : 0;
            tmp.arrValue[17] = (dgRow.Cells["Thiamin"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Thiamin"].Value) * nDigit2)
                : 0;
            tmp.arrValue[18] = (dgRow.Cells["Riboflavin"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Riboflavin"].Value) * nDigit2)
                : 0;
            tmp.arrValue[19] = (dgRow.Cells["Niachin"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Niachin"].Value) * nDigit2)
                : 0;
            tmp.arrValue[20] = (dgRow.Cells["VitaminB6"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["VitaminB6"].Value) * nDigit2)
                : 0;
            tmp.arrValue[21] = (dgRow.Cells["FolicAcid"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["FolicAcid"].Value) * nDigit1)
                : 0;
            tmp.arrValue[22] = (dgRow.Cells["VitaminB12"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["VitaminB12"].Value) * nDigit2)
                : 0;
            tmp.arrValue[23] = (dgRow.Cells["Biotin"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Biotin"].Value) * nDigit1)
                : 0;
            tmp.arrValue[24] = (dgRow.Cells["PanthothenicAcid"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["PanthothenicAcid"].Value) * nDigit2)
                : 0;
            tmp.arrValue[25] = (dgRow.Cells["Potassium"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Potassium"].Value) * nDigit1)
                : 0;
            tmp.arrValue[26] = (dgRow.Cells["Chloride"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Chloride"].Value) * nDigit1)
                : 0;
            tmp.arrValue[27] = (dgRow.Cells["Calcium"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Calcium"].Value) * nDigit1)
                : 0;
            tmp.arrValue[28] = (dgRow.Cells["Phosphorus"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Phosphorus"].Value) * nDigit1)
                : 0;
            tmp.arrValue[29] = (dgRow.Cells["Magnesium"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Magnesium"].Value) * nDigit1)
                : 0;
            tmp.arrValue[30] = (dgRow.Cells["Iron"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Iron"].Value) * nDigit2)
                : 0;
            tmp.arrValue[31] = (dgRow.Cells["Zinc"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Zinc"].Value) * nDigit2)
                : 0;
            tmp.arrValue[32] = (dgRow.Cells["Copper"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Copper"].Value) * nDigit2)
                : 0;
            tmp.arrValue[33] = (dgRow.Cells["Manganese"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Manganese"].Value) * nDigit2)
                : 0;
            tmp.arrValue[34] = (dgRow.Cells["Fluoride"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Fluoride"].Value) * nDigit1)
                : 0;
            tmp.arrValue[35] = (dgRow.Cells["Selenium"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Selenium"].Value) * nDigit1)
                : 0;
            tmp.arrValue[36] = (dgRow.Cells["Chromium"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Chromium"].Value) * nDigit1)
                : 0;
            tmp.arrValue[37] = (dgRow.Cells["Molybdenum"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Molybdenum"].Value) * nDigit1)
                : 0;
            tmp.arrValue[38] = (dgRow.Cells["Iodine"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Iodine"].Value) * nDigit1)
                : 0;

            return tmp;
        }

        private void dgvDataView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            // RowsAdded also fires during ordinary binding. Acting only while SaveNutriData holds
            // a new row in the Added state limits the scroll and selection to a just-saved row;
            // e.RowIndex is the first row of the added block.
            if (m_drNewRow != null && m_drNewRow.RowState == DataRowState.Added)
            {
                dgvDataView.ClearSelection();
                dgvDataView.FirstDisplayedScrollingRowIndex = e.RowIndex;
                dgvDataView.Rows[e.RowIndex].Selected = true;
            }
        }
        private void ProcAddNewData()
        {
            // GetEmptyDataNo returns the lowest free code, so a value above 500 means codes 1 to
            // 500 are all taken.
            int nNewCode = GetEmptyDataNo();
            if (nNewCode > 500)
            {
                MessageBox.Show(AlteVik.AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "CODE_RANGE_OVER", "Data Full"),
                    "CL-Works Pro",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return;
            }
            // The same dialog choice as in ProcEditData, but the record is blank apart from the
            // new code, and the dialog is put in new mode.
            if(AlteVik.AppInformation.AppApplyEURegulation == 0)
            {
                Zaldetor.Scale.Data.Structure.Nutrition tmpData = new Zaldetor.Scale.Data.Structure.Nutrition();
                switch (AlteVik.AppInformation.AppCountryCode)
                {
                    case AlteVik.AppDefines.AppCountryCodeName.US:
                    case AlteVik.AppDefines.AppCountryCodeName.CA:
                        m_frmEditUS_CA = new frmEditNutriUS_CA(this);
                        m_frmEditUS_CA.m_blNew = true;
                        tmpData.nNo = Convert.ToUInt32(nNewCode);
                        m_frmEditUS_CA.SetFormDataToEdit(tmpData);
                        m_frmEditUS_CA.ShowDialog();
                        break;
                    default:
                        m_frmEdit = new frmEditNutri(this);
                        m_frmEdit.m_blNew = true;
                        tmpData.nNo = Convert.ToUInt32(nNewCode);
                        m_frmEdit.SetFormDataToEdit(tmpData);
                        m_frmEdit.ShowDialog();
                        break;
                }
            }
            else
            {
                Zaldetor.Scale.Data.Structure.NutritionEU tmpData = new Zaldetor.Scale.Data.Structure.NutritionEU();
                m_frmEditEU = new frmEditNutrifactEU(this);
                m_frmEditEU.AddData = true;
                tmpData.nNo = Convert.ToUInt32(nNewCode);
                m_frmEditEU.SetFormDataToEdit(tmpData);
                m_frmEditEU.ShowDialog();
            }
            // Runs after the modal dialog closes, to clear every check box and the header box.
            SetCheckboxInit();
        }
        
        private void SetCheckboxInit()
        {
            DataGridView target = dgvDataView;
            foreach (DataGridViewRow row in target.Rows)
            {
                DataGridViewCheckBoxCell checkBoxCell = (DataGridViewCheckBoxCell)row.Cells[0];
                // Only cells that already hold a value are reset; untouched cells stay null, which
                // reads as unchecked. Each reset raises CellValueChanged, keeping m_nCheckedData
                // in step.
                if (checkBoxCell.Value != null)
                {
                    checkBoxCell.Value = false;
                }
            }
            // LoadData always adds this control. Unchecking it here does not touch the rows unless
            // it has focus.
            CheckBox hcb = (CheckBox)target.Controls["CheckBoxHeader"];
            hcb.CheckState = CheckState.Unchecked;
        }
        private int ProcDeleteDataFromDB(bool nIsAll = false)
        {
            int nRes = 0;
            int nIdx = 0;
            // Commits a pending check box edit so that m_nCheckedData is current before it is
            // tested.
            dgvDataView.EndEdit();

            if (!nIsAll && m_nCheckedData < 1)
            {
                MessageBox.Show(AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.CommonCaption,
                    "CHECK_DELDATA", "Please check data to delete."),
                    "CL-Works Pro",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Information);
                return nRes;
            }
            // A YesNo box yields only Yes or No, and No leaves everything as it was.
            if (System.Windows.Forms.MessageBox.Show(AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.CommonCaption,
                "CONFIRM_DELETE", "Data will be deleted from the Database. Are you sure you want to delete the Data?"),
                "CL-Works Pro",
                System.Windows.Forms.MessageBoxButtons.YesNo,
                System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.No)
            {
                return nRes;
            }
            // Without a database nothing is deleted, but the counts are still refreshed and 0 is
            // returned.
            if (m_nDBID > 0)
            {
                if (!nIsAll)
                {
                    // Walks the grid from the bottom, so deleting a bound row and rebinding does
                    // not shift the indices still to be visited.
                    for (int ii = dgvDataView.Rows.Count - 1; ii >= 0; ii--)
                    {
                        if (dgvDataView.Rows[ii].Cells[0].Value != null)
                        {
                            if ((bool)dgvDataView.Rows[ii].Cells[0].Value == true)
                            {
                                // The grid row is mapped to its DataRow through DataBoundItem and
                                // then to its table index. Delete only marks the row Deleted; it
                                // stays in Rows until its changes are accepted.
                                nIdx = ((DataTable)dgvDataView.DataSource).Rows.IndexOf(((DataRowView)dgvDataView.Rows[ii].DataBoundItem).Row);
                                m_dtData.Rows[nIdx].Delete();
                                nRes++;
                            }
                        }
                    }
                    // The table, carrying its Deleted rows, is passed to ExcuteCmd. nRes already
                    // holds the number of rows marked.
                    m_MainDBManager.ExcuteCmd(m_nDBID, "TbNutriFact", m_dtData);
                }
                else
                {
                    // Clears the filter so the emptied table's full view is shown. nRes takes
                    // Rows.Count before Clear, and only when the call returns 1.
                    m_dtData.DefaultView.RowFilter = "";
                    if (m_MainDBManager.ExcuteCmd(m_nDBID, 1002005,
                                                    6, null) == 1)
                    {
                        nRes = m_dtData.Rows.Count;
                        m_dtData.Clear();
                    }
                        
                    // Empties the search box so it matches the now unfiltered view.
                    txtSearchValue.Text = "";
                }
            }
            UpdateStatusInfor();
            UpdateSubMenuCount();
            return nRes;
        }
        private void ProcSearchData(bool blAll = false)
        {
            string strFilter = string.Empty;
            // If the current edit cannot be committed, the filter is left exactly as it was.
            if (!CommitCurrentEdit(false))
                return;
            if (blAll)
            {
                m_dtData.DefaultView.RowFilter = "";
                UpdateStatusInfor();
                return;
            }
            string strSearchCriteria = txtSearchValue.Text;
            // An empty search box leaves the current filter in place; "Show all" and Enter on an
            // empty box clear it instead.
            if (strSearchCriteria == null || strSearchCriteria == string.Empty)
            {

                return;
            }

            switch (cmbSearchType.SelectedIndex)
            {
                case 0:
                    // Text that is not an Int32 throws here: pasted letters give FormatException,
                    // and more than ten digits can give OverflowException.
                    strFilter = string.Format("{0} = {1} ", "Code", Convert.ToInt32(strSearchCriteria));
                    break;
                case 1:
                    // Single quotes are doubled for the RowFilter syntax, so O'Brien becomes
                    // 'O''Brien'. The % wildcards make it a contains-match: "milk" becomes
                    // "Description like '%milk%' ".
                    strFilter = string.Format("{0} like '%{1}%' ", "Description", strSearchCriteria.Replace("'", "''"));
                    break;
            }

            m_dtData.DefaultView.RowFilter = strFilter;
            UpdateStatusInfor();
        }
        public void ProcResetFilter(int nCode)
        {
            // Callers must only use this when a filter is set, since " or Code=n" on its own is
            // not a valid expression; SaveNutriData checks that. Repeated saves keep extending it:
            // "... or Code=7 or Code=9".
            string strFilter = m_dtData.DefaultView.RowFilter;
            strFilter += string.Format(" or {0}={1}", "Code", nCode);
            m_dtData.DefaultView.RowFilter = strFilter;
        }
        /// <summary>
        /// Returns the smallest positive code not in use. Codes 1, 2, 4 move nNextNo 1→2→3, and
        /// then 4 &gt; 3 stops at 3. No rows gives 1, and duplicates such as 1, 1, 2 still give 3.
        /// </summary>
        private int GetEmptyDataNo()
        {
            int nNextNo = 1;
            // Field<Int32> requires Code to be stored as a non-null Int32; Deleted rows are
            // skipped because their fields cannot be read.
            var result = from drRow in m_dtData.AsEnumerable()
                         where drRow.RowState != DataRowState.Deleted
                         orderby drRow.Field<Int32>("Code")
                         select (drRow.Field<Int32>("Code"));
            foreach (int num in result)
            {
                if (nNextNo < num)
                    break;
                else
                    nNextNo = num + 1;
            }
            return nNextNo;
        }
        #endregion

        #region 콘트롤 Event
        private void btnAdd_Click(object sender, EventArgs e)
        {
            ProcAddNewData();
        }
        private void btnDelete_Click(object sender, EventArgs e)
        {
            ProcDeleteDataFromDB(false);
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            ProcSearchData(false);
        }

        private void btnShowAll_Click(object sender, EventArgs e)
        {
            // The text is cleared before the search so the box matches the unfiltered view.
            txtSearchValue.Text = "";
            ProcSearchData(true);
        }
        private void deleteCheckedDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ProcDeleteDataFromDB(false);
        }

        private void deleteAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ProcDeleteDataFromDB(true);
        }
        private void cmbSearchType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing stops leftover description text from being read as a code.
            txtSearchValue.Text = "";
        }

        private void txtSearchValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            // In Code mode only digits and backspace are accepted; every other key, Enter
            // included, is marked handled so it is not typed.
            if (cmbSearchType.SelectedIndex == 0)
            {
                if (e.KeyChar >= '0' && e.KeyChar <= '9' || e.KeyChar == '\b')
                {//숫자
                }
                else
                {
                    e.Handled = true;
                }
            }
            // Enter searches in either mode: an empty box shows all rows, and anything else
            // applies the filter.
            if (e.KeyChar == '\r')
            {
                if (txtSearchValue.Text == "")
                {
                    ProcSearchData(true);
                }
                else
                {
                    ProcSearchData(false);
                }
            }
        }
        #endregion

        #region 외부연결 Excel 작업
        private void ProcExcelImport()
        {
            // The flag is true only while ImportExcel runs.
            m_nUpdateData = true;
            m_clExcelManager.ImportExcel(DataType.DATA_NUTRITION,
                dgvDataView,
                1,
                m_dtData);
            m_nUpdateData = false;
            // The imported rows are written to the table, as the edit dialog's rows are.
            if (m_dtData.GetChanges() != null && m_MainDBManager.ExcuteCmd(m_nDBID, NUTRI_TABLE_NAME, m_dtData) == 1)
            {
                m_dtData.AcceptChanges();
                UpdateSubMenuCount();
            }
            // Refreshed whether or not the write succeeded, since the import may have changed the
            // visible rows.
            UpdateStatusInfor();
        }

        private void ProcExcelExport()
        {
            // The exporter gets the grid, not the table.
            m_clExcelManager.ExportExcel(DataType.DATA_NUTRITION,
                dgvDataView,
                "");
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Releases the designer's components before the base cleanup.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

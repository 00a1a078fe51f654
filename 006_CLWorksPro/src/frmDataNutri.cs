using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using AlteVik;
using AlteVik.AppDefines;
using Zaldetor.Scale.Data.Structure;
using DBManager;
using System.Linq;

namespace CL_Works_Pro
{
    public partial class frmDataNutri : Form, AlteVik.AppDefines.IDataTransaction
    {
        #region 멤버 함수
        /// <summary>
        /// Builds a non-EU nutrition record from one grid row. Decimal columns are stored as
        /// unsigned integers scaled by a per-field power of ten, so the label side must use the
        /// same divisor. For example, TotalFat 2.5 becomes 25 and Salt 1.25 becomes 125. A DBNull
        /// cell becomes 0 or an empty string.
        /// </summary>
        private Zaldetor.Scale.Data.Structure.Nutrition GetNutritionFromDataRow_UK(DataGridViewRow dgRow)
        {
            Zaldetor.Scale.Data.Structure.Nutrition tmp = new Zaldetor.Scale.Data.Structure.Nutrition();
            // These are 10 and 100. Fields multiplied by nDigit1 keep one decimal place and fields
            // multiplied by nDigit2 keep two. The digits beyond that are lost in the conversion.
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
            // The value goes through float first so that a decimal text or number can be read.
            // Convert.ToUInt32 then rounds to the nearest whole number, so 12.6 becomes 13. A
            // negative value throws OverflowException.
            tmp.nServingSize = (dgRow.Cells["ServSize"].Value != System.DBNull.Value)
                ?Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["ServSize"].Value))
                :0;
            // Base size keeps one decimal place, so 100.5 is stored as 1005.
            tmp.nBaseSize = (dgRow.Cells["BaseSize"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["BaseSize"].Value) * nDigit1)
                : 0;
            // Slot order in arrValue is fixed by the record layout, not by grid column order.
            // Calories, cholesterol, sodium, the vitamins, calcium, iron and energy are whole
            // numbers, and the fats, carbohydrates, fibre, sugars and protein keep one decimal
            // place.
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
            // Salt is the only field here with two decimal places, so 0.35 becomes 35.
            tmp.arrValue[15] = (dgRow.Cells["Salt"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Salt"].Value) * nDigit2)
                : 0;
            tmp.arrValue[16] = (dgRow.Cells["Energy"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Energy"].Value))
                : 0;

            return tmp;
        }
        /// <summary>
        /// Builds an EU nutrition record from one grid row. The EU layout differs from the non-EU
        /// one in slot count, slot order and scale per field, so the two methods are not
        /// interchangeable. A DBNull cell becomes 0 or an empty string.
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
            // Unlike the non-EU path, serving size, base size and calories are converted directly
            // with no float step or scaling. A fractional text value here throws FormatException
            // instead of being rounded.
            tmp.nServingSize = (dgRow.Cells["ServSize"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(dgRow.Cells["ServSize"].Value)
                : 0;
            tmp.nBaseSize = (dgRow.Cells["BaseSize"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(dgRow.Cells["BaseSize"].Value)
                : 0;
            tmp.arrValue[0] = (dgRow.Cells["Calories"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(dgRow.Cells["Calories"].Value)
                : 0;
            // Fats, protein, salt and several micronutrients keep two decimal places, and
            // carbohydrates, sugars, polyols, starch, fibre and the others keep one. For example,
            // TotalFat 3.25 becomes 325 and Sugars 4.5 becomes 45.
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
            tmp.arrValue[10] = (dgRow.Cells["Protein"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Protein"].Value) * nDigit2)
                : 0;
            tmp.arrValue[11] = (dgRow.Cells["Salt"].Value != System.DBNull.Value)
                ? Convert.ToUInt32(Convert.ToSingle(dgRow.Cells["Salt"].Value) * nDigit2)
                : 0;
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
            // The grid is moved only while a freshly added, not yet accepted row exists. This
            // keeps the view from jumping when rows are added by loading or import.
            if (m_drNewRow != null && m_drNewRow.RowState == DataRowState.Added)
            {
                dgvDataView.ClearSelection();
                dgvDataView.FirstDisplayedScrollingRowIndex = e.RowIndex;
                dgvDataView.Rows[e.RowIndex].Selected = true;
            }
        }
        /// <summary>
        /// Opens the edit dialog for a new record, using the lowest free code. The dialog type
        /// follows the EU regulation flag, and for non-EU the country code.
        /// </summary>
        private void ProcAddNewData()
        {
            int nNewCode = GetEmptyDataNo();
            // Codes above 500 are refused and no dialog opens.
            if (nNewCode > 500)
            {
                MessageBox.Show(AlteVik.AppFunctions.GetCaption(AppCaptionCategory.CDEFAULT, "CODE_RANGE_OVER", "Data Full"),
                    "CL-Works Pro",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return;
            }
            if(AlteVik.AppInformation.AppApplyEURegulation == 0)
            {
                Zaldetor.Scale.Data.Structure.Nutrition tmpData = new Zaldetor.Scale.Data.Structure.Nutrition();
                // The USA and Canada share one dialog, and every other country uses the generic
                // one.
                switch (AlteVik.AppInformation.AppCountryCode)
                {
                    case AlteVik.AppDefines.AppCountryCodeName.CODE_USA:
                    case AlteVik.AppDefines.AppCountryCodeName.CODE_CANADA:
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
            // Checkboxes are reset after the modal dialog closes, so that a later delete does not
            // act on rows checked before the add.
            SetCheckboxInit();
        }
        
        /// <summary>
        /// Unchecks every row and the header checkbox. Cells whose value is null stay null, because
        /// the delete loop treats null as unchecked. This expects a header control named
        /// "CheckBoxHeader" in the grid, and throws a cast or null error without it.
        /// </summary>
        private void SetCheckboxInit()
        {
            DataGridView target = dgvDataView;
            foreach (DataGridViewRow row in target.Rows)
            {
                DataGridViewCheckBoxCell checkBoxCell = (DataGridViewCheckBoxCell)row.Cells[0];
                if (checkBoxCell.Value != null)
                {
                    checkBoxCell.Value = false;
                }
            }
            CheckBox hcb = (CheckBox)target.Controls["CheckBoxHeader"];
            hcb.CheckState = CheckState.Unchecked;
        }
        /// <summary>
        /// Deletes the checked rows, or all rows when nIsAll is true, after the user confirms. The
        /// return value is the number of rows removed, and 0 when the user cancels or nothing is
        /// checked.
        /// </summary>
        private int ProcDeleteDataFromDB(bool nIsAll = false)
        {
            int nRes = 0;
            int nIdx = 0;
            // Commits a pending checkbox edit so the checked cell values are current before they
            // are read.
            dgvDataView.EndEdit();

            if (!nIsAll && m_nCheckedData < 1)
            {
                MessageBox.Show(AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.CALERT,
                    "CHECK_DELDATA", "Please check data to delete."),
                    "CL-Works Pro",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Information);
                return nRes;
            }
            if (System.Windows.Forms.MessageBox.Show(AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.CALERT,
                "CONFIRM_DELETE", "Data will be deleted from the Database. Are you sure you want to delete the Data?"),
                "CL-Works Pro",
                System.Windows.Forms.MessageBoxButtons.YesNo,
                System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.No)
            {
                return nRes;
            }
            // Without a database ID nothing is deleted, but the status and counts are still
            // refreshed.
            if (m_nDBID > 0)
            {
                if (!nIsAll)
                {
                    // The loop runs backwards so that marking rows deleted does not shift the rows
                    // that are still to be visited.
                    for (int ii = dgvDataView.Rows.Count - 1; ii >= 0; ii--)
                    {
                        if (dgvDataView.Rows[ii].Cells[0].Value != null)
                        {
                            if ((bool)dgvDataView.Rows[ii].Cells[0].Value == true)
                            {
                                // The grid index differs from the table index when a filter or
                                // sort is active, so the row is mapped through its bound
                                // DataRowView.
                                nIdx = ((DataTable)dgvDataView.DataSource).Rows.IndexOf(((DataRowView)dgvDataView.Rows[ii].DataBoundItem).Row);
                                m_dtData.Rows[nIdx].Delete();
                                nRes++;
                            }
                        }
                    }
                    // The deletions are only marked on m_dtData until this call writes the table
                    // back.
                    m_MainDBManager.ExcuteCmd(m_nDBID, "TbNutriFact", m_dtData);
                }
                else
                {
                    // The filter is cleared first so the count below covers every row, not only
                    // the visible ones.
                    m_dtData.DefaultView.RowFilter = "";
                    if (m_MainDBManager.ExcuteCmd(m_nDBID, 1002005,
                                                    6, null) == 1)
                    {
                        // The local table is cleared only when the command reports 1. On any other
                        // result the rows remain shown.
                        nRes = m_dtData.Rows.Count;
                        m_dtData.Clear();
                    }
                        
                    txtSearchValue.Text = "";
                }
            }
            UpdateStatusInfor();
            UpdateSubMenuCount();
            return nRes;
        }
        /// <summary>
        /// Applies a code or description filter to the view. An empty search text leaves the
        /// current filter in place, and blAll removes it.
        /// </summary>
        private void ProcSearchData(bool blAll = false)
        {
            string strFilter = string.Empty;
            // Stops when the grid's current edit cannot be committed, so that filtering does not
            // hide a row mid-edit.
            if (!CommitCurrentEdit(false))
                return;
            if (blAll)
            {
                m_dtData.DefaultView.RowFilter = "";
                return;
            }
            string strSearchCriteria = txtSearchValue.Text;
            if (strSearchCriteria == null || strSearchCriteria == string.Empty)
            {

                return;
            }

            switch (cmbSearchType.SelectedIndex)
            {
                case 0:
                    // Code search is an exact match. Non-digit input is blocked on key press, but
                    // pasted text can still make Convert.ToInt32 throw.
                    strFilter = string.Format("{0} = {1} ", "Code", Convert.ToInt32(strSearchCriteria));
                    break;
                case 1:
                    // Single quotes are doubled because the RowFilter expression syntax requires
                    // it for a quote inside a string literal.
                    strFilter = string.Format("{0} like '%{1}%' ", "Description", strSearchCriteria.Replace("'", "''"));
                    break;
            }

            m_dtData.DefaultView.RowFilter = strFilter;
        }
        /// <summary>
        /// Adds one code to the current filter with OR, so that a record just saved stays visible
        /// under the active search.
        /// </summary>
        public void ProcResetFilter(int nCode)
        {
            string strFilter = m_dtData.DefaultView.RowFilter;
            strFilter += string.Format(" or {0}={1}", "Code", nCode);
            m_dtData.DefaultView.RowFilter = strFilter;
        }
        /// <summary>
        /// Returns the smallest positive code not used by any live row. Codes are walked in
        /// ascending order until a gap appears. For example, with 1, 2 and 4 the result is 3, and
        /// with 1, 2 and 3 it is 4. Rows marked deleted free their code.
        /// </summary>
        private int GetEmptyDataNo()
        {
            int nNextNo = 1;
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
            txtSearchValue.Text = "";
        }

        private void txtSearchValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (cmbSearchType.SelectedIndex == 0)
            {
                // In code mode only digits and backspace get through.
                if (e.KeyChar >= '0' && e.KeyChar <= '9' || e.KeyChar == '\b')
                {//숫자
                }
                else
                {
                    e.Handled = true;
                }
            }
            // Enter on an empty box shows everything, and otherwise runs the search.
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
            // The flag is held true for the whole import and cleared afterwards. An exception from
            // ImportExcel would leave it set.
            m_nUpdateData = true;
            m_clExcelManager.ImportExcel(DataType.DATA_NUTRITION,
                dgvDataView,
                1,
                m_dtData);
            m_nUpdateData = false;
            UpdateStatusInfor();
        }

        private void ProcExcelExport()
        {
            m_clExcelManager.ExportExcel(DataType.DATA_NUTRITION,
                dgvDataView,
                "");
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

/*
 * Drives the category and page side of the keypad editor. It fills the page grid from the current
 * KeyPadDataV2 category and turns clicks and drags in the category and page grids into moves
 * between key pages. It keeps the selection labels and the page selector in step with
 * m_nCurrCategoryIndex and m_nCurrPageIndex. The grid handlers call ApplyAllCtrlKeyData with the
 * old indices first, then RefreshPageDgv or ShowPages, then ShowCurrentCategoryAndPage, so the
 * page being left is handled before the view moves. The rest works on the shared m_ArrCtrlSpeedKey
 * grid: it copies images to keys with the same number, fills PLUs from a table, applies preset
 * merge layouts, and sizes the key text box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;
using KeyPad;
using AlteVik;
using AlteVik.AppDefines;
using static AlteVik.AppFunctions;
using AlteVik.AppStyle;
using SerializeableKeyPad;

using DBManager;

namespace CL_Works_Pro
{
    public partial class frmKeyPad : Form, IDataTransaction
    {
        #region refresh
        /// <summary>
        /// Rebuilds the page grid for a zero-based category index and then shows the first listed
        /// page. A negative index leaves the grid and the key view unchanged.
        /// </summary>
        private void RefreshPageDgv(int nCategoryIndex)
        {
            if (nCategoryIndex < 0)
            {
                return;
            }
            
            // The direct cast throws InvalidCastException if the current data is not KeyPadDataV2.
            // Callers therefore reach this only in V2 mode.
            KeyPadDataV2 keyPadData = (KeyPadDataV2)m_currKeyPadData;

            SerializableCategoryData categoryData = keyPadData.GetCategory(nCategoryIndex);

            // The grid is cleared before the type check. Any scale type without a case below
            // therefore ends with an empty page list, and ShowPages is skipped.
            dgvPage.Rows.Clear();

            switch (keyPadData.Type)
            {
                case ScaleType.Pole:
                    MakePageDGV(categoryData);
                    break;

                // On the alphabet layout, the sub-category check box decides the list. When it is
                // checked, every page is listed. When it is clear, only the category's first page
                // is listed.
                case ScaleType.CL7200_Self_Alphabet_8x4:

                    if (chkUseSubCategory.CheckState == CheckState.Checked)
                    {
                        MakePageDGV(categoryData);
                    }
                    else
                    {
                        MakeOnlyOnePageDGV(categoryData);
                    }

                    break;
            }

            // ShowPages reads its page code from row 0, so it must only run when at least one row
            // was added.
            if (dgvPage.Rows.Count > 0)
            {
                ShowPages(nCategoryIndex, 0);
            }
        }

        /// <summary>
        /// Adds one row per usable page as check (false), code, name. Null pages and pages whose
        /// code is 0 are skipped, so the row position is not the page index.
        /// </summary>
        private void MakePageDGV(SerializableCategoryData categoryData)
        {
            foreach (SerializeablePageData page in categoryData.PageData)
            {
                if (page == null)
                {
                    continue;
                }

                if (page.Code == 0)
                {
                    continue;
                }

                dgvPage.Rows.Add(new object[] {
                        false, (int)page.Code,
                        page.Name
                });
            }
        }

        /// <summary>
        /// Lists only PageData[0], under the same rules as MakePageDGV: a null first page or one
        /// with code 0 adds no row. An empty PageData array would throw on the index.
        /// </summary>
        private void MakeOnlyOnePageDGV(SerializableCategoryData categoryData)
        {
            if (categoryData.PageData[0] == null)

            {

                return;

            }



            if (categoryData.PageData[0].Code == 0)

            {

                return;

            }

            dgvPage.Rows.Add(new object[] {
                    false, (int)categoryData.PageData[0].Code,
                    categoryData.PageData[0].Name
            });

        }



        /// <summary>
        /// Switches the key view to the page in the given grid row. Example: index 2 with a row
        /// whose page code is 5 calls MoveTo(3, 5) and takes the labels from
        /// CategoryData[2].PageData[4].
        /// </summary>
        private void ShowPages(int nCategoryIndex, int nPageListIndex)
        {
            int nCategoryCode = nCategoryIndex + 1;
            // The page code comes from the grid cell and not from the row position, because
            // MakePageDGV skips empty pages. A missing or unparsable value becomes 0, which skips
            // the move.
            int nPageCode = dgvPage.Rows[nPageListIndex].Cells[COLUMN_PAGE_CODE].Value.ToType<int>(0);
            KeyPadDataV2 keyPadData = (KeyPadDataV2)m_currKeyPadData;

            if (nCategoryCode > 0 && nPageCode > 0)
            {

                // In index-category mode, the fixed index category code replaces the selected one.
                // The page code stays as read from the grid.
                nCategoryCode = chkIndexCategory.CheckState == CheckState.Checked ?
                   KeypadTools.INDEX_CATEGORY_CODE : nCategoryCode;

                MoveTo(nCategoryCode, nPageCode);

                // This label is first filled from the grid row. It is overwritten below when the
                // data model has a page at nPageCode - 1.
                lblSelectedPage.Text = string.Format("{0}. {1}", nPageCode,
                    dgvPage.Rows[nPageListIndex].Cells[COLUMN_PAGE_NAME].Value.ToType<string>(string.Empty));

                if (keyPadData.KeypadData.CategoryData[nCategoryCode - 1] != null)
                {
                    // The test is on the incoming index, not on nCategoryCode. If it equals
                    // CATEGORY_MAX_CODE, the label shows the localized index-category caption
                    // instead of the stored code and name.
                    string strCategory = nCategoryIndex != KeypadTools.CATEGORY_MAX_CODE ?
                        string.Format("{0}. {1}",
                         keyPadData.KeypadData.CategoryData[nCategoryCode - 1].Code,
                         keyPadData.KeypadData.CategoryData[nCategoryCode - 1].Name) :
                         AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "INDEX_CATEGORY ", "100. Index Category");

                    lblSelectedCategory.Text = strCategory;
                    lblSelectedCategory2.Text = strCategory;

                    if (keyPadData.KeypadData.CategoryData[nCategoryCode - 1] != null &&
                        keyPadData.KeypadData.CategoryData[nCategoryCode - 1].PageData[nPageCode - 1] != null)
                    {

                        lblSelectedPage.Text = string.Format("{0}. {1}",
                        keyPadData.KeypadData.CategoryData[nCategoryCode - 1].PageData[nPageCode - 1].Code,
                        keyPadData.KeypadData.CategoryData[nCategoryCode - 1].PageData[nPageCode - 1].Name);
                    }
                }
            }
        }
        #endregion

        #region 이미지 설정, 삭제
        /// <summary>
        /// Wraps a single key into a list. A null key does nothing.
        /// </summary>
        private void SetImageLocationToSamePLUNoCtrlKey(CtrlKeyMain key, string strImageLocation)
        {
            if (key != null)
            {
                SetImageLocationToSamePLUNoCtrlKey(new List<CtrlKeyMain>() { key }, strImageLocation);
            }
        }

        /// <summary>
        /// 이미지 검색후 키팩 전체에 이미지 명에 같은 PLUNo에 이미지 설정 및 KeyPadBuffer에 설정
        /// </summary>
        /// <param name="lstKey"></param>
        /// <param name="strImageLocation"></param>
        private void SetImageLocationToSamePLUNoCtrlKey(List<CtrlKeyMain> lstKey, string strImageLocation)
        {
            // Each matched key in the speed grid is handled separately. So with several keys
            // sharing the same number, the image, the buffer entry and the category update are
            // applied once per matching key.
            if (lstKey.Count > 0)
            {
                string strImageFileName = string.Empty;

                foreach (CtrlKeyMain key in lstKey)
                {
                    if (m_ArrCtrlSpeedKey != null && m_ArrCtrlSpeedKey.Length > 0)
                    {
                        for (int i = 0; i < m_ArrCtrlSpeedKey.Length; i++)
                        {
                            for (int j = 0; j < m_ArrCtrlSpeedKey[i].Length; j++)
                            {
                                // A match needs both keys to be PLU or both to be Category, plus
                                // the same Value. PLU 12 and Category 12 are never linked.
                                if ((key.NormalKey.Item == KeyPad.KeyItem.PLU && m_ArrCtrlSpeedKey[i][j].NormalKey.Item == KeyPad.KeyItem.PLU) ||
                              (key.NormalKey.Item == KeyPad.KeyItem.Category && m_ArrCtrlSpeedKey[i][j].NormalKey.Item == KeyPad.KeyItem.Category))
                                {
                                    // A Value of 0 never links keys. This stops every unassigned
                                    // key from picking up the image.
                                    if (m_ArrCtrlSpeedKey[i][j].NormalKey.Value == key.NormalKey.Value && key.NormalKey.Value != 0)
                                    {
                                        m_ArrCtrlSpeedKey[i][j].SetImageFile(strImageLocation);

                                        strImageFileName = Path.GetFileName(strImageLocation);

                                        // Only the file name, not the full path, is stored in
                                        // KeyPadBuffer, keyed by the current department number and
                                        // the key's value.
                                        KeyPadBuffer.AddData(GetCurrentDeptNo(), key.NormalKey.Value, strImageFileName);

                                        // Only a Category key placed while the view is on the
                                        // CATEGORY_MAX_CODE index copies its image into the
                                        // category image folder and writes the name into the
                                        // category grid.
                                        if (this.m_nCurrCategoryIndex == KeypadTools.CATEGORY_MAX_CODE && key.NormalKey.Item == KeyItem.Category &&
                                            m_currKeyPadData is KeyPadDataV2)
                                        {
                                            string strResizeImageLocation = string.Empty;
                                            string strResizeImageFileName = string.Empty;

                                            CopyCategoryImageToCategoryImageFolder(
                                                strImageLocation, out strResizeImageLocation, out strResizeImageFileName);
                                            //CategoryIndex
                                            UpdateImageNameOfCategoryDGV(key, strImageFileName);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors the image setter but removes images. Here the Value test has no nonzero guard,
        /// so a key with Value 0 clears every matching key of its item type that also has Value 0.
        /// </summary>
        private void AllClearSamePLUNoKeyImage(List<CtrlKeyMain> lstKey)
        {
            if (lstKey.Count > 0)
            {
                foreach (CtrlKeyMain key in lstKey)
                {
                    if (m_ArrCtrlSpeedKey != null && m_ArrCtrlSpeedKey.Length > 0)
                    {
                        for (int i = 0; i < m_ArrCtrlSpeedKey.Length; i++)
                        {
                            for (int j = 0; j < m_ArrCtrlSpeedKey[i].Length; j++)
                            {
                                if ((key.NormalKey.Item == KeyPad.KeyItem.PLU && m_ArrCtrlSpeedKey[i][j].NormalKey.Item == KeyPad.KeyItem.PLU) ||
                              (key.NormalKey.Item == KeyPad.KeyItem.Category && m_ArrCtrlSpeedKey[i][j].NormalKey.Item == KeyPad.KeyItem.Category))
                                {
                                    if (m_ArrCtrlSpeedKey[i][j].NormalKey.Value == key.NormalKey.Value)
                                    {
                                        m_ArrCtrlSpeedKey[i][j].ClearImageFile();

                                        // The buffered image name is removed only for CL7200
                                        // models. On other models, only the key controls lose
                                        // their image.
                                        if (key.Model == ScaleModel.CL7200)
                                        {
                                            KeyPadBuffer.ClearImageValue(GetCurrentDeptNo(), key.NormalKey.Value);
                                        }

                                        // Clearing a Category key's image on the index view also
                                        // blanks ImageName on that category and refreshes the
                                        // category grid.
                                        if (this.m_nCurrCategoryIndex == KeypadTools.CATEGORY_MAX_CODE && key.NormalKey.Item == KeyItem.Category)
                                        {
                                            //CategoryIndex
                                            UpdateImageNameOfCategoryDGV(key, string.Empty);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Category Edit

        private void btnCategoryAdd_Click(object sender, EventArgs e)
        {
            DoAddCategory();
        }

        private void btnCategoryDelete_Click(object sender, EventArgs e)
        {
            DoDeleteCategory();
        }

        private void btnCategoryEdit_Click(object sender, EventArgs e)
        {
            DoEditCategory();
        }

        /// <summary>
        /// Any mouse-down on a data row arms m_blDgvCategoryDragging. That flag is what lets
        /// CellMouseLeave start a drag before the button is released.
        /// </summary>
        private void dgvCategory_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }

            DataGridView dgv = sender as DataGridView;

            m_blDgvCategoryDragging = true;

            if (e.Button == MouseButtons.Left)
            {

                if (e.ColumnIndex == 0)
                {
                    // Ctrl+Click로 인한 멀티 선택 방지.. ㅡ.ㅡ...
                    DataGridViewCheckBoxCell checkBoxCell = (DataGridViewCheckBoxCell)dgvCategory.Rows[e.RowIndex].Cells[COLUMN_CATEGORY_CHECK];

                    if (checkBoxCell.Value == null)
                    {
                        checkBoxCell.Value = false;
                    }

                    // The cell value is flipped here by hand and then committed by EndEdit. A
                    // value found as True becomes false and gets the checked row colour and
                    // selection. A value found as False becomes true and loses the colour.
                    switch (checkBoxCell.Value.ToString())
                    {
                        case "True":
                            checkBoxCell.Value = false;
                            dgv.Rows[e.RowIndex].DefaultCellStyle.BackColor = GridStyle.CheckedRowColor;
                            dgv.Rows[e.RowIndex].Selected = true;
                            break;

                        case "False":
                            checkBoxCell.Value = true;
                            dgv.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.Empty;
                            break;
                    }

                    dgv.EndEdit();

                    UpdateCategoryStatusInfor();
                }
            }
        }

        /// <summary>
        /// Moving off a cell while the button is still down (flag armed) starts a move drag of that
        /// category. The payload carries the category code and name for a drop onto a key.
        /// </summary>
        private void dgvCategory_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }

            DataGridView dgv = sender as DataGridView;

            if (m_blDgvCategoryDragging)
            {
                int nCode = dgv.Rows[e.RowIndex].Cells[COLUMN_CATEGORY_CODE].Value.ToType<int>(0);

                // Drag & Drop으로 동작                
                DragDropItem dragDropItem = new DragDropItem(KeyItem.Category, nCode, 77777, 
                    dgvCategory.Rows[e.RowIndex].Cells[COLUMN_CATEGORY_NAME].Value.ToType<string>(""));

                dgvCategory.DoDragDrop(dragDropItem, DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Release disarms the drag flag. A right click narrows the selection to the one row so the
        /// context menu acts on it.
        /// </summary>
        private void dgvCategory_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }

            DataGridView dgv = sender as DataGridView;

            m_blDgvCategoryDragging = false;

            if (e.Button == MouseButtons.Right)
            {
                dgv.ClearSelection();
                dgv.Rows[e.RowIndex].Selected = true;
                return;
            }
            else if (e.Button == MouseButtons.Left)
            {

                // Codes below 1 are ignored. Otherwise code - 1 is the zero-based category index
                // that RefreshPageDgv expects.
                int nCode = dgv.Rows[e.RowIndex].Cells[COLUMN_CATEGORY_CODE].Value.ToType<int>(0);

                if (nCode > 0)
                {
                    string strCategory = $"{nCode}. " +
                        dgv.Rows[dgv.CurrentCell.RowIndex].Cells[COLUMN_CATEGORY_NAME].Value.ToType<string>(string.Empty);

                    lblSelectedCategory.Text = strCategory;                
                    lblSelectedCategory2.Text = strCategory;

                    // This runs with the indices still pointing at the page being left, before
                    // RefreshPageDgv and ShowPages move the view.
                    ApplyAllCtrlKeyData(m_nCurrCategoryIndex, m_nCurrPageIndex);

                    RefreshPageDgv(nCode - 1);
                    ShowCurrentCategoryAndPage();
                }
            }
        }
        #endregion

        #region Page Add, Edit, Delete

        private void btnPageAdd_Click(object sender, EventArgs e)
        {
            DoAddPage();
        }

        private void btnPageEdit_Click(object sender, EventArgs e)
        {
            DoEditPage();
        }

        /// <summary>
        /// Negative row or column indices come from header clicks and are ignored.
        /// </summary>
        private void dgvPage_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
            {
                return;
            }

            // The current page's key data is applied first, then the clicked row's page is shown
            // in the current category.
            ApplyAllCtrlKeyData(m_nCurrCategoryIndex, m_nCurrPageIndex);
            ShowPages(m_nCurrCategoryIndex, e.RowIndex);

            ShowCurrentCategoryAndPage();
        }

        private void btnPageDelete_Click(object sender, EventArgs e)
        {
            DoDeletePage();
        }

        /// <summary>
        /// Same hand toggle as the category grid, for the page check column, followed by the page
        /// status update.
        /// </summary>
        private void dgvPage_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }

            DataGridView dgv = sender as DataGridView;

            if (e.Button == MouseButtons.Left)
            {
                if (e.ColumnIndex == 0)
                {
                    // Ctrl+Click로 인한 멀티 선택 방지.. ㅡ.ㅡ...
                    DataGridViewCheckBoxCell checkBoxCell = (DataGridViewCheckBoxCell)dgvPage.Rows[e.RowIndex].Cells[COLUMN_PAGE_CHECK];

                    if (checkBoxCell.Value == null)
                    {
                        checkBoxCell.Value = false;
                    }

                    switch (checkBoxCell.Value.ToString())
                    {
                        case "True":
                            checkBoxCell.Value = false;
                            dgv.Rows[e.RowIndex].DefaultCellStyle.BackColor = GridStyle.CheckedRowColor;
                            dgv.Rows[e.RowIndex].Selected = true;
                            break;

                        case "False":
                            checkBoxCell.Value = true;
                            dgv.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.Empty;
                            break;
                    }

                    dgv.EndEdit();

                    UpdatePageStatusInfor();
                }
            }
        }

        private void dgvPage_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }

            DataGridView dgv = sender as DataGridView;

            if (e.Button == MouseButtons.Right)
            {
                dgv.ClearSelection();
                dgv.Rows[e.RowIndex].Selected = true;
                return;
            }
            else if (e.Button == MouseButtons.Left)
            {
                ApplyAllCtrlKeyData(m_nCurrCategoryIndex, m_nCurrPageIndex);

                ShowPages(m_nCurrCategoryIndex, e.RowIndex);
                ShowCurrentCategoryAndPage();
            }
        }
        #endregion

        #region Index Category
        /// <summary>
        /// The type test also rules out null, so the null check adds nothing. Before switching, the
        /// key data is applied to the old indices.
        /// </summary>
        private void chkIndexCategory_CheckedChanged(object sender, EventArgs e)
        {
            if (m_currKeyPadData is KeyPadDataV2 &&
                m_currKeyPadData != null)
            {
                ApplyAllCtrlKeyData(m_nCurrCategoryIndex, m_nCurrPageIndex);

                if (chkIndexCategory.Checked == true)
                {
                    // The labels are redrawn only when the move succeeds. The button and label
                    // styling below is applied either way.
                    if (MoveToIndexCategory())
                    {
                        ShowCurrentCategoryAndPage();
                    }

                    
                    // Category add, delete and edit are hidden while the fixed index category is
                    // shown, and restored when leaving it.
                    btnCategoryAdd.Visible = false;
                    btnCategoryDelete.Visible = false;
                    btnCategoryEdit.Visible = false;

                    lblSelectedCategory.ForeColor = Color.LawnGreen;
                    lblSelectedCategory.Font = new Font(lblSelectedCategory.Font.Name, 12, FontStyle.Bold);

                    lblSelectedCategory2.ForeColor = Color.LawnGreen;
                    // The second label takes its font name from the first, so both stay in the
                    // same face.
                    lblSelectedCategory2.Font = new Font(lblSelectedCategory.Font.Name, 12, FontStyle.Bold);
                }
                else
                {
                    if (MoveToNormalCategory())
                    {
                        ShowCurrentCategoryAndPage();
                    }


                    lblSelectedCategory.ForeColor = Color.White;
                    lblSelectedCategory.Font = new Font(lblSelectedCategory.Font.Name, 12);

                    lblSelectedCategory2.ForeColor = Color.White;
                    lblSelectedCategory2.Font = new Font(lblSelectedCategory.Font.Name, 12);

                    btnCategoryAdd.Visible = true;
                    btnCategoryDelete.Visible = true;
                    btnCategoryEdit.Visible = true;
                }
            }
        }
        #endregion

        #region 선택 Category, Page
        /// <summary>
        /// Pushes the current codes and captions to the page selector. When the data is missing or
        /// of neither type, the codes stay 0 and the texts empty.
        /// </summary>
        private void ShowCurrentCategoryAndPage()
        {
            uint nCategoryCode = 0;
            uint nPageCode = 0;
            string strCategory = string.Empty;
            string strPage = string.Empty;

            if (m_currKeyPadData is KeyPadDataV2)
            {
                KeyPadDataV2 keyPadData = m_currKeyPadData as KeyPadDataV2;

                SerializableCategoryData categoryData = keyPadData.GetCategory(m_nCurrCategoryIndex);
                SerializeablePageData pageData = keyPadData.GetPage(m_nCurrCategoryIndex, m_nCurrPageIndex);

                if (categoryData != null && pageData != null)
                {
                    ScaleType type = keyPadData.Type;

                    switch (type)
                    {
                        // On the alphabet layout, the page number shown is the speed-key page
                        // index + 1, not the page's own code. The category text holds the category
                        // name, a line break, and the page code and name, while the page text
                        // stays empty.
                        case ScaleType.CL7200_Self_Alphabet_8x4:

                            nCategoryCode = categoryData.Code;
                            nPageCode = (uint)(m_CurrSpeedKeyIndex + 1);

                            strCategory = string.Format("{0}{1}{2}. {3}",
                                categoryData.Name, Environment.NewLine,
                                pageData.Code, pageData.Name);

                            break;

                        default:
                            nCategoryCode = categoryData.Code;
                            nPageCode = pageData.Code;

                            strCategory = categoryData.Name;
                            strPage = pageData.Name;

                            break;
                    }
                }
            }
            else if (m_currKeyPadData is KeyPadData)
            {
                nCategoryCode = (uint)(m_nCurrCategoryIndex + 1);
                nPageCode = (uint)(m_nCurrPageIndex + 1);

                strCategory = GetCategoryNameFromDB(nCategoryCode);
                strPage = string.Format("Page:{0}", nPageCode);
            }

            pageCategorySelecter.SetCurrentState(nCategoryCode, strCategory, nPageCode, strPage);
        }

        /// <summary>
        /// Looks up the category name by code in m_tblCategoryData and returns an empty string when
        /// no row matches. SingleOrDefault throws if two rows share the code.
        /// </summary>
        private string GetCategoryNameFromDB(UInt32 nCategoryCode)
        {
            string strCategoryName = string.Empty;

            DataRow row = m_tblCategoryData.AsEnumerable().SingleOrDefault(
                dataRow => dataRow.Field<int>(KeypadTools.FIELD_CODE) == nCategoryCode);

            if (row != null)
            {
                strCategoryName = row[KeypadTools.FIELD_NAME].ToType<string>(string.Empty);
            }

            return strCategoryName;
        }
        #endregion

        #region Context Menu

        private void editCategoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DoEditCategory();
        }

        private void deleteCategoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DoDeleteCategory();
        }

        private void editPageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DoEditPage();
        }

        private void deletePageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DoDeletePage();
        }

        /// <summary>
        /// In index-category mode, the category edit and delete menu items are disabled, matching
        /// the hidden buttons.
        /// </summary>
        private void contextMenuStripCategory_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "POP_MENU_CATEGORY_EDIT", "Edit Category");
            AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "POP_MENU_CATEGORY_DELETE", "Delete Category");

            if (chkIndexCategory.CheckState == CheckState.Checked)
            {
                editCategoryToolStripMenuItem.Enabled = false;
                deleteCategoryToolStripMenuItem.Enabled = false;
            }
            else
            {
                editCategoryToolStripMenuItem.Enabled = true;
                deleteCategoryToolStripMenuItem.Enabled = true;
            }
        }


        private void contextMenuStripPage_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "POP_MENU_PAGE_EDIT", "Edit Page");
            AppFunctions.GetCaption(AppCaptionCategory.CommonCaption, "POP_MENU_PAGE_DELETE", "Delete Page");
        }
        #endregion

        #region PLU 배치 메커니즘

        /// <summary>
        /// Fills speed keys from PLU rows in row order, where n counts every key slot. Example: a
        /// 3x4 grid (12 keys) and 20 rows put rows 0–11 on the normal keys and rows 12–19 on the
        /// shift side of the first 8 keys.
        /// </summary>
        private void MakeCtrlKeyDataByPLUDataTable(DataTable tblPLUData, out CtrlKeyMain[][] currentCtrlKey)
        {
            int n = 0;
            int nPLUNo = 0;
            string strPLUNoToName = string.Empty;

            DataTable newTable = tblPLUData;
            // newTable is the same object as the caller's table, so this sort is set on the
            // caller's DefaultView. The loops below read Rows by index, not through the view.
            newTable.DefaultView.Sort = string.Format("{0} ASC", "PluNo");

            currentCtrlKey = GetGroupCtrlKeyArray(KeyGroup.Speed);

            if (newTable.Rows.Count > 0)
            {
                for (int i = 0; i < currentCtrlKey.Length; i++)
                {
                    for (int j = 0; j < currentCtrlKey[i].Length; j++)
                    {
                        // Once the rows run out, the remaining keys keep their existing contents.
                        // Only the slots with data are overwritten.
                        if (newTable.Rows.Count > n)
                        {
                            DataRow row = newTable.Rows[n];
                            if (row != null)
                            {
                                nPLUNo = Convert.ToInt32(row["PluNo"]);
                                strPLUNoToName = row["Name1"].ToString();

                                currentCtrlKey[i][j].NormalKey.Item = KeyPad.KeyItem.PLU;
                                currentCtrlKey[i][j].NormalKey.Text = strPLUNoToName;
                                currentCtrlKey[i][j].NormalKey.Value = nPLUNo;

                                // Indicate data is modified
                                m_blModified = true;
                            }
                        }

                        n++;
                    }
                }


                // The shift pass runs only if rows remain after every normal key is filled. n
                // keeps counting from where the first pass stopped.
                if (newTable.Rows.Count > n)
                {
                    for (int i = 0; i < currentCtrlKey.Length; i++)
                    {
                        for (int j = 0; j < currentCtrlKey[i].Length; j++)
                        {
                            if (newTable.Rows.Count > n)
                            {
                                DataRow row = newTable.Rows[n];
                                if (row != null)
                                {
                                    nPLUNo = Convert.ToInt32(row["PluNo"]);
                                    strPLUNoToName = row["Name1"].ToString();

                                    currentCtrlKey[i][j].ShiftKey.Item = KeyPad.KeyItem.PLU;
                                    currentCtrlKey[i][j].ShiftKey.Text = strPLUNoToName;
                                    currentCtrlKey[i][j].ShiftKey.Value = nPLUNo;
                                }
                            }

                            n++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Auto assignment does nothing on CL7200 models. The speed key array is replaced only when
        /// the built map is non-null and non-empty.
        /// </summary>
        private void btnPLUAutoAssignment_Click(object sender, EventArgs e)
        {
            if(m_currKeyPadData.Model != KeyPad.ScaleModel.CL7200)
            {
                CtrlKeyMain[][] newKeyMap = null;

                MakeCtrlKeyDataByPLUDataTable(m_tblPLUData, out newKeyMap);

                if (newKeyMap != null)
                {
                    if (newKeyMap.Length > 0)
                    {
                        m_ArrCtrlSpeedKey = newKeyMap;
                    }
                }
            }
        }
        #endregion

        #region 키 이름 변경
        /// <summary>
        /// Only PLU and Category keys can be renamed. A blank name or an unchanged name leaves the
        /// key and its display as they are.
        /// </summary>
        private void EditKeyName(CtrlKeyMain ctrlKey)
        {
            if (ctrlKey.NormalKey.Item == KeyItem.PLU ||
                ctrlKey.NormalKey.Item == KeyItem.Category)
            {
                frmEditKeyName f = new frmEditKeyName(ctrlKey.NormalKey.Text);

                if (f.ShowDialog() == DialogResult.OK)
                {
                    if (!string.IsNullOrWhiteSpace(f.KeyName))
                    {
                        if (f.KeyName != ctrlKey.NormalKey.Text)
                        {
                            ctrlKey.NormalKey.Text = f.KeyName;
                            GetDisplayDataFromCtrlKey(ctrlKey);
                        }
                    }
                }
            }
        }
        #endregion

        #region 프리셋 레이아웃
        private void DoMergeByMergyFigure()
        {
            frmPresetLayout f = new frmPresetLayout();
            if (f.ShowDialog() == DialogResult.OK)
            {
                MergeByMergyFigure(f.m_Figure);
            }
        }

        /// <summary>
        /// Applies a preset merge across the whole speed grid. Every key is first unmerged, then
        /// blocks of the figure's width by height are merged from the top-left, stepping by those
        /// sizes.
        /// </summary>
        private void MergeByMergyFigure(MergyFigure merge)
        {
            Size count = KeypadTools.dicMergyFigure[merge];

            for (int i = 0; i < m_ArrCtrlSpeedKey.Length; i++)
            {
                for (int j = 0; j < m_ArrCtrlSpeedKey[i].Length; j++)
                {
                    // Point is built as (column, row), so j is X and i is Y.
                    UnMerge(new Point(j, i), merge, m_ArrCtrlSpeedKey[i][j].Group);
                }
            }

            // NxN performs only the unmerge pass, leaving every key single.
            if (merge != MergyFigure.NxN)
            {
                for (int i = 0; i < m_ArrCtrlSpeedKey.Length;)
                {
                    // Rows that cannot hold a full block are left unmerged. Example: with 5 rows
                    // and a height of 2, blocks start at rows 0 and 2, and row 4 stays single.
                    if (i + count.Height > m_ArrCtrlSpeedKey.Length)
                    {
                        break;
                    }

                    for (int j = 0; j < m_ArrCtrlSpeedKey[i].Length;)
                    {
                        if (j < m_ArrCtrlSpeedKey[i].Length)
                        {
                            DoMerge(new Point(j, i), merge, m_ArrCtrlSpeedKey[i][j].Group);
                        }

                        j += count.Width;
                    }

                    i += count.Height;
                }
            }
        }

        private void btnPresetLayoutMerge_Click(object sender, EventArgs e)
        {
            DoMergeByMergyFigure();
        }
        #endregion

        #region SubCategory 관련 추가된 부분

        /// <summary>
        /// KeyPadBuffer.KeyPadDataVersion is Low have to call
        /// </summary>        
        private void HidePageOfCategory()
        {
            for (int i = 1; i < dgvPage.Rows.Count; i++)
            {
                dgvPage.Rows[i].Visible = false;
            }
        }


        /// <summary>
        /// Rebuilds the page list for the selected category, then stores the sub-category flag. A
        /// selected category row is required, because SelectedRows[0] is read directly.
        /// </summary>
        private void chkDisableSubCategory_CheckedChanged(object sender, EventArgs e)
        {
            if (m_currKeyPadData is KeyPadDataV2 &&
                dgvCategory.Rows.Count > 0)
            {
                KeyPadDataV2 keyPadData = (KeyPadDataV2)m_currKeyPadData;

                CheckBox chkBoxSender = sender as CheckBox;
                int code = dgvCategory.SelectedRows[0].Cells[COLUMN_CATEGORY_CODE].Value.ToType<int>(0);

                switch (chkBoxSender.CheckState)
                {
                    case CheckState.Unchecked:                        
                        // The rebuild runs before IsUseSubCategory is written. RefreshPageDgv
                        // therefore decides by the chkUseSubCategory state, not by the stored
                        // flag.
                        RefreshPageDgv(code - 1);
                        keyPadData.IsUseSubCategory = false;
                        break;

                    case CheckState.Checked:
                        RefreshPageDgv(code - 1);
                        keyPadData.IsUseSubCategory = true;
                        break;
                }
            }

        }
        #endregion

        #region 카테고리 이미지
        /// <summary>
        /// 이미지 변경에 따른 카테고리 명에 이미지 설정
        /// </summary>
        /// <param name="key"></param>
        /// <param name="strImageFileName"></param>
        private void UpdateImageNameOfCategoryDGV(CtrlKeyMain key, string strImageFileName)
        {
            if (m_currKeyPadData is KeyPadDataV2)
            {
                SerializableCategoryData categoryData = ((KeyPadDataV2)m_currKeyPadData).GetCategory(key.NormalKey.Value - 1);

                if (categoryData != null)
                {
                    categoryData.ImageName = strImageFileName;

                    m_blModified = true;

                    RefreshCategoryDgv(true);
                }
            }
        }
        #endregion

        #region 탭 키 타입에 따른 속성 변경
        /// <summary>
        /// 키팩 기본 정보중에 Pole에 설정된 부분 설정
        /// </summary>
        /// <param name="boolean"></param>
        private void SetTabItemVisible(bool boolean)
        {
            pnlStoreGroup.Visible = boolean;
            dgvItemList.Visible = boolean;
            panel1.Visible = boolean;
            dgvFunctionList.Visible = boolean;

            if (chkIndexCategory.CheckState == CheckState.Checked)
            {
                dgvFunctionList.Visible = true;
            }
        }

        /// <summary>
        /// Counts CR and LF bytes in the UTF-16 encoding and reports multi-line only for an even,
        /// nonzero count. Example: "A\r\nB" counts 2 and returns true, while "A\nB" counts 1 and
        /// returns false.
        /// </summary>
        private bool IsMultiLine()
        {
            byte[] bateTxt = Encoding.Unicode.GetBytes(txtKeyText.Text);
            int nLine = 0;

            foreach (byte btALL in bateTxt)
            {
                if (btALL == 13 || btALL == 10)
                {
                    nLine++;
                }
            }

            if (nLine == 0)
            {
                return false;
            }
            else
            {
                if (nLine % 2 == 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Both sizes end at the same bottom edge: 7 + 49 and 32 + 24 are both 56, so the
        /// multi-line box grows upward.
        /// </summary>
        private void SetTxtKeyTextSize(bool bResult)
        {
            bool boolResult = true;

            if (bResult)
            {
                if (bResult == boolResult)
                {
                    txtKeyText.Size = new Size(164, 49);
                    txtKeyText.Location = new Point(219, 7);
                }
            }
            else
            {
                txtKeyText.Size = new Size(164, 24);
                txtKeyText.Location = new Point(219, 32);
            }

        }

        /// <summary>
        /// Only a focused box is measured. Text set from code while unfocused always falls back to
        /// the single-line size.
        /// </summary>
        private void txtKeyText_TextChanged(object sender, EventArgs e)
        {
            bool boolResult = false;

            if (txtKeyText.Focused)
            {
                boolResult = IsMultiLine();
                SetTxtKeyTextSize(boolResult);
            }
            else
            {
                if (txtKeyText.Focused == false)
                {
                    SetTxtKeyTextSize(boolResult);
                }
            }
        }

        /// <summary>
        /// Clicking into the box re-measures it, so text loaded while unfocused can expand to the
        /// two-line size.
        /// </summary>
        private void txtKeyText_MouseClick(object sender, MouseEventArgs e)
        {
            bool boolResult = false;
            boolResult = IsMultiLine();
            SetTxtKeyTextSize(boolResult);
        }
        #endregion

        /// <summary>
        /// Disposes the designer's component container on explicit disposal before the form's own
        /// cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

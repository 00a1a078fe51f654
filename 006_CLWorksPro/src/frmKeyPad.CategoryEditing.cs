/*
 * Drives the category and page editing of the keypad form, along with its saved-file list and the
 * item search filter. Edit actions follow one path: a Do… method reads the selection from the
 * category and page grids, shows a number/name dialog, validates the code, changes the
 * KeyPadDataV2 held in m_currKeyPadData, rebuilds the grids and sets m_blModified. Before a
 * category or page is added or a category is deleted, ApplyAllCtrlKeyData is called with the
 * current category and page indexes so the keys on screen are stored first. The index category
 * lives at code CATEGORY_MAX_CODE + 1 (array index CATEGORY_MAX_CODE), so RefreshCategoryDgv
 * leaves it out of the category grid. Department checks read m_tblDeptData unless
 * AppInformation.UseDefaultDeptOnly is set.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using System.IO;

using KeyPad;
using AlteVik.AppDefines;
using AlteVik;

using DBManager;

using SerializeableKeyPad;
using static AlteVik.AppFunctions;

namespace CL_Works_Pro
{
    public partial class frmKeyPad : Form, IDataTransaction
    {
        /// <summary>
        /// Hiding is reapplied whenever the tab changes.
        /// </summary>
        private void tabItem_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetEditKeyVisible(m_currKeyPadData, dgvFunctionList);
        }

        /// <summary>
        /// A header click re-sorts the function grid, so the rows are filtered again afterwards.
        /// </summary>
        private void dgvFunctionList_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            SetEditKeyVisible(m_currKeyPadData, dgvFunctionList);
        }

        /// <summary>
        /// Hides one function-code row that depends on the scale model. Rows are only ever hidden
        /// here, never shown again. The datagridview argument is not read: the loop walks
        /// dgvFunctionList directly.
        /// </summary>
        private void SetEditKeyVisible(IKeypadData keypadData, ReDesignDateGridView datagridview)
        {
            // With no keypad loaded, nothing is hidden.
            if (m_currKeyPadData != null)
            {
                foreach (DataGridViewRow row in dgvFunctionList.Rows)
                {
                    // The model is read again for every row; it is the same for all of them.
                    ScaleModel model = keypadData.Model;
                    switch (model)
                    {

                        // CL7200 and CL8000 share a case: both hide the row whose Code is 169.
                        case ScaleModel.CL7200:
                        case ScaleModel.CL8000:
                            // Equals on the boxed cell value is true only when the cell holds an
                            // Int32 equal to 169. A value stored as another numeric type does not
                            // match.
                            if (row.Cells["Code"].Value.Equals(169))
                            {
                                row.Visible = false;
                            }
                            break;
                        // Every other model hides the row with Code 221 instead.
                        default:
                            if (row.Cells["Code"].Value.Equals(221))
                            {
                                row.Visible = false;
                            }
                            break;

                    }
                }
            }
        }

        /// <summary>
        /// Context-menu delete. It acts on the first selected row, and dgvFileList_CellMouseUp
        /// makes that the right-clicked row.
        /// </summary>
        private void deleteFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dgvFileList.SelectedRows.Count > 0)
            {
                // The cell value is converted to a string, with an empty string as the fallback.
                DeleteKeypadFile(dgvFileList.SelectedRows[0].Cells[COL_FILENAME].Value.ToType($""));                
            }
        }

        /// <summary>
        /// Deletes the named file from the keypad folder, then rebuilds the list so the removed
        /// file disappears from the grid.
        /// </summary>
        private void DeleteKeypadFile(string strFilename)
        {
            File.Delete(Path.Combine(AppPath.AppKeyPadPath, strFilename));
            GetFileList();
        }

        /// <summary>
        /// Rebuilds the file grid from the keypad folder.
        /// </summary>
        private void GetFileList()
        {
            // Off the UI thread, the call is queued back onto it with BeginInvoke and returns at
            // once, so the grid is only touched on the thread that owns it.
            if (InvokeRequired)
            {
                Action act = new Action(GetFileList);
                BeginInvoke(act);
                return;
            }
            DirectoryInfo di = new DirectoryInfo(AppPath.AppKeyPadPath);
            // A new one-column table is bound on each call, so the old rows and any sort order are
            // replaced.
            DataTable dt = new DataTable();
            dt.Columns.Add(COL_FILENAME, typeof(string));
            // Only files that match the keypad extension filter are listed, by name without the
            // folder.
            foreach (FileInfo file in di.GetFiles(KeypadTools.KEYPAD_FILE_EXTENSION_FILTER))
            {
                dt.Rows.Add(new object[] { file.Name });
            }
            dgvFileList.DataSource = dt;
        }

        /// <summary>
        /// Double-clicking a file opens that keypad layout.
        /// </summary>
        private void dgvFileList_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A row index of -1 means the column header was clicked, so there is no file to open.
            if (e.RowIndex < 0) return;

            DataGridView dgv = sender as DataGridView;
            // The full path is rebuilt from the keypad folder and the file name shown in the row.
            string strFilePath = Path.Combine(AppPath.AppKeyPadPath, dgv.Rows[e.RowIndex].Cells[COL_FILENAME].Value.ToType(""));

            // The file may have been removed outside the program since the list was built, so it
            // is checked before opening.
            if (File.Exists(strFilePath))
            {
                // Open asks to save unsaved work first; a freshly loaded layout is not modified.
                Open(strFilePath);
            }
        }

        /// <summary>
        /// A right-click makes the row under the pointer the only selected one. The context-menu
        /// delete then removes that file, not an earlier selection.
        /// </summary>
        private void dgvFileList_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex >= 0 && e.Button == MouseButtons.Right)
            {
                DataGridView dgv = sender as DataGridView;
                dgv.ClearSelection();
                dgv.Rows[e.RowIndex].Selected = true;
            }
        }

        /// <summary>
        /// Switching the search type clears the text box. That raises txtSearch_TextChanged, which
        /// resets the filter to one that matches everything.
        /// </summary>
        private void cmbSearchType_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtSearch.Text = string.Empty;
        }

        /// <summary>
        /// Filters the item grid as the user types, through DataView.RowFilter, when the grid is
        /// bound to a DataTable.
        /// </summary>
        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            if (dgvItemList.DataSource is DataTable)
            {
                string strFilterString = string.Empty;

                // The combo's SelectedValue is expected to hold a KeyPad.SearchType value.
                KeyPad.SearchType searchType = (KeyPad.SearchType)cmbSearchType.SelectedValue;

                switch (searchType)
                {
                    case KeyPad.SearchType.PLUNo:
                        // Prefix match on the PLU number. PluNo is turned into an Int32 and then
                        // into a string, so LIKE compares its decimal text: typing "12" keeps 12,
                        // 120 and 1234 but not 312. Single quotes are doubled so they stay inside
                        // the string literal.
                        strFilterString = string.Format("CONVERT(CONVERT({0}, 'System.Int32'), 'System.String') LIKE '{1}*'", "PluNo", txtSearch.Text.Replace("'", "''"));
                        break;
                    case KeyPad.SearchType.PLUName:
                        // Substring match on Name1: typing "app" keeps any name that contains
                        // "app". Any other search type leaves the filter empty, so all rows show.
                        strFilterString = string.Format("{0} LIKE '%{1}%'", "Name1", txtSearch.Text.Replace("'", "''"));
                        break;
                }

                try
                {
                    // Text that RowFilter rejects throws. The catch clears the filter and the text
                    // box, and clearing the text raises this handler once more with an empty
                    // filter.
                    if ((dgvItemList.DataSource as DataTable).DefaultView != null) (dgvItemList.DataSource as DataTable).DefaultView.RowFilter = strFilterString;
                }
                catch
                {
                    //잘못된 필터 입력시 초기화 처리
                    if ((dgvItemList.DataSource as DataTable).DefaultView != null) (dgvItemList.DataSource as DataTable).DefaultView.RowFilter = string.Empty;
                    (sender as TextBox).Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// True when m_tblDeptData has a row whose Code equals the category code.
        /// </summary>
        private bool CheckDeptExist(int nCategoryCode)
        {
            // The filter is built by string formatting; the value is an int, so no quoting is
            // needed.
            return m_tblDeptData.Select(string.Format("{0} = {1}", "Code", nCategoryCode)).Length > 0;
        }

        /// <summary>
        /// 기본 부서만 쓰지 않으면 카테고리 코드와 같은 부서가 있어야 한다; 없으면 알리고 false.
        /// </summary>
        private bool CheckCategoryDept(int nCategoryCode)
        {
            // When the department table is null, the check counts as failed: the message is shown
            // and false is returned.
            if (AppInformation.UseDefaultDeptOnly || (m_tblDeptData != null && CheckDeptExist(nCategoryCode)))
                return true;
            MessageBox.Show(GetCaption(AppCaptionCategory.KeyPadForm, "MSG_NO_DEPT_OF_CATEGORY", "No department has this code. Add Department First!"), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        /// <summary>
        /// Finds the lowest free category code for the add dialog, or -1 when none is free.
        /// </summary>
        private int GetUsableCategoryCode()
        {
            // The current keypad is cast to KeyPadDataV2; every category and page operation here
            // works on that type.
            KeyPadDataV2 currKeypadData = (KeyPadDataV2)m_currKeyPadData;
            // Indexes 0 to max-1 are scanned, and code = index + 1.
            int nCategoryMAxCode = currKeypadData.GetMaxCategory();
            int nCategoryCode = -1;

            //Dept를 쓸수 없는 PLU의 경우... ex) 702사용시 601은 메뉴가 아니라 외부이므로 KeyCategoryData에 추가하면 안됨
            if (AppInformation.UseDefaultDeptOnly)
            {
                // With default departments only, any empty slot will do: if codes 1 and 2 exist
                // and 3 is empty, the result is 3.
                for (int nNoIndex = 0; nNoIndex < nCategoryMAxCode; nNoIndex++)
                {
                    if (currKeypadData.GetCategory(nNoIndex) == null)
                    {
                        nCategoryCode = nNoIndex + 1;
                        break;
                    }
                }
            }
            else
            {
                // With departments in use, the slot must be empty and a department with the same
                // code must exist. If slot 3 is empty but has no department, and slot 4 is empty
                // with department 4, the result is 4.
                for (int nNoIndex = 0; nNoIndex < nCategoryMAxCode; nNoIndex++)
                {
                    if (currKeypadData.GetCategory(nNoIndex) == null && CheckDeptExist(nNoIndex + 1))
                    {
                        nCategoryCode = nNoIndex + 1;
                        break;
                    }
                }
            }

            // Stays -1 when every slot is taken or no free slot has a matching department;
            // DoAddCategory treats that as "add a department first".
            return nCategoryCode;
        }

        /// <summary>
        /// Returns the lowest free page code in a category, or -1 when the category does not exist
        /// or all its pages are in use. For pages 1 and 2 in use and 3 empty, it returns 3.
        /// </summary>
        public int GetUsablePageCode(int nCategoryCode)
        {
            KeyPadDataV2 currKeypadData = (KeyPadDataV2)m_currKeyPadData;
            int nPageCode = -1;
            // Codes start at 1 and array indexes at 0.
            int nCategoryIndex = nCategoryCode - 1;

            SerializableCategoryData categoryData = currKeypadData.GetCategory(nCategoryIndex);
            // The page limit is read per category index.
            int nPageMaxCode = currKeypadData.GetMaxPage(nCategoryIndex);

            // A missing category leaves the result at -1 without scanning.
            if (categoryData != null)
            {
                for (int nNoIndex = 0; nNoIndex < nPageMaxCode; nNoIndex++)
                {
                    if (currKeypadData.GetPage(nCategoryIndex, nNoIndex) == null)
                    {
                        nPageCode = nNoIndex + 1;
                        break;
                    }
                }
            }

            return nPageCode;
        }

        /// <summary>
        /// Handles the add-category button: checks the limit, proposes a free code and a department
        /// name, shows the dialog and adds the category.
        /// </summary>
        private void DoAddCategory()
        {
            KeyPadDataV2 currKeypadData = (KeyPadDataV2)m_currKeyPadData;

            // The upper limit depends on the layout type: the alphabet 8x4 layout uses its own
            // maximum, and every other type uses CATEGORY_MAX_CODE.
            int categoty_max_number = 0;

            if (currKeypadData != null)
            {
                switch (currKeypadData.Type)
                {
                    case ScaleType.CL7200_Self_Alphabet_8x4:
                        categoty_max_number = KeypadTools.ALPHABET_CATEGORY_MAX_CODE;
                        break;
                    default:
                        categoty_max_number = KeypadTools.CATEGORY_MAX_CODE;
                        break;
                }

                // A limit of zero or less skips adding without any message.
                if (categoty_max_number > 0)
                {
                    // The full check compares the rows shown in the category grid with the limit.
                    // That grid leaves out the index category, so it is not counted.
                    if (dgvCategory.RowCount == categoty_max_number)
                    {
                        MessageBox.Show(GetCaption(AppCaptionCategory.KeyPadForm, "MSG_CAN_NOT_CATEGORY_ADD", "Can't Add Category"),
                                                   "CL-Works Pro",
                                                   MessageBoxButtons.OK,
                                                   MessageBoxIcon.Error);

                        return;
                    }

                    // -1 here means no free code (see GetUsableCategoryCode), which leads to the
                    // department message below.
                    int no = GetUsableCategoryCode();

                    if (no > 0)
                    {
                        // The dialog gets the type-specific maximum and the shared minimum to
                        // validate what the user types.
                        frmCategoryAdd frmCategoryAdd = new frmCategoryAdd(categoty_max_number, KeypadTools.CATEGORY_MIN_CODE, currKeypadData.Type);
                        frmCategoryAdd.txtNo.Text = no.ToString();
                        // The name is prefilled from the department that has the same code.
                        frmCategoryAdd.txtName.Text = GetDeptNameByCode(no);

                        // Cancelling the dialog changes nothing and does not mark the form
                        // modified.
                        if (frmCategoryAdd.ShowDialog() == DialogResult.OK)
                        {
                            //기존에 만들어 놓았던 카테고리들 백업후에 마지막에 다시 재설정 해준다. 그렇지 않으면 추가된 카테고리위치가 겹칠수 있다.
                            ApplyAllCtrlKeyData(m_nCurrCategoryIndex, m_nCurrPageIndex);

                            // The code, name and image file come from the dialog, not from the
                            // prefilled values, so AddCategory checks them again.
                            if (AddCategory(frmCategoryAdd.nCategoryCode, frmCategoryAdd.strCategoryName, frmCategoryAdd.strCategoryImageFile))
                            {
                                m_blModified = true;
                            }
                        }
                    }
                    else
                    {
                        // Reached when no free code exists, including the case where free slots
                        // exist but none has a department.
                        MessageBox.Show(GetCaption(AppCaptionCategory.KeyPadForm, "", "Can not Add Category. Add Department First!"),
                                       "CL-Works Pro",
                                       MessageBoxButtons.OK,
                                       MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Creates a category and its first page in the keypad data, copies its image and rebuilds
        /// the grids. Returns false after showing an error when a check fails.
        /// </summary>
        private bool AddCategory(int nCategoryCode, string strName, string strImageFile)
        {
            KeyPadDataV2 currKeypadData = (KeyPadDataV2)m_currKeyPadData;

            bool blIsAdded = false;

            if (currKeypadData != null)
            {
                //부서를 쓰는 경우 카테고리 코드는 있는 부서 번호여야 한다.
                if (!CheckCategoryDept(nCategoryCode)) return blIsAdded;

                // The range check uses CATEGORY_MAX_CODE whatever the layout type; the message
                // below shows the same bounds and the number that was entered.
                if (nCategoryCode.IsBetween(KeypadTools.CATEGORY_MIN_CODE, KeypadTools.CATEGORY_MAX_CODE, true))
                {
                    // A code that is already used is rejected rather than overwritten.
                    if (!CheckExistSameCategoryCode(nCategoryCode))
                    {
                        string strSaveImageFilePath = string.Empty;
                        // Only the file name of the image is stored in the keypad data; the file
                        // itself is copied separately below.
                        currKeypadData.InitCategoryData(nCategoryCode, strName, Path.GetFileName(strImageFile));
                        // Every new category starts with page 1, with an empty name and the page
                        // size of the layout type.
                        currKeypadData.InitPageData(nCategoryCode, 1, "", currKeypadData.GetPageMaxCode(currKeypadData.Type));


                        // The out parameters receive the copy's names, but they are not used after
                        // this call.
                        CopyCategoryImageToCategoryImageFolder(strImageFile, out strImageFile, out strSaveImageFilePath);
                        // Rebuilding the category grid also rebuilds the page grid for the current
                        // row.
                        RefreshCategoryDgv();
                        blIsAdded = true;
                    }
                    else
                    {
                        MessageBox.Show(GetCaption(AppCaptionCategory.KeyPadForm, "EXIST_SAMENO", "Exist Same No"),
                                      "CL-Works Pro",
                                      MessageBoxButtons.OK,
                                      MessageBoxIcon.Error);
                    }
                }
                else
                {
                    MessageBox.Show(string.Format("{0} : {1} ~ {2}\nInput No : {3}", GetCaption(AppCaptionCategory.KeyPadForm, "NO_RANGE_OVER", "This value is out of range"), KeypadTools.CATEGORY_MIN_CODE, KeypadTools.CATEGORY_MAX_CODE, nCategoryCode),
                                  "CL-Works Pro", MessageBoxButtons.OK,
                                  MessageBoxIcon.Error);
                }
            }

            return blIsAdded;
        }

        /// <summary>
        /// Deletes every checked category after a Yes confirmation.
        /// </summary>
        private void DoDeleteCategory()
        {
            if (m_currKeyPadData != null)
            {
                if (MessageBox.Show(GetCaption(AppCaptionCategory.KeyPadForm, "MSG_CATEGORY_DELETE", "Data will be deleted! Do you want to continue?"),
                                    "CL-Works Pro",
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // The form is marked modified before the deletion itself runs.
                    m_blModified = true;
                    // Leaving index-category mode makes the page grid show a normal category again
                    // after the deletion.
                    chkIndexCategory.CheckState = CheckState.Unchecked;
                    // The current keys are stored before categories are removed, so the edits on
                    // screen are kept before the structure changes.
                    ApplyAllCtrlKeyData(m_nCurrCategoryIndex, m_nCurrPageIndex);

                    // Deletion reads the check boxes in the grid, so it has to run before
                    // RefreshCategoryDgv clears those rows.
                    DeleteCheckedCategory();
                    RefreshCategoryDgv();
                }
            }
        }

        /// <summary>
        /// Walks the category grid and deletes each checked category. Category 1 is never removed:
        /// only its pages other than page 1 are deleted.
        /// </summary>
        private void DeleteCheckedCategory()
        {
            int nDeletedValue = 0;
            // The grid is not rebuilt inside the loop, so the row count and the rows stay fixed
            // while it runs.
            for (int nLoopIndex = 0; nLoopIndex < dgvCategory.Rows.Count; nLoopIndex++)
            {
                // With a single row in the grid nothing is deleted, so at least one category
                // stays.
                if (dgvCategory.Rows[nLoopIndex].Cells[COLUMN_CATEGORY_CHECK].Value.ToType(false) && dgvCategory.Rows.Count > 1)
                {
                    // The code column is read as an int, with 0 as the fallback.
                    nDeletedValue = dgvCategory.Rows[nLoopIndex].Cells[COLUMN_CATEGORY_CODE].Value.ToType(0);

                    // Codes 2 and up are removed as whole categories.
                    if (nDeletedValue > 1) //1 카테고리는 항상 있어야 하므로 1보다 클때만 삭제처리한다.
                    {
                        ((KeyPadDataV2)m_currKeyPadData).DeleteCategoryData(nDeletedValue);
                    }
                    else if (nDeletedValue == 1) //카테고리1에 저장되어 있는 페이지 데이타 삭제
                    {
                        // Category 1 is emptied instead of removed. Its page 1 stays, and a
                        // message says so.
                        DeletePageOfCategory1ExceptPage1(nDeletedValue);
                        // The page grid is rebuilt for category index 0.
                        RefreshPageDgv(nDeletedValue - 1); //nDeleteValue는 카테고리 코드 값이라 인덱스값으로 가져가기 위해 -1해줌
                    }
                }
            }
        }

        /// <summary>
        /// Opens the edit dialog for the selected category and then rebuilds the grids.
        /// </summary>
        private void DoEditCategory()
        {
            if (dgvCategory.SelectedRows.Count > 0)
            {
                // The code comes from the first selected row; a missing value becomes 0 and
                // nothing happens.
                int nCodeOfCategoryDgv = dgvCategory.SelectedRows[0].Cells[COLUMN_CATEGORY_CODE].Value.ToType(0);

                if (nCodeOfCategoryDgv > 0)
                {
                    // The form is marked modified as soon as a category with a valid code is
                    // selected, before the dialog is shown.
                    m_blModified = true;

                    // The image name is read from the row of the current cell.
                    EditCategory(nCodeOfCategoryDgv, dgvCategory.Rows[dgvCategory.CurrentCell.RowIndex].Cells[COLUMN_CATEGORY_IMAGE_NAME].Value.ToType(string.Empty));
                    RefreshCategoryDgv();
                }
            }
        }

        /// <summary>
        /// Edits a category's code, name and image through the dialog. Returns true only when the
        /// category was moved to a new code; renaming or a new image alone returns false.
        /// </summary>
        private bool EditCategory(int nCodeOfCategoryDgv, string strImageNameOfCategoryDgv)
        {
            bool blIsEdited = false;
            KeyPadDataV2 currKeypadData = ((KeyPadDataV2)m_currKeyPadData);
            // Code to array index: code 5 is index 4.
            int categoryArrayIndex = nCodeOfCategoryDgv - 1;

            // Indexes below 0 or above GetMaxCategory leave without showing the dialog.
            if (categoryArrayIndex < 0 || categoryArrayIndex > currKeypadData.GetMaxCategory()) return blIsEdited;

            SerializableCategoryData editTargetCategoryData = currKeypadData.GetCategory(categoryArrayIndex);

            // An empty slot has nothing to edit.
            if (editTargetCategoryData == null) return blIsEdited;

            frmCategoryAdd frmCategoryAdd = null;
            // The dialog's maximum code follows the layout type, as in DoAddCategory.
            switch (currKeypadData.Type)
            {
                case ScaleType.CL7200_Self_Alphabet_8x4:
                    frmCategoryAdd = new frmCategoryAdd(KeypadTools.ALPHABET_CATEGORY_MAX_CODE, KeypadTools.CATEGORY_MIN_CODE, currKeypadData.Type);
                    break;
                default:
                    frmCategoryAdd = new frmCategoryAdd(KeypadTools.CATEGORY_MAX_CODE, KeypadTools.CATEGORY_MIN_CODE, currKeypadData.Type);
                    break;
            }

            if (frmCategoryAdd != null)
            {
                // The dialog is prefilled with the current code, name and image name.
                frmCategoryAdd.txtNo.Text = nCodeOfCategoryDgv.ToString();
                frmCategoryAdd.txtName.Text = editTargetCategoryData.Name;
                frmCategoryAdd.txtImageName.Text = editTargetCategoryData.ImageName;

                // Cancel leaves the category untouched and returns false.
                if (frmCategoryAdd.ShowDialog() == DialogResult.OK)
                {
                    // A new code needs a matching department, unless default departments only are
                    // used. When it fails, the function returns before the image, name or code is
                    // changed.
                    if (nCodeOfCategoryDgv != frmCategoryAdd.nCategoryCode && !CheckCategoryDept(frmCategoryAdd.nCategoryCode)) return blIsEdited;

                    // The image is copied only when its file name differs from the one shown in
                    // the grid row.
                    if (strImageNameOfCategoryDgv != Path.GetFileName(frmCategoryAdd.strCategoryImageFile))
                    {
                        string strImageFilePath = frmCategoryAdd.strCategoryImageFile;
                        string strSaveImageFilePath = string.Empty;
                        // The new image name is written to the slot at the old index, before any
                        // move.
                        currKeypadData.KeypadData.CategoryData[categoryArrayIndex].ImageName = Path.GetFileName(frmCategoryAdd.strCategoryImageFile);
                        CopyCategoryImageToCategoryImageFolder(strImageFilePath, out strImageFilePath, out strSaveImageFilePath);
                    }

                    // A changed code moves the category data. An occupied target asks about
                    // overwriting first, and answering No skips the move.
                    if (nCodeOfCategoryDgv != frmCategoryAdd.nCategoryCode)
                    {
                        //저장된 수정코드 번호로 카테고리가 존재할시 수정된 카테고리는 덮어씌우고 기존 카테고리는 지워준다.
                        if (CheckExistSameCategoryCode(frmCategoryAdd.nCategoryCode))
                        {
                            // On Yes, MoveCategoryData replaces the category that holds the target
                            // code.
                            if (MessageBox.Show(GetCaption(AppCaptionCategory.KeyPadForm, "MSG_CATEGORY_EXISTENTDATA_DELETE", "Do you want to overwrite data? Existing data will be deleted!"), "CL-Works Pro", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                // A failed move shows a message and leaves blIsEdited false.
                                if (currKeypadData.MoveCategoryData(nCodeOfCategoryDgv, frmCategoryAdd.nCategoryCode))
                                {
                                    blIsEdited = true;
                                }
                                else
                                {
                                    MessageBox.Show(GetCaption(AppCaptionCategory.KeyPadForm, "MSG_FAIL_MODIFICATION", "Fail modification"), "CL-Works Pro", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                                }
                            }
                        }
                        else
                        {
                            // An unused target code is moved to without asking.
                            if (currKeypadData.MoveCategoryData(nCodeOfCategoryDgv, frmCategoryAdd.nCategoryCode))
                            {
                                blIsEdited = true;
                            }
                            else
                            {
                                MessageBox.Show(GetCaption(AppCaptionCategory.KeyPadForm, "MSG_FAIL_MODIFICATION", "Fail modification"), "CL-Works Pro", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            }
                        }
                    }

                    // The name and image from the dialog are set on the object fetched before any
                    // move.
                    editTargetCategoryData.Name = frmCategoryAdd.txtName.Text;
                    // Only the file name part of the image text is kept.
                    editTargetCategoryData.ImageName = System.IO.Path.GetFileName(frmCategoryAdd.txtImageName.Text);

                    //인덱스 페이지의 카테고리 데이터의 이름을 수정해줌.
                    SetSpeedKeyNameToIndexCategory(currKeypadData.GetCategory(KeypadTools.CATEGORY_MAX_CODE), nCodeOfCategoryDgv, editTargetCategoryData.Name);
                }
            }

            return blIsEdited;
        }

        /// <summary>
        /// 카테고리 데이터 이름 수정시 인덱스 페이지의 데이타에 이름 갱신해주기
        /// </summary>
        /// <param name="categoryData">인덱스페이지의 카테고리 데이터</param>
        /// <param name="nCategoryCode">수정될 카테고리코드</param>
        /// <param name="strSpeedKeyName">수정될 이름</param>
        private void SetSpeedKeyNameToIndexCategory(SerializableCategoryData categoryData, int nCategoryCode, string strSpeedKeyName)
        {
            // Walks every page of the index category and renames each key whose KeyValue is the
            // category code; null pages and null keys are skipped. The caller passes
            // GetCategory(CATEGORY_MAX_CODE), the index-category slot, and the old category code.
            if (categoryData != null && categoryData.PageData != null)
            {
                foreach (SerializeablePageData pageData in categoryData.PageData)
                {
                    if (pageData != null)
                    {
                        foreach (var keyData in pageData.KeyData)
                        {
                            if (keyData != null)
                            {
                                // All matching keys are renamed, so a category that appears on
                                // several index pages gets the new name on each of them.
                                if (keyData.KeyValue == nCategoryCode)
                                {
                                    keyData.SpeedKeyName = strSpeedKeyName;
                                }
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// <para>페이지 추가</para>
        /// </summary>
        /// <param name="nCagegoryCode">카테고리 코드</param>
        /// <param name="nPageCode">페이지 코드</param>
        /// <param name="strName">페이지 이름</param>
        /// <param name="nPageMaxCode">페이지 최대 값</param>
        public void AddPage(int nCagegoryCode, int nPageCode, string strName, int nPageMaxCode)
        {
            // Adds a page after checking its range and looking for duplicates; any failure shows
            // an error and changes nothing.
            KeyPadDataV2 currKeypadData = (KeyPadDataV2)m_currKeyPadData;

            // The duplicate check works on the category index, and InitPageData works on the
            // category code.
            int nCategoryIndex = nCagegoryCode - 1;
            // The lower bound is PAGE_MIN_VALUE and the upper bound is the nPageMaxCode passed in
            // by the caller.
            if (nPageCode <= nPageMaxCode && (nPageCode >= KeypadTools.PAGE_MIN_VALUE))
            {

                // An existing page code is rejected rather than overwritten.
                if (!CheckExistSamePageCode(nCategoryIndex, nPageCode))
                {
                    // The new page gets the page size of the layout type.
                    currKeypadData.InitPageData(nCagegoryCode, nPageCode, strName, currKeypadData.GetPageMaxCode(currKeypadData.Type));
                    RefreshPageDgv(nCategoryIndex);
                }
                else
                {
                    MessageBox.Show(GetCaption(AppCaptionCategory.KeyPadForm, "EXIST_SAMENO", "Exist Same No")
                                   , "CL-Works Pro"
                                   , MessageBoxButtons.OK
                                   , MessageBoxIcon.Error);
                }
            }
            else
            {
                // The message lists PAGE_MIN_VALUE to PAGE_MAX_VALUE and the number that was
                // entered.
                MessageBox.Show(string.Format("{0} : {1} ~ {2}\nInput No : {3}", GetCaption(AppCaptionCategory.KeyPadForm, "NO_RANGE_OVER", "This value is out of range"), KeypadTools.PAGE_MIN_VALUE, KeypadTools.PAGE_MAX_VALUE, nPageCode),
                                "CL-Works Pro", MessageBoxButtons.OK,
                                MessageBoxIcon.Error);

            }
        }

        /// <summary>
        /// Deletes the checked pages of the current category, or of the index category when that
        /// box is ticked, after a Yes confirmation.
        /// </summary>
        private void DoDeletePage()
        {
            if (m_currKeyPadData != null)
            {
                if (MessageBox.Show(GetCaption(AppCaptionCategory.KeyPadForm, "MSG_CATEGORY_DELETE", "Data will be deleted! Do you want to continue?"), "CL-Works Pro", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // The category code comes from the row of the grid's current cell.
                    int nCategoryNo = dgvCategory.Rows[dgvCategory.CurrentCell.RowIndex].Cells[COLUMN_CATEGORY_CODE].Value.ToType(0);

                    KeyPadDataV2 currKeypadData = (KeyPadDataV2)m_currKeyPadData;

                    if (nCategoryNo > 0)
                    {
                        // In index mode the code becomes CATEGORY_MAX_CODE + 1, the index
                        // category, whatever row is current.
                        nCategoryNo = chkIndexCategory.CheckState == CheckState.Checked ? KeypadTools.CATEGORY_MAX_CODE + 1 : nCategoryNo;

                        m_blModified = true;
                        // The form is marked modified before the deletion runs.
                        DeleteCheckedPage(nCategoryNo);

                        // The page grid is rebuilt with the index of the category whose pages were
                        // deleted.
                        RefreshPageDgv(nCategoryNo - 1);
                    }

                }
            }
        }

        /// <summary>
        /// Walks the page grid and deletes each checked page of the given category. Page 1 of
        /// category 1 is kept, with a message each time it is found checked.
        /// </summary>
        private void DeleteCheckedPage(int nCategoryCode)
        {
            int nDeletedValue = 0;
            for (int nLoopIndex = 0; nLoopIndex < dgvPage.Rows.Count; nLoopIndex++)
            {
                // With only one page row shown, nothing is deleted, so the category keeps at least
                // one page.
                if (dgvPage.Rows[nLoopIndex].Cells[COLUMN_PAGE_CHECK].Value.ToType(false) && dgvPage.Rows.Count > 1)
                {
                    nDeletedValue = dgvPage.Rows[nLoopIndex].Cells[COLUMN_PAGE_CODE].Value.ToType(0);

                    if (nDeletedValue > 0)
                    {
                        //기본페이지 1번이 체크된 경우는 삭제되지 않도록 처리
                        if (nCategoryCode == 1 && nDeletedValue == 1)
                        {
                            // The protected page is skipped and the loop goes on with the other
                            // checked rows.
                            MessageBox.Show(GetCaption(AppCaptionCategory.KeyPadForm, "MSG_CANT_DELETE_CATEGORY_PAGE_NO_1", "Can't delete page1 of category1"), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            continue;
                        }

                        ((KeyPadDataV2)m_currKeyPadData).DeletePageData(nCategoryCode, nDeletedValue);
                    }
                }
            }
        }

        /// <summary>
        /// 카테고리의 모든 페이지를 삭제한다. 카테고리 1의 1번 페이지는 삭제하지 않는다.
        /// </summary>
        /// <param name="nCategoryCode">현재의 카테고리 코드 값</param>
        private void DeletePageOfCategory1ExceptPage1(int nCategoryCode)
        {
            // Goes through every page slot of the category and deletes each page whose code is
            // above 0. The only call passes category 1, so page 1 is kept and the message appears
            // once.
            foreach (var item in ((KeyPadDataV2)m_currKeyPadData).GetCategory(nCategoryCode - 1).PageData)
            {
                // Empty slots and pages with code 0 are skipped.
                if (item != null && item.Code > 0)
                {
                    //기본페이지 1번이 체크된 경우는 삭제되지 않도록 처리
                    if (nCategoryCode == 1 && item.Code == 1)
                    {
                        // Page 1 of category 1 is skipped and the loop goes on.
                        MessageBox.Show(GetCaption(AppCaptionCategory.KeyPadForm, "MSG_CANT_DELETE_CATEGORY_PAGE_NO_1", "Can't delete page1 of category1"), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        continue;
                    }

                    ((KeyPadDataV2)m_currKeyPadData).DeletePageData(nCategoryCode, (int)item.Code);
                }
            }
        }

        /// <summary>
        /// Handles the add-page button for the selected category or the index category: checks the
        /// page limit, proposes a free page code and adds the page from the dialog.
        /// </summary>
        private void DoAddPage()
        {
            KeyPadDataV2 currKeypadData = (KeyPadDataV2)m_currKeyPadData;

            if (currKeypadData != null)
            {
                int nCategoryCode = 0;
                // The maximum page count comes from the layout type.
                int nPageMaxCode = currKeypadData.GetPageMaxCode(currKeypadData.Type);

                // In index mode the code comes from INDEX_CATEGORY_CODE, not from the grid.
                if (chkIndexCategory.CheckState == CheckState.Checked)
                {
                    // That code is what GetUsablePageCode uses to propose a free page below.
                    nCategoryCode = KeypadTools.INDEX_CATEGORY_CODE;
                }
                else if (!int.TryParse(dgvCategory.Rows[dgvCategory.CurrentCell.RowIndex].Cells[COLUMN_CATEGORY_CODE].Value.ToString(), out nCategoryCode))
                {
                    // A code cell that cannot be parsed leaves the code at 0, and 0 skips the
                    // whole add.
                    nCategoryCode = 0;
                }

                if (nCategoryCode != 0)
                {
                    // Only a negative code reaches this branch, since 0 was excluded just above.
                    if (nCategoryCode <= 0)
                    {
                        MessageBox.Show(GetCaption(AppCaptionCategory.KeyPadForm, "MSG_SELECT_CATEGORY ", "Select Category"), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // The full check compares the rows in the page grid with the layout's page
                    // maximum.
                    if (dgvPage.RowCount == nPageMaxCode)
                    {
                        MessageBox.Show(GetCaption(AppCaptionCategory.KeyPadForm, "MSG_CAN_NOT_PAGE_ADD  ", "Can't Add Page"), "CL-Works Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    frmPageAdd frmPageAdd = null;
                    if (nPageMaxCode > 0)
                    {
                        // The dialog is limited to PAGE_MIN_VALUE through the layout's page
                        // maximum.
                        frmPageAdd = new frmPageAdd(nPageMaxCode, KeypadTools.PAGE_MIN_VALUE, currKeypadData.Type);

                        //사용할 코드 번호 가져오기
                        int nNo = GetUsablePageCode(nCategoryCode);
                        // GetUsablePageCode returns -1 when there is no free page: the box stays blank.
                        frmPageAdd.txtNo.Text = (nNo > nPageMaxCode || nNo < 0) ? "" : nNo.ToString();

                        // Cancel changes nothing and does not mark the form modified.
                        if (frmPageAdd.ShowDialog() == DialogResult.OK)
                        {
                            //기존에 만들어 놓았던 카테고리들 백업후에 마지막에 다시 재설정 해준다. 그렇지 않으면 추가된 카테고리위치가 겹칠수 있다.
                            ApplyAllCtrlKeyData(m_nCurrCategoryIndex, m_nCurrPageIndex);

                            // The selected category gets the page if the dialog returned a page
                            // code other than 0.
                            if (chkIndexCategory.Checked == false && nCategoryCode != 0 && frmPageAdd.nPageCode != 0)
                            {
                                AddPage(nCategoryCode, frmPageAdd.nPageCode, frmPageAdd.strPageName, nPageMaxCode);
                            }
                            else if (chkIndexCategory.Checked == true)
                            {
                                // The index category is addressed by code CATEGORY_MAX_CODE + 1,
                                // the same slot DoDeletePage and DoEditPage use.
                                AddPage(KeypadTools.CATEGORY_MAX_CODE + 1, frmPageAdd.nPageCode, frmPageAdd.strPageName, nPageMaxCode);
                            }

                            // The form is marked modified whenever the dialog is confirmed, even
                            // if AddPage rejected the code.
                            m_blModified = true;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Edits the selected page's code and name and, after a successful move, refreshes the
        /// form's category and page display.
        /// </summary>
        private void DoEditPage()
        {
            if (m_currKeyPadData != null)
            {
                //선택된 카테고리 코드 
                int nCategoryCode = dgvCategory.SelectedRows.Count > 0 ? dgvCategory.SelectedRows[0].Cells[COLUMN_CATEGORY_CODE].Value.ToType(0) : 0;
                //선택된 페이지 코드
                int nPageCode = dgvPage.SelectedRows.Count > 0 ? dgvPage.SelectedRows[0].Cells[COLUMN_PAGE_CODE].Value.ToType(0) : 0;

                // Both a category row and a page row must be selected, each with a code above 0.
                if (nCategoryCode > 0 && nPageCode > 0)
                {
                    // In index mode the page belongs to the index category, so the code becomes
                    // CATEGORY_MAX_CODE + 1.
                    nCategoryCode = chkIndexCategory.CheckState == CheckState.Unchecked ? nCategoryCode : KeypadTools.CATEGORY_MAX_CODE + 1;

                    // EditPage returns true only after a successful move to a new code, so only
                    // then do the two steps below run.
                    if (EditPage(nCategoryCode, nPageCode))
                    {
                        // The form is marked modified and redrawn only when MoveToPageAfterDelete
                        // returns true.
                        if (MoveToPageAfterDelete())
                        {
                            m_blModified = true;
                            ShowCurrentCategoryAndPage();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the page dialog, moves the page to a new code if one was entered, renames it,
        /// updates the current grid row and the page label, and rebuilds the page grid. Returns
        /// true only when a move succeeded.
        /// </summary>
        public bool EditPage(int nCategoryCode, int nPageCode)
        {
            bool blIsEdited = false;

            KeyPadDataV2 currKeypadData = (KeyPadDataV2)m_currKeyPadData;
            frmPageAdd frmPageAdd = null;

            // The dialog maximum follows the layout type: the alphabet 8x4 layout has its own page
            // maximum.
            switch (currKeypadData.Type)
            {
                case ScaleType.CL7200_Self_Alphabet_8x4:
                    frmPageAdd = new frmPageAdd(KeypadTools.ALPHABET_PAGE_MAX_CODE, KeypadTools.PAGE_MIN_VALUE, currKeypadData.Type);
                    break;
                default:
                    frmPageAdd = new frmPageAdd(KeypadTools.PAGE_MAX_VALUE, KeypadTools.PAGE_MIN_VALUE, currKeypadData.Type);
                    break;
            }

            if (frmPageAdd != null)
            {
                // Codes become zero-based indexes here and for all the lookups below.
                int nCategoryIndex = nCategoryCode - 1;
                int nPageIndex = nPageCode - 1;

                // Indexes outside the category array, or outside that category's page array, skip
                // the dialog and return false.
                if (nCategoryIndex >= 0 && nCategoryIndex < currKeypadData.KeypadData.CategoryData.Length && nPageIndex >= 0 && nPageIndex < currKeypadData.KeypadData.CategoryData[nCategoryIndex].PageData.Length)
                {
                    //페이지 번호와 이름 출력
                    if (currKeypadData.KeypadData.CategoryData[nCategoryIndex] != null && currKeypadData.KeypadData.CategoryData[nCategoryIndex].PageData[nPageIndex] != null)
                    {
                        // The dialog is prefilled only when the category and the page both exist;
                        // otherwise it opens empty.
                        frmPageAdd.txtNo.Text = nPageCode.ToString();
                        frmPageAdd.txtName.Text = currKeypadData.KeypadData.CategoryData[nCategoryIndex].PageData[nPageIndex].Name;
                    }

                    //페이지 수정 폼 출력
                    if (frmPageAdd.ShowDialog() == DialogResult.OK)
                    {
                        // A new code moves the page. An occupied target asks about overwriting
                        // first, and answering No leaves both pages as they were.
                        if (nPageCode != frmPageAdd.nPageCode)
                        {
                            //저장된 수정코드 번호로 페이지가 존재할시 수정된 페이지는 덮어씌우고 기존 페이지는 지워준다.
                            if (CheckExistSamePageCode(nCategoryIndex, frmPageAdd.nPageCode))
                            {
                                if (MessageBox.Show(GetCaption(AppCaptionCategory.KeyPadForm, "MSG_CATEGORY_EXISTENTDATA_DELETE", "Do you want to overwrite data? Existing data will be deleted!"), "CL-Works Pro", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                {
                                    // MovePageData takes the category code, not the index, with
                                    // the old and new page codes.
                                    if (currKeypadData.MovePageData(nCategoryCode, nPageCode, frmPageAdd.nPageCode))
                                    {
                                        blIsEdited = true;
                                    }
                                    else
                                    {
                                        MessageBox.Show(GetCaption(AppCaptionCategory.KeyPadForm, "MSG_FAIL_MODIFICATION", "Fail modification"), "CL-Works Pro", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                                    }
                                }
                            }
                            else
                            {
                                if (currKeypadData.MovePageData(nCategoryCode, nPageCode, frmPageAdd.nPageCode))
                                {
                                    blIsEdited = true;
                                }
                                else
                                {
                                    MessageBox.Show(GetCaption(AppCaptionCategory.KeyPadForm, "MSG_FAIL_MODIFICATION", "Fail modification"), "CL-Works Pro", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                                }
                            }
                        }

                        // The rename runs when the code did not change or the move succeeded.
                        // After a declined move, the name is not changed either.
                        if (nPageCode == frmPageAdd.nPageCode || blIsEdited)
                        {
                            //이름과 코드 다시 대입
                            currKeypadData.GetPage(nCategoryIndex, frmPageAdd.nPageCode - 1).Name = frmPageAdd.strPageName;
                            // The page object is looked up at its new code, and its Code field is
                            // set to match its slot.
                            currKeypadData.GetPage(nCategoryIndex, frmPageAdd.nPageCode - 1).Code = (uint)frmPageAdd.nPageCode;

                            //페이지 리스트의 코드와 이름을 수정해줌.
                            dgvPage.Rows[dgvPage.CurrentCell.RowIndex].Cells[COLUMN_PAGE_CODE].Value = (uint)frmPageAdd.nPageCode;
                            dgvPage.Rows[dgvPage.CurrentCell.RowIndex].Cells[COLUMN_PAGE_NAME].Value = frmPageAdd.strPageName;
                        }

                        //설정한 페이지 이름으로 레이블 에딧에 내용 갱신해준다
                        int newPageCode = 0;
                        // The label shows "code. name", for example "3. Drinks", taken from the
                        // current grid row after the update above.
                        if ((!string.IsNullOrEmpty(dgvPage.Rows[dgvPage.CurrentCell.RowIndex].Cells[COLUMN_PAGE_CODE].Value.ToString())) && int.TryParse(dgvPage.Rows[dgvPage.CurrentCell.RowIndex].Cells[COLUMN_PAGE_CODE].Value.ToString(), out newPageCode))
                        {
                            // A missing name cell becomes an empty string, which gives a label
                            // such as "3. ".
                            string strDisplayPageName = string.Format("{0}. {1}", newPageCode, dgvPage.Rows[dgvPage.CurrentCell.RowIndex].Cells[COLUMN_PAGE_NAME].Value.ToType(string.Empty));
                            lblSelectedPage.Text = strDisplayPageName;
                        }

                        // The grid is rebuilt last, so the rows edited above are replaced by the
                        // stored data.
                        RefreshPageDgv(nCategoryCode - 1);
                    }
                }
            }

            return blIsEdited;
        }

        /// <summary>
        /// Takes a category code and looks up index code - 1: true when that slot is filled.
        /// </summary>
        private bool CheckExistSameCategoryCode(int nCategoryCode)
        {
            // A null slot means the code is free.
            if (((KeyPadDataV2)m_currKeyPadData).GetCategory(nCategoryCode - 1) == null)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Takes a category index but a page code; the page code becomes index nPageCode - 1.
        /// </summary>
        private bool CheckExistSamePageCode(int nCategoryIndex, int nPageCode)
        {
            // A null page slot means the page code is free.
            if (((KeyPadDataV2)m_currKeyPadData).GetPage(nCategoryIndex, nPageCode - 1) == null)
                return false;
            else
                return true;
        }

        /// <summary>
        /// <para>카테고리 데이터 재가공</para>
        /// <param name="blRefreshOnlyCategory">페이지 리프레쉬 안할시 체크</param>
        /// </summary>
        private void RefreshCategoryDgv(bool blRefreshOnlyCategory = false)
        {
            // With no KeyPadDataV2 loaded, the grids are left as they are.
            KeyPadDataV2 currKeypadData = m_currKeyPadData as KeyPadDataV2;
            if (currKeypadData == null) return;
            // The grid is cleared and refilled in array order, so rows come out sorted by slot and
            // not by when the categories were added.
            dgvCategory.Rows.Clear();
            //카테고리 리스트 리프레쉬
            foreach (SerializableCategoryData item in currKeypadData.KeypadData.CategoryData)
            {
                // Empty slots, code 0 and codes above CATEGORY_MAX_CODE are left out, which hides
                // the index category at code CATEGORY_MAX_CODE + 1. The row values fill the check
                // box (unchecked), code, name and image name columns in that order.
                if (item != null && item.Code != 0 && item.Code <= KeypadTools.CATEGORY_MAX_CODE)
                    dgvCategory.Rows.Add(new object[] {
                                                     false,
                                                     (int)item.Code,
                                                     item.Name,
                                                     item.ImageName,
                                                 });
            }

            //해당 카테고리에 속한 페이지 리프레쉬
            if (!blRefreshOnlyCategory)
            {
                // With no categories shown, the page grid is not rebuilt.
                if (dgvCategory.Rows.Count > 0)
                {
                    // A grid not shown yet has no current row: the first row is used then.
                    RefreshPageDgv((dgvCategory.CurrentRow ?? dgvCategory.Rows[0]).Cells[COLUMN_CATEGORY_CODE].Value.ToType(0) - 1);
                }
            }
        }
    }
}

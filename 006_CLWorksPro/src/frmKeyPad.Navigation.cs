/*
 * Sets which keypad-editing controls are available for each scale model, type and data class, and
 * moves between keypad categories and pages. InitTools enables the editing panes and tool strip,
 * then calls InitEditControls to choose the edit buttons, the category tab and the page-category
 * selector. SetEditButtonAndMenu recomputes the button and context-menu states for the keys
 * currently selected. InitPageCategorySelecter connects the selector's callbacks to
 * OnMoveCategoryPage and OnMoveToCategoryPage. Each move made by those two handlers first stores
 * the on-screen keys with ApplyAllCtrlKeyData, then changes m_nCurrCategoryIndex, m_nCurrPageIndex
 * or m_CurrSpeedKeyIndex, and then shows and loads the new page. The KeyPadDataV2 helpers treat a
 * category or page code as its array index plus one, and they return 0 when nothing is found.
 */
using AlteVik;
using AlteVik.AppDefines;
using CommManager;
using DBManager;
using KeyPad;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace CL_Works_Pro
{
    public partial class frmKeyPad : Form, IDataTransaction
    {
		/// <summary>
		/// Enables every button and menu first and then narrows them by model. A model outside both
		/// case groups keeps everything enabled. Each menu item copies its button. A parent menu
		/// (merge, insert or image) is enabled when any of its child buttons is. The child items
		/// are rewritten only when the parent ends up enabled, so under a disabled parent they keep
		/// the true value set at the top. lstSelectedKey is used only for its count and for the
		/// item type of its first key.
		/// </summary>
		private void SetEditButtonAndMenu(IKeypadData data, List<CtrlKeyMain> lstSelectedKey)
		{
			btnCut.Enabled				= true;
			btnCopy.Enabled				= true;
			btnPaste.Enabled			= true;
			btnFont.Enabled				= true;
			btnBackColor.Enabled		= true;
			btnStyle.Enabled			= true;
			btnAddImage.Enabled			= true;
			btnEditImage.Enabled		= true;
			btnClearImage.Enabled		= true;
			btnPresetLayoutMerge.Enabled = true;
			btnMerge.Enabled			= true;
			btnUnMerge.Enabled			= true;
			btnClearKey.Enabled			= true;
			btnClearAllKey.Enabled		= true;
			btnInsertLeft.Enabled		= true;
			btnInsertRight.Enabled		= true;
			btnDeleteKey.Enabled		= true;

			menuCut.Enabled				= true;
			menuCopy.Enabled			= true;
			menuPaste.Enabled			= true;
			menuFont.Enabled			= true;
			menuBackColor.Enabled		= true;
			menuStyle.Enabled			= true;
			menuImage.Enabled			= true;
			menuAddImage.Enabled		= true;
			menuEditImage.Enabled		= true;
			menuClearImage.Enabled		= true;
			menuMergeMenu.Enabled		= true;
			menuMerge.Enabled			= true;
			menuUnMerge.Enabled			= true;
			menuClearKey.Enabled		= true;
			menuInsertKey.Enabled		= true;
			menuInsertLeft.Enabled		= true;
			menuInsertRight.Enabled		= true;
			menuDeleteKey.Enabled		= true;

			// Re-enabled on every call so that the Self100 case below does not leave it disabled
			// after the model or type changes, because that case is the only place here that
			// disables it.
			rdoShift.Enabled			= true;

			switch (data.Model)
			{
				case ScaleModel.CL3000:
				case ScaleModel.CL5000:
				case ScaleModel.CL5000J:
				case ScaleModel.CL5200:
				case ScaleModel.CL5200J:
				case ScaleModel.CL5500:
				case ScaleModel.CN1:
				case ScaleModel.CL7000:
					// For this model group, cut, copy, paste, style, merge, insert and delete are
					// off whatever is selected. Only font, colour, adding or clearing images, and
					// clearing keys stay on. menuImage is not touched here, so it keeps the true
					// value set above.
					btnCut.Enabled			= false;
					btnCopy.Enabled			= false;
					btnPaste.Enabled			= false;
					btnFont.Enabled			= true;
					btnBackColor.Enabled		= true;
					btnStyle.Enabled			= false;
					btnAddImage.Enabled		= true;
					btnEditImage.Enabled		= false;
					btnClearImage.Enabled		= true;
					btnPresetLayoutMerge.Enabled = false;
					btnMerge.Enabled			= false;
					btnUnMerge.Enabled			= false;
					btnClearKey.Enabled		= true;
					btnClearAllKey.Enabled	= true;
					btnInsertLeft.Enabled		= false;
					btnInsertRight.Enabled	= false;
					btnDeleteKey.Enabled		= false;

					menuCut.Enabled			= btnCut.Enabled;
					menuCopy.Enabled			= btnCopy.Enabled;
					menuPaste.Enabled			= btnPaste.Enabled;
					menuFont.Enabled			= btnFont.Enabled;
					menuBackColor.Enabled		= btnBackColor.Enabled;
					menuStyle.Enabled			= btnStyle.Enabled;
					menuAddImage.Enabled		= btnAddImage.Enabled;
					menuEditImage.Enabled		= btnEditImage.Enabled;
					menuClearImage.Enabled	= btnClearImage.Enabled;
					// Both merge buttons are off in this group, so the merge submenu is disabled,
					// and its children keep their earlier true value.
					menuMergeMenu.Enabled		= (btnMerge.Enabled || btnUnMerge.Enabled);
					if (menuMergeMenu.Enabled)
					{
						menuMerge.Enabled	= btnMerge.Enabled;
						menuUnMerge.Enabled = btnUnMerge.Enabled;
					}
					menuClearKey.Enabled		= btnClearKey.Enabled;
					menuInsertKey.Enabled		= (btnInsertLeft.Enabled || btnInsertRight.Enabled);
					if (menuInsertKey.Enabled)
					{
						menuInsertLeft.Enabled	= btnInsertLeft.Enabled;
						menuInsertRight.Enabled = btnInsertRight.Enabled;
					}
					menuDeleteKey.Enabled		= btnDeleteKey.Enabled;

					// Self100 types of these models also lose the normal/shift choice.
					if (data.Type == ScaleType.Self100)
					{
						rdoShift.Enabled = false;
					}
					break;
				case ScaleModel.CL7200:
				case ScaleModel.CL8000:
					#region [Type별 Enable 설정]
					// Pole and DoubleBody types take merge and unmerge from CheckMergeAvailability
					// for the current selection. btnPresetLayoutMerge is not set in this branch,
					// so it stays enabled from the top of the method.
					if(data.Type == ScaleType.Pole || data.Type == ScaleType.DoubleBody)
					{
						btnCut.Enabled				= false;
						btnCopy.Enabled				= false;
						btnPaste.Enabled			= false;
						btnFont.Enabled				= false;
						btnBackColor.Enabled		= false;
						btnStyle.Enabled			= true;
						btnAddImage.Enabled			= true;
						btnEditImage.Enabled		= true;
						btnClearImage.Enabled		= true;

						bool blMergeAvailable		= false;
						bool blUnMergeAvailable		= false;
						CheckMergeAvailability(lstSelectedKey, out blMergeAvailable, out blUnMergeAvailable);
						btnMerge.Enabled			= blMergeAvailable;
						btnUnMerge.Enabled			= blUnMergeAvailable;
						btnClearKey.Enabled			= true;
						btnClearAllKey.Enabled		= true;
						btnInsertLeft.Enabled		= false;
						btnInsertRight.Enabled		= false;
						btnDeleteKey.Enabled		= false;

						menuCut.Enabled				= btnCut.Enabled;
						menuCopy.Enabled			= btnCopy.Enabled;
						menuPaste.Enabled			= btnPaste.Enabled;
						menuFont.Enabled			= btnFont.Enabled;
						menuBackColor.Enabled		= btnBackColor.Enabled;
						menuStyle.Enabled			= btnStyle.Enabled;
						// With no key selected the image menus stay disabled. Image menus are
						// offered only for PLU or Category keys.
						menuImage.Enabled			= lstSelectedKey.Count > 0
														&& (lstSelectedKey.First().NormalKey.Item == KeyItem.PLU
														|| lstSelectedKey.First().NormalKey.Item == KeyItem.Category)
														&& (btnAddImage.Enabled || btnEditImage.Enabled || btnClearImage.Enabled);
						if (menuImage.Enabled)
						{
							menuAddImage.Enabled	= btnAddImage.Enabled;
							menuEditImage.Enabled	= btnEditImage.Enabled;
							menuClearImage.Enabled	= btnClearImage.Enabled;
						}
						menuMergeMenu.Enabled		= (btnMerge.Enabled || btnUnMerge.Enabled);
						if (menuMergeMenu.Enabled)
						{
							menuMerge.Enabled	= btnMerge.Enabled;
							menuUnMerge.Enabled = btnUnMerge.Enabled;
						}
						menuClearKey.Enabled		= btnClearKey.Enabled;
						menuInsertKey.Enabled		= (btnInsertLeft.Enabled || btnInsertRight.Enabled);
						if (menuInsertKey.Enabled)
						{
							menuInsertLeft.Enabled	= btnInsertLeft.Enabled;
							menuInsertRight.Enabled = btnInsertRight.Enabled;
						}
						menuDeleteKey.Enabled		= btnDeleteKey.Enabled;
					}
					else
					{
						// Other CL7200/CL8000 types: paste needs something in m_clipboardCtrlKey.
						// Image editing needs exactly one selected key whose item is PLU, so
						// selecting two keys, or one Category key, disables all three image
						// buttons. Insert and delete also need exactly one selected key.
						btnCut.Enabled					= true;
						btnCopy.Enabled					= true;
						btnPaste.Enabled				= (m_clipboardCtrlKey.Data.Count > 0);
						btnFont.Enabled					= false;
						btnBackColor.Enabled			= false;
						btnStyle.Enabled				= true;

						btnAddImage.Enabled				= (lstSelectedKey.Count == 1
															&& lstSelectedKey.First().NormalKey.Item == KeyItem.PLU);
						btnEditImage.Enabled			= (lstSelectedKey.Count == 1
															&& lstSelectedKey.First().NormalKey.Item == KeyItem.PLU);
						btnClearImage.Enabled			= (lstSelectedKey.Count == 1
															&& lstSelectedKey.First().NormalKey.Item == KeyItem.PLU);

						btnPresetLayoutMerge.Enabled	= false;
						btnMerge.Enabled				= false;
						btnUnMerge.Enabled				= false;
						btnClearKey.Enabled				= true;
						btnClearAllKey.Enabled			= true;

						btnInsertLeft.Enabled			= (lstSelectedKey.Count == 1);
						btnInsertRight.Enabled			= (lstSelectedKey.Count == 1);
						btnDeleteKey.Enabled			= (lstSelectedKey.Count == 1);

						menuCut.Enabled					= btnCut.Enabled;
						menuCopy.Enabled				= btnCopy.Enabled;
						menuPaste.Enabled				= btnPaste.Enabled;
						menuFont.Enabled				= btnFont.Enabled;
						menuBackColor.Enabled			= btnBackColor.Enabled;
						menuStyle.Enabled				= btnStyle.Enabled;
						// The three image buttons share one condition, so the image menu is
						// enabled exactly when a single PLU key is selected.
						menuImage.Enabled				= btnAddImage.Enabled || btnEditImage.Enabled || btnClearImage.Enabled;
						if (menuImage.Enabled)
						{
							menuAddImage.Enabled			= btnAddImage.Enabled;
							menuEditImage.Enabled			= btnEditImage.Enabled;
							menuClearImage.Enabled			= btnClearImage.Enabled;
						}
						menuMergeMenu.Enabled			= (btnMerge.Enabled || btnUnMerge.Enabled);
						if (menuMergeMenu.Enabled)
						{
							menuMerge.Enabled 			= btnMerge.Enabled;
							menuUnMerge.Enabled	= btnUnMerge.Enabled;
						}
						menuClearKey.Enabled			= btnClearKey.Enabled;
						menuInsertKey.Enabled		= (btnInsertLeft.Enabled || btnInsertRight.Enabled);
						if (menuInsertKey.Enabled)
						{
							menuInsertLeft.Enabled	= btnInsertLeft.Enabled;
							menuInsertRight.Enabled = btnInsertRight.Enabled;
						}
						menuDeleteKey.Enabled			= btnDeleteKey.Enabled;
					}
					#endregion
					break;
			}
		}
        /// <summary>
        /// Uncollapses spnlRightMain.Panel1 before calling InitEditControls, which may collapse it
        /// again for self, CL8000 and V2 category layouts. Reversing the order would always leave
        /// the panel open. Afterwards it chooses the normal/shift radio handler by model group.
        /// </summary>
        private void InitTools(IKeypadData data)
        {
            spnlMain.Panel2.Enabled = true;
            spnlRightMain.Panel1Collapsed = false;

            toolStrip.Enabled = true;
            InitEditControls(data);
            #region [기종별 Control 초기화]
            switch (data.Model)
            {
                case ScaleModel.CL3000:
                case ScaleModel.CL5000:
                case ScaleModel.CL5000J:
                case ScaleModel.CL5200:
                case ScaleModel.CL5200J:
                case ScaleModel.CL5500:
                case ScaleModel.CN1:
                case ScaleModel.CL7000:
                    m_dlgtOnNorShiftCheckedChanged = new DelegateNormalShiftRadioButtonCheckedChanged(CL5kNormalShift_CheckedChanged);
                    if (!tabFunction.Enabled) tabFunction.Enabled = true;
                    #region [Category Page 관련 초기화]
                    // These models have no category tab, so it is removed if a previous keypad
                    // added it.
                    if (tabLeft.TabPages.Contains(tabCategoryPage))
                    {
                        tabLeft.TabPages.Remove(tabCategoryPage);
                    }
                    #endregion
                    break;
                case ScaleModel.CL7200:
                case ScaleModel.CL8000:
                    m_dlgtOnNorShiftCheckedChanged = new DelegateNormalShiftRadioButtonCheckedChanged(CL7200UNormalShift_CheckedChanged);
                    #region [Shifkt 부가 컨트롤 초기화]
                    // CL7200 gets the function tab only for Pole and DoubleBody types, and the
                    // next line turns it on for CL8000 whatever the type.
                    tabFunction.Enabled	= ((data.Type == ScaleType.Pole || data.Type == ScaleType.DoubleBody)? true : false);
                    if(data.Model == ScaleModel.CL8000) tabFunction.Enabled = true;
                    #endregion
                    break;
            }
            #endregion
        }
        /// <summary>
        /// Configures the edit controls for two model groups. Any other model leaves every control
        /// as it was.
        /// </summary>
        private void InitEditControls(IKeypadData data)
        {
            #region [Edit Control 초기화]
            switch(data.Model)
            {
                case ScaleModel.CL3000:
                case ScaleModel.CL5000:
                case ScaleModel.CL5000J:
                case ScaleModel.CL5200:
                case ScaleModel.CL5200J:
                case ScaleModel.CL5500:
                case ScaleModel.CN1:
                case ScaleModel.CL7000:
                    // This group edits font, background colour and alignment for each key, and has
                    // no style button, product-number panel or page-category selector.
                    btnStyle.Enabled		= false;
                    btnFont.Enabled			= true;
                    btnBackColor.Enabled	= true;
                    btnLeft.Enabled			= true;
                    btnCenter.Enabled		= true;
					btnRight.Enabled		= true;
					btnTop.Enabled			= true;
					btnMiddle.Enabled		= true;
					btnBottom.Enabled		= true;
                    btnAddImage.Enabled		= true;
                    btnClearImage.Enabled	= true;
					pnlProductNo.Enabled	= false;
					pageCategorySelecter.Visible = false;
					chkIndexCategory.Checked = false;

					SetTabItemVisible(true);
                    #region [Category Page 관련 초기화]
                    if (tabLeft.TabPages.Contains(tabCategoryPage))
                    {
                        tabLeft.TabPages.Remove(tabCategoryPage);
                    }
					// The auto-assignment button is shown only for the JP country code. This
					// branch never hides it, while the CL7200/CL8000 branch below does.
					if(AppInformation.AppCountryCode == AppCountryCodeName.JP)
					{
						btnPLUAutoAssignment.Visible = true;
					}
					#endregion
					break;
                case ScaleModel.CL7200:
                case ScaleModel.CL8000:
					btnStyle.Enabled		= true;
					btnFont.Enabled			= false;
					btnBackColor.Enabled	= false;
					btnLeft.Enabled			= false;
					btnCenter.Enabled		= false;
					btnRight.Enabled		= false;
					btnTop.Enabled			= false;
					btnMiddle.Enabled		= false;
					btnBottom.Enabled		= false;
					btnAddImage.Enabled		= true;
					btnClearImage.Enabled	= true;
					pnlProductNo.Enabled	= false;
					btnPLUAutoAssignment.Visible = false;
					chkIndexCategory.Checked = false;

					SetTabItemVisible(true);

					// With KeyPadData the category tab is always removed. CL7200 self keypads and
					// CL8000 get the product-number panel, a collapsed top pane and the page
					// selector, and other types have the selector hidden.
					if (data is KeyPadData)
					{
						if (((KeyPadData)data).IsCL7200Self || data.Model == ScaleModel.CL8000)
						{
							pnlProductNo.Enabled	= true;
							spnlRightMain.Panel1Collapsed = true;
							InitPageCategorySelecter(true);
						}
						else
						{
							InitPageCategorySelecter(false);
						}
						if (tabLeft.TabPages.Contains(tabCategoryPage))
						{
							tabLeft.TabPages.Remove(tabCategoryPage);
						}
					}
                    else if (data is KeyPadDataV2)
                    {
                        // Any other V2 type leaves the category tab, the panel and
                        // pageCategorySelecter as they were before this call.
                        if ((data.Model == ScaleModel.CL7200 && data.Type == ScaleType.Pole)
                            || (data.Model == ScaleModel.CL7200 && data.Type == ScaleType.DoubleBody)
							|| (data.Model == ScaleModel.CL7200 && data.Type == ScaleType.CL7200_Self_Alphabet_8x4)
							|| data.Model == ScaleModel.CL8000)
                        {
							if (!tabLeft.TabPages.Contains(tabCategoryPage))
							{
								tabLeft.TabPages.Add(tabCategoryPage);
							}
							dgvCategory.Columns[COLUMN_CATEGORY_IMAGE_NAME].Visible	= true;
							chkIndexCategory.Visible								= true;
							spnlRightMain.Panel1Collapsed							= true;
							InitPageCategorySelecter(true);
							InitCategoryDgv();
							// Alphabet 8x4 keeps the category tab but enables product numbers and
							// hides the image column and the index-category checkbox that were
							// just shown.
							if (data.Model == ScaleModel.CL7200 && data.Type == ScaleType.CL7200_Self_Alphabet_8x4)
							{
								pnlProductNo.Enabled								= true;
								dgvCategory.Columns[COLUMN_CATEGORY_IMAGE_NAME].Visible = false;
								chkIndexCategory.Visible								= false;
							}
						}
					}
					break;
            }
            #endregion
        }
        /// <summary>
        /// 페이지 이동 버튼 컨트롤 초기화
        /// </summary>
        /// <param name="blUse"></param>
        private void InitPageCategorySelecter(bool blUse)
		{
            // When blUse is true the selector callbacks are assigned again. When it is false only
            // the visibility changes, and any earlier callbacks stay attached.
            if (blUse)
            {
                #region [Category Page Selecter 초기화]
                Dictionary<Int32, String>	MAX_COUNT			= new Dictionary<Int32, String>();
                Int32						nCode = 0;
                foreach (DataRow drRow in m_tblCategoryData.Rows)
                {
					// Rows are keyed by their Code, or 0 when it cannot be converted, and a
					// repeated code keeps the display text of the first row.
					nCode = drRow["Code"].ToType(0);
					if (!MAX_COUNT.ContainsKey(nCode))
					{
						MAX_COUNT.Add(nCode, drRow[DISPLAY_MEMBER_NAME].ToType(""));
					}
                }
				Int32 nPAGE_COUNT = KeypadInfo.Get(m_currKeyPadData.Model, m_currKeyPadData.Type, "PAGE_COUNT").ToType(0);

				// OnMove receives a move type and a signed amount, and OnMoveTo receives only the
				// move type and opens the jump dialog.
				pageCategorySelecter.OnMove = new Action<Object, MoveType, Int32>(OnMoveCategoryPage);
                pageCategorySelecter.OnMoveTo = new Action<Object, MoveType>(OnMoveToCategoryPage);
                #endregion
            }
			pageCategorySelecter.Visible = blUse;
		}
        
        /// <summary>
		/// 카운트의 수만큼 이전 또는 다음 카테고리/페이지로 이동시킴.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="type"></param>
		/// <param name="nAmount">
		/// nCount의 부호에 따라 이전 또는 다음 아이템으로 이동시킴 
		/// +: 다음, &lt;0: 이전, 0: 현재 아이템(미지원)
		/// </param>
		private void OnMoveCategoryPage(Object sender, MoveType type, Int32 nAmount)
		{
			// Calls from anything other than the page-category selector are ignored.
			if (!(sender is PageCategorySelecter)) return;

			List<Int32>				lstCategory		= new List<Int32>();
			KeyPadDataV2			currData		= null;
			Int32					nNewCategory	= 0;
			Int32					nNewPage		= 0;
			Int32					nMAX_COUNT		= 0;
			// The lookup helpers take 1-based category codes, so current index 2 is passed to them
			// as code 3.
			Int32					nCurrCategory	= m_nCurrCategoryIndex + 1;

			if(m_currKeyPadData is KeyPadDataV2)	currData = (KeyPadDataV2)m_currKeyPadData;

			switch (type)
			{
				case MoveType.Category:
					if (m_currKeyPadData is KeyPadDataV2)
					{
						// When the index-category box is checked, category moves on V2 data do
						// nothing.
						if (chkIndexCategory.Checked == false)
						{
							// A positive amount moves to the next category and a negative one to
							// the previous category, as in the page branch below.
							if (0 < nAmount)
							{
								// [Next Category]
								for (Int32 i = 0; i < currData.KeypadData.CategoryData.Length; i++ )
								{
									// GetNextCategory returns 0 when the slot at nCurrCategory-1
									// is empty. That case, or a category with no page, advances
									// nCurrCategory by one and tries again. The loop stops on a
									// hit, at CATEGORY_MAX_CODE, or after CategoryData.Length
									// tries. Example: at index 2 (code 3), with slot 2 filled,
									// slot 3 empty and slot 4 holding code 5 whose first page has
									// code 1, GetNextCategory(3) returns 5 and
									// GetFirstPageInCategory(5) returns 1. The move then lands on
									// category index 4, page index 0.
									nNewCategory = GetNextCategory(nCurrCategory);
									nNewPage = GetFirstPageInCategory(nNewCategory);
									if (nNewCategory == 0 || nNewPage == 0) nCurrCategory++;
									if(nNewCategory != 0 && nNewPage != 0 || nCurrCategory >= (int)KeypadTools.CATEGORY_MAX_CODE) break;
								}
								// Leaving the switch here returns without calling
								// ApplyAllCtrlKeyData and without changing any index.
								if (nNewCategory == 0 || nNewPage == 0 || nNewCategory > (int)KeypadTools.CATEGORY_MAX_CODE) break;	// 이동할 값이 없는 경우
								// [Move Category]
								ApplyAllCtrlKeyData(m_nCurrCategoryIndex, m_nCurrPageIndex);
								// The indices change only after ApplyAllCtrlKeyData has stored the
								// keys of the old page. Codes are converted to 0-based indices by
								// subtracting one.
								m_nCurrCategoryIndex	= nNewCategory - 1;
								m_nCurrPageIndex		= nNewPage - 1;
								ShowCurrentCategoryAndPage();
								// The final 0 resets the speed-key sub-page, and the value
								// indicator shows PLU numbers or department numbers depending on
								// rdoShowPLU.
								LoadCurrentPage(KeyGroup.Speed, m_currKeyPadData, m_nCurrCategoryIndex, m_nCurrPageIndex, CurrentScaleFactor,
									(rdoShowPLU.Checked ? ValueIndicatorDataType.PLUNo : ValueIndicatorDataType.DeptNo), 0);
							}
							else if (0 > nAmount)
							{
								// [Prev Category]
								for (Int32 i = nCurrCategory; i >= 0; i-- )
								{
									// GetPreviousCategory returns the nearest filled slot below
									// nCurrCategory-1. If that category has no page, nCurrCategory
									// jumps to it so the next try looks below it, and once a try
									// returns 0 every later try returns 0 as well. Example: at
									// code 5, with slots 3 and 2 empty and slot 1 holding code 2
									// that has pages, the result is 2, and the move goes to
									// category index 1 at its first page.
									nNewCategory = GetPreviousCategory(nCurrCategory);
									nNewPage = GetFirstPageInCategory(nNewCategory);
									if (nNewCategory == 0 || nNewPage == 0) nCurrCategory = nNewCategory;
									else if(nNewCategory != 0 && nNewPage != 0) break;
								}
								if (nNewCategory == 0 || nNewPage == 0) break;	// 이동할 값이 없는 경우
								// [Move Category]
								ApplyAllCtrlKeyData(m_nCurrCategoryIndex, m_nCurrPageIndex);
								m_nCurrCategoryIndex	= nNewCategory - 1;
								m_nCurrPageIndex		= nNewPage - 1;
								ShowCurrentCategoryAndPage();
								LoadCurrentPage(KeyGroup.Speed, m_currKeyPadData, m_nCurrCategoryIndex, m_nCurrPageIndex, CurrentScaleFactor,
									(rdoShowPLU.Checked ? ValueIndicatorDataType.PLUNo : ValueIndicatorDataType.DeptNo), 0);
							}
						}
					} else if (m_currKeyPadData is KeyPadData)
                    {
						// For KeyPadData, category moves always land on page 0 and are limited to
						// indices 0 through CATEGORY_MAX - 1. An amount at either limit does
						// nothing.
						nMAX_COUNT				= KeypadInfo.Get(m_currKeyPadData.Model, m_currKeyPadData.Type, "CATEGORY_MAX").ToType(0);
                        if (0 < nAmount && m_nCurrCategoryIndex < nMAX_COUNT - 1)
                        {
                            // [Next Category]
							ApplyAllCtrlKeyData(m_nCurrCategoryIndex, m_nCurrPageIndex);
							m_nCurrCategoryIndex += 1;
							m_nCurrPageIndex = 0;
							ShowCurrentCategoryAndPage();
							LoadCurrentPage(KeyGroup.Speed, m_currKeyPadData, m_nCurrCategoryIndex, m_nCurrPageIndex, CurrentScaleFactor,
								(rdoShowPLU.Checked ? ValueIndicatorDataType.PLUNo : ValueIndicatorDataType.DeptNo), 0);
						}
                        else if (0 > nAmount && 0 < m_nCurrCategoryIndex)
                        {
                            // [Prev Category]
							ApplyAllCtrlKeyData(m_nCurrCategoryIndex, m_nCurrPageIndex);
							m_nCurrCategoryIndex -= 1;
							m_nCurrPageIndex = 0;
							ShowCurrentCategoryAndPage();
							LoadCurrentPage(KeyGroup.Speed, m_currKeyPadData, m_nCurrCategoryIndex, m_nCurrPageIndex, CurrentScaleFactor,
								(rdoShowPLU.Checked ? ValueIndicatorDataType.PLUNo : ValueIndicatorDataType.DeptNo), 0);
						}
					}
					break;
				case MoveType.Page:
					if (m_currKeyPadData is KeyPadDataV2)
					{
						// Alphabet 8x4 keypads page through speed-key sub-pages inside the current
						// page, so the category and page indices stay where they are.
						if (m_currKeyPadData.Type == ScaleType.CL7200_Self_Alphabet_8x4)
						{
							// The sub-page index runs from 0 to (PLUCountPerPage /
							// ALPHABET_KEYCOUNT_PER_PAGE) - 1, using integer division. With a
							// quotient of 4, moving up is allowed from 0, 1 and 2, so the index
							// stops at 3, and the new index is passed as the last argument of
							// LoadCurrentPage.
							if (nAmount > 0	// PAGE UP.
								&& m_CurrSpeedKeyIndex <= (m_currKeyPadData.PLUCountPerPage / KeypadTools.ALPHABET_KEYCOUNT_PER_PAGE) - 2)
							{
								// [Next Page]
								ApplyAllCtrlKeyData(m_nCurrCategoryIndex, m_nCurrPageIndex);
								m_CurrSpeedKeyIndex++;
								ShowCurrentCategoryAndPage();
								LoadCurrentPage(KeyGroup.Speed, m_currKeyPadData, m_nCurrCategoryIndex, m_nCurrPageIndex, CurrentScaleFactor,
									(rdoShowPLU.Checked ? ValueIndicatorDataType.PLUNo : ValueIndicatorDataType.DeptNo), m_CurrSpeedKeyIndex);
							}
							else if (nAmount < 0	// PAGE DOWN.
									&& m_CurrSpeedKeyIndex >= 1)
							{
								// [Prev Page]
								ApplyAllCtrlKeyData(m_nCurrCategoryIndex, m_nCurrPageIndex);
								m_CurrSpeedKeyIndex--;
								ShowCurrentCategoryAndPage();
								LoadCurrentPage(KeyGroup.Speed, m_currKeyPadData, m_nCurrCategoryIndex, m_nCurrPageIndex, CurrentScaleFactor,
									(rdoShowPLU.Checked ? ValueIndicatorDataType.PLUNo : ValueIndicatorDataType.DeptNo), m_CurrSpeedKeyIndex);
							}
						}
						else
						{
							if (0 < nAmount)
							{
								// [Next Page]
								nNewPage = GetNextPage(m_nCurrCategoryIndex, m_nCurrPageIndex);
								// GetNextPage returns 0 when no filled page follows, and then
								// nothing is stored or moved.
								if (nNewPage != 0)
								{
									ApplyAllCtrlKeyData(m_nCurrCategoryIndex, m_nCurrPageIndex);
									m_nCurrPageIndex = nNewPage - 1;
									ShowCurrentCategoryAndPage();
									LoadCurrentPage(KeyGroup.Speed, m_currKeyPadData, m_nCurrCategoryIndex, m_nCurrPageIndex, CurrentScaleFactor,
										(rdoShowPLU.Checked ? ValueIndicatorDataType.PLUNo : ValueIndicatorDataType.DeptNo), 0);
								}
							}
							else if (0 > nAmount)
							{
								// [Prev Page]
								nNewPage = GetPreviousPage(m_nCurrCategoryIndex, m_nCurrPageIndex);
								if (nNewPage != 0)
								{
									ApplyAllCtrlKeyData(m_nCurrCategoryIndex, m_nCurrPageIndex);
									m_nCurrPageIndex = nNewPage - 1;
									ShowCurrentCategoryAndPage();
									LoadCurrentPage(KeyGroup.Speed, m_currKeyPadData, m_nCurrCategoryIndex, m_nCurrPageIndex, CurrentScaleFactor,
										(rdoShowPLU.Checked ? ValueIndicatorDataType.PLUNo : ValueIndicatorDataType.DeptNo), 0);
								}
							}
						}
                    }
                    else if (m_currKeyPadData is KeyPadData)
                    {
                        if (0 < nAmount)
                        {
                            // Page moves on KeyPadData are limited by the model's PAGE_COUNT, with
                            // no check for empty pages.
                            Int32 nPAGE_COUNT			= KeypadInfo.Get(m_currKeyPadData.Model, m_currKeyPadData.Type, "PAGE_COUNT").ToType(0);
                            // [Next Page]
                            if (m_nCurrPageIndex + 1 < nPAGE_COUNT)
                            {
								ApplyAllCtrlKeyData(m_nCurrCategoryIndex, m_nCurrPageIndex);
								m_nCurrPageIndex += 1;
								ShowCurrentCategoryAndPage();
								LoadCurrentPage(KeyGroup.Speed, m_currKeyPadData, m_nCurrCategoryIndex, m_nCurrPageIndex, CurrentScaleFactor,
									(rdoShowPLU.Checked ? ValueIndicatorDataType.PLUNo : ValueIndicatorDataType.DeptNo), 0);
							}
                        }
                        else if (0 > nAmount)
                        {
                            // Page index 0 is the lower limit, so moving back from the first page
                            // does nothing.
                            if (0 < m_nCurrPageIndex)
                            {
                                // [Prev Page]
								ApplyAllCtrlKeyData(m_nCurrCategoryIndex, m_nCurrPageIndex);
								m_nCurrPageIndex -= 1;
								ShowCurrentCategoryAndPage();
								LoadCurrentPage(KeyGroup.Speed, m_currKeyPadData, m_nCurrCategoryIndex, m_nCurrPageIndex, CurrentScaleFactor,
									(rdoShowPLU.Checked ? ValueIndicatorDataType.PLUNo : ValueIndicatorDataType.DeptNo), 0);
							}
                        }
                    }
					break;
			}
		}
		
		/// <summary>
		/// 카테고리의 첫번째 페이지의 코드를 반환함.
		/// </summary>
		/// <param name="nCategoryCode">버튼그룹의 코드</param>
		/// <returns>카테고리의 첫번째 페이지의 코드</returns>
		private Int32 GetFirstPageInCategory(Int32 nCategoryCode)
		{
			// The code is 1-based, so the decrement turns it into an array index. The result is 0
			// for a code of 0 or less, an empty slot, null PageData, or pages that are all null.
			// m_currKeyPadData must be KeyPadDataV2, or the cast throws InvalidCastException, and
			// the code must not be larger than CategoryData.Length.
			Int32					nFirstCode		= 0;
			nCategoryCode--;
			if (nCategoryCode >= 0)
			{
				if (((KeyPadDataV2)m_currKeyPadData).KeypadData.CategoryData[nCategoryCode] != null)
				{
					if (((KeyPadDataV2)m_currKeyPadData).KeypadData.CategoryData[nCategoryCode].PageData != null)
					{
						foreach (SerializeableKeyPad.SerializeablePageData pageData in ((KeyPadDataV2)m_currKeyPadData).KeypadData.CategoryData[nCategoryCode].PageData)
						{
							if (pageData != null)
							{
								nFirstCode = (int)pageData.Code;
								break;
							}
						}
					}
				}
			}
			return nFirstCode;
		}
		/// <summary>
		/// 다음에 나타나는 카테고리의 코드를 반환함.
		/// </summary>
		/// <param name="nCategoryCode">버튼그룹의 코드</param>
		/// <returns>다음에 나타나는 카테고리의 코드</returns>
		private Int32 GetNextCategory(Int32 nCategoryCode)
		{
			// Returns the Code of the first filled slot after index nCategoryCode-1, but only if
			// that starting slot is filled itself. Otherwise, or for a code of 0 or less, or when
			// no later slot is filled, it returns 0. The nNextIndex != i test skips the starting
			// slot. Example: for code 3 with slot 2 filled, slots 3 and 4 empty and slot 5 filled,
			// the result is the Code of slot 5.
			Int32										nNextCode		= 0;
			Int32										nNextIndex		= nCategoryCode - 1;
			SerializeableKeyPad.SerializableCategoryData[]	CategoryList	= ((KeyPadDataV2)m_currKeyPadData).KeypadData.CategoryData;
			if (nNextIndex >= 0)
			{
				if (CategoryList[nNextIndex] != null)
				{
					for (Int32 i = nNextIndex; i < CategoryList.Length; i++)
					{
						if (nNextIndex != i)
						{
							if (CategoryList[i] != null)
							{
								nNextCode = (int)CategoryList[i].Code;
								break;
							}
						}
					}
				}
			}
			return nNextCode;
		}
		/// <summary>
		/// 이전에 나타나던 카테고리의 코드를 반환함.
		/// </summary>
		/// <param name="nCategoryCode">버튼그룹의 코드</param>
		/// <returns>이전에 나타나던 카테고리의 코드</returns>
		private Int32 GetPreviousCategory(Int32 nCategoryCode)
		{
			// Scans downward from the index below nCategoryCode-1 and returns the Code of the
			// first filled slot, without checking that the starting slot is filled. For code 1
			// only index 0 is visited and then skipped, and for code 0 the loop does not run, so
			// both return 0.
			Int32			nPrevCode		= 0;
			Int32			nPrevIndex		= nCategoryCode - 1;
			if (nCategoryCode >= 0)
			{
				for (Int32 i = nPrevIndex; i >= 0; i--)
				{
					if (nPrevIndex != i)
					{
						if (((KeyPadDataV2)m_currKeyPadData).KeypadData.CategoryData[i] != null)
						{
							nPrevCode = (int)((KeyPadDataV2)m_currKeyPadData).KeypadData.CategoryData[i].Code;
							break;
						}
					}
				}
			}
			return nPrevCode;
		}
		/// <summary>
		/// 다음에 나타나는 페이지의 코드를 반환함.
		/// </summary>
		/// <param name="nCategoryIndex">버튼그룹의 인덱스</param>
		/// <param name="nPageIndex">페이지의 인덱스</param>
		/// <returns>다음에 나타나는 페이지의 코드</returns>
		private Int32 GetNextPage(Int32 nCategoryIndex, Int32 nPageIndex)
		{
			// Works on a 0-based page index and returns the Code of the next filled page. It
			// returns 0 when GetPage finds no current page or when no later page is filled.
			// Example: with pages 0 and 3 filled and index 0, the result is the Code of page 3,
			// which the caller turns back into index Code - 1.
			Int32													nNextCode		= 0;
			if (nPageIndex >= 0 && nCategoryIndex >= 0)
			{
				if (((KeyPadDataV2)m_currKeyPadData).GetPage(nCategoryIndex, nPageIndex) != null)
				{
					for (Int32 i = nPageIndex; i < ((KeyPadDataV2)m_currKeyPadData).KeypadData.CategoryData[nCategoryIndex].PageData.Length; i++)
					{
						if (nPageIndex != i)
						{
							if (((KeyPadDataV2)m_currKeyPadData).KeypadData.CategoryData[nCategoryIndex].PageData[i] != null)
							{
								nNextCode = (int)((KeyPadDataV2)m_currKeyPadData).KeypadData.CategoryData[nCategoryIndex].PageData[i].Code;
								break;
							}
						}
					}
				}
			}
			return nNextCode;
		}
		/// <summary>
		/// 이전에 나타나던 페이지의 코드를 반환함.
		/// </summary>
		/// <param name="nCategoryIndex">버튼그룹의 인덱스</param>
		/// <param name="nPageIndex">페이지의 인덱스</param>
		/// <returns>이전에 나타나던 페이지의 코드</returns>
		private int GetPreviousPage(Int32 nCategoryIndex, Int32 nPageIndex)
		{
			// Works like GetNextPage in the other direction, scanning down from nPageIndex - 1,
			// but does not check that the current page exists. Page index 0 always gives 0.
			Int32			nPrevCode		= 0;
			if (nPageIndex >= 0 && nCategoryIndex >= 0)
			{
				// 해당하는 코드를 찾아 이전 코드 반환함.
				for (Int32 i = nPageIndex; i >= 0; --i)
				{
					if (nPageIndex != i)
					{
						if (((KeyPadDataV2)m_currKeyPadData).KeypadData.CategoryData[nCategoryIndex].PageData[i] != null)
						{
							nPrevCode = (int)((KeyPadDataV2)m_currKeyPadData).KeypadData.CategoryData[nCategoryIndex].PageData[i].Code;
							break;
						}
					}
				}
			}
			return nPrevCode;
		}

		/// <summary>
		/// 일반 카테고리/페이지로 이동
		/// </summary>
		/// <returns></returns>
		private Boolean MoveToNormalCategory()
		{
			// Moves to the lowest category code and the lowest page code. The page list is read
			// for lstCategory[0], the first entry of GetCategoryCodeList, and subtracting one
			// turns that code into the index used by GetPageCodeList and RefreshPageDgv. It
			// returns false without moving when either list is empty or MoveTo fails. No
			// ApplyAllCtrlKeyData call is made here.
			Boolean						blRet				= false;
			KeyPadDataV2				clsData				= ((KeyPadDataV2)m_currKeyPadData);
			List<Int32>					lstCategory			= clsData.GetCategoryCodeList();
			List<Int32>					lstPage				= new List<Int32>();

			if(lstCategory.Count > 0)
			{
				lstPage				= clsData.GetPageCodeList(lstCategory[0] - 1);
				if(lstPage.Count > 0)
				{
					if (MoveTo(lstCategory.Min(), lstPage.Min()))
					{
						RefreshPageDgv(lstCategory[0] - 1);
						if (dgvCategory.CurrentCell != null)
						{
							// Both labels read "code. name". For example, category 3 gives "3. "
							// followed by the name cell of the current grid row, which is empty
							// when that cell has no value.
							String		strSelectedCategory		= String.Format("{0}. {1}",  lstCategory[0], 
									dgvCategory.Rows[dgvCategory.CurrentCell.RowIndex].Cells[COLUMN_CATEGORY_NAME].Value.ToType<String>(String.Empty));
							lblSelectedCategory.Text			= strSelectedCategory;
							lblSelectedCategory2.Text			= strSelectedCategory;
						}

						SetTabItemVisible(true);
						blRet = true;
					}
				}
			}
			return blRet;
		}

		/// <summary>
		/// Page가 사라진 경우 어디로 이동할지 결정함.
		/// </summary>
		/// <returns></returns>
		private Boolean MoveToPageAfterDelete()
		{
			// Stays in the current category, whose code is the index plus one, and moves to its
			// lowest page code. It returns false when the category has no pages left or MoveTo
			// fails.
			Boolean						blRet		= false;
			KeyPadDataV2				clsData		= ((KeyPadDataV2)m_currKeyPadData);
			List<Int32>					lstPage		= clsData.GetPageCodeList(m_nCurrCategoryIndex);

			if (lstPage.Count > 0)
			{
				if (MoveTo(m_nCurrCategoryIndex + 1, lstPage.Min()))
				{
					blRet = true;
				}
			}

			return blRet;
		}
		private void OnMoveToCategoryPage(Object sender, MoveType type)
		{
			// Ignores senders other than the page-category selector, as OnMoveCategoryPage does.
			if (!(sender is PageCategorySelecter)) return;
			frmMoveToCategoryPage		form		= new frmMoveToCategoryPage();

			if (form.ShowDialog() == DialogResult.OK)
			{
				// Cancel, or a category or page number of zero, does nothing. Otherwise the
				// current keys are stored before MoveTo is tried, whether or not it succeeds, and
				// the category/page display is refreshed only when MoveTo succeeds.
				if (form.CategoryNo > 0 && form.PageNo > 0)
				{
					KeyPadDataV2			clsData				= m_currKeyPadData as KeyPadDataV2;
					Int32					nUpdateID			= m_nCurrCategoryIndex;
					Int32					nUpdatePageID		= m_nCurrPageIndex;

					ApplyAllCtrlKeyData(nUpdateID, nUpdatePageID);
					if (MoveTo(form.CategoryNo, form.PageNo))
					{
						ShowCurrentCategoryAndPage();
					}
				}
			}
		}
	}
}

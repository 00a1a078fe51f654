/*
 * Handles the keypad editor form's events and the key-grid logic behind them: moving between
 * category pages, checking and applying key merges, dropping items onto keys, and reacting to the
 * file list, the product number box and the toolbar or context-menu commands. Toolbar buttons and
 * context-menu items call the same helpers, and they work on m_lstSelectedKey through First() or
 * Last(), so most of them need at least one selected key. Merging runs in order:
 * CheckMergeAvailability gates the commands, GetMergeFigure and GetTopLeftIndex turn the selection
 * into a shape and an anchor cell, and the point-based DoMerge or UnMerge rewrites MergeData on
 * the array that GetGroupCtrlKeyArray returns. Merges, unmerges and dropped items set
 * m_blModified, and CL8000 layouts also record used cells in dicUseCateogry.
 */
#region using

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using KeyPad;
using AlteVik;
using SerializeableKeyPad;

#endregion

namespace CL_Works_Pro
{
    public partial class frmKeyPad : Form, AlteVik.AppDefines.IDataTransaction
    {
        #region private methods

        /// <summary>
        /// Jumps to the category just past CATEGORY_MAX_CODE, opening its lowest-numbered page from
        /// the page codes that GetPageCodeList returns for CATEGORY_MAX_CODE. It then refreshes the
        /// page grid and hides the tab items. The cast needs the current layout to be a
        /// KeyPadDataV2.
        /// </summary>
        private bool MoveToIndexCategory()
        {
            bool bRetVal = false;

            List<int> lstPageCode = new List<int>();
            lstPageCode = ((KeyPadDataV2)m_currKeyPadData).GetPageCodeList(KeypadTools.CATEGORY_MAX_CODE);

            // An empty page list returns false without moving and without the error message that
            // MoveTo would show.
            if (lstPageCode.Count > 0)
            {
                // Min() picks the lowest code, so the codes 4, 2 and 7 open page 2.
                if (MoveTo(KeypadTools.CATEGORY_MAX_CODE + 1, lstPageCode.Min()))
                {
                    RefreshPageDgv(KeypadTools.CATEGORY_MAX_CODE);
                    SetTabItemVisible(false);
                    bRetVal = true;
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// Takes 1-based category and page codes and turns them into the 0-based indices used for
        /// storage. For example, category 3 and page 1 become indices 2 and 0. On success it loads
        /// the Speed key group for that page and updates the category/page display. Otherwise it
        /// shows an error and returns false.
        /// </summary>
        private bool MoveTo(int nCategoryCode, int nPageCode)
        {
            bool bRetVal = false;

            int nCategoryIndex = nCategoryCode - 1;
            int nPageIndex = nPageCode - 1;

            // The current indices change only when the page exists, so a failed move leaves the
            // current view as it was. Older layouts have every category and page up to
            // CATEGORY_MAX and PAGE_COUNT of their model and type.
            bool blExists = (m_currKeyPadData is KeyPadDataV2)
                ? ((KeyPadDataV2)m_currKeyPadData).GetPage(nCategoryIndex, nPageIndex) != null
                : (nCategoryIndex < KeypadInfo.Get(m_currKeyPadData.Model, m_currKeyPadData.Type, "CATEGORY_MAX").ToType(0)
                    && nPageIndex < KeypadInfo.Get(m_currKeyPadData.Model, m_currKeyPadData.Type, "PAGE_COUNT").ToType(0));
            if (blExists)
            {
                m_nCurrCategoryIndex = nCategoryIndex;
                m_nCurrPageIndex = nPageIndex;

                // The value indicator follows the PLU/Dept radio button, so a reloaded page shows
                // the same kind of number as the rest of the form.
                LoadCurrentPage(KeyGroup.Speed, m_currKeyPadData, nCategoryIndex, nPageIndex, CurrentScaleFactor,
                    rdoShowPLU.Checked ? ValueIndicatorDataType.PLUNo : ValueIndicatorDataType.DeptNo, 0);
                ShowCurrentCategoryAndPage();
                bRetVal = true;
            }
            else
            {
                // The message shows the 1-based codes the caller passed, not the 0-based indices.
                MessageBox.Show(string.Format("{0}\n Category No : {1}\t Page No : {2}", //CAN'T MOVETO를 출력
                AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.KeyPadForm, "MSG_CAN_NOT_MOVETO", "Not Exist"), nCategoryCode, nPageCode),
                    "CL-Works Pro",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }

            return bRetVal;
        }

        /// <summary>
        /// Returns true only for selections that can form a merge shape: 1, 2, 4 or 6 keys, all in
        /// the Speed group, laid out as the count requires. Both CheckMergeAvailability and
        /// GetMergeFigure rely on the same count rules.
        /// </summary>
        private bool CheckFigureAndGroupAvailability(List<CtrlKeyMain> lstKey)
        {
            bool bRetVal = true;
            int nSelectedKeyCount = lstKey.Count;

            // Counts of 3, 5 and more than 6 have no merge shape. A count of 0 passes this test
            // but falls to the default case below and returns false.
            if (nSelectedKeyCount > 6 || nSelectedKeyCount == 5 || nSelectedKeyCount == 3)
            {
                bRetVal = false;
            }
            else
            {
                foreach (CtrlKeyMain ctrlKeyMain in lstKey)
                {
                    // Any key outside the Speed group rejects the whole selection at once.
                    if (ctrlKeyMain.Group != KeyGroup.Speed)
                    return bRetVal = false;
                }

                switch (nSelectedKeyCount)
                {
                    case 1:
                        bRetVal = true;
                        break;
                    case 2:
                        Point ptIndexOfMergeKey = GetIndexOf(lstKey[0]);
                        Point ptIndexOfMergeTarget = GetIndexOf(lstKey[1]);

                        // Two keys pass when they share a row or a column, and fail only when both
                        // the row and the column differ. For example, (1,2) and (3,2) share Y=2
                        // and pass, while (1,2) and (2,3) fail.
                        if (Math.Abs(ptIndexOfMergeKey.Y - ptIndexOfMergeTarget.Y) > 0 && Math.Abs(ptIndexOfMergeKey.X - ptIndexOfMergeTarget.X) > 0)
                        {
                            bRetVal = false;
                        }

                        break;
                    case 4:
                        Point ptIndexOfMergeKey_Four = GetIndexOf(lstKey[0]);
                        // Every other key must lie within one column and one row of the first key
                        // in the list.
                        for (int j = 1; j < 4; j++)
                        {
                            Point ptIndexOfMergeTarget_4 = GetIndexOf(lstKey[j]);
                            if (Math.Abs(ptIndexOfMergeKey_Four.X - ptIndexOfMergeTarget_4.X) > 1 || Math.Abs(ptIndexOfMergeKey_Four.Y - ptIndexOfMergeTarget_4.Y) > 1)
                            {
                                bRetVal = false;
                                break;
                            }
                        }
                        break;
                    case 6:
                        Point ptIndexOfMergeKey_Six = GetIndexOf(lstKey[0]);
                        // For six keys, the limit is one column and two rows from the first key,
                        // which matches a block two columns wide and three rows tall.
                        for (int k = 1; k < 6; k++)
                        {
                            Point ptIndexOfMergeTarget_6 = GetIndexOf(lstKey[k]);
                            if (Math.Abs(ptIndexOfMergeKey_Six.X - ptIndexOfMergeTarget_6.X) > 1 || Math.Abs(ptIndexOfMergeKey_Six.Y - ptIndexOfMergeTarget_6.Y) > 2)
                            {
                                bRetVal = false;
                                break;
                            }
                        }
                        break;
                    default:
                        bRetVal = false;
                        break;
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// Sets the merge and unmerge enable flags from the selection. A single key can only be
        /// unmerged, and only if it is already a merge block. Several keys can only be merged, and
        /// only when none of them is a merge block. An invalid shape or group turns both flags off.
        /// </summary>
        private void CheckMergeAvailability(List<CtrlKeyMain> lstKey, out bool blEnableMerge, out bool blEnableUnMerge)
        {
            blEnableMerge = true;
            blEnableUnMerge = true;

            if (!CheckFigureAndGroupAvailability(lstKey))
            {
                blEnableMerge = false;
                blEnableUnMerge = false;
            }
            else
            {
                if (lstKey.Count == 1)
                {
                    blEnableMerge = false;
                    if (lstKey[0].IsMergeBlock == false)
                    {
                        blEnableUnMerge = false;
                    }
                }
                else
                {
                    // One merged key among several blocks both commands, so merged areas are never
                    // merged again or partly unmerged from a multi-key selection.
                    bool bExistedMergeBlock = false;
                    foreach (CtrlKeyMain ctrlKey in lstKey)
                    {
                        if (ctrlKey.IsMergeBlock)
                        {
                            bExistedMergeBlock = true;
                            break;
                        }
                    }

                    if (bExistedMergeBlock)
                    {
                        blEnableMerge = false;
                        blEnableUnMerge = false;
                    }
                    else
                    {
                        blEnableUnMerge = false;
                    }
                }
            }
        }

        /// <summary>
        /// Searches the group's jagged array row by row for the key and returns its position with X
        /// as the column and Y as the row. A missing array or a key that is not found gives (0,0),
        /// the same value as the top-left cell.
        /// </summary>
        private Point GetIndexOf(CtrlKeyMain key)
        {
            CtrlKeyMain[][] arrCtrlKey = GetGroupCtrlKeyArray(key.Group);
            if (arrCtrlKey == null || arrCtrlKey.Length == 0)
            {
                return new Point(0, 0);
            }

            for (int j = 0; j < arrCtrlKey.Length; j++)
            {
                for (int i = 0; i < arrCtrlKey[j].Length; i++)
                {
                    // Equals compares the key objects, so the search finds this exact control and
                    // not one with the same contents.
                    if (arrCtrlKey[j][i].Equals(key))
                    {
                        return new Point(i, j); //X,Y 2차원 배열
                    }
                }
            }

            return new Point(0, 0);
        }

        /// <summary>
        /// Finds the anchor cell of a selection by starting at the first key's position. It
        /// replaces that position only when another key is strictly above it in the same column,
        /// strictly left of it in the same row, or strictly above and to the left.
        /// </summary>
        private Point GetTopLeftIndex(List<CtrlKeyMain> lstKey)
        {
            Point ptTopLeft = GetIndexOf(lstKey.First());

            for (int i = 1; i < lstKey.Count; i++)
            {
                Point ptCurrIndex = GetIndexOf(lstKey[i]);

                // Trace for the keys (1,0), (0,1), (0,0): it starts at (1,0). (0,1) is left of it
                // but lower, so no rule matches. (0,0) is both left and above, so the result is
                // (0,0).
                if ((ptTopLeft.Y > ptCurrIndex.Y && ptTopLeft.X == ptCurrIndex.X) ||
                    (ptTopLeft.X > ptCurrIndex.X && ptTopLeft.Y == ptCurrIndex.Y) ||
                    (ptTopLeft.X > ptCurrIndex.X && ptTopLeft.Y > ptCurrIndex.Y))
                {
                    ptTopLeft = ptCurrIndex;
                }
            }

            return ptTopLeft;
        }

        /// <summary>
        /// Maps a selection to a merge shape with the same count and distance rules as
        /// CheckFigureAndGroupAvailability. NxN means no merge. DNxN covers two rows in one column,
        /// NxDN covers two columns in one row, DNxDN is a 2x2 block and TNxDN is three rows by two
        /// columns.
        /// </summary>
        private MergyFigure GetMergeFigure(List<CtrlKeyMain> lstKey)
        {
            int nSelectedKeyCount = lstKey.Count;

            if (nSelectedKeyCount > 6 || nSelectedKeyCount == 5 || nSelectedKeyCount == 3)
            {
                return MergyFigure.NxN;
            }

            switch (nSelectedKeyCount)
            {
                case 1:
                    return MergyFigure.NxN;
                case 2:
                    Point ptIndexOfMerge_KeyForFigure = GetIndexOf(lstKey[0]);

                    Point ptIndexOfMergeTarget_ForFigure = GetIndexOf(lstKey[1]);
                    int nYGap = Math.Abs(ptIndexOfMerge_KeyForFigure.Y - ptIndexOfMergeTarget_ForFigure.Y);
                    int nXGap = Math.Abs(ptIndexOfMerge_KeyForFigure.X - ptIndexOfMergeTarget_ForFigure.X);

                    // Only touching pairs get a shape: (2,3) and (2,4) have a Y gap of 1, so they
                    // give DNxN. A pair two cells apart breaks out of the switch and gives NxN.
                    if ((nYGap == 1 && nXGap == 0) || nYGap == 0 && nXGap == 1)
                    {
                        if (nYGap > nXGap)
                        {
                            return MergyFigure.DNxN;
                        }
                        else
                        {
                            return MergyFigure.NxDN;
                        }
                    }
                    break;
                case 4:
                    Point ptIndexOfMerge_KeyForFigure4 = GetIndexOf(lstKey[0]);
                    for (int j = 1; j < 4; j++)
                    {
                        Point ptIndexOfMergeTarget4 = GetIndexOf(lstKey[j]); 
                        if (Math.Abs(ptIndexOfMerge_KeyForFigure4.X - ptIndexOfMergeTarget4.X) > 1 || Math.Abs(ptIndexOfMerge_KeyForFigure4.Y - ptIndexOfMergeTarget4.Y) > 1)
                        {
                            return MergyFigure.NxN; 
                        }
                    }
                                   
                        // Four keys within one row and column of the first key form the 2x2 shape
                        // DNxDN.
                        return MergyFigure.DNxDN;

                case 6:
                    Point ptIndexOfMerge_KeyForFigure6 = GetIndexOf(lstKey[0]);
                    for (int k = 1; k < 6; k++)
                    {
                        Point ptIndexOfMergeTarget6 = GetIndexOf(lstKey[k]); 
                        if (Math.Abs(ptIndexOfMerge_KeyForFigure6.X - ptIndexOfMergeTarget6.X) > 1 || Math.Abs(ptIndexOfMerge_KeyForFigure6.Y - ptIndexOfMergeTarget6.Y) > 2)
                        {
                            return MergyFigure.NxN; 
                        }
                    }
                        return MergyFigure.TNxDN;

                default:
                    return MergyFigure.NxN;
            }

            return MergyFigure.NxN;
        }

        /// <summary>
        /// Merges the selection around its top-left cell and selects that cell afterward. All keys
        /// are taken to be in the group of the first key, which CheckFigureAndGroupAvailability
        /// requires before the command is offered.
        /// </summary>
        private void DoMerge(List<CtrlKeyMain> lstKey)
        {
            m_blModified = true;

            MergyFigure figure = GetMergeFigure(lstKey);
            Point ptTopLeft = GetTopLeftIndex(lstKey);
            KeyGroup group = lstKey.First().Group;

            DoMerge(ptTopLeft, figure, group);
            SelectKey(ptTopLeft, group, true);
        }

        /// <summary>
        /// Writes a merge shape into the grid. Each cell the anchor covers gets the Merged size as
        /// MergeData and the anchor's position as MergeParent. The anchor then takes the shape's
        /// size and is resized by the current scale factor. The anchor must leave room for the
        /// shape, because cells at Y+1, Y+2 or X+1 outside the array make the indexing throw.
        /// </summary>
        private void DoMerge(Point ptIndex, MergyFigure figure, KeyGroup group)
        {
            CtrlKeyMain[][] arrCtrlKeyGroup = GetGroupCtrlKeyArray(group);

            CtrlKeyMain mainKey = arrCtrlKeyGroup[ptIndex.Y][ptIndex.X];
            // Despite its name, this value is the dictionary size for MergyFigure.Merged, which
            // marks a cell that another key has absorbed.
            Size noMergtSize = KeypadTools.dicMergyFigure[MergyFigure.Merged];

            switch (figure)
            {
                case MergyFigure.DNxDN:
                    arrCtrlKeyGroup[ptIndex.Y + 1][ptIndex.X].MergeData = noMergtSize;//(int.Y +1, in.x) merge one
                    arrCtrlKeyGroup[ptIndex.Y + 1][ptIndex.X].MergeParent = ptIndex;
                    arrCtrlKeyGroup[ptIndex.Y][ptIndex.X + 1].MergeData = noMergtSize;//(int.y, int.x+1) merge one
                    arrCtrlKeyGroup[ptIndex.Y][ptIndex.X + 1].MergeParent = ptIndex;
                    arrCtrlKeyGroup[ptIndex.Y + 1][ptIndex.X + 1].MergeData = noMergtSize;//(int.Y +1, int.X +1) merge one
                    arrCtrlKeyGroup[ptIndex.Y + 1][ptIndex.X + 1].MergeParent = ptIndex;
                    break;
                case MergyFigure.NxDN:
                    arrCtrlKeyGroup[ptIndex.Y][ptIndex.X + 1].MergeData = noMergtSize;//(int.y, int.x +1) merge one
                    arrCtrlKeyGroup[ptIndex.Y][ptIndex.X + 1].MergeParent = ptIndex;
                    break;
                case MergyFigure.DNxN:
                    arrCtrlKeyGroup[ptIndex.Y + 1][ptIndex.X].MergeData = noMergtSize;//(int.Y +1, int.x) merge one
                    arrCtrlKeyGroup[ptIndex.Y + 1][ptIndex.X].MergeParent = ptIndex;
                    break;
                case MergyFigure.TNxDN:
                    arrCtrlKeyGroup[ptIndex.Y + 1][ptIndex.X].MergeData = noMergtSize;//(int.Y +1, int.x) merge one
                    arrCtrlKeyGroup[ptIndex.Y + 1][ptIndex.X].MergeParent = ptIndex;
                    arrCtrlKeyGroup[ptIndex.Y][ptIndex.X + 1].MergeData = noMergtSize;//(int.y, int.x +1) merge one
                    arrCtrlKeyGroup[ptIndex.Y][ptIndex.X + 1].MergeParent = ptIndex;
                    arrCtrlKeyGroup[ptIndex.Y + 1][ptIndex.X + 1].MergeData = noMergtSize;//(int.Y +1, int.x +1) merge one
                    arrCtrlKeyGroup[ptIndex.Y + 1][ptIndex.X + 1].MergeParent = ptIndex;
                    arrCtrlKeyGroup[ptIndex.Y + 2][ptIndex.X].MergeData = noMergtSize;//(int.Y +2, int.x) merge one
                    arrCtrlKeyGroup[ptIndex.Y + 2][ptIndex.X].MergeParent = ptIndex;
                    arrCtrlKeyGroup[ptIndex.Y + 2][ptIndex.X + 1].MergeData = noMergtSize;//(int.Y +2, int.x + 1) merge one 
                    arrCtrlKeyGroup[ptIndex.Y + 2][ptIndex.X + 1].MergeParent = ptIndex;
                    break;
                default:
                    // NxN and any other unlisted shape leave the grid unchanged.
                    return;
            }

            mainKey.MergeData = KeypadTools.dicMergyFigure[figure];
            // A shape whose size equals the Merged size would make the anchor look absorbed
            // itself, so the scale step is skipped for it.
            if (mainKey.MergeData == noMergtSize)
            {
                return;
            }
            // Only the anchor is rescaled here. The covered cells keep their controls but carry
            // the Merged size.
            mainKey.ApplyScaleFactor(CurrentScaleFactor);
        }

        /// <summary>
        /// Undoes the merge at the selection's anchor. CheckMergeAvailability enables this only for
        /// a single merge-block key, so the anchor is normally that key.
        /// </summary>
        private void UnMerge(List<CtrlKeyMain> lstKey)
        {
            m_blModified = true;

            MergyFigure figure = GetMergeFigure(lstKey);
            Point ptTopLeft = GetTopLeftIndex(lstKey);
            KeyGroup group = lstKey.First().Group;

            UnMerge(ptTopLeft, figure, group);
            SelectKey(ptTopLeft, group, true);
        }

        /// <summary>
        /// Finds which shape to undo by comparing the anchor's MergeData with the dictionary sizes.
        /// Each covered cell and then the anchor are reset to the NxN size and rescaled. An anchor
        /// that is not a merge block leaves the grid unchanged, although m_blModified is still set.
        /// </summary>
        private void UnMerge(Point ptIndex, MergyFigure figure, KeyGroup group)
        {
            m_blModified = true;

            CtrlKeyMain[][] arrCtrlKeyGroup = GetGroupCtrlKeyArray(group);

            CtrlKeyMain mainKey = arrCtrlKeyGroup[ptIndex.Y][ptIndex.X];
            if (mainKey.IsMergeBlock)
            {
                float dScaleFactor = CurrentScaleFactor;

                Size noMergeSize = KeypadTools.dicMergyFigure[MergyFigure.NxN];
                // The cells cleared in each branch are the same offsets from the anchor that
                // DoMerge marked for that shape, so the two methods must change together.
                if (mainKey.MergeData == KeypadTools.dicMergyFigure[MergyFigure.DNxDN])
                {
                    arrCtrlKeyGroup[ptIndex.Y + 1][ptIndex.X].MergeData = noMergeSize;
                    arrCtrlKeyGroup[ptIndex.Y + 1][ptIndex.X].ApplyScaleFactor(dScaleFactor);
                    arrCtrlKeyGroup[ptIndex.Y][ptIndex.X + 1].MergeData = noMergeSize;
                    arrCtrlKeyGroup[ptIndex.Y][ptIndex.X + 1].ApplyScaleFactor(dScaleFactor);
                    arrCtrlKeyGroup[ptIndex.Y + 1][ptIndex.X + 1].MergeData = noMergeSize;
                    arrCtrlKeyGroup[ptIndex.Y + 1][ptIndex.X + 1].ApplyScaleFactor(dScaleFactor);
                }
                else if (mainKey.MergeData == KeypadTools.dicMergyFigure[MergyFigure.NxDN])
                {
                    arrCtrlKeyGroup[ptIndex.Y][ptIndex.X + 1].MergeData = noMergeSize;
                    arrCtrlKeyGroup[ptIndex.Y][ptIndex.X + 1].ApplyScaleFactor(dScaleFactor);
                }
                else if (mainKey.MergeData == KeypadTools.dicMergyFigure[MergyFigure.DNxN])
                {
                    arrCtrlKeyGroup[ptIndex.Y + 1][ptIndex.X].MergeData = noMergeSize;
                    arrCtrlKeyGroup[ptIndex.Y + 1][ptIndex.X].ApplyScaleFactor(dScaleFactor);
                }
                else if (mainKey.MergeData == KeypadTools.dicMergyFigure[MergyFigure.TNxDN])
                {
                    arrCtrlKeyGroup[ptIndex.Y + 1][ptIndex.X].MergeData = noMergeSize;
                    arrCtrlKeyGroup[ptIndex.Y + 1][ptIndex.X].ApplyScaleFactor(dScaleFactor);
                    arrCtrlKeyGroup[ptIndex.Y][ptIndex.X + 1].MergeData = noMergeSize;
                    arrCtrlKeyGroup[ptIndex.Y][ptIndex.X + 1].ApplyScaleFactor(dScaleFactor);
                    arrCtrlKeyGroup[ptIndex.Y + 1][ptIndex.X + 1].MergeData = noMergeSize;
                    arrCtrlKeyGroup[ptIndex.Y + 1][ptIndex.X + 1].ApplyScaleFactor(dScaleFactor);
                    arrCtrlKeyGroup[ptIndex.Y + 2][ptIndex.X].MergeData = noMergeSize;
                    arrCtrlKeyGroup[ptIndex.Y + 2][ptIndex.X].ApplyScaleFactor(dScaleFactor);
                    arrCtrlKeyGroup[ptIndex.Y + 2][ptIndex.X + 1].MergeData = noMergeSize;
                    arrCtrlKeyGroup[ptIndex.Y + 2][ptIndex.X + 1].ApplyScaleFactor(dScaleFactor);
                }
                // The anchor is reset last because the comparisons above read its MergeData.
                mainKey.MergeData = noMergeSize;
                mainKey.ApplyScaleFactor(CurrentScaleFactor);
            }
        }
        #endregion

        private void checkListBoxKeypadFileList_DoubleClick(object sender, EventArgs e)
        {
            // Opens the double-clicked file name from the keypad folder. A click with no selected
            // item does nothing.
            string strFileName = (sender as CheckedListBox).SelectedItem as string;
            if (strFileName == null) return;
            Open(Path.Combine(AppPath.AppKeyPadPath, strFileName));
        }

        private void btnDeleteFileInList_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Files that are created, deleted or renamed in the watched folder each rebuild the list
        /// through GetFileList.
        /// </summary>
        private void fileSystemWatcher_Created(object sender, FileSystemEventArgs e)
        {
            GetFileList();
        }

        private void fileSystemWatcher_Deleted(object sender, FileSystemEventArgs e)
        {
            GetFileList();
        }

        private void fileSystemWatcher_Renamed(object sender, RenamedEventArgs e)
        {
            GetFileList();
        }

        private void txtProductNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            AppFunctions.TypingOnlyNumber(sender, e, false, false);
        }

        /// <summary>
        /// Writes the typed product number to the most recently selected key. A Tag of true marks a
        /// text change made by code, such as the clear in rdoShowPLU_CheckedChanged. That change is
        /// consumed here, and the flag resets so the next user edit is applied.
        /// </summary>
        private void txtProductNo_TextChanged(object sender, EventArgs e)
        {
            TextBox txtProductNo = sender as TextBox;

            if (txtProductNo.Tag != null)
                if ((bool)txtProductNo.Tag == true)
                {
                    txtProductNo.Tag = false;
                    return;
                }

            #region Valid Quantity

            ushort productNo = 0;
            // Empty text, non-numeric text or a value above 65535 fails the ushort parse and
            // leaves the key unchanged. So does an empty selection.
            if (ushort.TryParse(txtProductNo.Text, out productNo) && m_lstSelectedKey.Count != 0)
            {
                m_lstSelectedKey.Last().ProductNo = productNo;
            }

            #endregion
        }
      

        /// <summary>
        /// Assigns a dragged item to the normal or shift half of a key, chosen by IsNormalSelected.
        /// It fills the key number, short key number and text by item kind. On CL7200 and CL8000 it
        /// also sets the key image, text alignment and value indicator.
        /// </summary>
        public void ApplyDataToCtrlKey(CtrlKeyMain key, DragDropItem dragDropItem)
        {
            // Shift 키에는 PLU만 지정할 수 있다.
            if ((dragDropItem.Item != KeyItem.PLU) && (IsNormalSelected == false))
            {
                // A non-PLU item can go on the shift side only when the key is a Speed key whose
                // normal side already holds a PLU. Otherwise the drop is ignored before anything
                // is marked modified.
                if ((key.NormalKey.Item != KeyItem.PLU) || (key.Group != KeyGroup.Speed))
                {
                    return;
                }
            }

            #region Applicate Changed


            m_blModified = true;

            #endregion Applicate Changed

            #region 이전 KeyItem이 PLU가 아니고, 변경될 KeyItem이 PLU가 아닌 경우 Clear

            if (dragDropItem.Item != KeyItem.PLU)
            {
                // The key keeps its existing data only when its normal side is a PLU and its shift
                // side is a PLU or empty. Any other non-PLU drop clears the whole key first.
                if ((key.NormalKey.Item != KeyItem.PLU) || ((key.ShiftKey.Item != KeyItem.PLU) && (key.ShiftKey.Item != KeyItem.None)))
                {
                    key.Clear();
                }
            }

            #endregion

            int nKeyNumber = 0;
            int nShortKeyNo = 0;
            string strValue = string.Empty;

            switch (dragDropItem.Item)
            {
                case KeyItem.Clerk:
                    frmSelectClerk clerk = new frmSelectClerk();
                    clerk.ShowDialog();
                    // If the clerk dialog is closed without Yes, the values stay 0 and empty.
                    // SetCtrlSubKey is still called with the Clerk item.
                    if (clerk.DialogResult == DialogResult.Yes)
                    {
                        nKeyNumber = dragDropItem.NumberValue;
                        nShortKeyNo = clerk.ClerkCode;
                        strValue = clerk.ClerkName;
                    }
                    break;
                case KeyItem.Category:
                    nKeyNumber = dragDropItem.NumberValue;
                    // A category with no name shows its number as the key text.
                    strValue = (!string.IsNullOrEmpty(dragDropItem.StringValue)) ? dragDropItem.StringValue : dragDropItem.NumberValue.ToString();
                    break;
                case KeyItem.PLU:
                case KeyItem.General:
                case KeyItem.Pay:
                case KeyItem.Currency:
                case KeyItem.Tare:
                case KeyItem.Individuality:
                case KeyItem.Label:
                case KeyItem.SpecialUse:
                    nKeyNumber = dragDropItem.NumberValue;
                    nShortKeyNo = dragDropItem.ShortKeyNo; //단축키 넘버가져오기
                    strValue = dragDropItem.StringValue;
                    break;
            }

            key.SetCtrlSubKey(IsNormalSelected, dragDropItem.Item, nKeyNumber, nShortKeyNo, strValue);

            #region CL7200, CL8000에 관한 설정

            if ((m_currKeyPadData.Model == ScaleModel.CL7200) || (m_currKeyPadData.Model == ScaleModel.CL8000))
            {
                string strImageFileLocation = "";

                switch (dragDropItem.Item)
                {
	                case KeyItem.PLU :

                            // A PLU with a mapped image for the current department gets
                            // bottom-centered text, which leaves room for the picture above it.
                            // Without an image the text is centered.
                            strImageFileLocation = GetImageLocationByDeptNoAndPLUNo(GetCurrentDeptNo(), dragDropItem.NumberValue);
                            if (strImageFileLocation != null && strImageFileLocation != "")
                            {
                                #region Applicate Change
                                 key.NormalKey.Label.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
                            }
                            else
                            {
                                 key.NormalKey.Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                            }
                            #endregion

                            break;
	                case KeyItem.Category:
                            #region Applicate Change
                            if (m_currKeyPadData is KeyPadDataV2)
                            {
                                SerializableCategoryData category = ((KeyPadDataV2)m_currKeyPadData).GetCategory(m_nCurrCategoryIndex);
                                if (category != null)
                                {
                                    strImageFileLocation = category.ImageName;
                                }
                            }
                            #endregion

                            // This replaces the value taken from the current category with the
                            // image of the dropped category. The image is found through its
                            // 1-based code in CategoryData, and the cast requires a KeyPadDataV2
                            // layout.
                            strImageFileLocation = GetCategoryImageFileLocation(((KeyPadDataV2)m_currKeyPadData).KeypadData.CategoryData[dragDropItem.NumberValue - 1].ImageName);

		                break;
                	default :
                	strImageFileLocation = "";
                	break;
                }
                // Items other than PLU and Category get an empty location here.
                key.SetImageFile(strImageFileLocation);

                key.SetValueIndicatorType(rdoShowPLU.Checked ? ValueIndicatorDataType.PLUNo : ValueIndicatorDataType.DeptNo);
            }

            if (m_currKeyPadData.Model == ScaleModel.CL8000)
            {
                Point curPoint = GetIndexOf(key);
                // Records that the cell is in use for CL8000.
                SetCurrItemState(m_nCurrCategoryIndex, m_nCurrPageIndex, curPoint, false);
            }

            #endregion
        }

        /// <summary>
        /// Uses the current layout as the target. The cast requires m_currKeyPadData to be a
        /// KeyPadData.
        /// </summary>
        private void SetCurrItemState(int nCategoryIndex, int nPageIndex, Point curPoint, bool bRemove)
        {
            SetCurrItemState((KeyPadData)m_currKeyPadData, nCategoryIndex, nPageIndex, curPoint, bRemove);
        }

        /// <summary>
        /// Keeps dicUseCateogry in step with the cells that hold items. The key joins category
        /// index, page index, column and row, so category 0, page 2, cell (3,1) becomes "0_2_3_1".
        /// Setting the same cell twice keeps one entry, and removing an absent key changes nothing.
        /// </summary>
        private void SetCurrItemState(KeyPadData targetData, int nCategoryIndex, int nPageIndex, Point curPoint, bool bRemove)
        {
            string strKey = string.Format("{0}_{1}_{2}_{3}", nCategoryIndex, nPageIndex, curPoint.X, curPoint.Y);

            if (bRemove)
                targetData.dicUseCateogry.Remove(strKey);
            else
                targetData.dicUseCateogry[strKey] = true;
        }

        /// <summary>
        /// The key is cleared before it is reselected, so the editor panels show the cleared state
        /// of the last selected key.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ClearKey(m_lstSelectedKey);
            SelectKey(GetIndexOf(m_lstSelectedKey.Last()), m_lstSelectedKey.Last().Group, true);
        }

        private void frmKeyPad_Load(object sender, EventArgs e)
        {
            // The || skips LoadKeyPadFile when no previous file is recorded. A failed load also
            // falls back to the default layout.
            if (string.IsNullOrEmpty(LastKPDFile) || !LoadKeyPadFile(LastKPDFile))
            {
                DrawNewKeyPad(); // 이전 KeyPad File 이 없으면 또는 Load 하지 못한다면 Default KeypadData 로 표시.
            }

            ShowCurrentCategoryAndPage();
            HideLoading();
        }

        #region pageCategorySelecter

        /// <summary>
        /// Reuses the visibility handler to keep the selector docked under the speed-key panel when
        /// the panel resizes. The handler ignores its event arguments, so passing null is enough.
        /// </summary>
        private void pnlSpeedKey_Resize(object sender, EventArgs e)
        {
            if (pageCategorySelecter.Visible)
            {
                PageCategorySelecter_VisibleChanged(pageCategorySelecter, null);
            }
        }

        private void PageCategorySelecter_VisibleChanged(object sender, EventArgs e)
        {
            PageCategorySelecter pageCategorySelecter = sender as PageCategorySelecter;

            if (pageCategorySelecter.Visible)
            {
                // The selector sits 5 pixels below the panel and takes the panel's width, but
                // keeps its own height.
                pageCategorySelecter.Location = new Point(pnlSpeedKey.Location.X, pnlSpeedKey.Location.Y + pnlSpeedKey.Height + 5);
                pageCategorySelecter.Size = new Size(pnlSpeedKey.Width, pageCategorySelecter.Height);
            }
        }

        #endregion

        #region Value Indicator Number

        /// <summary>
        /// Switches the value indicator between PLU and department numbers on every speed key. Tag
        /// is set to true before the text is cleared, so txtProductNo_TextChanged skips this change
        /// and does not write to the selected key.
        /// </summary>
        private void rdoShowPLU_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rdoShowPLU = sender as RadioButton;
            txtProductNo.Tag = true;
            txtProductNo.Text = "";
            ShowItemsOnValueIndicator(m_ArrCtrlSpeedKey, rdoShowPLU.Checked ? ValueIndicatorDataType.PLUNo : ValueIndicatorDataType.DeptNo);
        }
        #endregion

        #region ContextMenu

        private void menuCut_Click(object sender, EventArgs e)
        {
            CutCtrlKey(m_lstSelectedKey);
        }

        private void menuCopy_Click(object sender, EventArgs e)
        {
            CopyCtrlKey(m_lstSelectedKey);
        }

        private void menuPaste_Click(object sender, EventArgs e)
        {
            // Pasting targets the first selected key. Editing an image, in the handlers below,
            // uses the last selected key.
            PasteCtrlKey(m_clipboardCtrlKey, m_lstSelectedKey.First());
        }

        private void menuFont_Click(object sender, EventArgs e)
        {
            SetKeyFont(m_lstSelectedKey);
        }

        private void menuBackColor_Click(object sender, EventArgs e)
        {
            SetKeyBackColor(m_lstSelectedKey);
        }

        private void menuStyle_Click(object sender, EventArgs e)
        {
            SetKeyStyle(m_lstSelectedKey, false);
        }

        private void menuAddImage_Click(object sender, EventArgs e)
        {
            AddKeyImage(m_lstSelectedKey);
        }

        private void menuEditImage_Click(object sender, EventArgs e)
        {
            EditKeyImage(m_lstSelectedKey.Last());
        }

        private void menuClearImage_Click(object sender, EventArgs e)
        {
            ClearKeyImage(m_lstSelectedKey);
        }

        private void menuMerge_Click(object sender, EventArgs e)
        {
            DoMerge(m_lstSelectedKey);
        }

        private void menuUnMerge_Click(object sender, EventArgs e)
        {
            UnMerge(m_lstSelectedKey);
        }

        private void menuClearKey_Click(object sender, EventArgs e)
        {
            ClearKey(m_lstSelectedKey);
            SelectKey(GetIndexOf(m_lstSelectedKey.Last()), m_lstSelectedKey.Last().Group, true);
        }

        private void menuInsertLeft_Click(object sender, EventArgs e)
        {
            InsertCtrlKeyOnLeft(m_lstSelectedKey.First());
        }

        private void menuInsertRight_Click(object sender, EventArgs e)
        {
            InsertCtrlKeyOnRight(m_lstSelectedKey.First());
        }

        private void menuDeleteKey_Click(object sender, EventArgs e)
        {
            DeleteCtrlKey(m_lstSelectedKey);
        }

        private void menuKeyName_Click(object sender, EventArgs e)
        {
            EditKeyName(m_lstSelectedKey.First());
        }

        #endregion

        #region Speed Control

        private void btnCut_Click(object sender, EventArgs e)
        {
            CutCtrlKey(m_lstSelectedKey);
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            CopyCtrlKey(m_lstSelectedKey);
        }

        private void btnPaste_Click(object sender, EventArgs e)
        {
            PasteCtrlKey(m_clipboardCtrlKey, m_lstSelectedKey.First());
        }

        private void btnFont_Click(object sender, EventArgs e)
        {
            SetKeyFont(m_lstSelectedKey);
        }

        private void btnBackColor_Click(object sender, EventArgs e)
        {
            SetKeyBackColor(m_lstSelectedKey);
        }

        private void btnStyle_Click(object sender, EventArgs e)
        {
            SetKeyStyle(m_lstSelectedKey, false);
        }

        private void btnHorizAlign_Click(object sender, EventArgs e)
        {
            // The alignment state is updated from the clicked button before SetKeyTextAlignment
            // applies it to the selection. A sender that is not a ToolStripButton does nothing.
            ToolStripButton btnTextAlign = sender as ToolStripButton;

            if (btnTextAlign != null)
            {
                SetHorizontalAlignButtons(btnTextAlign, m_lstSelectedKey);
                SetKeyTextAlignment(m_lstSelectedKey, false);
            }
        }

        private void btnVertAlign_Click(object sender, EventArgs e)
        {
            ToolStripButton btnTextAlign = sender as ToolStripButton;

            if (btnTextAlign != null)
            {
                SetVerticalAlignButtons(btnTextAlign, m_lstSelectedKey);
                SetKeyTextAlignment(m_lstSelectedKey, false);
            }
        }

        private void btnAddImage_Click(object sender, EventArgs e)
        {
            AddKeyImage(m_lstSelectedKey);
        }

        private void btnEditImage_Click(object sender, EventArgs e)
        {
            EditKeyImage(m_lstSelectedKey.Last());//제일 마지막 key키 이미지 수정
        }

        private void btnClearImage_Click(object sender, EventArgs e)
        {
            ClearKeyImage(m_lstSelectedKey);
        }

        private void btnMerge_Click(object sender, EventArgs e)
        {
            DoMerge(m_lstSelectedKey);
        }

        private void btnUnMerge_Click(object sender, EventArgs e)
        {
            UnMerge(m_lstSelectedKey);
        }

        private void btnClearKey_Click(object sender, EventArgs e)
        {
            ClearKey(m_lstSelectedKey);
            SelectKey(GetIndexOf(m_lstSelectedKey.Last()), m_lstSelectedKey.Last().Group, true);
        }

        private void btnClearAllKey_Click(object sender, EventArgs e)
        {

            // Selects every key so that ClearKey empties the whole grid, then moves the selection
            // back to ZERO_POSITION in the last key's group.
            SelectAllKey();
            ClearKey(m_lstSelectedKey);
            SelectKey(ZERO_POSITION, m_lstSelectedKey.Last().Group, true);
        }

        private void btnInsertLeft_Click(object sender, EventArgs e)
        {
            InsertCtrlKeyOnLeft(m_lstSelectedKey.First());
        }

        private void btnInsertRight_Click(object sender, EventArgs e)
        {
            InsertCtrlKeyOnRight(m_lstSelectedKey.First());
        }

        private void btnDeleteKey_Click(object sender, EventArgs e)
        {
            DeleteCtrlKey(m_lstSelectedKey);
        }

        private void btnKeyName_Click(object sender, EventArgs e)
        {
            EditKeyName(m_lstSelectedKey.First());
        }

        #endregion

        #region KeypadFile Control

        private void btnUpdate_Click(object sender, EventArgs e)
        {            
            #region Applpicate Change

            ShowImageNameBuffer(KeyPadBuffer.lstImageMappingInfo); // 디버깅용 Buffer 에 있는 Image Mapping 정보 보여주기.

            #endregion
        }

        #endregion

        #region Apply Data

        /// <summary>
        /// Rebuilds the image mapping buffer from ImageList.ini in the document temp folder. It
        /// reads the section IMAGE_LIST with the keys 000, 001 and so on, up to
        /// IMAGE_LIST_MAX_INDEX. Each value holds department number, PLU number and image name
        /// separated by '|'. For example, 3|120|x.bmp maps department 3 and PLU 120 to x.bmp.
        /// </summary>
        private void MakeImageList(string strFilePath)
        {
            string strIndex = string.Empty;
            string[] arrImageMappingInfo = null;
            string imageListFile = Path.Combine(AppPath.AppDocumentPath, TEMP_FOLDER, "ImageList.ini");
            char chSeperator = '|';

            // The buffer is cleared first, so mappings from an earlier file are not mixed with
            // this one.
            KeyPadBuffer.lstImageMappingInfo.Clear();

            for (int i = 0; i < IMAGE_LIST_MAX_INDEX; i++)
            {
                strIndex = WinAPI.GetInIStrValue("IMAGE_LIST", string.Format("{0:D3}", i), string.Empty, imageListFile);
                
                // Reading stops at the first missing or empty key, so entries after a gap in the
                // numbering are never read.
                if (string.IsNullOrEmpty(strIndex))
                {
                    break;
                }

                arrImageMappingInfo = strIndex.SplitCSVString(chSeperator);
                // Entries without exactly three fields, or with an empty or non-numeric department
                // or PLU, are skipped without ending the loop. The image name may be empty.
                if ((arrImageMappingInfo.Length == 3) && !string.IsNullOrEmpty(arrImageMappingInfo[0]) && !string.IsNullOrEmpty(arrImageMappingInfo[1]))
                {
                    int nDeptNo = 0, nPLUNo = 0;

                    if (int.TryParse(arrImageMappingInfo[0], out nDeptNo) && int.TryParse(arrImageMappingInfo[1], out nPLUNo))
                    {
                        string strImageName = arrImageMappingInfo[2];

                        ImageMappingInfo imageInfo = new ImageMappingInfo(nDeptNo, nPLUNo, strImageName);
                        KeyPadBuffer.lstImageMappingInfo.Add(imageInfo);
                    }
                }
            }
        }

        #endregion

        #region Category and Function

        /// <summary>
        /// Refills the category grid with one row per category code from CATEGORY_MIN_CODE to
        /// CATEGORY_MAX_CODE. Each row holds an unchecked flag, the code, the name and the image
        /// name. CategoryData is indexed by code minus one, and codes outside the range get no row.
        /// </summary>
        private void InitCategoryDgv()
        {
            KeyPadDataV2 currKeyPadData = (KeyPadDataV2)m_currKeyPadData;
            dgvCategory.Rows.Clear();

            List<int> lstCategoryCode = currKeyPadData.GetCategoryCodeList();
            foreach (int nKey in lstCategoryCode)
            {
                if ((nKey >= KeypadTools.CATEGORY_MIN_CODE) && (nKey <= KeypadTools.CATEGORY_MAX_CODE))
                {
                    dgvCategory.Rows.Add(false, nKey, currKeyPadData.KeypadData.CategoryData[nKey - 1].Name, currKeyPadData.KeypadData.CategoryData[nKey - 1].ImageName);
                }
            }
        }

        /// <summary>
        /// Rebinds the function list to the functions of the chosen key item, then sets which edit
        /// controls are visible for the current layout.
        /// </summary>
        private void cmbFunction_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cmbBox = sender as ComboBox;
            dgvFunctionList.DataSource = GetFunctions((KeyPad.KeyItem)cmbBox.SelectedValue);
            SetEditKeyVisible(m_currKeyPadData, dgvFunctionList);
        }

        #endregion
    }
}

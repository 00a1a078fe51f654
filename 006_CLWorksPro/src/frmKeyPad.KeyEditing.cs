/*
 * Handles editing of keypad key controls on the form: assigning, clearing and editing key images,
 * applying style, cut/copy/paste, inserting and deleting keys, mouse-drag and select-all
 * selection, and building and laying out the key grids. Selection state lives in m_lstSelectedKey
 * and in each key's IsSelected flag. Edits set m_blModified. Structural edits such as insert and
 * delete change m_currKeyPadData and then rebuild the page through LoadCurrentPage, which runs
 * LoadCtrlKeyArray and LoadCtrlKey for content and then RefreshCtrlKeyArray and DrawCtrlKey for
 * positions. Screen updates are bracketed by SuspendPanelLayout and ResumePanelLayout so each
 * batch redraws once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DBManager;
using AlteVik;
using KeyPad;
using System.Drawing;
using SerializeableKeyPad;

namespace CL_Works_Pro
{
    public partial class frmKeyPad : Form, AlteVik.AppDefines.IDataTransaction
    {
        #region Members

        /// <summary>
        /// An empty list returns before anything changes. Otherwise m_blModified is set before the
        /// file dialog opens, so cancelling the dialog still leaves the form marked as modified.
        /// </summary>
        private void AddKeyImage(List<CtrlKeyMain> lstKey)
        {
            if (lstKey.Count == 0) return;

            m_blModified = true;

            // Reads the "KEY_SIZE" entry for the current model and type as a Size, with
            // KeypadTools.DEFAULT_CTRL_KEY_SIZE passed as the fallback value.
            Size szKeyImageSize = AlteVik.Extensions.ToType<Size>(KeypadInfo.Get(m_currKeyPadData.Model, m_currKeyPadData.Type, ("KEY_SIZE")), KeypadTools.DEFAULT_CTRL_KEY_SIZE);

            OpenFileDialog ofdPicture = new OpenFileDialog();

            ofdPicture.Filter = "JPEG (*.jpg)|*.jpg|PNG (*.png)|*.png|GIF (*.gif)|*.gif|Bitmap (*.bmp)|*.bmp|All Files (*.*)|*.*";

            if (ofdPicture.ShowDialog() == DialogResult.OK)
            {
                // The file is checked before anything is copied. A rejected file shows an error
                // and returns before the layout is suspended, so no key is touched.
                if (!CheckImageFile(ofdPicture.FileName))
                {
                    MessageBox.Show(AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.KeyPadForm, "MSG_WRONG_IMAGE_ADD", "Wrong image is added in the Keypad"),
                        Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Suspend and resume are reached only on this path, after the dialog was accepted
                // and the file passed the check, so they stay paired.
                SuspendPanelLayout();

                string fileNameOnly = ofdPicture.FileName;
                string thumbnailFileOnly = string.Empty;

                // Both locals are overwritten through the out parameters. Only the returned file
                // name is handed on to the keys; the thumbnail name is not used here.
                CopyKeyImageToImageFolder(ofdPicture.FileName, out fileNameOnly, out thumbnailFileOnly);

                // The file name is given to SetImageLocationToSamePLUNoCtrlKey together with the
                // whole list, instead of being set on each key here.
                SetImageLocationToSamePLUNoCtrlKey(lstKey, fileNameOnly);

                ResumePanelLayout();
            }
        }

        /// <summary>
        /// Removes images from the given keys through AllClearSamePLUNoKeyImage inside one
        /// suspend/resume pair. An empty list leaves m_blModified unchanged.
        /// </summary>
        private void ClearKeyImage(List<CtrlKeyMain> lstKey)
        {
            if (lstKey.Count == 0) return;

            m_blModified = true;

            SuspendPanelLayout();

            AllClearSamePLUNoKeyImage(lstKey);

            ResumePanelLayout();
        }

        /// <summary>
        /// The image editor is sized to the key and seeded with its current image. Only a Yes
        /// result changes the key, and m_blModified is not set by this method.
        /// </summary>
        private void EditKeyImage(CtrlKeyMain key)
        {
            frmImageEditor frm = new frmImageEditor(key.Width, key.Height, key.BackgroundImageLocation);

            if (frm.ShowDialog() == DialogResult.Yes)
            {
                // fileNameOnly starts as the editor's path. For key items other than PLU and
                // Category, the key therefore receives that path as is, with no copy made.
                string fileNameOnly = frm.CurrentFile;
                string thumbnailFileOnly = string.Empty;

                // PLU images and Category images are copied into separate folders, and the out
                // parameter replaces fileNameOnly with the name the copy returns.
                switch (key.NormalKey.Item)
                {
                    case KeyItem.PLU:
                        {
                            CopyKeyImageToImageFolder(frm.CurrentFile, out fileNameOnly, out thumbnailFileOnly);
                        }
                        break;
                    case KeyItem.Category:
                        {
                            CopyCategoryImageToCategoryImageFolder(frm.CurrentFile, out fileNameOnly, out thumbnailFileOnly);
                        }
                        break;
                }

                key.SetImageFile(fileNameOnly);
            }
        }

        /// <summary>
        /// Makes the left, center and right buttons behave as one group: all three are unchecked
        /// first, then btn is checked only when the list holds at least one key. A null list counts
        /// as empty.
        /// </summary>
        private void SetHorizontalAlignButtons(ToolStripButton btn, List<CtrlKeyMain> lstKey)
        {
            btnLeft.Checked = false;
            btnCenter.Checked = false;
            btnRight.Checked = false;

            btn.Checked = ((lstKey == null) || (lstKey.Count == 0)) ? false : true;
        }

        /// <summary>
        /// Same grouping rule for the top, middle and bottom buttons.
        /// </summary>
        private void SetVerticalAlignButtons(ToolStripButton btn, List<CtrlKeyMain> lstKey)
        {
            btnTop.Checked = false;
            btnMiddle.Checked = false;
            btnBottom.Checked = false;

            btn.Checked = ((lstKey == null) || (lstKey.Count == 0)) ? false : true;
        }

        /// <summary>
        /// The style dialog is seeded from the last key in the list, and a dialog is only created
        /// when m_currKeyPadData is a KeyPadData or a KeyPadDataV2.
        /// </summary>
        private void SetKeyStyle(List<CtrlKeyMain> lstKey, bool blShift = false)
        {
            if (lstKey.Count == 0) return;

            frmEditKeyStyle frm = null;

            if (m_currKeyPadData is KeyPadData)
                frm = new frmEditKeyStyle(((KeyPadData)m_currKeyPadData), lstKey.Last());
            else if (m_currKeyPadData is KeyPadDataV2)
                frm = new frmEditKeyStyle(((KeyPadDataV2)m_currKeyPadData), lstKey.Last());

            frm.ShowDialog();

            // The result is read from frm.DialogResult after the modal dialog closes, and only OK
            // applies any change.
            if (frm.DialogResult == DialogResult.OK)
            {
                m_blModified = true;

                foreach (CtrlKeyMain key in lstKey)
                {
                    // Keys with IsMerged set are skipped, so font, colors, text and scale go only
                    // to keys that are not merged.
                    if (!key.IsMerged)
                    {
                        key.NormalKey.FontSize = frm.FontSize;
                        // The dialog returns color choices as keys, which are turned into Color
                        // values through the KeypadTools lookup tables.
                        key.ForeColor = KeypadTools.dicKeyFontColorToColor[frm.FontColor];
                        key.BackgroundColor = KeypadTools.dicKeyBackColorToColor[frm.BackgroundColor];

                        // Text is replaced only when exactly one key is in the list. With several
                        // keys, each keeps its own text while sharing the new style.
                        if (lstKey.Count == 1)
                        {
                            key.NormalKey.Text = frm.strKeyName;
                        }

                        // Font scale is reapplied after the font size changes, so the shown font
                        // matches CurrentScaleFactor.
                        key.ApplyFontScale(this.CurrentScaleFactor);
                    }
                }
            }
        }

        /// <summary>
        /// The clipboard is emptied first, so a cut replaces earlier clipboard contents. Each entry
        /// pairs the key's grid index with the result of key.Clone(), taken before key.Clear() runs
        /// on that key.
        /// </summary>
        private void CutCtrlKey(List<CtrlKeyMain> lstKey)
        {
            m_clipboardCtrlKey.Data.Clear();

            foreach (CtrlKeyMain key in lstKey)
            {
                // The stored index is what PasteCtrlKey later uses to keep the keys' relative
                // layout.
                m_clipboardCtrlKey.Data.Add(new CtrlKeyCopiableData(GetIndexOf(key), key.Clone()));
                key.Clear();
            }

            m_blModified = true;

            ApplyAllCtrlKeyData(m_nCurrCategoryIndex, m_nCurrPageIndex);
        }

        /// <summary>
        /// Fills the clipboard the same way as CutCtrlKey but leaves the keys, m_blModified and
        /// ApplyAllCtrlKeyData untouched.
        /// </summary>
        private void CopyCtrlKey(List<CtrlKeyMain> lstKey)
        {
            m_clipboardCtrlKey.Data.Clear();

            foreach (CtrlKeyMain key in lstKey)
            {
                m_clipboardCtrlKey.Data.Add(new CtrlKeyCopiableData(GetIndexOf(key), key.Clone()));
            }
        }

        /// <summary>
        /// Places each entry at the target index shifted by that entry's offset from the first
        /// entry, so the copied block keeps its shape with the first entry on the target. For
        /// example, entries at (2,1) and (3,1) pasted on a target at (0,4) land at (0,4) and (1,4).
        /// X is the column and Y is the row, as in ctrlKeyArray[Y][X].
        /// </summary>
        private void PasteCtrlKey(CtrlKeyClipboardData data, CtrlKeyMain key)
        {
            Point ptPasteIndex = new Point();

            // The clipboard must hold at least one entry, since First() throws
            // InvalidOperationException on an empty sequence.
            Point ptFirst = data.Data.First().Index;
            Point ptTarget = GetIndexOf(key);

            // The grid comes from the target key's group, so entries land in that group whatever
            // group they were copied from.
            CtrlKeyMain[][] ctrlKeyArray = GetGroupCtrlKeyArray(key.Group);

            float nScaleFactor = this.CurrentScaleFactor;
            // The value indicator follows rdoShowPLU: PLU numbers when it is checked, dept numbers
            // otherwise.
            ValueIndicatorDataType type = (rdoShowPLU.Checked ? ValueIndicatorDataType.PLUNo : ValueIndicatorDataType.DeptNo);

            foreach (CtrlKeyCopiableData copiable in data.Data)
            {
                ptPasteIndex.X = (ptTarget.X + copiable.Index.X) - ptFirst.X;
                ptPasteIndex.Y = (ptTarget.Y + copiable.Index.Y) - ptFirst.Y;

                // Entries that fall outside any edge of the grid are dropped. The order of the
                // clipboard entries decides which key counts as the first one.
                if ((ctrlKeyArray != null) && (ptPasteIndex.X >= 0) && (ptPasteIndex.Y >= 0) && (ctrlKeyArray.Length > ptPasteIndex.Y) && (ctrlKeyArray[ptPasteIndex.Y].Length > ptPasteIndex.X))
                {
                    ctrlKeyArray[ptPasteIndex.Y][ptPasteIndex.X].SetCtrlKey(copiable.CtrlKey);
                    ctrlKeyArray[ptPasteIndex.Y][ptPasteIndex.X].SetValueIndicatorType(type);
                    ctrlKeyArray[ptPasteIndex.Y][ptPasteIndex.X].ApplyFontScale(nScaleFactor);
                }
            }

            // The form is marked modified and the data is applied even when every entry fell
            // outside the grid.
            m_blModified = true;

            ApplyAllCtrlKeyData(m_nCurrCategoryIndex, m_nCurrPageIndex);
        }

        /// <summary>
        /// Asks for confirmation before inserting, since the prompt warns that the last key data on
        /// the page is lost.
        /// </summary>
        private void InsertCtrlKeyOnLeft(CtrlKeyMain key)
        {
            if (MessageBox.Show(this,
                AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.KeyPadForm, "MSG_CONFIRM_LAST_DATA_LOST", "Last KEY DATA in the end of the page will be lost! Continue?"),
                "CL-Works Pro", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                m_blModified = true;

                // ApplyAllCtrlKeyData runs before InsertKeyData. The page is then reloaded from
                // m_currKeyPadData, so the keys show the changed data model.
                ApplyAllCtrlKeyData(m_nCurrCategoryIndex, m_nCurrPageIndex);

                Point ptPasteIndex = GetIndexOf(key);
                // The last argument is true here and false in InsertCtrlKeyOnRight; it is the only
                // difference between the two inserts.
                m_currKeyPadData.InsertKeyData(m_nCurrCategoryIndex, m_nCurrPageIndex, ptPasteIndex.Y, ptPasteIndex.X, true);

                // The reload always targets the Speed group, whichever group the key belongs to.
                LoadCurrentPage(KeyGroup.Speed, m_currKeyPadData, m_nCurrCategoryIndex, m_nCurrPageIndex, CurrentScaleFactor, (rdoShowPLU.Checked ? ValueIndicatorDataType.PLUNo : ValueIndicatorDataType.DeptNo));
            }
        }

        private void InsertCtrlKeyOnRight(CtrlKeyMain key)
        {
            if (MessageBox.Show(this,
                 AlteVik.AppFunctions.GetCaption(AlteVik.AppDefines.AppCaptionCategory.KeyPadForm, "MSG_CONFIRM_LAST_DATA_LOST", "Last KEY DATA in the end of the page will be lost! Continue?"),
                 "CL-Works Pro", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                m_blModified = true;

                ApplyAllCtrlKeyData(m_nCurrCategoryIndex, m_nCurrPageIndex);

                Point ptPasteIndex = GetIndexOf(key);
                // Same sequence as InsertCtrlKeyOnLeft, with false passed as the side flag.
                m_currKeyPadData.InsertKeyData(m_nCurrCategoryIndex, m_nCurrPageIndex, ptPasteIndex.Y, ptPasteIndex.X, false);

                LoadCurrentPage(KeyGroup.Speed, m_currKeyPadData, m_nCurrCategoryIndex, m_nCurrPageIndex, CurrentScaleFactor, (rdoShowPLU.Checked ? ValueIndicatorDataType.PLUNo : ValueIndicatorDataType.DeptNo));
            }
        }

        /// <summary>
        /// Deletes without confirmation. Indices are read from the controls, which are not
        /// repositioned until LoadCurrentPage runs, so each delete uses the position the key had
        /// when the call began.
        /// </summary>
        private void DeleteCtrlKey(List<CtrlKeyMain> lstKey)
        {
            m_blModified = true;
            ApplyAllCtrlKeyData(m_nCurrCategoryIndex, m_nCurrPageIndex);

            Point ptIndex;
            foreach (CtrlKeyMain key in lstKey)
            {
                ptIndex = GetIndexOf(key);
                m_currKeyPadData.DeleteKeyData(m_nCurrCategoryIndex, m_nCurrPageIndex, ptIndex.Y, ptIndex.X);
            }

            LoadCurrentPage(KeyGroup.Speed, m_currKeyPadData, m_nCurrCategoryIndex, m_nCurrPageIndex, CurrentScaleFactor, (rdoShowPLU.Checked ? ValueIndicatorDataType.PLUNo : ValueIndicatorDataType.DeptNo));

            //delete 할 때 선택된 대상이 지워져 CL8000 devDept no setting 가능하게 함. 
            if (m_currKeyPadData.Model == ScaleModel.CL8000)
            {
                // After the reload, SetCurrItemState is called for the last key's grid position.
                // lstKey must not be empty here, since Last() throws on an empty list.
                Point ptLastIndex = GetIndexOf(lstKey.Last());
                SetCurrItemState(m_nCurrCategoryIndex, m_nCurrPageIndex, ptLastIndex, true);
            }
        }

        /// <summary>
        /// Only the left button starts a drag. The start point is kept in screen coordinates so it
        /// can be compared with key rectangles from any panel through RectangleToScreen.
        /// </summary>
        private void pnlMiddle_MouseDown(object sender, MouseEventArgs e)
        {
            m_blIsDrag = (e.Button == MouseButtons.Left);

            Control ctrlHost = sender as Control;
            m_ptStartPoint = ctrlHost.PointToScreen(new Point(e.X, e.Y));
        }

        private void pnlMiddle_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_blIsDrag == true)
            {
                Control ctrlHost = sender as Control;

                // A reversible frame drawn twice in the same place restores the screen, so drawing
                // the old rectangle again erases it before the new one is drawn.
                ControlPaint.DrawReversibleFrame(m_recSelection, this.BackColor, FrameStyle.Dashed);

                Point stopPoint = ctrlHost.PointToScreen(new Point(e.X, e.Y));
                m_recSelection.X = m_ptStartPoint.X;
                m_recSelection.Y = m_ptStartPoint.Y;
                // Width and height go negative when the drag moves up or left.
                // SelectKey(Rectangle) turns them positive again.
                m_recSelection.Width = stopPoint.X - m_ptStartPoint.X;
                m_recSelection.Height = stopPoint.Y - m_ptStartPoint.Y;

                ControlPaint.DrawReversibleFrame(m_recSelection, this.BackColor, FrameStyle.Dashed);
            }
        }

        private void pnlMiddle_MouseUp(object sender, MouseEventArgs e)
        {
            m_blIsDrag = false;
            // This extra draw erases the frame left by the last MouseMove.
            ControlPaint.DrawReversibleFrame(m_recSelection, this.BackColor, FrameStyle.Dashed);

            // Selection runs only when all four values are nonzero, so a click without movement
            // selects nothing here.
            if ((m_recSelection.X != 0) && (m_recSelection.Y != 0) && (m_recSelection.Width != 0) && (m_recSelection.Height != 0))
            {
                SelectKey(m_recSelection);
            }

            // The rectangle is reset so the first erase on the next drag draws over an empty
            // rectangle instead of a stale one.
            m_recSelection.X = 0;
            m_recSelection.Y = 0;
            m_recSelection.Width = 0;
            m_recSelection.Height = 0;
        }

        /// <summary>
        /// When called off the UI thread, the method re-posts itself with BeginInvoke and returns.
        /// It works on the group of the first selected key, so with nothing selected it does
        /// nothing.
        /// </summary>
        private void SelectAllKey()
        {
            if (this.InvokeRequired == true)
            {
                Action act = SelectAllKey;
                this.BeginInvoke(act);
                return;
            }

            if (m_lstSelectedKey.Count == 0)
                return;

            CtrlKeyMain[][] ctrlKeyArray = GetGroupCtrlKeyArray(m_lstSelectedKey.First().Group);

            this.SuspendPanelLayout();
            ClearKeySelection();

            // Every key in that group except merged ones is added. The last one added takes focus
            // and drives the edit buttons and the displayed data.
            foreach (CtrlKeyMain[] key in ctrlKeyArray)
            {
                foreach (CtrlKeyMain ctrlKey in key)
                {
                    if (!ctrlKey.IsMerged)
                    {
                        m_lstSelectedKey.Add(ctrlKey);
                        ctrlKey.IsSelected = true;
                    }
                }
            }

            m_lstSelectedKey.Last().Select();

            this.SetEditButtonAndMenu(m_currKeyPadData, m_lstSelectedKey);
            this.GetDisplayDataFromCtrlKey(m_lstSelectedKey.Last());
            ResumePanelLayout();
        }

        /// <summary>
        /// Wraps a single index in a list and passes it on with the same group and clear flag.
        /// </summary>
        private void SelectKey(Point idxOne, KeyGroup keyGroup, bool blClear)
        {
            SelectKey(new List<Point>() { idxOne }, keyGroup, blClear);
        }

        /// <summary>
        /// Moves to the UI thread with BeginInvoke when needed and ignores KeyGroup.None.
        /// </summary>
        private void SelectKey(List<Point> lstIndex, KeyGroup keyGroup, bool blClear)
        {
            if (this.InvokeRequired == true)
            {
                Action<List<Point>, KeyGroup, bool> act = SelectKey;
                this.BeginInvoke(act, lstIndex, keyGroup, blClear);
                return;
            }

            if (keyGroup == KeyGroup.None)
                return;

            CtrlKeyMain[][] ctrlKeyArray = GetGroupCtrlKeyArray(keyGroup);

            // Selecting in a different group clears the current selection, so m_lstSelectedKey
            // holds keys from one group at a time.
            bool isDiffGroupSelected = ((m_lstSelectedKey.Count > 0) && (m_lstSelectedKey.First().Group != keyGroup));

            this.SuspendPanelLayout();

            if (blClear || isDiffGroupSelected)
            {
                ClearKeySelection();
            }

            // CL7200 Pole&DoubleBody 일 때 합쳐진 Block 중 어느 하나를 선택하면 해당 Block의
            // 왼쪽 상단의 Key를 선택한 효과 구현
            if (((m_currKeyPadData.Model == ScaleModel.CL7200) && (m_currKeyPadData.Type == ScaleType.Pole)) ||
                ((m_currKeyPadData.Model == ScaleModel.CL7200) && (m_currKeyPadData.Type == ScaleType.DoubleBody)))
            {
                // Applies only when exactly one index is passed. If that key's MergeData marks it
                // as Merged, selection is redirected to its MergeParent through a recursive call.
                if (lstIndex.Count == 1)
                {
                    Point ptFirst = lstIndex.First();

                    CtrlKeyMain ctrlKeyFirst = ctrlKeyArray[ptFirst.Y][ptFirst.X];

                    if (ctrlKeyFirst.MergeData == KeypadTools.dicMergyFigure[MergyFigure.Merged])
                    {
                        SelectKey(ctrlKeyFirst.MergeParent, keyGroup, blClear);
                        // This resume balances this call's own suspend. The recursive call runs
                        // its own suspend/resume pair.
                        ResumePanelLayout();
                        return;
                    }
                }
            }

            foreach (Point ptIdx in lstIndex)
            {
                CtrlKeyMain ctrlKey = ctrlKeyArray[ptIdx.Y][ptIdx.X];

                // A key already in the list is not added again, unless it is merged.
                if ((!m_lstSelectedKey.Contains(ctrlKey)) || (ctrlKey.IsMerged))
                {
                    m_lstSelectedKey.Add(ctrlKey);
                    ctrlKey.IsSelected = true;
                }
            }

            this.SetEditButtonAndMenu(m_currKeyPadData, m_lstSelectedKey);
            // With an empty selection, the group's top-left key, ctrlKeyArray[0][0], is shown
            // instead.
            this.GetDisplayDataFromCtrlKey(m_lstSelectedKey.Count > 0 ? m_lstSelectedKey.Last() : ctrlKeyArray[0][0]);

            ResumePanelLayout();
        }

        /// <summary>
        /// Builds a list of grid indices from a screen rectangle and selects them in one group.
        /// </summary>
        private void SelectKey(Rectangle recArea)
        {
            if (recArea.IsEmpty)
                return;

            List<Point> lstSelect = new List<Point>();
            KeyGroup kgSelect = KeyGroup.None;
            CtrlKeyMain[][] ctrlKeyArray = null;

            // A drag from (300,200) to (250,180) arrives as X 300, width -50, Y 200, height -20.
            // It becomes X 250, width 50, Y 180, height 20.
            if (recArea.Width < 0)
            {
                recArea.Width = Math.Abs(recArea.Width);
                recArea.X -= recArea.Width;
            }

            if (recArea.Height < 0)
            {
                recArea.Height = Math.Abs(recArea.Height);
                recArea.Y -= recArea.Height;
            }

            // Panels are tested in the order speed, function, extension, and the first visible one
            // that intersects wins. A drag across two panels therefore selects only in the earlier
            // one.
            if (pnlSpeedKey.Visible && pnlSpeedKey.RectangleToScreen(pnlSpeedKey.ClientRectangle).IntersectsWith(recArea))
            {
                kgSelect = KeyGroup.Speed;
                ctrlKeyArray = m_ArrCtrlSpeedKey;
            }
            else if (pnlFunctionKey.Visible && pnlFunctionKey.RectangleToScreen(pnlFunctionKey.ClientRectangle).IntersectsWith(recArea))
            {
                kgSelect = KeyGroup.Function;
                ctrlKeyArray = m_ArrCtrlFunctionKey;
            }
            else if (pnlExtensionKey.Visible && pnlExtensionKey.RectangleToScreen(pnlExtensionKey.ClientRectangle).IntersectsWith(recArea))
            {
                kgSelect = KeyGroup.Extension;
                ctrlKeyArray = m_ArrCtrlExtensionKey;
            }

            if (ctrlKeyArray == null) return;

            Rectangle recCtrlScreenArea;

            foreach (CtrlKeyMain[] key in ctrlKeyArray)
            {
                foreach (CtrlKeyMain ctrlKey in key)
                {
                    // A key is collected when any part of its screen rectangle meets the drag
                    // area, even a partial overlap.
                    recCtrlScreenArea = ctrlKey.RectangleToScreen(ctrlKey.ClientRectangle);
                    if (recCtrlScreenArea.IntersectsWith(recArea))
                    {
                        lstSelect.Add(GetIndexOf(ctrlKey));
                    }
                }
            }

            if (lstSelect.Count > 0)
                SelectKey(lstSelect, kgSelect, (Control.ModifierKeys != Keys.Control));
        }

        /// <summary>
        /// Each key's IsSelected flag is cleared before the list is emptied, so no key stays marked
        /// after it leaves the list.
        /// </summary>
        private void ClearKeySelection()
        {
            foreach (CtrlKeyMain key in m_lstSelectedKey)
            {
                key.IsSelected = false;
            }
            m_lstSelectedKey.Clear();
        }

        /// <summary>
        /// Empties the three key panels. The m_ArrCtrl key arrays are not touched here.
        /// </summary>
        private void ClearKeyPad()
        {
            pnlSpeedKey.Controls.Clear(true);
            pnlFunctionKey.Controls.Clear(true);
            pnlExtensionKey.Controls.Clear(true);
        }

        /// <summary>
        /// Adds the keys row by row. Location is not set here; DrawCtrlKey or DrawCtrlKey_FixedKey
        /// sets it later.
        /// </summary>
        private void AddCtrlKey(Panel pnlTarget, CtrlKeyMain[][] ctrlKeyArray)
        {
            for (int nRow = 0; nRow < ctrlKeyArray.Length; nRow++)
            {
                for (int nCol = 0; nCol < ctrlKeyArray[nRow].Length; nCol++)
                {
                    CtrlKeyMain ctrlKey = ctrlKeyArray[nRow][nCol];
                    pnlTarget.Controls.Add(ctrlKey);
                }
            }
        }

        /// <summary>
        /// SetCurrentDeptNo runs before the null check, so it runs even when there is no grid to
        /// draw.
        /// </summary>
        private void RefreshCtrlKeyArray(CtrlKeyMain[][] ctrlKeyArray, Size szDefaultKeySize, Size szMargin, float nScaleFactor)
        {
            SetCurrentDeptNo(GetCurrentDeptNo());

            if (ctrlKeyArray == null) return;

            // This holds the number of keys in the first row. Only the first and last rows are
            // compared: equal lengths use the uniform grid, and different lengths center every row
            // through DrawCtrlKey_FixedKey.
            int nDefaultRowCount = ctrlKeyArray[0].Length;
            int nLastRowCount = ctrlKeyArray[ctrlKeyArray.Length - 1].Length;

            if (nDefaultRowCount == nLastRowCount)
            {
                for (int nRow = 0; nRow < ctrlKeyArray.Length; nRow++)
                {
                    for (int nCol = 0; nCol < ctrlKeyArray[nRow].Length; nCol++)
                    {
                        DrawCtrlKey(ctrlKeyArray[nRow][nCol], new Point(nCol, nRow), szDefaultKeySize, szMargin, nScaleFactor);
                    }
                }
            }
            else
            {
                for (int nRow = 0; nRow < ctrlKeyArray.Length; nRow++)
                {
                    for (int rowKeyCount = ctrlKeyArray[nRow].Length, nCol = 0; nCol < rowKeyCount; nCol++)
                    {
                        DrawCtrlKey_FixedKey(ctrlKeyArray[nRow][nCol], new Point(nCol, nRow), szDefaultKeySize, szMargin, nScaleFactor, rowKeyCount, nDefaultRowCount);
                    }
                }
            }
        }

        /// <summary>
        /// Position is (start + (key size + margin) × index) × scale, rounded. With a start of
        /// (10,10), keys 60×50, margin 4×4, column 2, row 1 and scale 1.5, X = (10 + 128) × 1.5 =
        /// 207 and Y = (10 + 54) × 1.5 = 96.
        /// </summary>
        private void DrawCtrlKey(CtrlKeyMain ctrlKey, Point ptIndex, Size szDefaultKeySize, Size szMargin, float nScaleFactor)
        {
            if (ctrlKey == null)
                return;

            ctrlKey.Location = new Point(
                    (int)Math.Round((double)((CTRL_KEY_ARRAY_DRAW_START_POSITION.X + ((szDefaultKeySize.Width + szMargin.Width) * ptIndex.X)) * nScaleFactor)),
                    (int)Math.Round((double)((CTRL_KEY_ARRAY_DRAW_START_POSITION.Y + ((szDefaultKeySize.Height + szMargin.Height) * ptIndex.Y)) * nScaleFactor))
                );

            // For a merge block, DoMerge is called with the figure found from MergeData, with
            // MergyFigure.NxN passed as the fallback.
            if (ctrlKey.IsMergeBlock)
            {
                DoMerge(ptIndex, KeypadTools.dicMergyFigure.FindKeyByValue(ctrlKey.MergeData, MergyFigure.NxN), ctrlKey.Group);
            }

            // Key size is scaled first and then the font, both with the same factor used for the
            // position.
            ctrlKey.ApplyScaleFactor(nScaleFactor);
            ctrlKey.ApplyFontScale(nScaleFactor);
        }

        /// <summary>
        /// Lays out rows whose key count differs from the first row, centering each row within the
        /// first row's width. Unlike DrawCtrlKey, no ApplyScaleFactor or ApplyFontScale call is
        /// made here.
        /// </summary>
        private void DrawCtrlKey_FixedKey(CtrlKeyMain ctrlKey, Point ptIndex, Size szDefaultKeySize, Size szMargin, float nScaleFactor, int rowKeyCount, int defaultRowCount)
        {
            if (ctrlKey == null)
                return;

            int keyHeight = ctrlKey.Size.Height <= 0 ? szDefaultKeySize.Height : ctrlKey.Size.Height;
            // A width of zero or less is derived by spreading the first row's key width over this
            // row's keys. For example, 4 default keys of width 60 in a row of 3 keys gives
            // round(240 / 3) = 80.
            int keyWidth = ctrlKey.Size.Width > 0 ? ctrlKey.Size.Width : (int)Math.Round((float)(szDefaultKeySize.Width * defaultRowCount) / (float)rowKeyCount);

            int effectRowKeyColTotWidth = ((keyWidth * rowKeyCount) + (szMargin.Width * (rowKeyCount - 1)));
            int defaultRowKeyColTotWidth = ((szDefaultKeySize.Width * defaultRowCount) + (szMargin.Width * (defaultRowCount - 1)));

            // Continuing that example with a margin of 4: the default total is 240 + 12 = 252 and
            // this row's total is 240 + 8 = 248, so the row starts 2 pixels to the right. Integer
            // division drops half a pixel when the difference is odd.
            int start_X = CTRL_KEY_ARRAY_DRAW_START_POSITION.X + (defaultRowKeyColTotWidth - effectRowKeyColTotWidth) / 2;
            int start_Y = CTRL_KEY_ARRAY_DRAW_START_POSITION.Y;

            // Rows always advance by the default key height plus margin, whatever this key's own
            // height is.
            for (int nRow = 0; nRow < ptIndex.Y; nRow++)
            {
                start_Y += szDefaultKeySize.Height + szMargin.Height;
            }

            ctrlKey.Location = new Point(
                    (int)Math.Round((double)((start_X + ((keyWidth + szMargin.Width) * ptIndex.X)) * nScaleFactor)),
                    (int)Math.Round((double)(start_Y * nScaleFactor))
                );

            if (ctrlKey.IsMergeBlock)
            {
                DoMerge(ptIndex, KeypadTools.dicMergyFigure.FindKeyByValue(ctrlKey.MergeData, MergyFigure.NxN), ctrlKey.Group);
            }
        }

        /// <summary>
        /// Loads data into the group's grid and then positions it, between ShowLoading/HideLoading
        /// and one layout suspend. KeypadInfo gives the key size and margin, with an empty Size
        /// passed as the fallback.
        /// </summary>
        private void LoadCurrentPage(KeyGroup group, IKeypadData data, int nCurrCategory, int nCurrPage, float nCurrScaleFactor, ValueIndicatorDataType type, int nSpeedKeyIndex = 0)
        {
            if (group == KeyGroup.None) return;

            this.ShowLoading("");
            this.SuspendPanelLayout();

            CtrlKeyMain[][] ctrlKeyArray = GetGroupCtrlKeyArray(group);
            Size szDefaultKeySize = AlteVik.Extensions.ToType<Size>(KeypadInfo.Get(m_currKeyPadData.Model, m_currKeyPadData.Type, ("KEY_SIZE")), new Size());
            Size szMargin = AlteVik.Extensions.ToType<Size>(KeypadInfo.Get(m_currKeyPadData.Model, m_currKeyPadData.Type, ("MARGIN")), new Size());

            LoadCtrlKeyArray(ctrlKeyArray, data, nCurrCategory, nCurrPage, nSpeedKeyIndex);
            RefreshCtrlKeyArray(ctrlKeyArray, szDefaultKeySize, szMargin, this.CurrentScaleFactor);

            this.ResumePanelLayout();
            this.HideLoading();
        }

        /// <summary>
        /// Sets the value indicator type on every key of the grid. A null grid is ignored.
        /// </summary>
        private void ShowItemsOnValueIndicator(CtrlKeyMain[][] arrCtrlKey, ValueIndicatorDataType type)
        {
            if (arrCtrlKey == null) return;

            this.SuspendPanelLayout();

            for (int nRow = 0; nRow < arrCtrlKey.Length; nRow++)
            {
                for (int nCol = 0; nCol < arrCtrlKey[nRow].Length; nCol++)
                {
                    arrCtrlKey[nRow][nCol].SetValueIndicatorType(type);
                }
            }

            this.ResumePanelLayout();
        }

        /// <summary>
        /// Grid row and column map directly to the row and column passed to GetKeyData for the
        /// given category and page.
        /// </summary>
        private void LoadCtrlKeyArray(CtrlKeyMain[][] arrCtrlKey, IKeypadData data, int nCategory, int nPage, int nSpeedKeyIndex = 0)
        {
            for (int nRow = 0; nRow < arrCtrlKey.Length; nRow++)
            {
                for (int nCol = 0; nCol < arrCtrlKey[nRow].Length; nCol++)
                {
                    LoadCtrlKey(arrCtrlKey[nRow][nCol], data.GetKeyData(nCategory, nPage, nRow, nCol));
                }
            }
        }

        /// <summary>
        /// Reads the department number once, fills the key from keyData, and then derives the key
        /// text from its item type.
        /// </summary>
        private void LoadCtrlKey(CtrlKeyMain currentKey, IKeyData keyData)
        {
            int nDeptNo = this.GetCurrentDeptNo();

            currentKey.SetCtrlKey(keyData);

            switch (currentKey.NormalKey.Item)
            {
                case KeyItem.PLU:
                    {
                        // Stored text takes precedence; the PLU name is looked up by department
                        // and PLU number only when the text is empty.
                        if (string.IsNullOrEmpty(currentKey.NormalKey.Text))
                        {
                            currentKey.NormalKey.Text = GetPLUNameByDeptNoAndPLUNo(nDeptNo, (currentKey.NormalKey.Value != 0) ? currentKey.NormalKey.Value : 0);
                        }

                        // The shift text is filled only when the shift item is also a PLU and has
                        // no text.
                        if (currentKey.ShiftKey.Item == KeyItem.PLU && string.IsNullOrEmpty(currentKey.ShiftKey.Text))
                        {
                            currentKey.ShiftKey.Text = GetPLUNameByDeptNoAndPLUNo(nDeptNo, (currentKey.ShiftKey.Value != 0) ? currentKey.ShiftKey.Value : 0);
                        }

						// For CL7200 and CL8000, the image is set from the department and PLU
						// number lookup after SetCtrlKey has filled the key.
						if ((this.m_currKeyPadData.Model == ScaleModel.CL7200) || (this.m_currKeyPadData.Model == ScaleModel.CL8000))
						{
							currentKey.ApplyScaleFactor(this.CurrentScaleFactor);
							currentKey.SetImageFile(GetImageLocationByDeptNoAndPLUNo(nDeptNo, currentKey.NormalKey.Value));
                        }
                    }
                    break;
				// These items always take their caption from GetFunctionCaption, which overwrites
				// any stored text.
				case KeyItem.General:
				case KeyItem.Pay:
				case KeyItem.Currency:
				case KeyItem.Tare:
				case KeyItem.Individuality:
				case KeyItem.Label:
				case KeyItem.SpecialUse:
					{
						currentKey.NormalKey.Text = KeypadTools.GetFunctionCaption(currentKey.NormalKey.Item, currentKey.NormalKey.Value);
					}
					break;
                // Clerk keys keep stored text and fall back to the function caption only when it
                // is empty.
                case KeyItem.Clerk:
                    {
                        currentKey.NormalKey.Text = string.IsNullOrEmpty(currentKey.NormalKey.Text) ? KeypadTools.GetFunctionCaption(currentKey.NormalKey.Item, currentKey.NormalKey.Value) : currentKey.NormalKey.Text;
                    }
                    break;
                case KeyItem.Category:
                    {
                        if (m_currKeyPadData.Model == ScaleModel.CL7200)
                        {
                            // Category values are one-based: a Value of 3 reads GetCategory(2).
                            // This path runs only for CL7200 and needs a KeyPadDataV2, otherwise
                            // the cast throws. For other models the key keeps what SetCtrlKey gave
                            // it.
                            SerializableCategoryData category = ((KeyPadDataV2)m_currKeyPadData).GetCategory(currentKey.NormalKey.Value - 1);

                            if (category != null)
                            {
                                currentKey.ApplyScaleFactor(this.CurrentScaleFactor);
                                currentKey.SetImageFile(GetCategoryImageFileLocation(category.ImageName));

                                if (string.IsNullOrEmpty(currentKey.NormalKey.Text))
                                {
                                    currentKey.NormalKey.Text = GetDeptNameByCode(currentKey.NormalKey.Value);
                                }
                            }
                        }
                    }
                    break;
                case KeyItem.None:
                default:
                    {
                        // KeyItem.None and any item not listed above get empty text.
                        currentKey.NormalKey.Text = string.Empty;
                    }
                    break;
            }

            // Since && binds tighter than ||, the last clause is read as a KeyPadData whose Model
            // is CL8000. The indicator is set only for that case and for the two CL7200
            // self-service cases.
            if ((m_currKeyPadData is KeyPadData && ((KeyPadData)m_currKeyPadData).IsCL7200Self) ||
                (m_currKeyPadData is KeyPadDataV2 && ((KeyPadDataV2)m_currKeyPadData).Model == ScaleModel.CL7200 && ((KeyPadDataV2)m_currKeyPadData).Type == ScaleType.CL7200_Self_Alphabet_8x4) ||
                m_currKeyPadData is KeyPadData && ((KeyPadData)m_currKeyPadData).Model == ScaleModel.CL8000)
            {
                currentKey.SetValueIndicatorType(rdoShowPLU.Checked ? ValueIndicatorDataType.PLUNo : ValueIndicatorDataType.DeptNo);
            }
        }

        /// <summary>
        /// Creates a grid of nArrayHeight rows by nArrayWidth columns and fills only cells 0 to 3
        /// of row 0 from special key data 0 to 3. This needs a width of at least 4 and data that is
        /// a KeyPadData, or the cast throws. DrawCtrlKey and DrawCtrlKey_FixedKey return early for
        /// null cells.
        /// </summary>
        private CtrlKeyMain[][] GenerateFunctionCtrlKeyArray(IKeypadData data, int nArrayWidth, int nArrayHeight)
        {
            CtrlKeyMain[][] ctrlKeyArray = KeypadTools.CreateJaggedArray<CtrlKeyMain[][]>(nArrayHeight, nArrayWidth);

            ctrlKeyArray[0][0] = GenerateCtrlKey(((KeyPadData)data).GetSpecialKeyData(0), KeyGroup.Function, data.Model, data.Type);
            ctrlKeyArray[0][1] = GenerateCtrlKey(((KeyPadData)data).GetSpecialKeyData(1), KeyGroup.Function, data.Model, data.Type);
            ctrlKeyArray[0][2] = GenerateCtrlKey(((KeyPadData)data).GetSpecialKeyData(2), KeyGroup.Function, data.Model, data.Type);
            ctrlKeyArray[0][3] = GenerateCtrlKey(((KeyPadData)data).GetSpecialKeyData(3), KeyGroup.Function, data.Model, data.Type);

            return ctrlKeyArray;
        }

        #endregion Members

    }
}

/*
 * Holds all label elements and carries out editor commands on them. Commands cover adding,
 * selecting by click, rubber band or cycling, moving, resizing, alignment and size matching,
 * z-order, deletion, and undo and redo. m_arrList is both the store and the paint order with index
 * 0 first, so later elements appear on top and win click tests. Selection lives in each element's
 * Selected flag, with m_selEle as the current element and m_arrSelRect as its handles. storeDo
 * records update, insert and delete entries with element copies in an UndoBuffer, and Undo and
 * Redo replay them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace CL_Works_Pro_LabelEditor
{
    public class Shapes
    {
        /// <summary>
        /// Untyped list that must hold only Ele; every foreach here casts each item to Ele and
        /// throws on anything else.
        /// </summary>
        public ArrayList m_arrList;
        /// <summary>
        /// Handles around selected elements. It is null after Deselect, after a click on empty
        /// space and after MultiSelect, until DrawSelected rebuilds it.
        /// </summary>
        public List<AbstractSel> m_arrSelRect;
        /// <summary>
        /// Single current element, used by BringToFront, SendToBack and SetNextSelect; it can be
        /// null while other elements are still selected.
        /// </summary>
        public Ele m_selEle;
        private UndoBuffer undoB;

        public Shapes()
        {
            m_arrList = new ArrayList();
            InitUndoBuff();
        }

        public void InitUndoBuff()
        {
            undoB = new UndoBuffer(50); //undo, redo 50번
        }

        /// <summary>
        /// Offsets are passed on unchanged; each element measures them from its own start box, so
        /// they are totals since the last endMove.
        /// </summary>
        public void move(int dx, int dy)
        {
            foreach (Ele e in m_arrList)
            {
                if (e.Selected)
                {
                    e.move(dx, dy);
                }
            }
        }

        /// <summary>
        /// Uses two passes: the first finds the smallest X among selected elements, and the second
        /// moves each selected element so its left edge sits there. With nothing selected nothing
        /// changes. Start boxes and undo entries are not updated here.
        /// </summary>
        public void SetAlignLeft()
        {
            int left = 0;
            int nCount = 0;
            foreach (Ele e in m_arrList)
            {
                if (e.Selected)
                {
                    if (nCount == 0)
                    {
                        left = e.getX();
                    }
                    else
                    {
                        if (left > e.getX())
                            left = e.getX();
                    }
                    nCount++;
                }
            }
            foreach (Ele e in m_arrList)
            {
                if (e.Selected)
                {
                    e.SetAlignLeft(left);
                }
            }
        }
        /// <summary>
        /// Same two-pass scheme using the largest X1, so every selected right edge lines up with
        /// the rightmost one.
        /// </summary>
        public void SetAlignRight()
        {
            int right = 0;
            int nCount = 0;
            foreach (Ele e in m_arrList)
            {
                if (e.Selected)
                {
                    if (nCount == 0)
                    {
                        right = e.getX1();
                    }
                    else
                    {
                        if (right < e.getX1())
                            right = e.getX1();
                    }
                    nCount++;
                }
            }
            foreach (Ele e in m_arrList)
            {
                if (e.Selected)
                {
                    e.SetAlignRight(right);
                }
            }
        }
        /// <summary>
        /// The centre comes from the first selected element in list order, not from the span of all
        /// selected ones. If that element spans 100 to 200, every selected element is centred on
        /// 150.
        /// </summary>
        public void SetAlignCenter()
        {
            int center = 0;
            int nCount = 0;
            foreach (Ele e in m_arrList)
            {
                if (e.Selected)
                {
                    if (nCount == 0)
                    {
                        center = e.getX() + (e.getX1() - e.getX()) / 2;
                    }
                    e.SetAlignCenter(center);
                    nCount++;
                }
            }
        }
        /// <summary>
        /// Same two-pass scheme as SetAlignLeft using the smallest Y.
        /// </summary>
        public void SetAlignTop()
        {
            int top = 0;
            int nCount = 0;
            foreach (Ele e in m_arrList)
            {
                if (e.Selected)
                {
                    if (nCount == 0)
                    {
                        top = e.getY();
                    }
                    else
                    {
                        if (top > e.getY())
                            top = e.getY();
                    }
                    nCount++;
                }
            }
            foreach (Ele e in m_arrList)
            {
                if (e.Selected)
                {
                    e.SetAlignTop(top);
                }
            }
        }
        /// <summary>
        /// Aligns every selected bottom edge to the largest Y1 among them.
        /// </summary>
        public void SetAlignBottom()
        {
            int bottom = 0;
            int nCount = 0;
            foreach (Ele e in m_arrList)
            {
                if (e.Selected)
                {
                    if (nCount == 0)
                    {
                        bottom = e.getY1();
                    }
                    else
                    {
                        if (bottom < e.getY1())
                            bottom = e.getY1();
                    }
                    nCount++;
                }
            }
            foreach (Ele e in m_arrList)
            {
                if (e.Selected)
                {
                    e.SetAlignBottom(bottom);
                }
            }
        }
        /// <summary>
        /// The middle comes from the first selected element in list order, as in SetAlignCenter.
        /// </summary>
        public void SetAlignMiddle()
        {
            int middle = 0;
            int nCount = 0;
            foreach (Ele e in m_arrList)
            {
                if (e.Selected)
                {
                    if (nCount == 0)
                    {
                        middle = e.getY() + (e.getY1() - e.getY()) / 2;
                    }
                    e.SetAlignMiddle(middle);
                    nCount++;
                }
            }
        }
        /// <summary>
        /// Centres each selected element on the given x, then endMove commits the new start boxes
        /// and records an update per element.
        /// </summary>
        public void SetAlignHCenter(int x)
        {
            foreach (Ele e in m_arrList)
            {
                if (e.Selected)
                {
                    e.SetAlignHCenter(x);
                }
            }
            endMove();
        }
        public void SetAlignVCenter(int y)
        {
            foreach (Ele e in m_arrList)
            {
                if (e.Selected)
                {
                    e.SetAlignVCenter(y);
                }
            }
            endMove();
        }
        /// <summary>
        /// The first selected element's width is applied to all selected elements, itself included,
        /// and then committed with endMove.
        /// </summary>
        public void SetSameWidth()
        {
            int nWidth = 0;
            int nCount = 0;
            foreach (Ele e in m_arrList)
            {
                if (e.Selected)
                {
                    if (nCount == 0)
                    {
                        nWidth = e.getX1() - e.getX();
                    }
                    e.SetSameWidth(nWidth);
                    nCount++;
                }
            }
            endMove();
        }
        public void SetSameHeight()
        {
            int nHeight = 0;
            int nCount = 0;
            foreach (Ele e in m_arrList)
            {
                if (e.Selected)
                {
                    if (nCount == 0)
                    {
                        nHeight = e.getY1() - e.getY();
                    }
                    e.SetSameHeight(nHeight);
                    nCount++;
                }
            }
            endMove();
        }
        public void SetSameAll()
        {
            int nWidth = 0;
            int nHeight = 0;
            int nCount = 0;
            foreach (Ele e in m_arrList)
            {
                if (e.Selected)
                {
                    if (nCount == 0)
                    {
                        nWidth = e.getX1() - e.getX();
                        nHeight = e.getY1() - e.getY();
                    }
                    e.SetSameAll(nWidth, nHeight);
                    nCount++;
                }
            }
            endMove();
        }
        /// <summary>
        /// Clears every selection and picks the element after the last selected one, wrapping to
        /// index 0. With 3 elements, selecting index 0 moves to 1, and selecting index 2 gives 3,
        /// which is past the end, so it wraps to 0. With nothing selected, index 0 is taken.
        /// </summary>
        public void SetNextSelect()
        {
            m_arrSelRect = null;
            m_selEle = null;
            int nCount = 0;
            int nSelectedIndex = 0;
            foreach (Ele e in m_arrList)
            {
                if (e.Selected)
                {
                    e.Selected = false;
                    e.Deselect();
                    nSelectedIndex = nCount + 1;
                }
                nCount++;
            }
            // An empty list ends with no selection and no handles.
            if (m_arrList.Count == 0)
            {
                m_selEle = null;
            }
            else if ((m_arrList.Count > 0 && nSelectedIndex == 0) || m_arrList.Count < nSelectedIndex + 1)
            {
                m_selEle = (Ele)m_arrList[0];
            }
            else
            {
                m_selEle = (Ele)m_arrList[nSelectedIndex];
            }
            if (m_selEle != null)
            {
                m_selEle.Selected = true;
                m_selEle.Select();
                SelectRectAlone(m_selEle);
            }
        }

        // 선택 화살표들 이동
        public void moveSelRect(int dx, int dy)
        {
            // m_arrSelRect must not be null here, because foreach over null throws
            // NullReferenceException.
            foreach (AbstractSel asr in m_arrSelRect)
            {
                asr.move(dx, dy);
            }
        }
        // 선택 화살표들 생성
        private void SelectRectAlone(Ele e)
        {
            // Replaces the handle list with one SelRect for e.
            AbstractSel sr = new SelRect(e);
            m_arrSelRect = new List<AbstractSel>();
            m_arrSelRect.Add(sr);
        }

        /// <summary>
        /// Forwards the total offset and handle name to each selected element, which clamps its own
        /// box.
        /// </summary>
        public void redim(int dx, int dy, string redimSt)
        {
            foreach (Ele e in m_arrList)
            {
                if (e.Selected)
                {
                    e.redim(dx, dy, redimSt);
                }
            }
        }

        // 선택 화살표들 리딤(크기조정)
        public void redimSelRect(int dx, int dy, string redimSt)
        {
            // Needs a non-null m_arrSelRect, as moveSelRect does.
            foreach (AbstractSel asr in m_arrSelRect)
            {
                asr.redim(dx, dy, redimSt);
            }
        }

        /// <summary>
        /// Commits each selected element: endMoveRedim takes the new start box, then storeDo
        /// records one update entry for that element.
        /// </summary>
        public void endMove()
        {
            foreach (Ele e in m_arrList)
            {
                if (e.Selected)
                {
                    e.endMoveRedim();
                    storeDo("U", e);
                }
            }
        }
        /// <summary>
        /// Records an update for each selected element without touching geometry.
        /// </summary>
        public void Propertychanged()
        {
            foreach (Ele e in m_arrList)
            {
                if (e.Selected)
                {
                    storeDo("U", e);
                }
            }
        }
        public bool UndoEnabled()
        {
            return undoB.unDoable();
        }
        public bool RedoEnabled()
        {
            return undoB.unRedoable();
        }
        /// <summary>
        /// Builds an entry holding the live element, a copy of its current state as the after
        /// state, and a copy of undoEle as the before state. The before state is null when the
        /// element has no undoEle yet, as for a freshly added element. undoEle is then refreshed
        /// with another copy, which becomes the before state of the next entry.
        /// </summary>
        public void storeDo(string option, Ele e)
        {
            Ele oldEle = null;
            Ele newEle;
            if (e.undoEle != null)
            {
                oldEle = e.undoEle.Copy();
            }
            newEle = e.Copy();

            buffEle be = new buffEle(e, newEle, oldEle, option);
            undoB.add2Buff(be);
            e.undoEle = e.Copy();
        }
        public void Undo()
        {
            // Each call takes one entry, so undoing n element changes takes n calls.
            buffEle be = (buffEle)undoB.Undo();
            if (be != null)
            {
                switch (be.op)
                {
                    case "U":
                        // Restores the before copy into the same live element object, so
                        // references held elsewhere stay valid. An update entry needs a non-null
                        // oldE; storeDo takes it from undoEle, which Select and any earlier
                        // storeDo set.
                        be.objRef.CopyFrom(be.oldE);
                        break;
                    case "I":
                        m_arrList.Remove(be.objRef);
                        break;
                    case "D":
                        // The element returns at the end of the list, on top of the others, not at
                        // its former index.
                        m_arrList.Add(be.objRef);
                        break;
                }
            }
        }
        public void Redo()
        {
            buffEle be = (buffEle)undoB.Redo();
            if (be != null)
            {
                switch (be.op)
                {
                    case "U":
                        // Applies the after copy recorded by storeDo.
                        be.objRef.CopyFrom(be.newE);
                        break;
                    case "I":
                        m_arrList.Add(be.objRef);
                        break;
                    case "D":
                        m_arrList.Remove(be.objRef);
                        break;
                }
            }
        }

        /// <summary>
        /// Clears the selection, adds the element on top and records an insert. The insert has no
        /// before copy because the new element has no undoEle yet. The element is then made the
        /// only selection, and Select refreshes its undo baseline.
        /// </summary>
        public void AddLine(int x, int y, int x1, int y1, PropertyBoxLine propertyBoxLine)
        {
            Deselect();
            Ele e = new CPRLine(x, y, x1, y1, propertyBoxLine);
            m_arrList.Add(e);
            storeDo("I", e);
            SelectRectAlone(e);
            m_selEle = e;
            m_selEle.Select();
        }

        public void AddRect(int x, int y, int x1, int y1, PropertyBoxLine propertyBoxLine)
        {
            Deselect();
            Ele e = new CPRRect(x, y, x1, y1, propertyBoxLine);
            m_arrList.Add(e);
            storeDo("I", e);
            SelectRectAlone(e);
            m_selEle = e;
            m_selEle.Select();
        }

        public void AddString(int x, int y, int x1, int y1, PropertyString propertyString)
        {
            Deselect();
            Ele e = new CPRString(x, y, x1, y1, propertyString);
            m_arrList.Add(e);
            storeDo("I", e);
            SelectRectAlone(e);
            m_selEle = e;
            m_selEle.Select();
        }

        /// <summary>
        /// Follows the same sequence as AddLine; the CPRBarcode constructor has already marked the
        /// element Selected.
        /// </summary>
        public void AddBarcode(int x, int y, int x1, int y1, PropertyBarcode propertyBarcode)
        {
            Deselect();
            Ele e = new CPRBarcode(x, y, x1, y1, propertyBarcode);
            m_arrList.Add(e);
            storeDo("I", e);
            SelectRectAlone(e);
            m_selEle = e;
            m_selEle.Select();
        }

        public void AddImage(int x, int y, int x1, int y1, PropertyImage propertyImage)
        {
            Deselect();
            Ele e = new CPRImage(x, y, x1, y1, propertyImage);
            m_arrList.Add(e);
            storeDo("I", e);
            SelectRectAlone(e);
            m_selEle = e;
            m_selEle.Select();
        }

        public void DrawUnselected(Graphics g, int dx, int dy, float zoom)
        {
            // Scales all later drawing through g by 10 on top of zoom.
            g.PageScale = 10.0f;
            foreach (Ele e in m_arrList)
            {
                // Selected elements are left to DrawSelected.
                if (!e.Selected)
                {
                    e.Draw(g, dx, dy, zoom);
                }
            }
        }

        /// <summary>
        /// Draws selected elements and rebuilds m_arrSelRect with one SelRect each. It returns
        /// null, not an empty list, when nothing is selected, and leaves m_arrSelRect null then.
        /// The page scale is not set here.
        /// </summary>
        public List<Ele> DrawSelected(Graphics g, int dx, int dy, float zoom)
        {
            List<Ele> arrSEle = null;
            m_arrSelRect = null;
            foreach (Ele e in m_arrList)
            {
                if (e.Selected)
                {
                    e.Draw(g, dx, dy, zoom);
                    if (arrSEle == null)
                        arrSEle = new List<Ele>();
                    arrSEle.Add(e);
                    if (m_arrSelRect == null)
                        m_arrSelRect = new List<AbstractSel>();
                    AbstractSel sr = new SelRect(e);
                    sr.Draw(g, dx, dy, zoom);

                    m_arrSelRect.Add(sr);
                }
            }
            return arrSEle;
        }

        /// <summary>
        /// Clears only the flags; each element's Deselect method is not called.
        /// </summary>
        public void Deselect()
        {
            foreach (Ele e in m_arrList)
            {
                e.Selected = false;
            }
            m_selEle = null;
            m_arrSelRect = null;
        }

        /// <summary>
        /// Moving m_selEle to the end paints it last and makes it win click tests; other selected
        /// elements stay in place. The change is not recorded for undo.
        /// </summary>
        public void BringToFront()
        {
            if (m_selEle != null)
            {
                m_arrList.Remove(m_selEle);
                m_arrList.Add(m_selEle);
            }
        }

        /// <summary>
        /// Index 0 paints first, under everything else, and the selection is cleared afterwards.
        /// </summary>
        public void SendToBack()
        {
            if (m_selEle != null)
            {
                m_arrList.Remove(m_selEle);
                m_arrList.Insert(0, m_selEle);
                Deselect();
            }
        }

        public void RemoveItemSelected()
        {
            // Elements are collected first because removing items from an ArrayList inside a
            // foreach over it throws InvalidOperationException.
            ArrayList arrTemp = new ArrayList();
            foreach (Ele e in m_arrList)
            {
                if (e.Selected)
                {
                    arrTemp.Add(e);
                }
            }

            if (m_selEle != null)
            {
                m_selEle = null;
                m_arrSelRect = null;
            }
            foreach (Ele e in arrTemp)
            {
                m_arrList.Remove(e);
                // Each removed element gets its own delete entry, so restoring n deleted elements
                // takes n Undo calls.
                storeDo("D", e);
            }
        }

        // 클릭해서 그 위치가 Ele위에 있으면 선택
        public void click(int x, int y, bool isMulti = false)
        {
            // Every element is tested, so when several contain the point the last one in list
            // order, the topmost, is chosen. Without isMulti all others are deselected. With
            // isMulti earlier selections stay, but only the hit element gets a handle until
            // DrawSelected rebuilds the list.
            m_arrSelRect = null;
            m_selEle = null;
            foreach (Ele e in m_arrList)
            {
                if (!isMulti)
                {
                    e.Selected = false;
                    e.Deselect();
                }
                if (e.Contains(x, y))
                {
                    m_selEle = e;
                }
            }

            if (m_selEle != null)
            {
                m_selEle.Selected = true;
                m_selEle.Select();
                SelectRectAlone(m_selEle);
            }

        }
        /// <summary>
        /// Selects every element whose box overlaps the band, touching edges included. Each
        /// element's corners are put in order first; the band itself is used as given. With band
        /// (0,0)-(50,50), an element at (40,40)-(100,100) is selected. m_selEle ends as the last
        /// overlapping element, and no handles are built here.
        /// </summary>
        public void MultiSelect(int startX, int startY, int endX, int endY)
        {
            m_arrSelRect = null;
            m_selEle = null;
            foreach (Ele e in m_arrList)
            {
                e.Selected = false;
                e.Deselect();

                int eX = e.getX();
                int eX1 = e.getX1();
                int eY = e.getY();
                int eY1 = e.getY1();

                int nTemp = 0;
                if (eX > eX1)
                {
                    nTemp = eX;
                    eX = eX1;
                    eX1 = nTemp;
                }
                if (eY > eY1)
                {
                    nTemp = eY;
                    eY = eY1;
                    eY1 = nTemp;
                }
                if (eX <= endX && eX1 >= startX && eY <= endY && eY1 >= startY)
                {
                    m_selEle = e;
                    e.Selected = true;
                    e.Select();
                }
            }

        }
    }
}

/*
 * Builds the selection overlay for an element: the constructor copies the element's bounds, origin
 * coordinates and shape flags, and subclasses fill the handles list with Handle objects. Moving or
 * resizing the selection goes to the base Ele logic first and then calls rePosition on every
 * handle so the handles follow the new bounds. isOver tells the caller which handle, if any, lies
 * under a point. Draw paints only the visible handles.
 */
using System;
using System.Collections;
using System.Drawing;

namespace CL_Works_Pro_LabelEditor
{
    public abstract class AbstractSel : Ele
    {
        protected ArrayList handles;

        public AbstractSel(Ele el)
        {
            X = el.getX();
            Y = el.getY();
            X1 = el.getX1();
            Y1 = el.getY1();
            Selected = false;
            originX = el.getOriginX();
            originX1 = el.getOriginX1();
            originY = el.getOriginY();
            originY1 = el.getOriginY1();
            IsRotation = el.IsRotation;
            IsGroup = el.IsGroup;
            IsLine = el.IsLine;
            IsHLine = el.IsHLine;
            IsVLine = el.IsVLine;
            handles = new ArrayList();

            // For a horizontal line both Y values become their integer midpoint (Y=10, Y1=15 gives
            // 12 for both), so the selection has zero height; vertical lines get the same
            // treatment on X.
            if (IsHLine)
            {
                Y = (Y + Y1) / 2;
                Y1 = Y;
            }
            if (IsVLine)
            {
                X = (X + X1) / 2;
                X1 = X;
            }
        }

        public override void endMoveRedim()
        {
            base.endMoveRedim();
            foreach (Handle h in handles)
            {
                h.endMoveRedim();
            }
        }

        public override void move(int x, int y)
        {
            base.move(x, y);
            foreach (Handle h in handles)
            {
                h.rePosition(this);
            }
        }

        /// <summary>
        /// The first handle that contains the point wins and its op code is returned, and later
        /// handles are not tested. A point on no handle gives "C" if Contains reports it, otherwise
        /// "NO".
        /// </summary>
        public String isOver(int x, int y)
        {
            String res;
            foreach (Handle h in handles)
            {
                res = h.isOver(x, y);
                if (res != "") return res;
            }
            if (Contains(x, y))
                return "C";
            else
                return "NO";
        }

        public override void Select()
        {
            this.undoEle = Copy(false, false);
        }

        public override void redim(int x, int y, string redimSt)
        {
            base.redim(x, y, redimSt);
            foreach (Handle h in handles)
            {
                h.rePosition(this);
            }
        }

        public override void Draw(Graphics g, int dx, int dy, float zoom)
        {
            foreach (Handle h in handles)
            {
                if (h.visible)
                {
                    h.Draw(g, dx, dy, zoom);
                    // The line flags are copied after the handle has drawn, so a change to IsHLine
                    // or IsVLine reaches the handle only on the next Draw.
                    h.IsHLine = IsHLine;
                    h.IsVLine = IsVLine;
                }
            }
        }
    }
}

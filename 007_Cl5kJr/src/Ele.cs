/*
 * Provides the base for every element on the label canvas, holding each element's box and the
 * editing state that Shapes drives. move and redim compute new coordinates from a start snapshot
 * plus a total offset, and endMoveRedim takes a new snapshot when a gesture ends. Rotated elements
 * also keep an origin box in unrotated orientation, which Draw, Contains and endMoveRedim use to
 * derive the drawn size. Subclasses override drawing, copying and property access; the defaults
 * here do nothing or return null.
 */
using System;
using System.Drawing;

namespace CL_Works_Pro_LabelEditor
{
    // 추상클래스(abstract), 개체 만들 수 없고, 하위클래스로 만들어야 함.
    public abstract class Ele
    {
        /// <summary>
        /// Current box: (X,Y) and (X1,Y1) are opposite corners. For ordinary boxes redim keeps X1
        /// &gt; X and Y1 &gt; Y; lines and rotated elements are not held to this.
        /// </summary>
        protected int X;
        protected int Y;
        protected int X1;
        protected int Y1;
        /// <summary>
        /// Reference box for rotated elements, kept in unrotated orientation. The drawn size is its
        /// difference from the current box plus its own extent.
        /// </summary>
        protected int originX;
        protected int originY;
        protected int originX1;
        protected int originY1;

        public bool Selected; // 선택되었는지 상태 체크
        public bool IsGroup;
        public bool IsRotation;
        public bool IsLine;
        public bool IsHLine;
        public bool IsVLine;
        public Define.FieldType fieldType;

        /// <summary>
        /// Box captured by endMoveRedim; move and redim measure their offsets from it.
        /// </summary>
        protected int startX;
        protected int startY;
        protected int startX1;
        protected int startY1;

        /// <summary>
        /// Snapshot of the last recorded state, set by Select and storeDo. It supplies the before
        /// state of the next update entry.
        /// </summary>
        public Ele undoEle;

        public virtual void Draw(Graphics g, int dx, int dy, float zoom) { }
        public virtual void Select() { }
        public virtual void Deselect() { }
        public virtual void CopyFrom(Ele ele) { }
        public virtual Ele Copy(bool blPressKey = false, bool blClickButtonOfToolBar = false) { return null; }

        public int getX()
        {
            return X;
        }
        public int getY()
        {
            return Y;
        }
        public int getX1()
        {
            return X1;
        }
        public int getY1()
        {
            return Y1;
        }
        public int getOriginX()
        {
            return originX;
        }
        public int getOriginY()
        {
            return originY;
        }
        public int getOriginX1()
        {
            return originX1;
        }
        public int getOriginY1()
        {
            return originY1;
        }

        public virtual object GetPropertyData()
        {
            return null;
        }
        public virtual void SetPropertyData(object property)
        {

        }

        /// <summary>
        /// Copies geometry only: the current, start and origin boxes. Selection, rotation and line
        /// flags, fieldType and the property object stay as they are on the target.
        /// </summary>
        protected void copyStdProp(Ele from, Ele to)
        {
            to.X = from.X;
            to.X1 = from.X1;
            to.Y = from.Y;
            to.Y1 = from.Y1;
            to.startX = from.startX;
            to.startX1 = from.startX1;
            to.startY = from.startY;
            to.startY1 = from.startY1;
            to.originX = from.originX;
            to.originX1 = from.originX1;
            to.originY = from.originY;
            to.originY1 = from.originY1;
        }

        /// <summary>
        /// Truncates the Euclidean distance toward zero: (0,0) to (3,4) gives 5, and (0,0) to (1,1)
        /// gives 1.
        /// </summary>
        protected int Dist(int x, int y, int x1, int y1)
        {
            return (int)Math.Sqrt(Math.Pow(x - x1, 2) + Math.Pow(y - y1, 2));
        }

        public virtual bool Contains(int x, int y)
        {
            // A line is hit when the distances to its two ends add up to less than its length plus
            // 1. For line (0,0)-(100,0), the point (50,10) gives 50+50=100, under 101, so it is a
            // hit; (50,11) gives 51+51=102, a miss.
            if (IsLine)
            {
                int dist = Dist(x, y, X, Y) + Dist(x, y, X1, Y1);
                int lineDist = Dist(X1, Y1, X, Y) + 1;

                return (dist < lineDist);
            }
            bool bRet;
            // Rotated elements are tested with width and height swapped. Rectangle.Contains
            // includes the left and top edges but not the right and bottom.
            if (!IsRotation)
            {
                bRet = new Rectangle(X, Y, X1 - X, Y1 - Y).Contains(x, y);
            }
            else
            {
                bRet = new Rectangle(X, Y, Y1 - Y, X1 - X).Contains(x, y);
            }
            return bRet;
        }

        /// <summary>
        /// Subtracts the offset from the start box, so repeated calls during one drag replace each
        /// other rather than add up. A positive x moves the element left.
        /// </summary>
        public virtual void move(int x, int y)
        {
            X = startX - x;
            Y = startY - y;
            X1 = startX1 - x;
            Y1 = startY1 - y;
        }

        /// <summary>
        /// Each alignment keeps the element's size and moves only its position along one axis.
        /// </summary>
        public virtual void SetAlignLeft(int x)
        {
            int param = X1 - X;
            X = x;
            X1 = X + param;
        }
        public virtual void SetAlignRight(int x1)
        {
            int param = X1 - X;
            X = x1 - param;
            X1 = x1;
        }
        /// <summary>
        /// Uses integer halving: width 101 with x=200 gives X=150 and X1=251.
        /// </summary>
        public virtual void SetAlignCenter(int x)
        {
            int param = X1 - X;
            X = x - param / 2;
            X1 = X + param;
        }
        public virtual void SetAlignTop(int y)
        {
            int param = Y1 - Y;
            Y = y;
            Y1 = Y + param;
        }
        public virtual void SetAlignBottom(int y1)
        {
            int param = Y1 - Y;
            Y = y1 - param;
            Y1 = y1;
        }
        public virtual void SetAlignMiddle(int y)
        {
            int param = Y1 - Y;
            Y = y - param / 2;
            Y1 = Y + param;
        }
        /// <summary>
        /// Only the right or bottom edge changes; the left and top edges stay.
        /// </summary>
        public virtual void SetSameWidth(int width)
        {
            X1 = X + width;
        }
        public virtual void SetSameHeight(int height)
        {
            Y1 = Y + height;
        }
        public virtual void SetSameAll(int width, int height)
        {
            X1 = X + width;
            Y1 = Y + height;
        }
        public virtual void SetAlignHCenter(int x)
        {
            int param = X1 - X;
            X = x - param / 2;
            X1 = X + param;
        }
        public virtual void SetAlignVCenter(int y)
        {
            int param = Y1 - Y;
            Y = y - param / 2;
            Y1 = Y + param;
        }

        /// <summary>
        /// Applies the offset to the start values of the edges named by the handle; any other
        /// string changes nothing. An ordinary box whose edge crossed over is reset to 10 wide or
        /// high. For start box (0,0)-(50,50), handle "W" with x=60 gives X=60, and X1 is reset to
        /// 70.
        /// </summary>
        public virtual void redim(int x, int y, string redimSt)
        {
            switch (redimSt)
            {
                case "NW":
                    X = startX + x;
                    Y = startY + y;
                    break;
                case "N":
                    Y = startY + y;
                    break;
                case "NE":
                    X1 = startX1 + x;
                    Y = startY + y;
                    break;
                case "E":
                    X1 = startX1 + x;
                    break;
                case "SE":
                    X1 = startX1 + x;
                    Y1 = startY1 + y;
                    break;
                case "S":
                    Y1 = startY1 + y;
                    break;
                case "SW":
                    X = startX + x;
                    Y1 = startY1 + y;
                    break;
                case "W":
                    X = startX + x;
                    break;
            }
            if (!IsLine && !IsRotation)
            {
                if (X1 <= X)
                {
                    X1 = X + 10;
                }
                if (Y1 <= Y)
                {
                    Y1 = Y + 10;
                }
            }
        }

        /// <summary>
        /// For rotated elements, the drawn size is stored back as a fresh origin box at the current
        /// position, height across and width down, and X1, Y1 move to its corner. With origin
        /// (0,0)-(200,80) and X1 dragged from 200 to 210, the drawn size is 90 by 200 and the new
        /// origin is (0,0)-(200,90). Every element then takes its box as the new start.
        /// </summary>
        public virtual void endMoveRedim()
        {
            if (IsRotation)
            {
                int width = originX - X + (X1 - originX1) + (originY1 - originY);
                int height = originY - Y + (Y1 - originY1) + (originX1 - originX);

                originX = X;
                originY = Y;
                originX1 = X + height;
                originY1 = Y + width;

                X1 = originX1;
                Y1 = originY1;
            }

            startX = X;
            startY = Y;
            startX1 = X1;
            startY1 = Y1;
        }
    }
}

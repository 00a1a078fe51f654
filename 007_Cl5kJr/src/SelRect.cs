/*
 * Builds the selection decoration that is drawn around a chosen shape, along with its resize
 * handles. AbstractSel copies the shape's box, origin box and flags, collapsing a straight line to
 * its centre line; SelRect then adds the handles that fit the shape's kind. Handle copies the
 * selection's geometry and op code, then calls rePosition so each handle can place itself. When
 * drawn, a line selection snaps to its dominant axis before the dashed outline is painted.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace Cl5kJr
{
    public abstract class Handle : Ele
    {
        public string op;
        public bool visible = true;

        public Handle(Ele e, string o)
        {
            op = o;

            // The handle starts with the selection's own box; rePosition, which subclasses
            // override, is expected to move it to its spot.
            X = e.getX();
            X1 = e.getX1();
            Y = e.getY();
            Y1 = e.getY1();
            originX = e.getOriginX();
            originX1 = e.getOriginX1();
            originY = e.getOriginY();
            originY1 = e.getOriginY1();

            // 핸들에 넘겨줄 때 선 방향 속성을 유지시켜 준다.
            IsHLine = e.IsHLine;
            IsVLine = e.IsVLine;

            // Runs from the base constructor, so an override sees only the fields set above, not
            // those of its own subclass.
            rePosition(e);
        }

        public string isOver(int x, int y)
        {
            // Hit test in the handle's own coordinates; it sets Selected as a side effect and
            // returns the op code or an empty string.
            Rectangle r = new Rectangle(X, Y, X1 - X, Y1 - Y);
            if (r.Contains(x, y))
            {
                Selected = true;
                return op;
            }
            Selected = false;
            return "";
        }

        public virtual void rePosition(Ele e)
        { }
    }
    public abstract class AbstractSel : Ele
    {
        protected System.Collections.ArrayList handles;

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

            handles = new System.Collections.ArrayList();

            // 라인일 경우는
            if (IsHLine)
            {
                // A horizontal line's box collapses to its middle with integer division, e.g. Y =
                // 10 and Y1 = 20 both become 15.
                Y = (Y + Y1) / 2;
                Y1 = Y;
            }
            if (IsVLine)
            {
                X = (X + X1) / 2;
                X1 = X;
            }
        }
    }
    public class SelRect : AbstractSel
    {
        public SelRect(Ele el)
            : base(el)
        {
            // SelRect 초기화 : 핸들(Decoration) 등록
            setup();
        }

        public void setup()
        {
            // 그룹이 아닐 때
            if (!IsGroup)
            {
                // Because the handles are built from this selection, they copy the
                // already-collapsed line geometry.
                handles.Add(new RedimHandle(this, "NW"));
                handles.Add(new RedimHandle(this, "SE"));

                // 직선이 아닐 때
                if (!IsLine)
                {
                    handles.Add(new RedimHandle(this, "N"));
                    handles.Add(new RedimHandle(this, "NE"));
                    handles.Add(new RedimHandle(this, "E"));
                    handles.Add(new RedimHandle(this, "S"));
                    handles.Add(new RedimHandle(this, "SW"));
                    handles.Add(new RedimHandle(this, "W"));
                }
            }
            // w,h 로만 둘러싸일 때
            else
            {
                // Groups get four edge handles and no corner handles.
                handles.Add(new RedimHandle(this, "N"));
                handles.Add(new RedimHandle(this, "E"));
                handles.Add(new RedimHandle(this, "S"));
                handles.Add(new RedimHandle(this, "W"));
            }
        }


        public override void Draw(Graphics g, int dx, int dy, float zoom)
        {
            //////////////////////////////////////////////////////////////////////////
            if (IsLine)
            {
                // 가로인지 세로인지를 체크
                if (Math.Abs(X1 - X) > Math.Abs(Y1 - Y))
                {
                    Y1 = Y;
                    IsHLine = true;
                    IsVLine = false;
                }
                else
                {
                    X1 = X;
                    IsHLine = false;
                    IsVLine = true;
                }
            }
            //////////////////////////////////////////////////////////////////////////

            base.Draw(g, dx, dy, zoom);
            
            //////////////////////////////////////////////////////////////////////////
            Pen p = new Pen(Color.FromArgb(0, 168, 255), 1.5f);
            p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            // 라인일 경우
            if (IsLine)
            {
                // Screen position is (coordinate + offset) * zoom.
                g.DrawLine(p, (X + dx) * zoom, (Y + dy) * zoom, (X1 + dx) * zoom, (Y1 + dy) * zoom);
            }
            else
            {                
                float rw, rh;
                if (IsRotation == false)
                {
                    rw = (X1 - X) * zoom;
                    rh = (Y1 - Y) * zoom;
                }
                // 회전된 경우 :  w,h계산을 위하여, 정보를 이용
                else
                {
                    // A rotated shape's outline adds the margins between its current box and its
                    // origin box to the origin's other dimension, e.g. originX 10 to 50, originY
                    // 20 to 30, X 5, X1 55 gives rw = (5 + 5 + 10) * zoom.
                    rw = (originX - X + (X1 - originX1) + (originY1 - originY)) * zoom;
                    rh = (originY - Y + (Y1 - originY1) + (originX1 - originX)) * zoom;
                }

                g.DrawRectangle(p, (X + dx) * zoom, (Y + dy) * zoom, (float)rw, (float)rh);
            }
            p.Dispose();
        }
    }
}

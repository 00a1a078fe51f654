/*
 * Draws the selection around an element and chooses which resize handles it gets. The constructor
 * first runs AbstractSel's copy of the element and then calls setup, which fills the handles list.
 * Draw snaps a line selection to its dominant axis, lets the base class draw the handles, and then
 * draws a dashed outline: a line for line elements, otherwise a rectangle.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CL_Works_Pro_LabelEditor
{
    public class SelRect : AbstractSel
    {
        public SelRect(Ele el)
            : base(el)
        {
            setup();
        }
        public void setup()
        {
            // A non-group element gets NW and SE handles. Lines keep only those two end handles,
            // while other shapes get all eight. Group elements get just the four edge-midpoint
            // handles.
            if (!IsGroup)
            {
                //image, text가 아닌 상황
                handles.Add(new RedimHandle(this, "NW"));
                handles.Add(new RedimHandle(this, "SE"));
                if (!IsLine)
                {
                    //line이 아닌 상황
                    handles.Add(new RedimHandle(this, "N"));
                    handles.Add(new RedimHandle(this, "NE"));
                    handles.Add(new RedimHandle(this, "E"));
                    handles.Add(new RedimHandle(this, "S"));
                    handles.Add(new RedimHandle(this, "SW"));
                    handles.Add(new RedimHandle(this, "W"));
                }
            }
            else
            {
                //image, text 선택한 상황
                handles.Add(new RedimHandle(this, "N"));
                handles.Add(new RedimHandle(this, "E"));
                handles.Add(new RedimHandle(this, "S"));
                handles.Add(new RedimHandle(this, "W"));
            }
        }
        public override void Draw(Graphics g, int dx, int dy, float zoom)
        {
            if (IsLine)
            {
                // A line is snapped to its longer axis. For example, X=0, X1=30, Y=0, Y1=10 gives
                // Y1=0 and a horizontal line. A tie counts as vertical. This changes the
                // selection's own coordinates and sets the flags before base.Draw copies them to
                // the handles.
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
            base.Draw(g, dx, dy, zoom);
            Pen p = new Pen(Color.FromArgb(0, 168, 255), 1.5f);
            p.DashStyle = DashStyle.Dash;
            if (IsLine)
            {
                g.DrawLine(p, (float)(X + dx) * zoom, (float)(Y + dy) * zoom, (float)(X1 + dx) * zoom, (float)(Y1 + dy) * zoom);
            }
            else
            {
                float w, h;
                if (!IsRotation)
                {
                    w = (X1 - X) * zoom;
                    h = (Y1 - Y) * zoom;
                }
                else
                {
                    // The width and height of a rotated rectangle come from the origin offsets,
                    // not from X1-X and Y1-Y.
                    w = ((originX - X) + (X1 - originX1) + (originY1 - originY)) * zoom;
                    h = ((originY - Y) + (Y1 - originY1) + (originX1 - originX)) * zoom;
                }
                g.DrawRectangle(p, (float)(X + dx) * zoom, (float)(Y + dy) * zoom, w, h );
            }
            p.Dispose();
        }
    }
}

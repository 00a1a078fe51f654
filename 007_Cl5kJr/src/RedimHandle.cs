using System;
using System.Drawing;

namespace Cl5kJr
{
    /// <summary>
    /// The 5x5 resize handle SelRect puts on each edge and corner of the selected element.
    /// </summary>
    public class RedimHandle : Handle
    {
        int m_nStartX;
        int m_nStartY;
        public RedimHandle(Ele e, string o) : base(e, o)
        {
        }

        public override void rePosition(Ele e)
        {
            // The start point is captured once and later pins handles on lines in Draw. Zero
            // counts as unset, so an element at X or Y of 2 recaptures it on every call.
            if (m_nStartX == 0 || m_nStartY == 0)
            {
                m_nStartX = e.getX() - 2;
                m_nStartY = e.getY() - 2;
            }
            int x = e.getX();
            int y = e.getY();
            int w, h;
            if (!e.IsRotation)
            {
                w = e.getX1() - e.getX();
                h = e.getY1() - e.getY();
            }
            else
            {
                // Same size formula as the rotated frame in SelRect.Draw, so the handles sit on
                // the drawn rectangle.
                w = originX - X + (X1 - originX1) + (originY1 - originY);
                h = originY - Y + (Y1 - originY1) + (originX1 - originX);
            }
            switch (this.op)
            {
                // Each 5x5 handle is offset by 2 to centre it on its point. For an element at
                // (100,50) 40 wide, "N" spans X 118 to 123 and Y 48 to 53.
                case "NW": X = x - 2; Y = y - 2; break;
                case "N": X = x - 2 + w / 2; Y = y - 2; break;
                case "NE": X = x - 2 + w; Y = y - 2; break;
                case "E": X = x - 2 + w; Y = y - 2 + h / 2; break;
                case "SE": X = x - 2 + w; Y = y - 2 + h; break;
                case "S": X = x - 2 + w / 2; Y = y - 2 + h; break;
                case "SW": X = x - 2; Y = y - 2 + h; break;
                case "W": X = x - 2; Y = y - 2 + h / 2; break;
            }
            X1 = X + 5;
            Y1 = Y + 5;
        }

        public override void Draw(Graphics g, int dx, int dy, float zoom)
        {
            SolidBrush brush = new SolidBrush(Color.Black);
            brush.Color = Color.FromArgb(153, 204, 255);
            Pen p = new Pen(Color.FromArgb(40, 146, 201));

            // For lines, the coordinate across the line stays at the start point, so the handles
            // stay on the line after SelRect.Draw flattens it.
            if (IsHLine)
            {
                Y = m_nStartY;
                Y1 = Y + 5;
            }
            if (IsVLine)
            {
                X = m_nStartX;
                X1 = X + 5;
            }
            g.DrawRectangle(p, (float)(X + dx) * zoom, (float)(Y + dy) * zoom, (float)(X1 - X) * zoom, (float)(Y1 - Y) * zoom);
            g.FillRectangle(brush, new RectangleF((float)(X + dx) * zoom, (float)(Y + dy) * zoom, (float)(X1 - X) * zoom, (float)(Y1 - Y) * zoom));
            brush.Dispose();
            p.Dispose();
        }
    }
}

/*
 * Places one adornment element relative to a caller's rectangle and passes it to a host to draw.
 * The element code and an offset/size rectangle are read once, in that order, from a resource
 * provider at construction and reused by every render.
 */
using System.Drawing;
using DravoTec.WinForms.Internal;
using System.Diagnostics.CodeAnalysis;

namespace DravoTec.WinForms.Adornments
{
    internal sealed class ElementAdornment
    {
        internal Rectangle bounds;
        internal AdornmentElement element;

        public ElementAdornment(IResourceProvider source)
        {
            this.element = (AdornmentElement)source.GetCount();
            this.bounds = BorderPainter.ReadRectangle(source);
        }

        public void Render(IAdornmentHost host)
        {
            Rectangle target = new Rectangle(0, 0, 0, 0);
            host.DrawElement((IGraphicsEx)null, this.element, ref target);
        }

        /// <summary>
        /// Offsets the caller's rectangle by bounds X and Y. A non-negative bound width or height
        /// replaces the caller's, and a negative one shrinks it: width 100 with bounds X 5 and
        /// Width -10 moves right by 5 and becomes 90.
        /// </summary>
        public void RenderInto(IAdornmentHost host, IGraphicsEx gx, ref Rectangle rect)
        {
            Rectangle target;
            target = rect;
            target.X += this.bounds.X;
            target.Y += this.bounds.Y;
            if (this.bounds.Width >= 0)
            {
                target.Width = this.bounds.Width;
            }
            else
            {
                target.Width += this.bounds.Width;
            }
            if (this.bounds.Height >= 0)
            {
                target.Height = this.bounds.Height;
            }
            else
            {
                target.Height += this.bounds.Height;
            }
            host.DrawElement(gx, this.element, ref target);
        }
    }
}

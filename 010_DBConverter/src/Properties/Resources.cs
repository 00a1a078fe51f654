// Placeholder images of the DB converter (frmDBConverter): the part has no .resx, so these are
// drawn plainly at first use: a database drum, a refresh arrow, and a green/red result mark.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DBConverter.Properties
{
    internal class Resources
    {
        /// <summary>
        /// Drawn images by key; each image is drawn once and the same Bitmap is returned on every
        /// later read, so a caller must not dispose it.
        /// </summary>
        private static Dictionary<string, Bitmap> m_dicImages = new Dictionary<string, Bitmap>();

        /// <summary>
        /// Makes a square bitmap of nSize pixels and caches it before drawing. It hands back an
        /// antialiased Graphics that the caller disposes.
        /// </summary>
        private static Bitmap NewImage(string strKey, int nSize, out Graphics g)
        {
            Bitmap bmp = new Bitmap(nSize, nSize);
            m_dicImages[strKey] = bmp;
            g = Graphics.FromImage(bmp);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            return bmp;
        }

        internal static Bitmap Database
        {
            get
            {
                Bitmap bmp;
                if (m_dicImages.TryGetValue("Database", out bmp))
                    return bmp;
                Graphics g;
                bmp = NewImage("Database", 32, out g);
                using (g)
                using (Brush br = new SolidBrush(Color.FromArgb(57, 122, 222)))
                {
                    // The rectangle and the bottom ellipse form the drum body; the lighter top
                    // ellipse is drawn last so it sits over the body as a lid.
                    g.FillRectangle(br, 4, 7, 24, 18);
                    g.FillEllipse(br, 4, 19, 24, 10);
                    g.FillEllipse(Brushes.LightSteelBlue, 4, 3, 24, 10);
                }
                return bmp;
            }
        }

        internal static Bitmap Refresh_48
        {
            get
            {
                Bitmap bmp;
                if (m_dicImages.TryGetValue("Refresh_48", out bmp))
                    return bmp;
                Graphics g;
                bmp = NewImage("Refresh_48", 48, out g);
                using (g)
                using (Pen pen = new Pen(Color.FromArgb(57, 122, 222), 6F))
                using (Brush br = new SolidBrush(Color.FromArgb(57, 122, 222)))
                {
                    // The arc starts at 300 degrees and sweeps 300, leaving a 60-degree gap at the
                    // upper right, where the triangle is drawn as the arrowhead.
                    g.DrawArc(pen, 8, 8, 32, 32, 300, 300);
                    g.FillPolygon(br, new PointF[] { new PointF(30, 2), new PointF(44, 12), new PointF(28, 18) });
                }
                return bmp;
            }
        }

        internal static Bitmap success_icon
        {
            get { return GetResultIcon("success_icon", Color.FromArgb(40, 160, 70)); }
        }

        internal static Bitmap error_icon
        {
            get { return GetResultIcon("error_icon", Color.FromArgb(210, 50, 50)); }
        }

        /// <summary>
        /// Shared by the success and error icons: a filled 14-pixel circle inset by 1 in a 16-pixel
        /// bitmap, cached under each icon's own key.
        /// </summary>
        private static Bitmap GetResultIcon(string strKey, Color color)
        {
            Bitmap bmp;
            if (m_dicImages.TryGetValue(strKey, out bmp))
                return bmp;
            Graphics g;
            bmp = NewImage(strKey, 16, out g);
            using (g)
            using (Brush br = new SolidBrush(color))
            {
                g.FillEllipse(br, 1, 1, 14, 14);
            }
            return bmp;
        }
    }
}

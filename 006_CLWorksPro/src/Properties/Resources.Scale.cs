// Placeholder images of the scale menu (frmScale, frmParameter): the program has no .resx, so
// these are drawn plainly at first use: a plain gradient background.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CL_Works_Pro.Properties
{
    internal partial class Resources
    {
        internal static Bitmap scale_bg_1 { get { return GetScaleBackground("scale_bg_1", Color.FromArgb(235, 240, 248), Color.FromArgb(205, 215, 232)); } }

        internal static Bitmap scale_bg_2 { get { return GetScaleBackground("scale_bg_2", Color.FromArgb(70, 90, 120), Color.FromArgb(45, 60, 85)); } }

        private static Bitmap GetScaleBackground(string strKey, Color colTop, Color colBottom)
        {
            Bitmap bmp;
            if (!m_dicDataMenuImages.TryGetValue(strKey, out bmp))
            {
                bmp = new Bitmap(64, 64);
                using (Graphics g = Graphics.FromImage(bmp))
                using (Brush br = new LinearGradientBrush(new Rectangle(0, 0, 64, 64), colTop, colBottom, 90F))
                {
                    g.FillRectangle(br, 0, 0, 64, 64);
                }
                m_dicDataMenuImages[strKey] = bmp;
            }
            return bmp;
        }
    }
}

// Placeholder images of frmSelUpload (012 has no .resx): drawn plainly at first use.
using System.Collections.Generic;
using System.Drawing;

namespace ExcelManager.Properties
{
    /// <summary>
    /// Builds the two upload button images in code the first time each is read and hands back the
    /// same Bitmap on every later read.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// Cache keyed by image name; each name is drawn once and the stored Bitmap instance is
        /// shared by every caller.
        /// </summary>
        private static Dictionary<string, Bitmap> m_dicImages = new Dictionary<string, Bitmap>();

        internal static Bitmap UpdatePLU { get { return GetImage("UpdatePLU", "+", Color.FromArgb(57, 122, 222)); } }

        internal static Bitmap ReplacePLU { get { return GetImage("ReplacePLU", "*", Color.FromArgb(200, 80, 60)); } }

        private static Bitmap GetImage(string strKey, string strText, Color color)
        {
            Bitmap bmp;
            // A cache hit returns the stored bitmap without drawing again.
            if (m_dicImages.TryGetValue(strKey, out bmp))
                return bmp;
            bmp = new Bitmap(48, 48);
            using (Graphics g = Graphics.FromImage(bmp))
            using (Brush brBack = new SolidBrush(color))
            using (Font font = new Font(FontFamily.GenericSansSerif, 20F, FontStyle.Bold))
            using (StringFormat sf = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                // The circle leaves a 2-pixel margin on every side (2 + 44 + 2 = 48), while the
                // text is centred over the full 48x48 square.
                g.FillEllipse(brBack, 2, 2, 44, 44);
                g.DrawString(strText, font, Brushes.White, new RectangleF(0, 0, 48, 48), sf);
            }
            // Stored only after the using block has disposed the Graphics, brush, font and format.
            m_dicImages[strKey] = bmp;
            return bmp;
        }
    }
}

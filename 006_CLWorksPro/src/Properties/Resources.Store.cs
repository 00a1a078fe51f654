// Placeholder images of the scanner map's PLU search (frmEditScanner): the program has no .resx,
// so the search and show-all buttons get a plain drawn glyph at first use.
using System.Collections.Generic;
using System.Drawing;

namespace CL_Works_Pro.Properties
{
    internal partial class Resources
    {
        private static Dictionary<string, Bitmap> m_dicStoreImages = new Dictionary<string, Bitmap>();

        private static Bitmap GetStoreIcon(string strKey, bool blSearch)
        {
            Bitmap bmp;
            if (m_dicStoreImages.TryGetValue(strKey, out bmp))
                return bmp;
            bmp = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bmp))
            using (Pen pen = new Pen(Color.FromArgb(57, 122, 222), 2))
            {
                g.Clear(Color.Transparent);
                if (blSearch)
                {
                    // a magnifying glass
                    g.DrawEllipse(pen, 2, 2, 8, 8);
                    g.DrawLine(pen, 9, 9, 14, 14);
                }
                else
                {
                    // three list lines
                    for (int y = 3; y < 16; y += 5)
                        g.DrawLine(pen, 2, y, 14, y);
                }
            }
            m_dicStoreImages[strKey] = bmp;
            return bmp;
        }

        internal static Bitmap menuSearch { get { return GetStoreIcon("menuSearch", true); } }
        internal static Bitmap menuShowAll { get { return GetStoreIcon("menuShowAll", false); } }
    }
}

// Placeholder images of the keypad editor's merge presets (frmPresetLayout): the program has no
// .resx, so each is drawn plainly at first use: the key grid of the preset (columns x rows) with
// one merged block per cell group.
using System.Collections.Generic;
using System.Drawing;

namespace CL_Works_Pro.Properties
{
    internal partial class Resources
    {
        private static Dictionary<string, Bitmap> m_dicKeyPadImages = new Dictionary<string, Bitmap>();

        private static Bitmap GetPresetImage(string strKey, int nCols, int nRows)
        {
            Bitmap bmp;
            if (m_dicKeyPadImages.TryGetValue(strKey, out bmp))
                return bmp;
            bmp = new Bitmap(48, 48);
            using (Graphics g = Graphics.FromImage(bmp))
            using (Brush br = new SolidBrush(Color.FromArgb(57, 122, 222)))
            {
                g.Clear(Color.White);
                // 6x6 grid of keys, blocks of nCols x nRows keys
                int nCell = 8;
                for (int y = 0; y < 6; y += nRows)
                    for (int x = 0; x < 6; x += nCols)
                        g.FillRectangle(br, x * nCell + 1, y * nCell + 1, nCols * nCell - 2, nRows * nCell - 2);
            }
            m_dicKeyPadImages[strKey] = bmp;
            return bmp;
        }

        internal static Bitmap _1x1 { get { return GetPresetImage("_1x1", 1, 1); } }
        internal static Bitmap _1x2 { get { return GetPresetImage("_1x2", 1, 2); } }
        internal static Bitmap _2x1 { get { return GetPresetImage("_2x1", 2, 1); } }
        internal static Bitmap _2x2 { get { return GetPresetImage("_2x2", 2, 2); } }
        internal static Bitmap _3x2 { get { return GetPresetImage("_3x2", 2, 3); } }
    }
}

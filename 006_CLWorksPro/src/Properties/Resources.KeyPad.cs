// Placeholder images of the keypad editor: the merge presets (frmPresetLayout) and the layout
// pictures of frmSelectKeyPadLayout. The program has no .resx, so each is drawn plainly at first
// use: a key grid, for the presets with one merged block per cell group.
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

        // frmSelectKeyPadLayout's image list holds 40 layout pictures (names set by the designer)
        private const int KEYPAD_LAYOUT_IMAGE_COUNT = 40;

        internal static Image[] KeyPadLayoutImages
        {
            get
            {
                Image[] arr = new Image[KEYPAD_LAYOUT_IMAGE_COUNT];
                for (int i = 0; i < arr.Length; i++)
                {
                    Bitmap bmp = new Bitmap(64, 64);
                    using (Graphics g = Graphics.FromImage(bmp))
                    using (Pen pen = new Pen(Color.FromArgb(120, 130, 145)))
                    {
                        g.Clear(Color.White);
                        for (int y = 0; y < 4; y++)
                            for (int x = 0; x < 5; x++)
                                g.DrawRectangle(pen, 4 + x * 11, 10 + y * 11, 9, 9);
                    }
                    arr[i] = bmp;
                }
                return arr;
            }
        }
    }
}

/*
 * Helpers for label data: a copy of the field table, a conversion from zero-terminated bytes to a
 * string, and a conversion from a 1-bit-per-pixel raster to a Bitmap.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;

namespace CL_Works_Pro_LabelEditor
{
    class CommonFunc
    {
        /// <summary>
        /// The label field list (Define.m_stFieldList) as a list, for the field's sample text.
        /// </summary>
        public static List<FIELD_LIST_STRUCT> LoadField()
        {
            return new List<FIELD_LIST_STRUCT>(Define.m_stFieldList);
        }

        /// <summary>
        /// Decodes at most count bytes from index with the system default code page and stops at
        /// the first zero byte; e.g. bytes 'A','B',0,'C' with count 4 give "AB".
        /// </summary>
        public static string ConvertByteArrayToString(byte[] bytes, int index, int count)
        {
            int pos = index;

            for (; pos < (index + count); pos++)
            {
                if (bytes[pos] == 0)
                {
                    break;
                }
            }

            string retValue = System.Text.Encoding.Default.GetString(bytes, index, pos - index);

            return retValue;
        }

        /// <summary>
        /// Always reads a fixed 640-by-960 raster, 80 bytes per row and 76,800 bytes in all, with
        /// the most significant bit leftmost, and paints set bits black. Pixels outside width and
        /// height are skipped. A shorter buffer throws inside the loop, so the method returns false
        /// with a partly drawn bitmap.
        /// </summary>
        public static bool ConvertByteArrayToBitmap(ref byte[] buf, out Bitmap bmp, int width, int height)
        {
            int offSetX = 640;
            int offSetY = 960;

            int pos = 0;
            int w, h;
            byte c;
            // The Bitmap is created before the try, so bmp is set even when the method returns
            // false.
            bmp = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bmp))
                g.Clear(Color.White);

            try
            {
                for (int i = 0; i < offSetY; i++)
                {
                    h = i;
                    for (int j = 0; j < (offSetX / 8); j++)
                    {
                        c = Convert.ToByte(buf[pos++]);

                        for (int j2 = 0; j2 < 8; j2++)
                        {
                            w = (j * 8) + j2;
                            if (((c >> (7 - j2)) & 0x0001) > 0 && width > w && height > h)
                            {
                                bmp.SetPixel(w, h, Color.Black);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
    }
}

// Stand-in for ZaldetorPrtRender.dll (native, Windows only), the label renderer that the label
// elements' GetRenderImage calls (SetString, SetBarcode, SetBoxLine, SetImage). Managed code written
// from those callers and drawn with System.Drawing: each call draws one element into the caller's
// buffer as a 640 x 960 one-bit image (80 bytes a row, high bit leftmost, element's top-left at
// pixel 0,0), the layout CommonFunc.ConvertByteArrayToBitmap reads, and returns the bytes written.
// SetBarcode reports the drawn width back in Width, SetImage the image size in Width and Height.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Runtime.InteropServices;
using CL_Works_Pro_LabelEditor;

namespace ZaldetorPrtRender
{
    public static class PrtRenderLib
    {
        private const int DF_IMAGE_WIDTH = 640;
        private const int DF_IMAGE_HEIGHT = 960;
        private const int DF_IMAGE_SIZE = DF_IMAGE_WIDTH / 8 * DF_IMAGE_HEIGHT;

        // EAN/UPC left-hand (odd parity) digit patterns, 7 modules each.
        private static readonly string[] m_barPattern =
        {
            "0001101", "0011001", "0010011", "0111101", "0100011",
            "0110001", "0101111", "0111011", "0110111", "0001011"
        };

        public static int SetString(ref PropertyString propertyString, IntPtr pt)
        {
            PropertyString ps = propertyString;
            int width = Math.Max(1, ps.Width);
            int height = Math.Max(1, ps.Height);

            FontStyle style = FontStyle.Regular;
            if (ps.NoType == 0)
            {
                if (ps.Bold == 1) style |= FontStyle.Bold;
                if (ps.Italic == 1) style |= FontStyle.Italic;
                if (ps.UnderLine == 1) style |= FontStyle.Underline;
                if (ps.Strikeout == 1 || ps.DoubleStrikeout == 1) style |= FontStyle.Strikeout;
            }
            // Magnitudes 1..5 scale the printer font; larger values (TTF fonts, 5..50) are the size.
            float size = ps.MagnitudeY > 5 ? ps.MagnitudeY : 16 * Math.Max((byte)1, ps.MagnitudeY);
            StringFormat format = new StringFormat();
            format.Alignment = ps.AlignHorizontal == 1 ? StringAlignment.Center : ps.AlignHorizontal == 2 ? StringAlignment.Far : StringAlignment.Near;
            format.LineAlignment = ps.AlignVertical == 1 ? StringAlignment.Center : ps.AlignVertical == 2 ? StringAlignment.Far : StringAlignment.Near;
            if (ps.Wordwrap == 0)
            {
                format.FormatFlags |= StringFormatFlags.NoWrap;
            }

            using (Bitmap bmp = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                using (Font font = new Font(FontFamily.GenericSansSerif, size, style, GraphicsUnit.Pixel))
                {
                    g.Clear(Color.White);
                    g.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
                    g.DrawString(ps.Text ?? "", font, Brushes.Black, new RectangleF(0, 0, width, height), format);
                }
                if (ps.Reverse == 1)
                {
                    Invert(bmp);
                }
                return WriteBuffer(Rotate(bmp, ps.Rotation), pt);
            }
        }

        /// <summary>
        /// Bars of the sample number (guard, 7 modules a digit, guard; BarWidth dots a module)
        /// over the number as text when HRIPrint is set.
        /// </summary>
        public static int SetBarcode(ref PropertyBarcode propertyBarcode, IntPtr pt)
        {
            string number = propertyBarcode.SampleNumber ?? "";
            int module = Math.Max(1, (int)propertyBarcode.BarWidth) * Math.Max((byte)1, propertyBarcode.MagnitudeX);
            string bars = "101";
            foreach (char c in number)
            {
                if (c >= '0' && c <= '9')
                {
                    bars += m_barPattern[c - '0'];
                }
            }
            bars += "101";

            int width = bars.Length * module;
            int height = Math.Max(1, propertyBarcode.FullHeight > 0 ? propertyBarcode.FullHeight : propertyBarcode.Height);
            int barHeight = propertyBarcode.BarHeight > 0 && propertyBarcode.BarHeight <= height ? propertyBarcode.BarHeight : height;
            propertyBarcode.Width = width;

            using (Bitmap bmp = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    for (int i = 0; i < bars.Length; i++)
                    {
                        if (bars[i] == '1')
                        {
                            g.FillRectangle(Brushes.Black, i * module, 0, module, barHeight);
                        }
                    }
                    if (propertyBarcode.HRIPrint == 1 && height - barHeight > 4)
                    {
                        g.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
                        using (Font font = new Font(FontFamily.GenericMonospace, Math.Max(6, height - barHeight - 2), GraphicsUnit.Pixel))
                        {
                            StringFormat format = new StringFormat { Alignment = StringAlignment.Center };
                            g.DrawString(number, font, Brushes.Black, new RectangleF(0, barHeight, width, height - barHeight), format);
                        }
                    }
                }
                return WriteBuffer(Rotate(bmp, propertyBarcode.Rotation), pt);
            }
        }

        /// <summary>
        /// Type 0 horizontal line, 1 vertical line, 2 box, 3 filled box, 4 ellipse; Border is the
        /// line width.
        /// </summary>
        public static int SetBoxLine(ref PropertyBoxLine propertyBoxLine, IntPtr pt)
        {
            PropertyBoxLine pbl = propertyBoxLine;
            int width = Math.Max(1, pbl.Width);
            int height = Math.Max(1, pbl.Height);
            int border = Math.Max(1, (int)pbl.Border);
            using (Bitmap bmp = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    switch (pbl.Type)
                    {
                        case 0:
                            g.FillRectangle(Brushes.Black, 0, 0, width, Math.Min(border, height));
                            break;
                        case 1:
                            g.FillRectangle(Brushes.Black, 0, 0, Math.Min(border, width), height);
                            break;
                        case 2:
                            g.FillRectangle(Brushes.Black, 0, 0, width, height);
                            if (width > 2 * border && height > 2 * border)
                            {
                                g.FillRectangle(Brushes.White, border, border, width - 2 * border, height - 2 * border);
                            }
                            break;
                        case 3:
                            g.FillRectangle(Brushes.Black, 0, 0, width, height);
                            break;
                        case 4:
                            using (Pen pen = new Pen(Color.Black, border))
                            {
                                pen.Alignment = PenAlignment.Inset;
                                g.DrawEllipse(pen, 0, 0, width - 1, height - 1);
                            }
                            break;
                    }
                }
                return WriteBuffer(bmp, pt);
            }
        }

        /// <summary>
        /// Reads the .cmp file at CmpPath (32-byte header: width at 28, height at 30, then one-bit
        /// rows) and draws it enlarged by the magnitudes. A missing file draws nothing.
        /// </summary>
        public static int SetImage(ref PropertyImage propertyImage, IntPtr pt)
        {
            string path = propertyImage.CmpPath ?? "";
            if (!File.Exists(path))
            {
                path = path.Replace('\\', Path.DirectorySeparatorChar);
            }
            if (!File.Exists(path))
            {
                return 0;
            }
            byte[] data = File.ReadAllBytes(path);
            if (data.Length < 32)
            {
                return 0;
            }
            int width = BitConverter.ToInt16(data, 28);
            int height = BitConverter.ToInt16(data, 30);
            int mx = Math.Max((byte)1, propertyImage.MagnitudeX);
            int my = Math.Max((byte)1, propertyImage.MagnitudeY);
            if (width <= 0 || height <= 0)
            {
                return 0;
            }
            propertyImage.Width = width * mx;
            propertyImage.Height = height * my;

            int stride = (width + 7) / 8;
            using (Bitmap bmp = new Bitmap(width * mx, height * my))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            int pos = 32 + y * stride + x / 8;
                            if (pos < data.Length && ((data[pos] >> (7 - x % 8)) & 1) == 1)
                            {
                                g.FillRectangle(Brushes.Black, x * mx, y * my, mx, my);
                            }
                        }
                    }
                }
                return WriteBuffer(Rotate(bmp, propertyImage.Rotation), pt);
            }
        }

        // Rotation 1..3 turns the drawing by 90, 180 or 270 degrees.
        private static Bitmap Rotate(Bitmap bmp, int rotation)
        {
            switch (rotation)
            {
                case 1: bmp.RotateFlip(RotateFlipType.Rotate90FlipNone); break;
                case 2: bmp.RotateFlip(RotateFlipType.Rotate180FlipNone); break;
                case 3: bmp.RotateFlip(RotateFlipType.Rotate270FlipNone); break;
            }
            return bmp;
        }

        private static void Invert(Bitmap bmp)
        {
            for (int y = 0; y < bmp.Height; y++)
            {
                for (int x = 0; x < bmp.Width; x++)
                {
                    bmp.SetPixel(x, y, bmp.GetPixel(x, y).GetBrightness() < 0.5f ? Color.White : Color.Black);
                }
            }
        }

        private static int WriteBuffer(Bitmap bmp, IntPtr pt)
        {
            byte[] buf = new byte[DF_IMAGE_SIZE];
            int w = Math.Min(bmp.Width, DF_IMAGE_WIDTH);
            int h = Math.Min(bmp.Height, DF_IMAGE_HEIGHT);
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    if (bmp.GetPixel(x, y).GetBrightness() < 0.5f)
                    {
                        buf[y * (DF_IMAGE_WIDTH / 8) + x / 8] |= (byte)(0x80 >> (x % 8));
                    }
                }
            }
            Marshal.Copy(buf, 0, pt, buf.Length);
            return buf.Length;
        }
    }
}

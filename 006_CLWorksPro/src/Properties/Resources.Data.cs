// Placeholder images of the data menu (frmData): the program has no .resx, so these
// are drawn plainly at first use: a rounded square with the entry's short name, in blue for
// the selected entry.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CL_Works_Pro.Properties
{
    internal partial class Resources
    {
        /// <summary>
        /// Cache shared by GetDataMenuIcon, the two drawn properties below and GetButtonImage in
        /// the Excel part; the keys are the property names, so each image is drawn once and every
        /// later get returns the same Bitmap instance.
        /// </summary>
        private static Dictionary<string, Bitmap> m_dicDataMenuImages = new Dictionary<string, Bitmap>();

        /// <summary>
        /// Draws a 32x32 rounded square, filled grey or, when blSelect is true, blue, with strText
        /// centred in white bold 9-point sans serif. The cache is looked up by strKey alone, so the
        /// text and colour of the first call for a key decide the image for all later calls with
        /// that key.
        /// </summary>
        private static Bitmap GetDataMenuIcon(string strKey, string strText, bool blSelect)
        {
            Bitmap bmp;
            if (m_dicDataMenuImages.TryGetValue(strKey, out bmp))
                return bmp;
            // A new Bitmap starts fully transparent, so the corners left outside the rounded path
            // stay see-through.
            bmp = new Bitmap(32, 32);
            using (Graphics g = Graphics.FromImage(bmp))
            using (GraphicsPath path = new GraphicsPath())
            using (Brush brBack = new SolidBrush(blSelect ? Color.FromArgb(57, 122, 222) : Color.FromArgb(120, 130, 145)))
            using (Font font = new Font(FontFamily.GenericSansSerif, 9F, FontStyle.Bold))
            using (StringFormat sf = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                // Four 8x8 arcs make corners of radius 4 on a square inset 2 pixels from each
                // edge: top-left from 180 to 270 degrees, then top-right, bottom-right and
                // bottom-left going clockwise, so the shape spans 2 to 30 on both axes.
                path.AddArc(2, 2, 8, 8, 180, 90);
                path.AddArc(22, 2, 8, 8, 270, 90);
                path.AddArc(22, 22, 8, 8, 0, 90);
                path.AddArc(2, 22, 8, 8, 90, 90);
                // The path joins each arc's end to the next arc's start with a straight side;
                // CloseFigure adds the last side, from the bottom-left arc back to the first.
                path.CloseFigure();
                g.FillPath(brBack, path);
                // The text box is the whole 32x32 image, so the text is centred on the full
                // bitmap, not on the inset square, and longer text is wrapped or cut off at that
                // box.
                g.DrawString(strText, font, Brushes.White, new RectangleF(0, 0, 32, 32), sf);
            }
            // The bitmap is stored only after the using block has disposed the Graphics, so the
            // cached image is fully drawn.
            m_dicDataMenuImages[strKey] = bmp;
            return bmp;
        }

        /// <summary>
        /// Returns a blank, fully transparent 24x24 bitmap, made on first use and cached under its
        /// own name in the same dictionary.
        /// </summary>
        internal static Bitmap _24x24
        {
            get
            {
                Bitmap bmp;
                if (!m_dicDataMenuImages.TryGetValue("_24x24", out bmp))
                {
                    bmp = new Bitmap(24, 24);
                    m_dicDataMenuImages["_24x24"] = bmp;
                }
                return bmp;
            }
        }

        /// <summary>
        /// A 219x51 band with a vertical gradient, lighter at the top and darker at the bottom: the
        /// 90-degree angle runs the blend from the top of the brush rectangle to its bottom.
        /// </summary>
        internal static Bitmap data_tit_1_bg
        {
            get
            {
                Bitmap bmp;
                if (!m_dicDataMenuImages.TryGetValue("data_tit_1_bg", out bmp))
                {
                    bmp = new Bitmap(219, 51);
                    using (Graphics g = Graphics.FromImage(bmp))
                    using (Brush br = new LinearGradientBrush(new Rectangle(0, 0, 219, 51), Color.FromArgb(70, 90, 120), Color.FromArgb(45, 60, 85), 90F))
                    {
                        // The brush rectangle equals the filled area, so the gradient spans
                        // exactly the image height and does not repeat.
                        g.FillRectangle(br, 0, 0, 219, 51);
                    }
                    m_dicDataMenuImages["data_tit_1_bg"] = bmp;
                }
                return bmp;
            }
        }

        /// <summary>
        /// Each data entry has a pair: the plain icon in grey and the _select icon in blue with the
        /// same two-letter text; the two keys differ, so both are cached side by side.
        /// </summary>
        internal static Bitmap sub_icon_department
        {
            get { return GetDataMenuIcon("sub_icon_department", "De", false); }
        }

        /// <summary>
        /// Only the key and blSelect differ from the plain icon, so the selected look is the same
        /// rounded square in the blue fill.
        /// </summary>
        internal static Bitmap sub_icon_department_select
        {
            get { return GetDataMenuIcon("sub_icon_department_select", "De", true); }
        }

        internal static Bitmap sub_icon_group
        {
            get { return GetDataMenuIcon("sub_icon_group", "Gr", false); }
        }

        internal static Bitmap sub_icon_group_select
        {
            get { return GetDataMenuIcon("sub_icon_group_select", "Gr", true); }
        }

        internal static Bitmap sub_icon_tax
        {
            get { return GetDataMenuIcon("sub_icon_tax", "Tx", false); }
        }

        internal static Bitmap sub_icon_tax_select
        {
            get { return GetDataMenuIcon("sub_icon_tax_select", "Tx", true); }
        }

        internal static Bitmap sub_icon_message
        {
            get { return GetDataMenuIcon("sub_icon_message", "Ms", false); }
        }

        internal static Bitmap sub_icon_message_select
        {
            get { return GetDataMenuIcon("sub_icon_message_select", "Ms", true); }
        }

        internal static Bitmap sub_icon_origin
        {
            get { return GetDataMenuIcon("sub_icon_origin", "Or", false); }
        }

        internal static Bitmap sub_icon_origin_select
        {
            get { return GetDataMenuIcon("sub_icon_origin_select", "Or", true); }
        }

        internal static Bitmap sub_icon_barcode
        {
            get { return GetDataMenuIcon("sub_icon_barcode", "Bc", false); }
        }

        internal static Bitmap sub_icon_barcode_select
        {
            get { return GetDataMenuIcon("sub_icon_barcode_select", "Bc", true); }
        }

        internal static Bitmap sub_icon_tare
        {
            get { return GetDataMenuIcon("sub_icon_tare", "Ta", false); }
        }

        internal static Bitmap sub_icon_tare_select
        {
            get { return GetDataMenuIcon("sub_icon_tare_select", "Ta", true); }
        }

        internal static Bitmap sub_icon_pcsunit
        {
            get { return GetDataMenuIcon("sub_icon_pcsunit", "Pc", false); }
        }

        internal static Bitmap sub_icon_pcsunit_select
        {
            get { return GetDataMenuIcon("sub_icon_pcsunit_select", "Pc", true); }
        }

        internal static Bitmap sub_icon_discount
        {
            get { return GetDataMenuIcon("sub_icon_discount", "Dc", false); }
        }

        internal static Bitmap sub_icon_discount_select
        {
            get { return GetDataMenuIcon("sub_icon_discount_select", "Dc", true); }
        }

        /// <summary>
        /// discount and discount_key get different texts, "Dc" and "Dk", so the two entries can be
        /// told apart in the menu although their names share a prefix.
        /// </summary>
        internal static Bitmap sub_icon_discount_key
        {
            get { return GetDataMenuIcon("sub_icon_discount_key", "Dk", false); }
        }

        internal static Bitmap sub_icon_discount_key_select
        {
            get { return GetDataMenuIcon("sub_icon_discount_key_select", "Dk", true); }
        }

        internal static Bitmap sub_icon_ingredient
        {
            get { return GetDataMenuIcon("sub_icon_ingredient", "In", false); }
        }

        internal static Bitmap sub_icon_ingredient_select
        {
            get { return GetDataMenuIcon("sub_icon_ingredient_select", "In", true); }
        }

        internal static Bitmap sub_icon_nutri
        {
            get { return GetDataMenuIcon("sub_icon_nutri", "Nu", false); }
        }

        internal static Bitmap sub_icon_nutri_select
        {
            get { return GetDataMenuIcon("sub_icon_nutri_select", "Nu", true); }
        }

        internal static Bitmap sub_icon_traceability
        {
            get { return GetDataMenuIcon("sub_icon_traceability", "Tr", false); }
        }

        internal static Bitmap sub_icon_traceability_select
        {
            get { return GetDataMenuIcon("sub_icon_traceability_select", "Tr", true); }
        }

        internal static Bitmap sub_icon_slaughter
        {
            get { return GetDataMenuIcon("sub_icon_slaughter", "Sl", false); }
        }

        internal static Bitmap sub_icon_slaughter_select
        {
            get { return GetDataMenuIcon("sub_icon_slaughter_select", "Sl", true); }
        }

        internal static Bitmap sub_icon_cuttinghall
        {
            get { return GetDataMenuIcon("sub_icon_cuttinghall", "Ch", false); }
        }

        internal static Bitmap sub_icon_cuttinghall_select
        {
            get { return GetDataMenuIcon("sub_icon_cuttinghall_select", "Ch", true); }
        }

        internal static Bitmap sub_icon_country
        {
            get { return GetDataMenuIcon("sub_icon_country", "Co", false); }
        }

        internal static Bitmap sub_icon_country_select
        {
            get { return GetDataMenuIcon("sub_icon_country_select", "Co", true); }
        }

        internal static Bitmap sub_icon_use
        {
            get { return GetDataMenuIcon("sub_icon_use", "Us", false); }
        }

        internal static Bitmap sub_icon_use_select
        {
            get { return GetDataMenuIcon("sub_icon_use_select", "Us", true); }
        }

        internal static Bitmap sub_icon_meatpart
        {
            get { return GetDataMenuIcon("sub_icon_meatpart", "Pa", false); }
        }

        internal static Bitmap sub_icon_meatpart_select
        {
            get { return GetDataMenuIcon("sub_icon_meatpart_select", "Pa", true); }
        }

        internal static Bitmap sub_icon_grade
        {
            get { return GetDataMenuIcon("sub_icon_grade", "Gd", false); }
        }

        internal static Bitmap sub_icon_grade_select
        {
            get { return GetDataMenuIcon("sub_icon_grade_select", "Gd", true); }
        }

        internal static Bitmap sub_icon_ttf_font
        {
            get { return GetDataMenuIcon("sub_icon_ttf_font", "Ft", false); }
        }

        /// <summary>
        /// As with every pair here, both states show "Ft", so only the fill colour tells the
        /// selected icon from the plain one.
        /// </summary>
        internal static Bitmap sub_icon_ttf_font_select
        {
            get { return GetDataMenuIcon("sub_icon_ttf_font_select", "Ft", true); }
        }
    }
}

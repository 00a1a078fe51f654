// Placeholder images of the Excel/CSV import dialogs and the PLU screen (frmExcelImport,
// frmCSVImport, frmPLU): the program has no .resx, so these are drawn plainly at first use.
using System.Drawing;

namespace CL_Works_Pro.Properties
{
    internal partial class Resources
    {
        /// <summary>
        /// These share GetDataMenuIcon and its cache with the data menu, so each is a grey 32x32
        /// rounded square keyed by its property name.
        /// </summary>
        internal static Bitmap excelData_bt_05 { get { return GetDataMenuIcon("excelData_bt_05", "Def", false); } }

        internal static Bitmap excelData_bt_06 { get { return GetDataMenuIcon("excelData_bt_06", "Clr", false); } }

        internal static Bitmap moveAll { get { return GetDataMenuIcon("moveAll", ">>", false); } }

        internal static Bitmap moveOne { get { return GetDataMenuIcon("moveOne", ">", false); } }

        internal static Bitmap removeAll { get { return GetDataMenuIcon("removeAll", "<<", false); } }

        internal static Bitmap removeOne { get { return GetDataMenuIcon("removeOne", "<", false); } }

        internal static Bitmap Up { get { return GetDataMenuIcon("Up", "Up", false); } }

        internal static Bitmap Dn { get { return GetDataMenuIcon("Dn", "Dn", false); } }

        /// <summary>
        /// blSelect true gives these three the blue fill instead of grey.
        /// </summary>
        internal static Bitmap zaldetor_logo { get { return GetDataMenuIcon("zaldetor_logo", "CL", true); } }

        internal static Bitmap pluBack { get { return GetDataMenuIcon("pluBack", "<", true); } }

        internal static Bitmap pluNext { get { return GetDataMenuIcon("pluNext", ">", true); } }

        /// <summary>
        /// The two PLU buttons get a larger 153x52 image with the word spelled out, drawn by
        /// GetButtonImage below.
        /// </summary>
        internal static Bitmap pluSaveExit { get { return GetButtonImage("pluSaveExit", "SAVE"); } }

        internal static Bitmap pluBarcode { get { return GetButtonImage("pluBarcode", "BARCODE"); } }

        /// <summary>
        /// Uses the same cache and strKey lookup as GetDataMenuIcon, so its keys must not clash
        /// with the icon names, and a later call with other text for the same key returns the first
        /// image.
        /// </summary>
        private static Bitmap GetButtonImage(string strKey, string strText)
        {
            Bitmap bmp;
            if (m_dicDataMenuImages.TryGetValue(strKey, out bmp))
                return bmp;
            bmp = new Bitmap(153, 52);
            using (Graphics g = Graphics.FromImage(bmp))
            using (Font font = new Font(FontFamily.GenericSansSerif, 10F, FontStyle.Bold))
            using (StringFormat sf = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                // The fill is the system's active caption colour when the image is first drawn;
                // the cached image keeps that colour afterwards.
                g.Clear(SystemColors.ActiveCaption);
                // Width 152 and height 51 put the 1-pixel border on the last column and row of the
                // 153x52 bitmap, since DrawRectangle draws through x plus width.
                g.DrawRectangle(SystemPens.ControlDark, 0, 0, 152, 51);
                g.DrawString(strText, font, SystemBrushes.ControlText, new RectangleF(0, 0, 153, 52), sf);
            }
            m_dicDataMenuImages[strKey] = bmp;
            return bmp;
        }
    }
}

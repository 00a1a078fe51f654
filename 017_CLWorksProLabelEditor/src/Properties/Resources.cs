// Images of the label editor's forms (frmAbout): the part has no .resx, so the About background
// is drawn plainly at first use: white, with the editor's title.
using System.Drawing;

namespace CL_Works_Pro_LabelEditor.Properties
{
    internal class Resources
    {
        private static Bitmap m_info;

        internal static Bitmap Info
        {
            get
            {
                if (m_info == null)
                {
                    m_info = new Bitmap(577, 279);
                    using (Graphics g = Graphics.FromImage(m_info))
                    using (Font font = new Font(FontFamily.GenericSansSerif, 20, FontStyle.Bold))
                    {
                        g.Clear(Color.White);
                        g.DrawString(Define.DF_TITLE_NAME, font, Brushes.SteelBlue, 20, 30);
                    }
                }
                return m_info;
            }
        }
    }
}

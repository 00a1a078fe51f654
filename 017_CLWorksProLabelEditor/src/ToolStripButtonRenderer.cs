/*
 * A tool strip renderer that fills checked check-on-click buttons with the item's own BackColor
 * over the whole item. All other buttons, and unchecked ones, keep the professional renderer's
 * default background.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CL_Works_Pro_LabelEditor
{
    public class ToolStripButtonRenderer : ToolStripProfessionalRenderer
    {
        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            //Only draw a special backcolor when the button is checked
            ToolStripButton button = e.Item as ToolStripButton;
            if (button != null && button.CheckOnClick && button.Checked)
            {
                using (SolidBrush brush = new SolidBrush(e.Item.BackColor))
                {
                    // The rectangle starts at Point.Empty because the item's Graphics is in
                    // item-local coordinates.
                    e.Graphics.FillRectangle(brush, new Rectangle(Point.Empty, e.Item.Size));
                }
            }
            else
                base.OnRenderButtonBackground(e);
        }
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;

namespace DravoTec.WinForms.Internal
{
	// A member that PaintXP and its callers use and that no piece of the tree holds.
	public sealed partial class PaintXP
	{
		// Reads the system (Office) colours into the button brushes, pens and light-scheme
		// colours, and, when forced or not set yet, into the item paint shared by all items.
		// Once synced, later calls without force keep the colours.
		public void SyncSystem(bool force, CommandStyles style)
		{
			if (this.synced && !force)
				return;
			if (this.brushHilite != null)
				this.brushHilite.Dispose();
			if (this.brushPressed != null)
				this.brushPressed.Dispose();
			if (this.brushBack != null)
				this.brushBack.Dispose();
			if (this.penBorder != null)
				this.penBorder.Dispose();

			this.brushHilite = new SolidBrush(ProfessionalColors.ButtonSelectedHighlight);
			this.brushPressed = new SolidBrush(ProfessionalColors.ButtonPressedHighlight);
			this.brushBack = new SolidBrush(ProfessionalColors.ToolStripGradientMiddle);
			this.penBorder = new Pen(ProfessionalColors.ButtonSelectedHighlightBorder);

			this.lightBackColor = ProfessionalColors.ToolStripGradientMiddle;
			this.lightButtonColor0 = ProfessionalColors.ButtonSelectedGradientBegin;
			this.lightButtonColor1 = ProfessionalColors.ButtonSelectedGradientMiddle;
			this.lightButtonColor2 = ProfessionalColors.ButtonSelectedGradientEnd;
			this.lightButtonColor3 = ProfessionalColors.ButtonPressedGradientBegin;
			this.lightButtonColor4 = ProfessionalColors.ButtonPressedGradientMiddle;
			this.lightButtonColor5 = ProfessionalColors.ButtonPressedGradientEnd;
			this.lightMenuColor0 = ProfessionalColors.ImageMarginGradientBegin;
			this.lightMenuColor1 = ProfessionalColors.ImageMarginGradientMiddle;
			this.lightMenuColor2 = ProfessionalColors.ImageMarginGradientEnd;
			this.lightCheckedColor = ProfessionalColors.ButtonCheckedHighlight;

			if (force || itemPaint.brushBack == null)
			{
				itemPaint.Dispose();
				itemPaint.brushBack = new SolidBrush(ProfessionalColors.ToolStripDropDownBackground);
				itemPaint.brushText = new SolidBrush(SystemColors.MenuText);
				itemPaint.brushTextDisabled = new SolidBrush(SystemColors.GrayText);
				itemPaint.penSeparatorDark = new Pen(ProfessionalColors.SeparatorDark);
				itemPaint.penSeparatorLight = new Pen(ProfessionalColors.SeparatorLight);
				itemPaint.fontText = this.fontDefault != null ? this.fontDefault : SystemInformation.MenuFont;
				itemPaint.cmdStyle = style;
			}
			this.synced = true;
		}
	}
}

using System;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Adornments
{
	/// <summary>
	/// A plain border of one of the SimpleBorderType styles, drawn through SimpleBorderCore.
	/// Declared here with the members its callers use; its drawing is filled in [chart-2].
	/// </summary>
	public class SimpleBorder : MarshalByRefObject, IBorderAdornment
	{
		public SimpleBorder() { }
		public SimpleBorder(SimpleBorderType type) { }

		public Color Color { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public AdornmentFlags Flags { get { throw new NotImplementedException(); } }
		public IAdornmentHost Host { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
		public AdornmentFlags Draw(AdornmentItem item, IGraphicsEx g, ref Rectangle r, ref AdornmentInfo info, ref PaintInfo paintInfo) { throw new NotImplementedException(); }
		public void Draw(Graphics g, Rectangle rectangle, Color clrBack) { throw new NotImplementedException(); }
		public void GetInternalOffset(IAdornment adornment, DockArea position, out int offset, out int length) { throw new NotImplementedException(); }
		public void RecalcLayout(AdornmentItem item, ref Rectangle r, ref Rectangle outerBorder, int internalDockPos) { throw new NotImplementedException(); }
		public void Dispose() { }
	}
}

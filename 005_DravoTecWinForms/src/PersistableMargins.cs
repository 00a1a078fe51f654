/*
 * Printer margins that persist through IPersistable. Each side is passed by reference under its
 * name and then written back. The same method therefore both saves and restores the values,
 * depending on the persister.
 */
using System.Drawing.Printing;

using DravoTec.WinForms;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
	internal class PersistableMargins: Margins, IPersistable
	{
		public PersistableMargins(int l, int t, int r, int b): base(l, t, r, b)
		{
		}

		public PersistableMargins(Margins m): base(m.Left, m.Top, m.Right, m.Bottom)
		{
		}

		void IPersistable.Serialize(bool bReading, IPersistBase p)
		{
			int left = this.Left;
			p.Serialize("Left", ref left, 50);
			this.Left = left;
			int right = this.Right;
			p.Serialize("Right", ref right, 50);
			this.Right = right;
			int top = this.Top;
			p.Serialize("Top", ref top, 50);
			this.Top = top;
			int bottom = this.Bottom;
			p.Serialize("Bottom", ref bottom, 50);
			this.Bottom = bottom;
		}
	}
}

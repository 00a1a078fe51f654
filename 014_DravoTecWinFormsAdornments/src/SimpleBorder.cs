using System;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Adornments
{
	/// <summary>
	/// A plain border of one of the SimpleBorderType styles, drawn through SimpleBorderCore as
	/// one- or two-pixel 3D edges (or a flat line in Color) around the main rectangle.
	/// </summary>
	public class SimpleBorder : MarshalByRefObject, IBorderAdornment
	{
		private SimpleBorderType type;
		private Color color;
		private IAdornmentHost host;

		public SimpleBorder() : this(SimpleBorderType.Etched) { }
		public SimpleBorder(SimpleBorderType type) : this(type, Color.Empty) { }
		public SimpleBorder(SimpleBorderType type, Color color)
		{
			this.type = type;
			this.color = color;
		}

		public SimpleBorderType Type { get { return type; } set { type = value; } }
		// Empty means the colour the host paints the border area with.
		public Color Color { get { return color; } set { color = value; } }
		public AdornmentFlags Flags { get { return AdornmentFlags.InBack; } }
		public IAdornmentHost Host { get { return host; } set { host = value; } }

		// The edges each style is made of (outer and inner layer).
		private BorderCoreType Edge
		{
			get
			{
				switch (type)
				{
					case SimpleBorderType.Color: return BorderCoreType.Flat | BorderCoreType.Outer;
					case SimpleBorderType.Dark: return BorderCoreType.DarkOuter;
					case SimpleBorderType.Light: return BorderCoreType.LightOuter;
					case SimpleBorderType.SunkenOuter: return BorderCoreType.SunkenOuter;
					case SimpleBorderType.SunkenInner: return BorderCoreType.SunkenInner;
					case SimpleBorderType.RaisedOuter: return BorderCoreType.RaisedOuter;
					case SimpleBorderType.RaisedInner: return BorderCoreType.RaisedInner;
					case SimpleBorderType.Raised: return BorderCoreType.RaisedOuter | BorderCoreType.RaisedInner;
					case SimpleBorderType.Etched: return BorderCoreType.Etched;
					case SimpleBorderType.Bump: return BorderCoreType.RaisedOuter | BorderCoreType.SunkenInner;
					case SimpleBorderType.Sunken: return BorderCoreType.SunkenOuter | BorderCoreType.SunkenInner;
					default: return 0;
				}
			}
		}

		private Color EdgeColor(Color back)
		{
			return color.IsEmpty ? back : color;
		}

		public AdornmentFlags Draw(AdornmentItem item, IGraphicsEx g, ref Rectangle r, ref AdornmentInfo info, ref PaintInfo paintInfo)
		{
			if (item == AdornmentItem.MainRect && type != SimpleBorderType.None)
			{
				Rectangle rc = r;
				SimpleBorderCore.DrawEdge(g, ref rc, Edge, BorderCoreFlag.Rect, EdgeColor(info.clrBack), false);
			}
			return AdornmentFlags.Painted;
		}

		public void Draw(Graphics g, Rectangle rectangle, Color clrBack)
		{
			if (type == SimpleBorderType.None)
				return;
			using (GraphicsEx gx = new GraphicsEx(g))
				SimpleBorderCore.DrawEdge(gx, ref rectangle, Edge, BorderCoreFlag.Rect, EdgeColor(clrBack), false);
		}

		// A simple border has no inner docking frame.
		public void GetInternalOffset(IAdornment adornment, DockArea position, out int offset, out int length)
		{
			offset = 0;
			length = 0;
		}

		// The main rectangle loses the width of the edges; the outer border is the rectangle
		// before that.
		public void RecalcLayout(AdornmentItem item, ref Rectangle r, ref Rectangle outerBorder, int internalDockPos)
		{
			if (item != AdornmentItem.MainRect)
				return;
			outerBorder = r;
			if (type != SimpleBorderType.None)
				SimpleBorderCore.CalcEdge(ref r, Edge, BorderCoreFlag.Rect, false);
		}

		public void Dispose() { }
	}
}

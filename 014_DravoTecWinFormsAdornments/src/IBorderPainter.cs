using System;
using System.Drawing;

namespace DravoTec.WinForms.Adornments
{
	/// <summary>
	/// Draws the corners and edges of a skinned border (BorderPainterBase implements it).
	/// </summary>
	public interface IBorderPainter
	{
		Size GetSize(ContentAlignment flAlign);
		void DrawCorner(Graphics grPaintTo, Point ptTopLeft, ContentAlignment flAlign);
		void DrawMiddle(Graphics grPaintTo, Rectangle rct, ContentAlignment flAlign);
	}
}

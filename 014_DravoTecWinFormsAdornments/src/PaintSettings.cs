using System.Drawing;

#pragma warning disable 0649
namespace DravoTec.WinForms.Adornments
{
	/// <summary>
	/// Per-side and per-corner styles together with the fill colours and spacing used when
	/// painting.
	/// </summary>
	internal struct PaintSettings
	{
		public int Rounding;
		public int Thickness;
		public PaintStyle TopStyle;
		public PaintStyle BottomStyle;
		public PaintStyle LeftStyle;
		public PaintStyle RightStyle;
		public PaintStyle TopLeftStyle;
		public PaintStyle TopRightStyle;
		public PaintStyle BottomLeftStyle;
		public PaintStyle BottomRightStyle;
		/// <summary>
		/// Dual mode presumably also uses SecondaryColor.
		/// </summary>
		public ColorMode FillMode;
		public Color PrimaryColor;
		public Color SecondaryColor;
		public bool IsGradient;
		public int Gap;
		public int Padding, Offset, Margin;
	}
}
#pragma warning restore 0649

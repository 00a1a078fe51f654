/*
 * Public painter option bits, one bit per member, so they combine with OR even without a Flags
 * attribute.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Adornments
{
    public enum PainterFlags
	{
		CornerMask = 0x1 << 0,
		InternalLine = 0x1 << 1,			
		MaskScale = 0x1 << 2,			
		MaskExternal = 0x1 << 3, 		
		RoundedRectStock = 0x1 << 4, 	
		InternalRectObj = 0x1 << 5,		
		SquareRectStock	= 0x1 << 6,		
		ExternalCorners	= 0x1 << 7,		
		GradientList =  0x1 << 8,		
		ExtractBitmaps = 0x1 << 9,		
		ExternalColor = 0x1 << 10,
		BorderColor = 0x1 << 11,
		/// <summary>
		/// Bits 24 and 25 are declared among bits 11 to 13; declaration order is not bit order.
		/// </summary>
		InternalRect = 0x1 << 24,
		InternalRectExtra = 0x1 << 25,
		AmbientColor = 0x1 << 12,
		Renderable = 0x1 << 13,
		AdvancedDib = 0x1 << 26,
	}
}

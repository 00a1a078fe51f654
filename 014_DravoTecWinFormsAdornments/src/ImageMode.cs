/*
 * Public ways to fit an image into its area, numbered 0 to 4.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Resources;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Adornments
{
	public enum ImageMode
	{
		Stretch = 0,
		Clipped = 1,
		Tile = 2,
		Center = 3,
		Watermark = 4
	}
}

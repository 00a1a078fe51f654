/*
 * Public gradient directions: horizontal, vertical, two diagonals, radial and angled.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Adornments
{
	public enum GradientType
	{
		Horizontal = 0,
		Vertical = 1,
		BackwardDiagonal = 2,
		ForwardDiagonal = 3,
		Radial = 4,
		Angled = 5
	}
}

/*
 * Fill color mode used by PaintSettings.FillMode, with values 1 and 2.
 */
using System;

namespace DravoTec.WinForms.Adornments
{
	enum ColorMode
	{
		Single = 1,
		Dual = 2
	}
}

/*
 * One bit per side, 1 to 8, so sides combine with OR.
 */
namespace DravoTec.WinForms.Adornments
{
	enum EdgeFlags
	{
		Left = 1,
		Top = 2,
		Right = 4,
		Bottom = 8
	}
}

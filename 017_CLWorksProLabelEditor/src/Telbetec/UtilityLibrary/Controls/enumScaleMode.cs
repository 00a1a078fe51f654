/*
 * Lists five measurement units as explicit integer values, numbered 0 to 4.
 */
namespace Telbetec.UtilityLibrary.Controls
{
	#region Enumerations
	
	public enum enumScaleMode : int
	{
		smPoints = 0,
		smPixels = 1,
		smCentimetres = 2,
		smInches = 3,
		smMillimetres = 4
	};
	
	#endregion
}

/*
 * Menu codes step by 1000 from 101000 to 108000, eight menus in all. Subtracting OFFSET_CODE gives
 * 1000 through 8000, e.g. MENU_REPORT 104000 − 100000 = 4000.
 */
namespace AlteVik.AppDefines
{
	public class CMenuCode
	{
		public const int OFFSET_CODE = 100000;

		public const int MENU_PLU = 101000;

		public const int MENU_PLUDATA = 102000;

		public const int MENU_STOREDATA = 103000;

		public const int MENU_REPORT = 104000;

		public const int MENU_SPEEDKEY = 105000;

		public const int MENU_LABEL = 106000;

		public const int MENU_SCALESET = 107000;

		public const int MENU_CONFIG = 108000;
	}
}

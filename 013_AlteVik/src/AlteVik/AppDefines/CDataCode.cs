/*
 * Integer codes for data kinds, each sitting inside the block of a CMenuCode value. For example,
 * DATA_PLU 101001 is MENU_PLU 101000 + 1. DATA_DEPARTMENT through DATA_MEATPART_KR run without
 * gaps from 102001 to 102020, counting up from MENU_PLUDATA 102000. A new code in that block
 * should take the next free number, 102021.
 */
namespace AlteVik.AppDefines
{
	public class CDataCode
	{
		public const int DATA_PLU = 101001;

		public const int DATA_DEPARTMENT = 102001;

		public const int DATA_GROUP = 102002;

		public const int DATA_TAXRATE = 102003;

		public const int DATA_SALEMSG = 102004;

		public const int DATA_ORIGIN = 102005;

		public const int DATA_BARCODE = 102006;

		public const int DATA_TARE = 102007;

		public const int DATA_PCS = 102008;

		public const int DATA_DISCOUNT = 102009;

		public const int DATA_INGREDIENT = 102010;

		public const int DATA_NUTRITION = 102011;

		public const int DATA_TRACEABILITY = 102012;

		public const int DATA_COUNTRY = 102013;

		public const int DATA_SGTHOUSE = 102014;

		public const int DATA_CUTTINGHALL = 102015;

		/// <summary>
		/// The _KR entries continue the same unbroken sequence, 102016 to 102020.
		/// </summary>
		public const int DATA_LIVESTOCK_KR = 102016;

		public const int DATA_MEATGRADE_KR = 102017;

		public const int DATA_SGTHOUSE_KR = 102018;

		public const int DATA_SPECIALUSE_KR = 102019;

		public const int DATA_MEATPART_KR = 102020;
	}
}

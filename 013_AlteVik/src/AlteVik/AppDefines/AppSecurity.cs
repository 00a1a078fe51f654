/*
 * Holds database login constants: one user name and two password strings.
 */
namespace AlteVik.AppDefines
{
	public class AppSecurity
	{
		public const string DEFAULT_MDB_PASS = "YOUR_DB_PASSWORD";

		public const string CFG_DB_USER = "admin";

		public const string CFG_DB_PASS = "YOUR_DB_PASSWORD";
	}
}

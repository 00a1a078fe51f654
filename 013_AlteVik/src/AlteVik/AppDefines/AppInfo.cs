/*
 * Holds the product name as a single compile-time string constant.
 */
namespace AlteVik.AppDefines
{
	public class AppInfo
	{
		public const string ProductName = "CL-Works Pro";
	}
}

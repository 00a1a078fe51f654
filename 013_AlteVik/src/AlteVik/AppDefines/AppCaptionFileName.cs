/*
 * String constants, one per program area such as main, plu, report, config and the keypad
 * function; each is a compile-time constant, so the value is copied into any code that uses it.
 */
namespace AlteVik.AppDefines
{
	public class AppCaptionFileName
	{
		public const string CaptionMain = "main";

		public const string CaptionPLU = "plu";

		public const string CaptionData = "data";

		public const string CaptionStore = "store";

		public const string CaptionKey = "key";

		public const string CaptionReport = "report";

		public const string CaptionLabel = "label";

		public const string CaptionTrans = "trans";

		public const string CaptionScale = "scale";

		public const string CaptionConfig = "config";

		public const string CaptionCommon = "common";

		/// <summary>
		/// Unlike the other values this one is mixed case, so any case-sensitive match has to use
		/// it exactly as written.
		/// </summary>
		public const string CaptionKeypadFunction = "KeypadFunction";
	}
}

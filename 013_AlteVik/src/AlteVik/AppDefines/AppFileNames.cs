/*
 * File names as constants: one .cfg file, six .ini settings files, two .mdb databases and one .xls
 * keypad sheet. None carries a directory part.
 */
namespace AlteVik.AppDefines
{
	public class AppFileNames
	{
		public const string ConfigFile = "Config.cfg";

		public const string MenuUseFile = "ZaldetorMenu.ini";

		public const string ConfigDB = "CfgDB.mdb";

		public const string MainMDB = "MainData.mdb";

		public const string PLUSchemaFile = "ZaldetorConfig.ini";

		public const string ExcelSettingFile = "ExcelPairSet.ini";

		public const string ConfigCSVFile = "ConfigCSV.ini";

		public const string ConfigText = "ConfigText.ini";

		public const string ConfigReplace = "ConfigReplace.ini";

		public const string KeyPad = "KeyPad.xls";
	}
}

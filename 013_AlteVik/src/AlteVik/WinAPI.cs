using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

using static PrivateProfile.Kernel32; // kernel32 INI calls: managed stand-in in stubs/PrivateProfile

namespace AlteVik
{
    public static class WinAPI
    {
        /// <summary>
        /// Ini File에 Key 값의 지정한 Default Value(String Type) Read
        /// 가져올 Data가 없을 경우 Default Value; Setting
        /// </summary>
        /// <param name="strSect">섹션이름(ex : HTML)</param>
        /// <param name="strKey">키이름(ex : HTML Writer)</param>
        /// <param name="strDefault">Default Value</param>
        /// <param name="strFile">Ini File Name</param>
        /// <returns>key Value</returns>
        public static string GetInIStrValue(string strSect, string strKey, string strDefault, string strFile)
        {
            // The value is read into a 256-character buffer, so longer INI values come back cut to
            // fit.
            StringBuilder sTemp = new StringBuilder(256);
            GetPrivateProfileString(strSect, strKey, strDefault, sTemp, 256, strFile);
            // Turns the literal two-character sequences backslash-r and backslash-n stored in the
            // file into real line breaks, so values written with escaped newlines read back as
            // multi-line text.
            sTemp.Replace(@"\r\n", Environment.NewLine);
            return sTemp.ToString();
        }

        /// <summary>
        /// Ini File에 Key 값의 지정한 Default Value(Int32 Type) Read
        /// 가져올 Data가 없을 경우 Default Value; Setting
        /// </summary>
        /// <param name="strSect">섹션이름(ex : HTML)</param>
        /// <param name="strKey">키이름(ex : HTML Writer)</param>
        /// <param name="strDefault">Default Value</param>
        /// <param name="strFile">Ini File Name</param>
        /// <returns>key Value</returns>
        public static int GetInIIntValue(string strSect, string strKey, string strDefault, string strFile)
        {
            int _ret = 0;
            StringBuilder sTemp = new StringBuilder(256);
            // GetPrivateProfileString already returns strDefault when the key is missing, so a
            // missing key and an unparsable value both fall back to the default.
            GetPrivateProfileString(strSect, strKey, strDefault, sTemp, 256, strFile);

            // When the stored text is not an integer, the default string is parsed instead, and 0
            // is returned if that fails too.
            if (!int.TryParse(sTemp.ToString(), out _ret))
            {
                if (!int.TryParse(strDefault, out _ret))
                {
                    return 0;
                }
                else
                {
                    return _ret;
                }
            }

            return _ret;
        }

        /// <summary>
        /// Ini File에 Key 값의 Value 정의
        /// </summary>
        /// <param name="strSect">섹션이름(ex : HTML)</param>
        /// <param name="strKey">키이름(ex : HTML Writer)</param>
        /// <param name="strVal">설정할 값</param>
        public static void SetInIValue(string strSect, string strKey, string strVal)
        {
            // This overload always writes to the application config file, not to an arbitrary INI
            // file.
            WritePrivateProfileString(strSect, strKey, strVal, AppPath.AppConfigFilePath);
        }

        /// <summary>
        /// Ini File에 Key 값의 Value 정의
        /// </summary>
        /// <param name="strSect">섹션이름(ex : HTML)</param>
        /// <param name="strKey">키이름(ex : HTML Writer)</param>
        /// <param name="strVal">설정할 값</param>
        /// <param name="strFile">파일명</param>
        public static void SetInIValue(string strSect, string strKey, string strVal, string strFile)
        {
            WritePrivateProfileString(strSect, strKey, strVal, strFile);
        }

        //>>PLU Field Transmission
        /// <summary>
        /// PLU Schema 파일에 Field Level Set
        /// </summary>
        /// <param name="strSect">섹션이름(ex : HTML)</param>
        /// <param name="strKey">키이름(ex : HTML Writer)</param>
        /// <param name="strVal">설정할 값</param>
        /// <param name="strFile">Ini File Name</param>
        public static void SetPLUFieldLevel(string strSect, string strKey, string strVal, string strFile = null)
        {
            // Both null and an empty file name select the PLU schema file, so callers can omit the
            // argument.
            if (string.IsNullOrEmpty(strFile))
            {
                strFile = AppPath.AppPLUSchemaFile;
            }

            WritePrivateProfileString(strSect, strKey, strVal, strFile);
        }
        //<<
    }
}

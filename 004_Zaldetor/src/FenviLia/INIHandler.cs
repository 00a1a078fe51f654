/*
 * Thin wrappers over the Win32 private profile functions that read and write INI values. Reads go
 * through a 256-character buffer, so longer values come back cut short.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace FenviLia
{
    public static class INIHandler
    {
        [DllImport("kernel32.dll")]
        static extern long WritePrivateProfileString(string sect, string key, string val, string file);

        [DllImport("kernel32.dll", CharSet= CharSet.Unicode)] //CL-5000J의 string은 ANSI이고 CL-5200J의 string은 UNICODE 이다. 
        //따라서 UNICODE를 읽어들이기 위해 CharSet을 지정한다.
        static extern int GetPrivateProfileString(string sect, string key, string def, StringBuilder val, int size, string file);

        /// <summary>
        /// strDefault is returned by the API when the key is missing. Afterwards, the literal
        /// four-character text backslash r backslash n (a verbatim string) is turned into a real
        /// line break.
        /// </summary>
        public static string GetIniStrValue(string strSect, string strKey, string strDefault, string strFile)
        {
            StringBuilder strInfo = new StringBuilder(256);

            GetPrivateProfileString(strSect, strKey, strDefault, strInfo, 256, strFile);

            //개행문자 경우
            strInfo.Replace(@"\r\n", Environment.NewLine);

            return strInfo.ToString();
        }
        /// <summary>
        /// The second parse only matters when a stored value exists but is not numeric, for example
        /// "abc" with default "5" gives 5, and with default "x" gives 0.
        /// </summary>
        public static int GetIniIntValue(string strSect, string strKey, string strDefault, string strFile)
        {
            int nValue = 0;

            StringBuilder strInfo = new StringBuilder(256);
            GetPrivateProfileString(strSect, strKey, strDefault, strInfo, 256, strFile);

            if (int.TryParse(strInfo.ToString(), out nValue) == false)
            {
                if (int.TryParse(strDefault, out nValue) == false)
                {
                    return 0;
                }
                else
                {
                    return nValue;
                }
            }
            else
            {
                return nValue;
            }
        }

        /// <summary>
        /// The API's return value is ignored, so a failed write gives the caller no signal.
        /// </summary>
        public static void SetIniValue(string strSect, string strKey, string strVal, string strFile)
        {
            WritePrivateProfileString(strSect, strKey, strVal, strFile);
        }
    }
}

/*
 * Static helpers: one turns a single ASCII hex digit byte into its value 0 to 15, the other
 * rewrites a dotted IP string so that each part is written without leading zeros.
 */
using System;

namespace Zaldetor
{
    public static class CommonFunction
    {
        /// <summary>
        /// Converts hexadecimal characters into hexadecimal values.
        /// </summary>
        /// <param name="c">Hexdecimal character value</param>
        /// <returns>Hexadecimal Value</returns>
        public static byte ctoh(byte c)
        {
            // x stays 0 and is returned for any byte outside 0-9, a-f and A-F, so an unknown
            // character gives the same result as '0'.
            byte x = 0;
            int temp = 0;

            if ((c >= 'a') && (c <= 'f'))
            {
                // Example: 'c' (99) minus 'a' (97) plus 10 gives 12.
                temp = c - 'a' + 10;
            }
            else if ((c >= 'A') && (c <= 'F'))
            {
                temp = c - 'A' + 10;
            }
            else if ((c >= '0') && (c <= '9'))
            {
                temp = c - '0';
            }
            else
            {
                return x;
            }

            // temp is always between 0 and 15 here, so Convert.ToByte cannot overflow.
            x = Convert.ToByte(temp);
            return x;
        }

        public static bool GetNoneZeroIP(string strIP, ref string strNewIP)
        {
            bool bResult = false;
            // Cleared first; on failure it can keep the parts built so far, so "10.x" leaves "10".
            strNewIP = "";

            try
            {
                strIP = strIP.Trim();
                string[] arrIP = strIP.Split('.');
                for (int index = 0; index < arrIP.Length; ++index)
                {
                    byte byteIPSegment = Convert.ToByte(arrIP[index]);
                    if (index == 0)
                    {
                        strNewIP = strNewIP + byteIPSegment.ToString();
                    }
                    else
                    {
                        strNewIP = strNewIP + "." + byteIPSegment.ToString();
                    }
                }

                bResult = true;
            }
            catch
            {
                bResult = false;
            }

            return bResult;
        }

    }
}

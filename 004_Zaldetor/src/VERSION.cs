using System;

namespace Zaldetor
{
    /// <summary>
    /// 저울 버전 문자열 해석.
    /// The text is "firmware,data,nation", for example "2.95.0,1.7,1": firmware 2.95.0 (main
    /// version 295, sub version 0), data version 1.7 (17) and nation code 1.
    /// </summary>
    public static class VERSION
    {
        private const int PART_FIRMWARE = 0;
        private const int PART_DATA = 1;
        private const int PART_NATION = 2;
        private const int PART_COUNT = 3;

        /// <summary>
        /// True when the text has the three comma-separated parts and each is a number (the
        /// firmware and data parts may hold dots).
        /// </summary>
        public static bool IsCorrectVersion(string strVersion, int nModel)
        {
            string[] arrPart = Split(strVersion);
            if (arrPart == null)
                return false;

            int nTemp;
            return IsDottedNumber(arrPart[PART_FIRMWARE])
                && IsDottedNumber(arrPart[PART_DATA])
                && int.TryParse(arrPart[PART_NATION], out nTemp);
        }

        /// <summary>
        /// Firmware main version: the first two numbers of the firmware part joined, "2.95.0" gives
        /// 295 and "2.1.8" gives 21. 0 when the text is not a version.
        /// </summary>
        public static int GetIntMainVer(string strVersion)
        {
            string[] arrPart = Split(strVersion);
            if (arrPart == null)
                return 0;

            string[] arrNum = arrPart[PART_FIRMWARE].Split('.');
            return ToInt(arrNum.Length > 1 ? arrNum[0] + arrNum[1] : arrNum[0]);
        }

        /// <summary>
        /// Firmware sub version: the third number of the firmware part ("2.1.8" gives 8), 0 when
        /// there is none.
        /// </summary>
        public static int GetIntSubVer(string strVersion)
        {
            string[] arrPart = Split(strVersion);
            if (arrPart == null)
                return 0;

            string[] arrNum = arrPart[PART_FIRMWARE].Split('.');
            return arrNum.Length > 2 ? ToInt(arrNum[2]) : 0;
        }

        /// <summary>
        /// Data version with the dots removed: "1.7" gives 17 and "2.06" gives 206.
        /// </summary>
        public static int GetIntDataVer(string strVersion)
        {
            string[] arrPart = Split(strVersion);
            if (arrPart == null)
                return 0;

            return ToInt(arrPart[PART_DATA].Replace(".", ""));
        }

        /// <summary>
        /// Nation code of the scale firmware (third part), -1 when the text is not a version.
        /// </summary>
        public static int GetNation(string strVersion)
        {
            string[] arrPart = Split(strVersion);
            if (arrPart == null)
                return -1;

            int nNation;
            return int.TryParse(arrPart[PART_NATION], out nNation) ? nNation : -1;
        }

        /// <summary>
        /// Firmware part as text ("2.95.0"), empty when the text is not a version.
        /// </summary>
        public static string GetStrFwVer(string strVersion)
        {
            string[] arrPart = Split(strVersion);
            return arrPart == null ? string.Empty : arrPart[PART_FIRMWARE];
        }

        private static string[] Split(string strVersion)
        {
            if (string.IsNullOrEmpty(strVersion))
                return null;

            string[] arrPart = strVersion.Split(',');
            if (arrPart.Length != PART_COUNT)
                return null;

            for (int i = 0; i < arrPart.Length; i++)
                arrPart[i] = arrPart[i].Trim();

            return arrPart;
        }

        private static bool IsDottedNumber(string strText)
        {
            if (strText.Length == 0)
                return false;

            foreach (string strNum in strText.Split('.'))
            {
                int nTemp;
                if (!int.TryParse(strNum, out nTemp) || nTemp < 0)
                    return false;
            }
            return true;
        }

        private static int ToInt(string strText)
        {
            int nResult;
            return int.TryParse(strText, out nResult) ? nResult : 0;
        }
    }
}

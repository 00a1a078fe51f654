using System.Text;

namespace Zaldetor.Scale
{
    /// <summary>
    /// 문자열 &lt;-&gt; 저울 코드페이지 변환.
    /// The language value is an ISO numeric country code (Scales keeps it so); 0 or an unknown
    /// code uses Windows-1252.
    /// </summary>
    public static class Language
    {
        private const int DEFAULT_CODE_PAGE = 1252;

        /// <summary>
        /// Maps a country index (Nations constants) to its ISO numeric code.
        /// </summary>
        public static int GetISOCode(int nIndex)
        {
            return Nations.GetISOCode(nIndex);
        }

        /// <summary>
        /// Code page the scale uses for the text of the given country.
        /// </summary>
        public static int GetCodePage(int nLanguage)
        {
            switch (nLanguage)
            {
                case 410: return 949;                   // KOR
                case 392: return 932;                   // JPN
                case 156: case 702: return 936;         // CHN, SGP
                case 158: case 344: return 950;         // TWN, HKG
                case 764: return 874;                   // THA
                case 704: return 1258;                  // VNM
                case 300: case 196: return 1253;        // GRC, CYP
                case 792: return 1254;                  // TUR
                case 376: return 1255;                  // ISR
                case 643: case 804: case 112: case 398: case 417: case 496: case 100: case 688: case 807:
                    return 1251;                        // RUS, UKR, BLR, KAZ, KGZ, MNG, BGR, SRB, MKD
                case 616: case 203: case 348: case 703: case 705: case 191: case 642: case 8: case 70:
                    return 1250;                        // POL, CZE, HUN, SVK, SVN, HRV, ROU, ALB, BIH
                case 440: case 428: case 233: return 1257;   // LTU, LVA, EST
                case 682: case 784: case 818: case 414: case 634: case 48: case 512: case 400: case 422:
                case 760: case 368: case 12: case 504: case 788: case 434: case 364:
                    return 1256;                        // Arabic script countries, IRN
                default: return DEFAULT_CODE_PAGE;
            }
        }

        private static Encoding GetEncoding(int nLanguage)
        {
            return Encoding.GetEncoding(GetCodePage(nLanguage));
        }

        public static byte[] GetBufferAsCodePage(string strText, int nLanguage)
        {
            return GetEncoding(nLanguage).GetBytes(strText ?? string.Empty);
        }

        /// <summary>
        /// Same conversion as GetBufferAsCodePage; nNation is the nation part of the scale version
        /// (-1 when unknown) and does not change the code page.
        /// </summary>
        public static byte[] GetBufferFromUniCode(string strText, int nLanguage, int nNation)
        {
            return GetBufferAsCodePage(strText, nLanguage);
        }

        /// <summary>
        /// ASCII text of the buffer (headers, hex numbers).
        /// </summary>
        public static string GetStringOfBuffer(byte[] arrBuffer)
        {
            return Encoding.ASCII.GetString(arrBuffer);
        }

        public static string GetStringOfBuffer(byte[] arrBuffer, int nLanguage)
        {
            return GetEncoding(nLanguage).GetString(arrBuffer);
        }

        public static string GetUnicodStringOfBuffer(byte[] arrBuffer, int nLanguage)
        {
            return GetStringOfBuffer(arrBuffer, nLanguage);
        }

        public static string GetUnicodStringOfBuffer(byte[] arrBuffer, int nLanguage, int nNation)
        {
            return GetStringOfBuffer(arrBuffer, nLanguage);
        }
    }
}

/*
 * Translates a country code into a language ID string and a display name, each through its own
 * static dictionary keyed by the enum. Both getters check the key first and fall back to the UN
 * entry, so a code missing from a table yields "en" or "UN(English)" instead of throwing. The two
 * tables cover different codes: the name table holds every value from UN through NO, the language
 * table lacks ZA, and neither holds IL through STW.
 */
using System.Collections.Generic;

using System.Windows;

namespace AlteVik.AppDefines
{
    /// <summary>
    /// Values are given explicitly, so the numbers stay fixed if members are reordered; UN is 0,
    /// which makes it the value of default(AppCountryCodeName) and of any cast from 0.
    /// </summary>
    public enum AppCountryCodeName
    {
        UN = 0,
        KR = 1,
        AR = 2,
        AM = 3,
        AU = 4,
        CA = 5,
        CN = 6,
        CRO = 7,
        DE = 8,
        FR = 9,
        HU = 10,
        IR = 11,
        JO = 12,
        KZ = 13,
        LT = 14,
        MN = 15,
        MX = 16,
        PL = 17,
        RU = 18,
        TH = 19,
        TR = 20,
        UK = 21,
        US = 22,
        VE = 23,
        VN = 24,
        GEO_UTF8 = 25,
        UA = 26,
        ZA = 27,
        CR = 28,
        NL = 29,
        CZ = 30,
        NO = 31,
        // Countries the program's screens test for (their own settings or layouts).
        IL = 32,
        EG = 33,
        HK = 34,
        IN = 35,
        ES = 36,
        TW = 37,
        JP = 38,
        EU = 39,
        PE = 40,
        SV = 41,
        BA = 42,
        STW = 43,
        // No second names here: the member's name is written to Config.cfg and names the caption
        // folder (ToString), and a value with two names may print as either of them.
    }

    public static class AppCountryLanguage
    {
        /// <summary>
        /// Language IDs are culture-style tags, some with a region (en-AU) and some language only
        /// (hu); several codes share one tag, as UN, JO and US all give "en". ZA has no entry here,
        /// so it resolves to "en" through the fallback.
        /// </summary>
        private static Dictionary<AppCountryCodeName, string> dicCountryToLanguageIDString = new Dictionary<AppCountryCodeName, string> { 
            {AppCountryCodeName.UN, "en"},
            {AppCountryCodeName.KR, "ko"},
            {AppCountryCodeName.AR, "ar"},
            {AppCountryCodeName.AM, "hy-AM"},
            {AppCountryCodeName.AU, "en-AU"},
            {AppCountryCodeName.CA, "en-CA"},
            {AppCountryCodeName.CN, "zh"},
            {AppCountryCodeName.CRO, "hr"},
            {AppCountryCodeName.DE, "de-DE"},
            {AppCountryCodeName.FR, "fr-FR"},
            {AppCountryCodeName.HU, "hu"},
            {AppCountryCodeName.IR, "fa"},
            {AppCountryCodeName.JO, "en"},
            {AppCountryCodeName.KZ, "kk-KZ"},
            {AppCountryCodeName.LT, "lt-LT"},
            {AppCountryCodeName.MN, "mn"},
            {AppCountryCodeName.MX, "es-MX"},
            {AppCountryCodeName.PL, "pl"},
            {AppCountryCodeName.RU, "ru"},
            {AppCountryCodeName.TH, "th-TH"},
            {AppCountryCodeName.TR, "tr"},
            {AppCountryCodeName.UK, "en-GB"},
            {AppCountryCodeName.US, "en"},
            {AppCountryCodeName.VE, "es-VE"},
            {AppCountryCodeName.VN, "vi"},
            {AppCountryCodeName.GEO_UTF8, "ka"},
            {AppCountryCodeName.UA, "uk"},
            {AppCountryCodeName.CR, "es-CR"},
            {AppCountryCodeName.NL, "nl"},
            {AppCountryCodeName.CZ, "cs"},
            {AppCountryCodeName.NO, "nb-NO"}
        };

        /// <summary>
        /// Looks the code up twice, ContainsKey then the indexer; for example ZA is absent, so the
        /// UN entry is returned and the result is "en".
        /// </summary>
        public static string GetLanguageIDString(AppCountryCodeName code)
        {
            if (!dicCountryToLanguageIDString.ContainsKey(code))
            {
                return dicCountryToLanguageIDString[AppCountryCodeName.UN];
            }

            return dicCountryToLanguageIDString[code];
        }

        /// <summary>
        /// Unlike the language table this one is a public field, so other code can add, replace or
        /// remove entries, and GetCountryName reads whatever it holds at call time; the fallback
        /// indexer throws KeyNotFoundException if the UN entry has been removed.
        /// </summary>
        public static Dictionary<AppCountryCodeName, string> dicCountryCodeNameToCountryName = new Dictionary<AppCountryCodeName, string> { 
            {AppCountryCodeName.UN, "UN(English)"},
            {AppCountryCodeName.KR, "Korea(Korean)"},
            {AppCountryCodeName.AR, "Arab(English)"},
            {AppCountryCodeName.AM, "Armenia(Russian)"},
            {AppCountryCodeName.AU, "Australia(English)"},
            {AppCountryCodeName.CA, "Canada(English)"},
            {AppCountryCodeName.CN, "China(Chines)"},
            {AppCountryCodeName.CRO, "Croatia(Hrvatska)"},
            {AppCountryCodeName.DE, "Germany(German)"},
            {AppCountryCodeName.FR, "France(French)"},
            {AppCountryCodeName.HU, "Hungary(Hungarian)"},
            {AppCountryCodeName.IR, "Iran(English)"},
            {AppCountryCodeName.JO, "Jordan(English)"},
            {AppCountryCodeName.KZ, "Kazakhstan(Kazak)"},
            {AppCountryCodeName.LT, "Lithuania(English)"},
            {AppCountryCodeName.MN, "Mongolia(English)"},
            {AppCountryCodeName.MX, "Mexico(Spanish)"},
            {AppCountryCodeName.PL, "Poland(Polish)"},
            {AppCountryCodeName.RU, "Russia(Russian)"},
            {AppCountryCodeName.TH, "Thailand(Thai)"},
            {AppCountryCodeName.TR, "Turkey(Turkish)"},
            {AppCountryCodeName.UA, "Ukraine(Ukrainian)"},
            {AppCountryCodeName.UK, "United Kingdom(English)"},
            {AppCountryCodeName.US, "USA(English)"},
            {AppCountryCodeName.VE, "Venezuela(Spanish)"},
            {AppCountryCodeName.VN, "Vietnam(English)"},
            {AppCountryCodeName.GEO_UTF8, "Georgia_UTF8(English)"},
            {AppCountryCodeName.ZA, "South Africa(English)"},
            {AppCountryCodeName.CR, "Costa Rica(Spanish)"},
            {AppCountryCodeName.NL, "Netherlands(Dutch)"},
            {AppCountryCodeName.CZ, "Czech Republic(Czech)"},                        
            {AppCountryCodeName.NO, "Norway(Norsk)"} 
        };

        /// <summary>
        /// Codes from IL (32) to STW (43) have no display name, so for example
        /// GetCountryName(AppCountryCodeName.TW) returns "UN(English)".
        /// </summary>
        public static string GetCountryName(AppCountryCodeName code)
        {
            if (!dicCountryCodeNameToCountryName.ContainsKey(code))
            {
                return dicCountryCodeNameToCountryName[AppCountryCodeName.UN];
            }

            return dicCountryCodeNameToCountryName[code];
        }
    }
}

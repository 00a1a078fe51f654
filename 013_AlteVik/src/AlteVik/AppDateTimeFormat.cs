/*
 * Supplies the current culture's short and long date and time format strings through two static
 * lookups. Each lookup is backed by its own dictionary, filled from CultureInfo.CurrentCulture on
 * its first call and reused afterwards, so later culture changes are not picked up.
 */
using System.Collections.Generic;
using System.Globalization;

namespace AlteVik
{
    /// <summary>
    /// 전역 Date Format
    /// </summary>
    public class AppDateTimeFormat
    {
        // 날짜 포맷 Pattern
        public enum DatePattern
        {
            ShortDatePattern,
            LongDatePattern,
        }

        // 시간 포맷 Pattern
        public enum TimePattern
        {
            ShortTimePattern,
            LongTimePattern,
        }

        static Dictionary<DatePattern, string>  dicDateFormat = new Dictionary<DatePattern, string>();
        static Dictionary<TimePattern, string> dicTimeFormat    = new Dictionary<TimePattern, string>();

        public static string GetDatePattern(DatePattern pattern)
        {
            // An empty dictionary means the patterns are not loaded yet; both entries are added
            // together, so any later call finds the requested key present.
            if(dicDateFormat.Count == 0)
            {
                DateTimeFormatInfo  di      = CultureInfo.CurrentCulture.DateTimeFormat;
                dicDateFormat.Add(DatePattern.ShortDatePattern, di.ShortDatePattern);
                dicDateFormat.Add(DatePattern.LongDatePattern, di.LongDatePattern);
            }

            return dicDateFormat[pattern];
        }

        public static string GetTimePattern(TimePattern pattern)
        {
            // Same lazy fill as the date cache, kept separate so that asking for a time pattern
            // doesn't load the date patterns.
            if (dicTimeFormat.Count == 0)
            {
                DateTimeFormatInfo di = CultureInfo.CurrentCulture.DateTimeFormat;
                dicTimeFormat.Add(TimePattern.ShortTimePattern, di.ShortTimePattern);
                dicTimeFormat.Add(TimePattern.LongTimePattern, di.LongTimePattern);
            }

            return dicTimeFormat[pattern];
        }
    }
}

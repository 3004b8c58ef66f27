/*
 * Extension methods that split settings lines, parse numbers with a fallback value, shorten text
 * and count words; the second class forwards to these or adds float and enum parsing.
 */
using System;
using System.Globalization;

namespace AtomicConst
{
    public static class StringsHelper
    {
        /// <summary>
        /// Splits a "Key=Value" line at its first '=': index 0 gives the key, 1 the value.
        /// </summary>
        public static string GetSettingsValue(this string s, int index)
        {
            // Splitting into at most two parts keeps any later '=' in the value, so "a=b=c" gives
            // key "a" and value "b=c"; a line without '=' has only index 0, so index 1 returns
            // empty.
            var parts = (s ?? string.Empty).Split(new[] { '=' }, 2);
            return index < parts.Length ? parts[index] : string.Empty;
        }

        public static int StrToIntDef(this string s, int defaultValue)
        {
            return int.TryParse(s, out int value) ? value : defaultValue;
        }

        public static long StrToLongDef(this string s, long defaultValue)
        {
            return long.TryParse(s, out long value) ? value : defaultValue;
        }

        public static string Truncate(this string s, int maxLength)
        {
            return s != null && s.Length > maxLength ? s.Substring(0, maxLength) : s;
        }

        public static long WordCount(this string s)
        {
            // A null separator splits on white space and empty entries are dropped, so "  two
            // words " counts 2.
            return (s ?? string.Empty).Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Length;
        }
    }
}

namespace AtomicConst.CustomExtensions
{
    public static class StringExtensions
    {
        public static int ToIntDefault(this string s, int defaultValue)
        {
            return StringsHelper.StrToIntDef(s, defaultValue);
        }

        /// <summary>
        /// Reads the current culture's form first, then the invariant one.
        /// </summary>
        public static float ToFloatDefault(this string s, float defaultValue)
        {
            // NumberStyles.Float allows no group separator, so in a culture that writes 1,5 the
            // text "1.5" fails the first parse and the invariant one gives 1.5.
            return float.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out float value) ||
                   float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static T ToEnum<T>(this string s, T defaultValue) where T : struct
        {
            // IsDefined turns away numeric text such as "99", which TryParse accepts for any enum.
            return Enum.TryParse(s, out T value) && Enum.IsDefined(typeof(T), value) ? value : defaultValue;
        }
    }
}

using System;

namespace AtomicConst
{
    /// <summary>
    /// Dates are stored as the ticks of a UTC time.
    /// </summary>
    public static class DateHelper
    {
        public static long CurrentDateTimeUtc()
        {
            return DateTime.UtcNow.Ticks;
        }

        public static DateTime ConvertLongDateToDateTime(long date)
        {
            return new DateTime(date, DateTimeKind.Utc).ToLocalTime();
        }

        public static string ConvertToLocalString(DateTime date, bool withTime)
        {
            return withTime ? date.ToString("g") : date.ToString("d");
        }
    }
}

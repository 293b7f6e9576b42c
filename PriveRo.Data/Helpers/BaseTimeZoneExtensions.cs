/*
 * Shifts DateTime values by a static hour offset and formats them with a zone code. Both values
 * come from ConfigureBaseTimeZone and stay 0 and null until it runs.
 */
using System;

namespace PriveRo.Data.Helpers
{
    public static class BaseTimeZoneExtensions
    {
        private static int _baseUtcOffset;
        private static string _baseTimeZoneCode;

        public static void ConfigureBaseTimeZone(int utcOffset, string code)
        {
            _baseUtcOffset = utcOffset;
            _baseTimeZoneCode = code;
        }

        public static DateTime ToBaseLocalTime(this DateTime dateTime)
        {
            // The input's Kind is ignored and the result is always marked Local; with an offset of
            // 3, 10:00 becomes 13:00.
            return DateTime.SpecifyKind(dateTime.AddHours(_baseUtcOffset), DateTimeKind.Local);
        }

        public static string ToStringWithBaseCode(this DateTime dateTime)
        {
            return $"{dateTime.ToBaseLocalTime():G} ({_baseTimeZoneCode})";
        }
    }
}

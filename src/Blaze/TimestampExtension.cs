/*
 * Converts between DateTime and whole seconds since 1970-01-01, and wraps a tick count in a
 * TimeSpan.
 */
using System;

namespace Blaze
{
    public static class TimestampExtension
    {
        public static int ToTimestamp(this DateTime time)
        {
            // The int cast truncates fractions, so 00:01:30.9 past the epoch gives 90.
            return (int)(time - mBeginTime).TotalSeconds;
        }

        public static DateTime ToDateTime(int timestamp)
        {
            return mBeginTime.AddSeconds(timestamp);
        }

        public static TimeSpan ToTimeSpan(long ticks)
        {
            return new TimeSpan(ticks);
        }

        private static readonly DateTime mBeginTime = new DateTime(1970, 1, 1);
    }
}

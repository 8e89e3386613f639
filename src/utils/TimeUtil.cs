/*
 * Converts between DateTime and "yyyy-MM-dd HH:mm:ss" text, and between DateTime and seconds or
 * milliseconds counted from the Unix epoch.
 */
using System;
using System.Globalization;

namespace com.selredor.utils
{
    public class TimeUtil
    {
        public TimeUtil()
        {
        }

        public static DateTime StringToDateTime(string str)
        {
            // "yyyy-MM-dd HH:mm:ss"
            DateTimeFormatInfo dfi = new DateTimeFormatInfo();
            dfi.FullDateTimePattern = "yyyy-MM-dd HH:mm:ss";
            // Parses with the culture-independent format info created above, so the device's
            // culture does not change how the text is read.
            return Convert.ToDateTime(str, dfi);
        }

        public static string DateTimeToString(DateTime dateTime)
        {
            // "yyyy-MM-dd HH:mm:ss"
            DateTimeFormatInfo dfi = new DateTimeFormatInfo();
            dfi.FullDateTimePattern = "yyyy-MM-dd HH:mm:ss";
            return dateTime.ToString(dfi.FullDateTimePattern);
        }

        public static double GetTimeSpanForSecond(DateTime dateTime)
        {
            // The epoch value has no kind, and the subtraction ignores kind, so a local time is
            // counted as if it were UTC. For example, one minute past the epoch gives 60.
            return (dateTime - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds;
        }

        public static double GetTimeSpanForMillisecond(DateTime dateTime)
        {
            return (dateTime - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds;
        }

        public static string TimeSpanForSecondToString(double timeSpan)
        {
            // Inverse of GetTimeSpanForSecond: 60 gives the text for the epoch plus one minute.
            DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(timeSpan);
            return DateTimeToString(dateTime);
        }
    }
}

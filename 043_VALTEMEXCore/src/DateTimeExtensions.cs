using System;

namespace VALTEMEX.Core
{
    public static class DateTimeExtensions
    {
        public static DateTime RoundDownNearestTime(this DateTime dateTime)
        {
            return dateTime.AddMinutes(-(dateTime.Minute % 15));
        }

        public static DateTime RoundUpNearestTime(this DateTime dateTime)
        {
            return dateTime.AddMinutes((60 - dateTime.Minute) % 15);
        }
    }
}

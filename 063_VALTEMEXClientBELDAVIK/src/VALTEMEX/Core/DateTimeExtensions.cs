/*
 * Snaps a DateTime to a quarter-hour boundary. RoundDownNearestTime floors the value and
 * RoundUpNearestTime ceils it, and both first clear everything below whole minutes.
 */
using System;

namespace VALTEMEX.Core
{
    public static class DateTimeExtensions
    {
        public static DateTime RoundDownNearestTime(this DateTime dateTime)
        {
            // Drops every tick below a whole minute, so 10:52:30 becomes 10:52 before the branches
            // pick 10:45. A value already on a quarter hour is returned unchanged.
            dateTime = dateTime.AddTicks(-(dateTime.Ticks % TimeSpan.TicksPerMinute));
            if (dateTime.Minute >= 45)
                return dateTime.AddMinutes(-1 * dateTime.Minute).AddMinutes(45);
            if (dateTime.Minute >= 30) 
                return dateTime.AddMinutes(-1 * dateTime.Minute).AddMinutes(30);
            if (dateTime.Minute >= 15)
                return dateTime.AddMinutes(-1 * dateTime.Minute).AddMinutes(15);
            if (dateTime.Minute > 0)
                return dateTime.AddMinutes(-1 * dateTime.Minute).AddMinutes(0);
            
            return dateTime;
        }

        public static DateTime RoundUpNearestTime(this DateTime dateTime)
        {
            long remainder = dateTime.Ticks % TimeSpan.TicksPerMinute;
            // Leftover seconds first push the value up to the next whole minute. So 10:30:10
            // becomes 10:31 and then rounds to 10:45, while an exact 10:30:00 stays where it is.
            if (remainder > 0)
                dateTime = dateTime.AddTicks(TimeSpan.TicksPerMinute - remainder);
            // Past minute 45 the result rolls into the next hour: 10:46 becomes 11:00, and 23:50
            // becomes midnight of the next day.
            if (dateTime.Minute > 45)
                return dateTime.AddHours(1).AddMinutes(-1 * dateTime.Minute);
            if (dateTime.Minute > 30)
                return dateTime.AddMinutes(-1 * dateTime.Minute).AddMinutes(45);
            if (dateTime.Minute > 15)
                return dateTime.AddMinutes(-1 * dateTime.Minute).AddMinutes(30);
            if (dateTime.Minute > 0)
                return dateTime.AddMinutes(-1 * dateTime.Minute).AddMinutes(15);
           
            return dateTime;
        }
    }
}

/*
 * Checks that a time with seconds, 10:15:30, rounds down to 10:15:00 and up to 10:30:00.
 */
using System;
using VALTEMEX.Core;
using Xunit;

namespace ValtemexCore.Tests
{
    public class DateTimeExtensionsTests
    {
        [Fact]
        public void A_time_with_seconds_rounds_to_the_quarter_hours_around_it()
        {
            var time = new DateTime(2026, 3, 2, 10, 15, 30);

            Assert.Equal(new DateTime(2026, 3, 2, 10, 15, 0), time.RoundDownNearestTime());
            Assert.Equal(new DateTime(2026, 3, 2, 10, 30, 0), time.RoundUpNearestTime());
        }
    }
}

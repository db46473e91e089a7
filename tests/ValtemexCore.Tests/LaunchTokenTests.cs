/*
 * Checks that a launch token validates only for the tool it was computed for, and that a token
 * computed ten minutes earlier is refused.
 */
using System;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;
using Xunit;

namespace ValtemexCore.Tests
{
    public class LaunchTokenTests
    {
        [Fact]
        public void A_token_for_a_tool_and_time_validates_for_that_tool_only_and_not_once_expired()
        {
            var token = LaunchToken.ComputeToken(DateTime.Now, ServiceTools.MiraCal);

            Assert.True(LaunchToken.IsTokenValid(ServiceTools.MiraCal.GetDescription(), token));
            Assert.False(LaunchToken.IsTokenValid(ServiceTools.Lars2.GetDescription(), token));

            var oldToken = LaunchToken.ComputeToken(DateTime.Now.AddMinutes(-10), ServiceTools.MiraCal);
            Assert.False(LaunchToken.IsTokenValid(ServiceTools.MiraCal.GetDescription(), oldToken));
        }
    }
}

/*
 * Checks that a list of ActivityLog entries wrapped in a CompressedMessage yields, through
 * DecompressData, a list equal field by field, in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using Xunit;

namespace ValtemexDrawings.Tests
{
    public class CompressedMessageTests
    {
        /// <summary>
        /// Activity logs compressed into a server message and expanded again come back unchanged.
        /// </summary>
        [Fact]
        public void CompressedMessage_ExpandsToTheSameData()
        {
            // Builds 200 entries with every seventh one an error, giving 28 errors. Timestamps are
            // one minute apart and marked UTC so that the round trip can compare them exactly.
            var logs = Enumerable.Range(1, 200).Select(i => new ActivityLog
            {
                Id = i,
                AreaOccurred = "Sync",
                IsError = i % 7 == 0,
                Message = "Downloaded batch " + i,
                ServiceTool = "DSM",
                TimeStamp = new DateTime(2026, 12, 13, 10, 0, 0, DateTimeKind.Utc).AddMinutes(i)
            }).ToList();

            var message = new CompressedMessage<List<ActivityLog>>(logs);
            var expanded = message.DecompressData();

            // Data is the compressed payload held by the message; it must not be empty.
            Assert.True(message.Data.Length > 0);
            Assert.Equal(logs.Count, expanded.Count);
            for (var i = 0; i < logs.Count; i++)
            {
                Assert.Equal(logs[i].Id, expanded[i].Id);
                Assert.Equal(logs[i].AreaOccurred, expanded[i].AreaOccurred);
                Assert.Equal(logs[i].IsError, expanded[i].IsError);
                Assert.Equal(logs[i].Message, expanded[i].Message);
                Assert.Equal(logs[i].ServiceTool, expanded[i].ServiceTool);
                Assert.Equal(logs[i].TimeStamp, expanded[i].TimeStamp);
            }
        }
    }
}

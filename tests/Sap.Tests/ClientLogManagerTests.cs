using System.Linq;
using System.Threading.Tasks;
using SAP.Supportability;
using SAP.Supportability.Logging;
using Xunit;

namespace Sap.Tests
{
    public class ClientLogManagerTests
    {
        [Fact]
        public async Task LoggerWritesAtItsLevelAndNotBelow()
        {
            var manager = SupportabilityFacade.Instance.ClientLogManager;
            // A fresh logger id per run, so entries left by other runs or tests never show up in
            // the read-back below.
            string loggerId = "sap.tests.level." + System.Guid.NewGuid().ToString("N");
            MonoLogging.FileSystemOnly();
            var logger = manager.GetLogger(loggerId);
            // The level is set after the logger exists. Error and Warning must get through, while
            // Info and Debug must be dropped.
            manager.SetLogLevel(ClientLogLevel.Warning, loggerId);

            logger.LogError("error entry");
            logger.LogWarning("warning entry");
            logger.LogInfo("info entry");
            logger.LogDebug("debug entry");

            // Reading with All means any filtering seen here comes from the logger's own level,
            // not from the query.
            var entries = (await manager.GetLogEntriesForLoggerAsync(loggerId, ClientLogLevel.All)).ToList();

            Assert.Equal(new[] { ClientLogLevel.Error, ClientLogLevel.Warning }, entries.Select(e => e.Severity).ToArray());
            Assert.StartsWith("warning entry", entries[1].Message);
            await manager.WipeClientLogsAsync();
        }
    }
}

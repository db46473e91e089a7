/*
 * Exercises the shared client log manager's per-logger level filter and its upload. Each test uses
 * a fresh GUID-based logger id so entries from other runs do not mix in. Every test switches
 * logging to the file system before writing and wipes all client logs at the end. The upload test
 * uses a fake uploader that reads the payload and then logs one more entry while "sending". This
 * shows that only the entries actually sent are deleted.
 */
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
            string loggerId = "sap.tests.level." + System.Guid.NewGuid().ToString("N");
            MonoLogging.FileSystemOnly();
            var logger = manager.GetLogger(loggerId);
            // At level Warning, the Error and Warning entries are stored and Info and Debug are
            // dropped.
            manager.SetLogLevel(ClientLogLevel.Warning, loggerId);

            logger.LogError("error entry");
            logger.LogWarning("warning entry");
            logger.LogInfo("info entry");
            logger.LogDebug("debug entry");

            // ClientLogLevel.All reads back every stored entry, so the filter under test is the
            // one applied when writing.
            var entries = (await manager.GetLogEntriesForLoggerAsync(loggerId, ClientLogLevel.All)).ToList();

            Assert.Equal(new[] { ClientLogLevel.Error, ClientLogLevel.Warning }, entries.Select(e => e.Severity).ToArray());
            // StartsWith rather than Equal, since the assertion allows extra text after the logged
            // message.
            Assert.StartsWith("warning entry", entries[1].Message);
            await manager.WipeClientLogsAsync();
        }

        [Fact]
        public async Task UploadDeletesTheSentEntriesAndKeepsThoseLoggedWhileItSends()
        {
            var manager = SupportabilityFacade.Instance.ClientLogManager;
            string loggerId = "sap.tests.upload." + System.Guid.NewGuid().ToString("N");
            MonoLogging.FileSystemOnly();
            var logger = manager.GetLogger(loggerId);
            manager.SetLogLevel(ClientLogLevel.Info, loggerId);
            logger.LogInfo("sent entry");

            // The step runs after the payload has been read, so its entry cannot be part of the
            // upload.
            var uploader = new Uploader(() => logger.LogInfo("later entry"));
            await manager.UploadClientLogsAsync(uploader);

            Assert.Contains("sent entry", uploader.Sent);
            Assert.DoesNotContain("later entry", uploader.Sent);
            var entries = (await manager.GetLogEntriesForLoggerAsync(loggerId, ClientLogLevel.All)).ToList();
            // Only the entry logged during sending remains; the sent one was removed after the 201
            // result.
            Assert.Single(entries);
            Assert.StartsWith("later entry", entries[0].Message);
            await manager.WipeClientLogsAsync();
        }

        /// <summary>Stores the upload with status 201, running the given step while it sends.</summary>
        private class Uploader : IUploader, IUploadResult
        {
            private readonly System.Action whileSending;
            public Uploader(System.Action whileSending) { this.whileSending = whileSending; }
            public string Sent { get; private set; }
            public int ResponseStatusCode { get { return 201; } }
            public string Hint { get { return null; } }

            public async Task<IUploadResult> SendAsync(System.Collections.Generic.IReadOnlyDictionary<string, string> headers, System.IO.Stream payload)
            {
                // The whole payload is read before the step runs, so Sent is fixed before the
                // later entry exists.
                Sent = await new System.IO.StreamReader(payload).ReadToEndAsync();
                whileSending();
                return this;
            }
        }
    }
}

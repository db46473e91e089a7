/*
 * Runs download processes of the non-SAP controller against a local Gateway whose handler decides
 * every response. DataFakes stand in for the local store, and the tests assert what was requested,
 * which fake calls were made or what stays on disk. Process takes a process from the controller's
 * non-public list, so every test uses the processes held by the shared
 * NonSapMainController.Current.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using DSMServiceDocuments.EasyGen;
using DSMSync;
using DSMSync.Contracts;
using Newtonsoft.Json;
using Tests.Shared;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.InFieldAutomation.SyncService.Models;
using Xunit;
using static VALTEMEX.InFieldAutomation.SyncService.Models.Requests;
using Tracking = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IDataUpdateTracking;

namespace DsmSync.Tests
{
    /// <summary>
    /// Download processes of the controller run against a gateway on 127.0.0.1; the local store's
    /// SQL services are DataFakes.
    /// </summary>
    public class DownloadProcessTests
    {
        private static IProcess Process(ProcessTypes type)
        {
            // ProcessList is not public, so it is read through reflection.
            var processes = (IList<IProcess>)typeof(Controller).GetProperty("ProcessList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(NonSapMainController.Current);
            // Single throws if no process, or more than one, has this type.
            return processes.Single(p => p.ProcessType == type);
        }

        [Fact]
        public void Environmental_factors_are_asked_again_after_the_last_saved_one()
        {
            // A full batch (the batch size is 100) after sequence 0, then nothing more.
            var batch = Enumerable.Range(1, 100).Select(i => new EnvironmentalFactor { Code = "EF" + i, SequenceNumber = i }).ToList();
            var asked = new List<int>();
            using (var gateway = new Gateway((request, body) =>
            {
                // Each request body is decoded as a BySeq message; sequence 0 gets the full batch
                // and any other sequence gets an empty list, which ends the download.
                var sequence = GatewaySyncTests.FromProto<BySeq>(body).SequenceNumber;
                // The handler can run on another thread than the assertion, so the list is locked.
                lock (asked) asked.Add(sequence);
                return (200, GatewaySyncTests.Proto(sequence == 0 ? batch : new List<EnvironmentalFactor>()), null);
            }))
            using (SyncContainer.Create(gateway.Address))
            {
                SyncContainer.RegisterLocalStore();
                DataFakes.Install();
                Tracking saved = null;
                // The two fakes work as a one-row tracking store: the last saved tracking is what
                // the next lookup returns, and before any save the lookup returns an empty list.
                DataFakes.On<IDataUpdateTrackingService>("SaveDataUpdateTracking", a => saved = (Tracking)a[0]);
                DataFakes.On<IDataUpdateTrackingService>("GetByTypeAndServiceTool", _ => saved == null ? new List<Tracking>() : new List<Tracking> { saved });

                // Running on a task lets a download that never stops fail at the timeout instead
                // of hanging the test.
                var run = Task.Run(() => Process(ProcessTypes.EnvironmentalFactorsDownload).Run(100));

                Assert.True(run.Wait(TimeSpan.FromSeconds(20)), "the download keeps asking for the same batch");
                // Expected: sequence 0 first, then 100, the last sequence of the saved batch, and
                // no third request after the empty answer.
                lock (asked) Assert.Equal(new[] { 0, 100 }, asked);
            }
        }

        [Fact]
        public void Deleting_a_sub_type_localization_deletes_that_localization_only()
        {
            SyncContainer.RegisterLocalStore();
            DataFakes.Install();
            // Clears the calls recorded earlier, so the assertions see only the call below.
            DataFakes.Reset();

            DSMUtilities.Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IServiceSubTypeProcess>()
                .Call(x => x.DeleteServiceSubTypeLocalization("REP", "DEU"));

            // Deleting the localization must not also delete the sub-type itself.
            Assert.Empty(DataFakes.CallsTo<IServiceSubTypeService>("DeleteServiceSubType"));
            Assert.Equal(new object[] { "REP", "DEU" }, DataFakes.CallsTo<IServiceSubTypeService>("DeleteServiceSubTypeLocalization").Single());
        }

        [Fact]
        public void Report_files_stay_when_the_file_storage_answers_with_an_error()
        {
            // The folder path ends with a separator.
            var folder = Path.Combine(Path.GetTempPath(), "easygen-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            var report = Path.Combine(folder, "a.xlsx");
            File.WriteAllText(report, "report");
            // First the list names the report but the file itself is not found; then the list
            // itself fails with an empty body.
            var listFails = false;
            // Routing: while listFails is set, every request gets 503 with an empty body;
            // otherwise the list names a.xlsx, the metadata list is empty and any other path,
            // including the file itself, gets 404.
            using (var gateway = new Gateway((request, body) =>
                listFails ? (503, new byte[0], null)
                : request.Url.AbsolutePath == "/file/list" ? (200, System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new[] { "a.xlsx" })), null)
                : request.Url.AbsolutePath == "/file/metadata/list" ? (200, System.Text.Encoding.UTF8.GetBytes("[]"), null)
                : (404, System.Text.Encoding.UTF8.GetBytes("Not Found"), null)))
            using (SyncContainer.Create(gateway.Address))
            {
                // These are statics, so they stay set after the test.
                EasyGenStatic.FileStorageUri = gateway.Address;
                EasyGenStatic.FileStorageSecret = "secret";
                EasyGenStatic.DevReportSourceFolder = folder;
                var process = Process(ProcessTypes.EasyGenFileStorageServiceFileDownload);

                process.Run(0);
                // The wait lasts until the file request reaches the gateway or 10 s pass; its
                // result is not asserted, and the sleep gives the process time to handle the 404.
                SpinWait.SpinUntil(() => gateway.LastPath == "/file/a.xlsx", TimeSpan.FromSeconds(10));
                Thread.Sleep(500);
                // After the 404 the report keeps its content.
                Assert.Equal("report", File.ReadAllText(report));

                listFails = true;
                process.Run(0);
                // No request is awaited here; the sleep gives the failing list call time to be
                // handled before the file is checked.
                Thread.Sleep(1000);
                Assert.True(File.Exists(report));
            }
        }
    }
}

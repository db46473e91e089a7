/*
 * Runs the controller's model automatic weighing download process and then its upload process
 * against one Gateway. It checks that the configuration downloaded with two conveyors is sent back
 * up with both. The DataFakes hook for the download's save keeps the saved contract in stored. The
 * hook for the upload's query builds the local entity from that contract, so the upload reads
 * exactly what the download wrote. The order is required: until the download has run, stored is
 * null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DSMSync;
using DSMSync.Contracts;
using Tests.Shared;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Device.SyncService.Models;
using Xunit;
using LocalConfiguration = VALTEMEX.Client.BELDAVIK.Data.Entities.ModelAutomaticWeighingConfiguration;
using ILocalConfiguration = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModelAutomaticWeighingConfiguration;

namespace DsmSync.Tests
{
    /// <summary>
    /// The controller's model automatic weighing download and upload processes against a gateway on
    /// 127.0.0.1; the local store's SQL services are DataFakes, holding the row as the download wrote it.
    /// </summary>
    public class ModelWeighingConveyorTests
    {
        [Fact]
        public void A_downloaded_model_configuration_goes_back_up_with_both_its_conveyors()
        {
            var downloaded = new GetAWIModelConfigurationsForDownloadResponse();
            downloaded.ModelAutomaticWeighingConfigurations.Add(new AutomaticWeighingConfiguration
            {
                ModelAutomaticWeighingConfigurationId = 9, ConfigurationName = "Line A", SequenceNumber = 3,
                Conveyors =
                {
                    new Conveyor { Number = 1, Length = 0.8, InstrumentType = 2, Ranges = { new Range { Capacity = 30, D = 0.01 } } },
                    new Conveyor { Number = 2, Length = 1.2, InstrumentType = 2, SumScale = true }
                }
            });
            // One page, shorter than the batch size, so the download asks once; the upload's answer has no body.
            using (var gateway = new Gateway((request, body) =>
                (200, request.Url.AbsolutePath.EndsWith("ForDownload") ? GatewaySyncTests.Proto(downloaded) : new byte[0], null)))
            using (SyncContainer.Create(gateway.Address))
            {
                // RegisterLocalStore registers only once per run, because of its static flag, so a
                // second test can call it again.
                SyncContainer.RegisterLocalStore();
                DataFakes.Install();
                DSMSync.Mapping.AutoMapperSyncConfig.Configure();
                ModelAutomaticWeighingConfigurationContract stored = null;
                // The contract is the hook's first argument. Returning 1L gives the download the
                // value the saving method hands back.
                DataFakes.On<IModelAutomaticWeighingConfigurationService>("AddUpdateModelAutomaticWeighingConfigurationDownload", a => { stored = (ModelAutomaticWeighingConfigurationContract)a[0]; return 1L; });
                // This list is built each time the upload asks for it. If the upload ran first,
                // stored would be null and this line would throw.
                DataFakes.On<IModelAutomaticWeighingConfigurationService>("GetChangedModelAutomaticWeighingConfigurations", _ => new List<ILocalConfiguration>
                {
                    new LocalConfiguration { ServerId = (int)stored.ServerId, Name = stored.Name, ChildConfigurationsJson = stored.ChildConfigurationsJson }
                });
                // ProcessList is a non-public instance property of Controller, read through
                // reflection on NonSapMainController.Current. The cast fails if it is not an
                // IList<IProcess>.
                var processes = (IList<IProcess>)typeof(Controller).GetProperty("ProcessList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(NonSapMainController.Current);

                // Single throws unless exactly one process has each type, so a missing or
                // duplicated registration fails here.
                processes.Single(p => p.ProcessType == ProcessTypes.ModelAutomaticWeighingConfigurationDownload).Run(1);
                processes.Single(p => p.ProcessType == ProcessTypes.ModelAutomaticWeighingConfigurationUpload).Run(1);

                // The upload ran last, so the Gateway's last recorded request is the upload.
                Assert.EndsWith("/devices/SendAWIModelConfigurations", gateway.LastPath);
                var sent = GatewaySyncTests.FromProto<SendAWIModelConfigurationsSendRequest>(gateway.LastBody).AutomaticWeighingConfigurations.Single();
                Assert.Equal(9, sent.ModelAutomaticWeighingConfigurationId);
                // Conveyor numbers 1 then 2 show that both conveyors, in their downloaded order,
                // passed through ChildConfigurationsJson and came back.
                Assert.Equal(new[] { 1, 2 }, sent.Conveyors.Select(c => c.Number));
                Assert.Equal(30, sent.Conveyors[0].Ranges.Single().Capacity);
                Assert.True(sent.Conveyors[1].SumScale);
            }
        }
    }
}

/*
 * Uploads locally changed equipment to the server in negotiated batches, which the base class
 * manages. GetDataToSend reads changed equipment through IEquipmentProcess and translates each
 * item with EquipmentTranslations.ToServiceEntity. CallWebService sends each batch compressed,
 * under the configured user name. CertificationCaseUpload is listed as its dependency.
 */
using System.Collections.Generic;
using System.Linq;
using DSMApplication.Service.Utilities;
using DSMSync.Processes.Data.Translations;
using DSMUtilities;
using static DSMUtilities.Utilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

namespace DSMSync.Processes.Data
{
    public class EquipmentUploadProcess : NegotiableDataUploadProcess<IEquipmentService, List<Equipment>, Equipment>
    {
        public EquipmentUploadProcess(int startBatchSize, int maxNegotiationAttempts) : base(startBatchSize, maxNegotiationAttempts, ServiceLifeStyle.Reuse)
        {
        }

        public override ProcessTypes ProcessType => ProcessTypes.EquipmentUpload;

        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes>{ProcessTypes.CertificationCaseUpload};
        
        protected override SyncProcess SyncProcessType => SyncProcess.Equipment;

        protected override bool VerifyCountOnStart => true;

        protected override void CallWebService(IEquipmentService service, IEnumerable<Equipment> batchToSend)
        {
            // The batch is wrapped in a CompressedMessage, the same message type the equipment
            // download receives.
            var compressedItems = new CompressedMessage<IEnumerable<Equipment>>(batchToSend);

            service.SendEquipment(ConfigurationData.UserName, compressedItems);
        }

        protected override List<Equipment> GetDataToSend()
        {
            var localEquipmentProcess = Proxy.Current.Factory.CreateProxy<IEquipmentProcess>();
            // The translated items are collected into a List, the batch type the base class works
            // with.
            return localEquipmentProcess.Call(x => x.GetChangedEquipment()).Select(EquipmentTranslations.ToServiceEntity).ToList();
        }

        protected override void MarkSentItemsAsProcessed()
        {
        }
    }
}

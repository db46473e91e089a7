/*
 * Asks the server for the status of spare part order items that are not yet completed locally,
 * then records the outcome. GetDataToSend supplies the pending item ids. CallWebService sends one
 * batch of them compressed and keeps the returned statuses in _orderStatusList.
 * MarkSentItemsAsProcessed reads that list to mark items completed or in error. The list is
 * cleared on every CallWebService call, so MarkSentItemsAsProcessed sees only the statuses of the
 * most recent batch and has to run after it.
 */
using System.Collections.Generic;
using System.Linq;
using DSMApplication.Service.Utilities;
using DSMSync.Processes.Data;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;

namespace DSMSync.Processes.InFieldAutomation
{
    public class SparePartOrderStatusCheck : NegotiableDataUploadProcess<ISparePartsService, IList<string>, string>
    {
        /// <summary>
        /// Statuses returned by the last service call; this is the state that CallWebService and
        /// MarkSentItemsAsProcessed share.
        /// </summary>
        private readonly List<SparePartOrderItemStatus> _orderStatusList;
        private readonly IProxy<ISparePartsOrderProcess> _proxy;

        public SparePartOrderStatusCheck(int startBatchSize, int maxNegotiationAttempts)
            :base(startBatchSize, maxNegotiationAttempts, ServiceLifeStyle.NoCache)
        {
            _orderStatusList = new List<SparePartOrderItemStatus>();
            _proxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<ISparePartsOrderProcess>();
        }

        public override ProcessTypes ProcessType => ProcessTypes.SparePartOrderStatusCheck;

        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes>
                                                                       {
                                                                           ProcessTypes.SparePartOrderDownload
                                                                       };

        protected override SyncProcess SyncProcessType => SyncProcess.SparePartOrderStatusCheck;

        protected override bool VerifyCountOnStart => false;

        protected override void CallWebService(ISparePartsService service, IEnumerable<string> batchToSend)
        {
            // Clearing first stops statuses from an earlier batch from being marked a second time.
            _orderStatusList.Clear();
            var request = new CompressedMessage<IList<string>>(batchToSend.ToList());
            var itemStatus = service.CheckSparePartOrderStatus(request);
            _orderStatusList.AddRange(itemStatus.DecompressData());
        }

        protected override IList<string> GetDataToSend()
        {
            return _proxy.Call(c => c.GetNotCompletedSparePartOrderItems());
        }

        protected override void MarkSentItemsAsProcessed()
        {
            // An item that is Completed but also HasError is not marked completed; it goes into
            // the error list below. Items that are neither completed nor in error are left
            // unchanged.
            var completedPartOrders = _orderStatusList.Where(y => y.Completed && !y.HasError)
                                                      .Select(y => y.PartOrderItemId)
                                                      .ToList();

            _proxy.Call(x => x.MarkSparePartOrderItemsAsCompleted(completedPartOrders));

            // Called with no arguments after the item updates, on a newly created proxy rather
            // than _proxy.
            DSMUtilities.Proxy.Current.Factory.CreateProxy<ISparePartsOrderProcess>().Call(
                r => r.MarkSparePartsOrdersAsComplete());

            var errorOrders = _orderStatusList.Where(y => y.HasError)
                                              .Select(y => y.PartOrderItemId)
                                              .ToList();
            DSMUtilities.Proxy.Current.Factory.CreateProxy<ISparePartsOrderProcess>()
                        .Call(r => r.MarkOrderAsError(errorOrders));
        }
    }
}

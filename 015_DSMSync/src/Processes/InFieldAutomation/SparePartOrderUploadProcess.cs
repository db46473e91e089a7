/*
 * Uploads locally recorded spare part orders to the spare parts service through the negotiable
 * upload base class. GetDataToSend collects the orders pending sync and converts them to service
 * contracts. CallWebService sends one batch compressed together with the configured user name.
 * MarkSentItemsAsProcessed then flags the local orders as synced. Batch sizing and negotiation
 * attempts are passed through to the base class.
 */
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMSync.Processes.Data;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;

namespace DSMSync.Processes.InFieldAutomation
{
    internal class SparePartOrderUploadProcess : NegotiableDataUploadProcess<ISparePartsService, List<SparePartsOrder>, SparePartsOrder>
    {
        /// <summary>
        /// Both limits are handed unchanged to the base class along with a non-caching service
        /// lifestyle.
        /// </summary>
        public SparePartOrderUploadProcess(int startBatchSize, int maxNegotiationAttempts)
            : base(startBatchSize, maxNegotiationAttempts, ServiceLifeStyle.NoCache)
        {

        }

        #region DataProcessBase Members

        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.SparePartOrderUpload; }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get { return new List<ProcessTypes>() { ProcessTypes.SparePartDetailsDownload }; }
        }

        protected override SyncProcess SyncProcessType
        {
            get { return SyncProcess.SparePartOrder; }
        }

        protected override bool VerifyCountOnStart
        {
            get { return false; }
        }
        #endregion DataProcessBase Members

        #region NegotiableDataUploadProcess Members

        protected override void CallWebService(ISparePartsService service, IEnumerable<SparePartsOrder> batchToSend)
        {
            // The batch is materialized into a list before compression, and the user name comes
            // from configuration rather than from the orders.
            var compressedMessage = new CompressedMessage<IList<SparePartsOrder>>(batchToSend.ToList());
            service.AddTechnicianSparePartsOrders(compressedMessage, DSMUtilities.Utilities.ConfigurationData.UserName);
        }

        protected override List<SparePartsOrder> GetDataToSend()
        {
            // Flattens each local order into the service shape: status, ship-to and shipping
            // method become their codes, and each part line keeps only quantity, order id, SSTCode
            // and the part's description and number. OrderStatus, ShipPartsTo, ShippingMethod,
            // SpareParts and each line's SparePart are read without null checks, so each must be
            // present. The local AssigmentId is sent as AssignmentNumber.
            var sparePartsOrders = DSMUtilities.Proxy.Current.Factory.CreateProxy<ISparePartsOrderProcess>().Call(x => x.GetSparePartsOrdersToSync());
            return new List<SparePartsOrder>(sparePartsOrders.Select(sparePartsOrder => new SparePartsOrder()
            {
                OrderStatusCode = sparePartsOrder.OrderStatus.Code,
                AssignmentNumber = sparePartsOrder.AssigmentId,
                AttentionTo = sparePartsOrder.AttentionTo,
                CreatedDate = sparePartsOrder.CreatedDate,
                CustomerLocationNumber = sparePartsOrder.CustomerLocationNumber,
                ShipPartsToCode = sparePartsOrder.ShipPartsTo.Code,
                ShippingMethodCode = sparePartsOrder.ShippingMethod.Code,
                CustomerName = sparePartsOrder.CustomerName,
                CustomerAddress = sparePartsOrder.CustomerAddress,
                CustomerCity = sparePartsOrder.CustomerCity,
                CustomerState = sparePartsOrder.CustomerState,
                CustomerPostalCode = sparePartsOrder.CustomerPostalCode,
                CustomerCountry = sparePartsOrder.CustomerCountry,
                SpareParts = sparePartsOrder.SpareParts.Select(sparePartDetails => new SparePartOrderDetail()
                {
                    Quantity = sparePartDetails.Quantity,
                    PartOrderId = sparePartDetails.PartOrderId,
                    SSTCode = sparePartDetails.SSTCode,
                    SparePart = new SparePart()
                    {
                        Description = sparePartDetails.SparePart.Description,
                        PartNumber = sparePartDetails.SparePart.PartNumber
                    }
                }).ToList()
            }));
        }

        protected override void MarkSentItemsAsProcessed()
        {
            // Passes no list of the orders just sent, so which records are marked depends on the
            // local process alone.
            DSMUtilities.Proxy.Current.Factory.CreateProxy<ISparePartsOrderProcess>().Call(x => x.MarkSparePartOrdersAsSyncedSuccessfully());
        }
        #endregion NegotiableDataUploadProcess Members
    }
}

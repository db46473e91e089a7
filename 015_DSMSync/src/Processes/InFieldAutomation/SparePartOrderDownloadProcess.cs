/*
 * Downloads the current technician's spare parts orders and merges them into the local order
 * store. CallWebService picks a full initial-sync download or a tracking-info download, depending
 * on whether data tracking already holds rows for this sync type, and stores that choice in
 * _initialSync for ProcessReceivedData. Save matches each received order to a local one by
 * assignment number and creation date. A matched order gets the new tracking numbers and status;
 * an unmatched order is built locally with InitLocalProxy, saved, and then given tracking numbers.
 * Each order's local id is recorded in data tracking inside its own transaction step.
 */
namespace DSMSync.Processes.InFieldAutomation
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Castle.Core.Logging;
    using DSMApplication.Service.Utilities;
    using DSMUtilities;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
    using VALTEMEX.Client.BELDAVIK.Business.Entities;
    using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
    using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
    using SparePartsOrder = VALTEMEX.Server.DSM.Service.Contracts.DataContracts.SparePartsOrder;
    using VALTEMEX.Service.Proxy;
    using Microsoft.Practices.ServiceLocation;

    #endregion

    internal class SparePartOrderDownloadProcess : NegotiableDataDownloadProcess<ISparePartsService, CompressedMessage<IEnumerable<SparePartsOrder>>>
    {
        /// <summary>
        /// Written by CallWebService and read by ProcessReceivedData for the same batch, so
        /// CallWebService must run first.
        /// </summary>
        private bool _initialSync;

        public SparePartOrderDownloadProcess(int startBatchSize, int maxNegotiationAttempts, int saveItemInLocalDbTransactionSize)
            : base(startBatchSize, maxNegotiationAttempts, saveItemInLocalDbTransactionSize, ServiceLifeStyle.NoCache)
        {
        }

        public override ProcessTypes ProcessType
        {
            get
            {
                return ProcessTypes.SparePartOrderDownload;
            }
        }

        protected override bool CollectSequenceNumberForMultipleTerritories
        {
            get
            {
                return false;
            }
        }

        protected override bool ManageUpdatedDatabaseFlag
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The spare parts order upload must run before this download, as the only listed
        /// dependency.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                return new List<ProcessTypes>
                       {
                           ProcessTypes.SparePartOrderUpload
                       };
            }
        }

        protected override SyncProcess SyncProcessType
        {
            get
            {
                return SyncProcess.SparePartOrder;
            }
        }

        protected override bool VerifyCountOnStart
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Neither sequenceNumbers nor batchSizeToDownload is used; both requests are made by the
        /// configured user name only.
        /// </summary>
        protected override CompressedMessage<IEnumerable<SparePartsOrder>> CallWebService(ISparePartsService service, IList<SequenceNumberData> sequenceNumbers, int batchSizeToDownload)
        {
            // Initial sync means data tracking has no rows under this process type's name, which
            // is also the name Save writes rows under.
            _initialSync = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.GetByType(SyncProcessType.ToString())).Count == 0;
            if (_initialSync)
            {
                return service.GetTechnicianOrdersForInitialSync(DSMUtilities.Utilities.ConfigurationData.UserName);
            }

            return service.GetTechnicianOrdersWithTrackingInfo(DSMUtilities.Utilities.ConfigurationData.UserName);
        }

        protected override bool ProcessReceivedData(CompressedMessage<IEnumerable<SparePartsOrder>> serviceResponse, ref IList<SequenceNumberData> sequenceNumbers, ref int progress, int totalNumberOfItemsToDownload)
        {
            // Decompressed once into a list that the emptiness check and Save both read.
            var orders = serviceResponse.DecompressData().ToList();

            // With no orders, false is returned and nothing is saved.
            if (!orders.Any())
            {
                return false;
            }

            Save(orders, ref progress, totalNumberOfItemsToDownload);

            // After an initial sync a single batch is saved and false is returned; tracking-info
            // downloads return true, and sequenceNumbers is never changed here.
            if (_initialSync)
            {
                return false;
            }

            return true;
        }

        private void Save(List<SparePartsOrder> orders, ref int progress, int totalNumberOfItemsToDownload)
        {
            var ordersToSave = orders.Count;
            // One proxy serves every lookup and save in this batch.
            var proxySparePartOrder = DSMUtilities.Proxy.Current.Factory.CreateProxy<ISparePartsOrderProcess>();
            // All local orders are loaded once and searched in memory for each received order.
            var completeOrders = proxySparePartOrder.Call(r => r.GetAllSparePartsOrders());

            var itemsCounter = 0;


            // Shipping methods and ship-to types are read once, in the current reference language,
            // and are used only to build orders that have no local match.
            var shippingMethods = DSMUtilities.Proxy.Current.Get<IShippingMethodProcess>().GetByLanguage(DSMUtilities.ReferenceData.Instance.Language.Code);
            var shipToType = DSMUtilities.Proxy.Current.Get<IShipToTypeProcess>().GetByLanguage(DSMUtilities.ReferenceData.Instance.Language.Code);
            ISparePartOrderStatus status = null;

            try
            {
                foreach (var order in orders)
                {
                    itemsCounter++;
                    // Each order opens a transaction step with the batch count and commits with
                    // its 1-based position.
                    BeginTransaction(ordersToSave);

                    // Matching needs both the assignment number and the exact creation date; an
                    // order differing in either is treated as new.
                    var localOrder = completeOrders.FirstOrDefault(x => x.AssigmentId == order.AssignmentNumber && x.CreatedDate == order.CreatedDate);

                    // Null when no local order matches or the match has no entity id.
                    long? localOrderId = localOrder != null ? localOrder.EntityId?.Id : null;

                    //Set status T if not completed entirely
                    var selectedStatus = order.OrderStatusCode == "C" ? "C" : "T";

                    // Status is looked up for each order, so a matched order is reset to whatever
                    // the server's code maps to.
                    status = DSMUtilities.Proxy.Current.Get<ISparePartOrderStatusProcess>().GetSparePartOrderStatusByCode(selectedStatus);

                    if (localOrder != null)
                    {
                        // A matched order is not rebuilt; only tracking numbers and status are
                        // added, and AddTrackingOrders saves it.
                        AddTrackingOrders(order, localOrder, status, proxySparePartOrder);
                    }
                    else
                    {
                        // An unmatched order is saved first so that the returned entity and its id
                        // can receive tracking numbers and be recorded.
                        var orderToCreate = InitLocalProxy(shippingMethods, shipToType, status, order);

                        var savedOrder = proxySparePartOrder.Call(y => y.AddUpdateSparePartsOrder(orderToCreate));
                        localOrderId = savedOrder.EntityId.Id;
                        AddTrackingOrders(order, savedOrder, status, proxySparePartOrder);
                    }

                    // Data tracking stores the local order id, cast to int, under this process
                    // type's name, not a server sequence number.
                    UpdateDataTrackingData((int)localOrderId.Value, SyncProcessType.ToString());
                    CommitTransaction(itemsCounter);

                    progress++;
                    // progress is a ref value and so keeps counting across calls.
                    RaiseOnProgress(progress, totalNumberOfItemsToDownload);
                }
            }
            catch (Exception err)
            {
                // A failure is logged, the current transaction is rolled back and the exception is
                // rethrown.
                ServiceLocator.Current.GetInstance<ILogger>().Error("Error while saving spare part orders", err);
                RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Builds an unsaved local order marked matched and not cancelled, from the server order;
        /// shipping method and ship-to type are looked up by code and stay null if no code matches.
        /// </summary>
        private static VALTEMEX.Client.BELDAVIK.Business.Entities.SparePartsOrder InitLocalProxy(IEnumerable<IShippingMethod> shippingMethods, IEnumerable<IShipToType> shipToType, ISparePartOrderStatus status, SparePartsOrder order)
        {
            var sparePartsOrder = new VALTEMEX.Client.BELDAVIK.Business.Entities.SparePartsOrder
            {
                AssigmentId = order.AssignmentNumber,
                ShippingMethod = shippingMethods.FirstOrDefault(x => x.Code == order.ShippingMethodCode),
                ShipPartsTo = shipToType.FirstOrDefault(x => x.Code == order.ShipPartsToCode),
                AttentionTo = order.AttentionTo,
                CustomerLocationNumber = order.CustomerLocationNumber,
                CustomerName = order.CustomerName,
                CreatedDate = order.CreatedDate,
                CustomerAddress = order.CustomerAddress,
                CustomerCity = order.CustomerCity,
                CustomerState = order.CustomerState,
                CustomerPostalCode = order.CustomerPostalCode,
                CustomerCountry = order.CustomerCountry,
                IsCancelled = false,
                IsMatched = true,
                OrderStatus = status
            };

            foreach (var sparePart in order.SpareParts)
            {
                // Each server part is looked up by part number in the current reference language;
                // a part with no local match is left out of the new order.
                var part = DSMUtilities.Proxy.Current.Get<ISparePartProcess>().GetSparePartByPartNumber(sparePart.SparePart.PartNumber, DSMUtilities.ReferenceData.Instance.Language.Code);
                
                if(part != null)
                {
                    var sparePartOrder = new VALTEMEX.Client.BELDAVIK.Business.Entities.SparePartOrderDetail
                    {
                        SparePart = part,
                        Quantity = sparePart.Quantity,
                        PartOrderId = sparePart.PartOrderId,
                        SSTCode = sparePart.SSTCode,
                        IsCompleted = sparePart.IsCompleted,
                        CompletionDate = sparePart.CompletionDate
                    };

                    sparePartsOrder.SpareParts.Add(sparePartOrder);
                }
            }

            return sparePartsOrder;
        }

        /// <summary>
        /// Adds tracking numbers to a local order and saves it. For every server part that has
        /// tracking numbers, each number is appended to every local detail with the same part
        /// number. Two matching details with three numbers give six new tracking rows. The status
        /// is set and the order saved even when nothing was added.
        /// </summary>
        private static void AddTrackingOrders(SparePartsOrder order, ISparePartsOrder localOrder, ISparePartOrderStatus status, IProxy<ISparePartsOrderProcess> proxySparePartOrder)
        {
            foreach (var sparePart in order.SpareParts)
            {
                var local = localOrder.SpareParts.Where(t => t.SparePart.PartNumber == sparePart.SparePart.PartNumber).ToList();
                if (sparePart.TrackingNumbers != null)
                {
                    foreach (var trackingNumber in sparePart.TrackingNumbers)
                    {
                        foreach (var sparePartOrderDetails in local)
                        {
                            // A detail with no tracking list gets an empty one before the first
                            // append.
                            if (sparePartOrderDetails.TrackingNumbers == null)
                            {
                                sparePartOrderDetails.TrackingNumbers = new List<ISparePartOrderTracking>();
                            }

                            // The tracking row points at the detail through the detail's entity
                            // id.
                            sparePartOrderDetails?.TrackingNumbers.Add(new SparePartOrderTracking
                            {
                                TrackingNumber = trackingNumber.TrackingNumber,
                                OrderDetailsId = sparePartOrderDetails.EntityId.Id
                            });
                        }
                    }
                }
            }

            localOrder.OrderStatus = status;
            proxySparePartOrder.Call(h => h.AddUpdateSparePartsOrder(localOrder));
        }
    }
}

/*
 * Downloads devices from the server in sequence-number batches and applies them to the local
 * database. Devices marked deleted are queued in DeleteDataProcess.DataToBeDeleted; all others are
 * saved. A proposed customer that is not yet stored locally is created first, and zero-sequence
 * tracking entries are seeded for its location across several entity types. Every device, deleted
 * or not, adds a tracking entry for its customer's location. The whole list is stored once the
 * batch succeeds, and it is then reread to give the caller fresh sequence numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Castle.Core.Logging;
using DSMApplication.Service.Utilities;
using DSMSync.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using EntityType = VALTEMEX.Server.DSM.Service.Contracts.DataContracts.EntityType;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using Microsoft.Practices.ServiceLocation;


namespace DSMSync.Processes.Data
{
    public class EvnovikDeviceDownloadProcess : NegotiableEvnovikDataDownloadProcess<IDeviceService, CompressedMessage<IEnumerable<Device>>>
    {
        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.DeviceDownload; }
        }

        protected override SyncProcess SyncProcessType
        {
            get { return SyncProcess.Device; }
        }

        protected override EntityType EntityType
        {
            get { return EntityType.Device; }
        }

        protected override bool VerifyCountOnStart
        {
            get { return false; }
        }

        protected override bool ManageUpdatedDatabaseFlag
        {
            get { return false; }
        }


        /// <summary>
        /// Passes every setting through to the base class with the Recreate service lifestyle.
        /// </summary>
        public EvnovikDeviceDownloadProcess(int startBatchSize, 
           int maxNegotiationAttempts,
           int saveItemInLocalDbTransactionSize,
           string technicianNumber,
           bool shouldFilterDivisions,
           bool addMissingEntities)
            : base(startBatchSize, maxNegotiationAttempts,
            saveItemInLocalDbTransactionSize, technicianNumber, shouldFilterDivisions, addMissingEntities, ServiceLifeStyle.Recreate)
        {

        }

        /// <summary>
        /// Builds a new list on each read, naming device upload and sales-org download.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies
        {
            get { return new List<ProcessTypes> { ProcessTypes.DeviceUpload, ProcessTypes.SalesOrgDownload }; }
        }

        /// <summary>
        /// Tags the entry with this process's EntityType (Device). ServerId.Value throws if the
        /// server id is null.
        /// </summary>
        protected void AddToDeleteQueue(Device entity)
        {
            DeleteDataProcess.DataToBeDeleted.Add(new DeleteData()
            {
                EntityType = EntityType,
                ServerId = entity.ServerId.Value
            });
        }

        protected override CompressedMessage<IEnumerable<Device>> CallWebService(IDeviceService service,
            IList<EvnovikSequenceNumberData> sequenceNumbers, int batchSizeToDownload)
        {
            // A null or empty sequence list skips the service call only when missing entities are
            // not requested.
            if (AddMissingEntities == false)
            {
                if (sequenceNumbers == null || sequenceNumbers.Any() == false)
                {
                    return new CompressedMessage<IEnumerable<Device>>(new List<Device>());
                }
            }


            return service.GetBatchEvnovikDeviceData(sequenceNumbers, batchSizeToDownload, TechnicianNumber, ShouldFilterDivisions, AddMissingEntities);
        }

        protected override bool ProcessReceivedData(CompressedMessage<IEnumerable<Device>> serviceResponse, ref IList<EvnovikSequenceNumberData> sequenceNumbers,
            ref int progress, int totalNumberOfItemsToDownload)
        {
            // Materialised once so that both the emptiness check and Save work on the same list.
            var receivedDevices = serviceResponse.DecompressData().ToList();
            if (receivedDevices.Any() == false)
            {
                LogEmptyResult(sequenceNumbers, progress, totalNumberOfItemsToDownload);
                return false;
            }

            Save(receivedDevices, ref progress, totalNumberOfItemsToDownload);

            var evnovikDataUpdateTrackingProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IEvnovikDataUpdateTrackingProcess>();
            // Rereads the "Device" tracking records written by Save, replacing the caller's
            // sequence list.
            sequenceNumbers = evnovikDataUpdateTrackingProcess.Call(x => x.GetByType("Device").Select(y => new EvnovikSequenceNumberData() { CustomerLocationNumber = y.CustomerLocationNumber, SequenceNumber = y.SequenceNumber })).ToList();
            return true;
        }

        /// <summary>
        /// Saves devices in ascending sequence order between BeginTransaction and
        /// CommitTransaction, collecting tracking entries as it goes. The collected entries are
        /// stored only after every device succeeds, and any exception triggers a rollback and a
        /// rethrow.
        /// </summary>
        private void Save(IList<Device> devices, ref int progress, int totalNumberOfItemsToDownload)
        {
            var processDevice = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
            var processCustomer = DSMUtilities.Proxy.Current.Factory.CreateProxy<ICustomerProcess>();
            int total = devices.Count;
            int itemsSaved = 0;

            try
            {
                var dataUpdateTracking = new List<IEvnovikDataUpdateTracking>();

                foreach (var item in devices.OrderBy(x => x.SequenceNumber))
                {
                    // A null ServerId is only logged here. Processing continues, and for a deleted
                    // device AddToDeleteQueue then throws on it.
                    item.ServerId.LogIfNull(devices, Logger);
                    itemsSaved++;

                    BeginTransaction(total);

                    // Deleted devices are queued rather than saved, but still reach the tracking
                    // entry below.
                    if (item.Deleted)
                    {
                        AddToDeleteQueue(item);
                    }
                    else
                    {
                        if (item.ProposedCustomer != null)
                        {
                            var customerLocationNumber = item.ProposedCustomer.CustomerLocationNumber;
                            // Looks up the proposed customer by location number. A customer that
                            // already exists is left unchanged.
                            var proposedCustomerExisting = processCustomer.Call(y => y.GetCustomerByLocationNumber(item.ProposedCustomer.CustomerLocationNumber));
                            if (proposedCustomerExisting == null)
                            {
                                // Starts from a fresh customer supplied by the process and copies
                                // the proposed customer's fields onto it one by one.
                                var proposedCustomer = processCustomer.Call(u => u.InitializeCustomer());
                                
                                proposedCustomer.Address1 = item.ProposedCustomer.Address1;
                                proposedCustomer.Address2 = item.ProposedCustomer.Address2;
                                proposedCustomer.Address3 = item.ProposedCustomer.Address3;
                                proposedCustomer.Address4 = item.ProposedCustomer.Address4;
                                proposedCustomer.Address5 = item.ProposedCustomer.Address5;
                                proposedCustomer.City = item.ProposedCustomer.City;
                                proposedCustomer.Contact = item.ProposedCustomer.Contact;
                                proposedCustomer.Country = item.ProposedCustomer.Country;
                                proposedCustomer.CustomerLocationNumber = item.ProposedCustomer.CustomerLocationNumber;
                                proposedCustomer.Email = item.ProposedCustomer.Email;
                                proposedCustomer.Name = item.ProposedCustomer.Name;
                                proposedCustomer.Name2 = item.ProposedCustomer.Name2;
                                proposedCustomer.Name3 = item.ProposedCustomer.Name3;
                                proposedCustomer.Name4 = item.ProposedCustomer.Name4;
                                proposedCustomer.Phone = item.ProposedCustomer.Phone;
                                proposedCustomer.PostalCode = item.ProposedCustomer.PostalCode;
                                proposedCustomer.ServerId = item.ProposedCustomer.ServerId;
                                proposedCustomer.ServiceEmailAddress = item.ProposedCustomer.ServiceEmailAddress;
                                proposedCustomer.StateProvince = item.ProposedCustomer.StateProvince;

                                

                                processCustomer.Call(z => z.AddUpdateCustomer(proposedCustomer));
                                var evnovikDataUpdateTrackingProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IEvnovikDataUpdateTrackingProcess>();
                                // The new customer's own sequence number is tracked under
                                // "Customer".
                                AddEvnovikDataUpdateTrackingDataToList(dataUpdateTracking, (int)item.ProposedCustomer.SequenceNumber, customerLocationNumber, "Customer");
                                // These seven zero-sequence entries give the new location a
                                // starting point for each related type, so their downloads begin
                                // from 0 for that location.
                                AddEvnovikDataUpdateTrackingDataToList(dataUpdateTracking, 0, customerLocationNumber, "Device");
                                AddEvnovikDataUpdateTrackingDataToList(dataUpdateTracking, 0, customerLocationNumber, "DeviceBarcodeConfiguration");
                                AddEvnovikDataUpdateTrackingDataToList(dataUpdateTracking, 0, customerLocationNumber, "DeviceDimensioningConfiguration");
                                AddEvnovikDataUpdateTrackingDataToList(dataUpdateTracking, 0, customerLocationNumber, "DeviceWeighingConfiguration");
                                AddEvnovikDataUpdateTrackingDataToList(dataUpdateTracking, 0, customerLocationNumber, "ProposedCustomerChange");
                                AddEvnovikDataUpdateTrackingDataToList(dataUpdateTracking, 0, customerLocationNumber, "Specification");
                                AddEvnovikDataUpdateTrackingDataToList(dataUpdateTracking, 0, customerLocationNumber, "ServiceEvent");
                            }
                        }

                        // Runs for every non-deleted device, whether or not a customer was
                        // created.
                        var clientDeviceDownload = item.ToDeviceContract();
                        processDevice.Call(x => x.AddUpdateDeviceDownload(clientDeviceDownload));
                    }

                    // Uses the device's Customer, not its proposed customer. A null Customer
                    // throws, which rolls back the whole batch.
                    AddEvnovikDataUpdateTrackingDataToList(dataUpdateTracking, (int)item.SequenceNumber, item.Customer.CustomerLocationNumber, null);
                    CommitTransaction(itemsSaved);
                    progress++;
                    RaiseOnProgress(progress, totalNumberOfItemsToDownload);
                }
                // Skipped if any item throws, so no tracking entry from a failed batch is stored.
                UpdateDataTrackingData(dataUpdateTracking);
            }
            catch (Exception ex)
            {
                // Logs, rolls back, and rethrows with the original stack intact.
                ServiceLocator.Current.GetInstance<ILogger>().Error("Error while saving device download data", ex);
                RollbackTransaction();
                throw;
            }
        }
    }
}

/*
 * Downloads equipment records from the server in negotiated batches and applies them to local
 * storage. The base class runs the loop. CallWebService asks for a batch starting at the sequence
 * number held in the single SequenceNumberData entry. ProcessReceivedData decompresses the reply,
 * saves it through SaveEquipment, and replaces that entry with the batch's highest sequence number
 * for the next request. SaveEquipment handles items one at a time between the base class
 * transaction calls. It queues deletions for DeleteDataProcess and sends the other items as
 * EquipmentContract objects through IEquipmentProcess.
 */
using Castle.Core.Logging;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMSync.Processes.Data.Translations;
using DSMUtilities;
using static DSMUtilities.Utilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Linq;
using EntityType = VALTEMEX.Server.DSM.Service.Contracts.DataContracts.EntityType;

namespace DSMSync.Processes.Data
{
    public class EquipmentDownloadProcess : NegotiableDataDownloadProcess<IEquipmentService, CompressedMessage<IEnumerable<Equipment>>>
    {
        public EquipmentDownloadProcess(int startBatchSize, int maxNegotiationAttempts, int saveItemInLocalDbTransactionSize)
            : base(startBatchSize, maxNegotiationAttempts, saveItemInLocalDbTransactionSize, ServiceLifeStyle.Reuse)
        {
        }

        public override ProcessTypes ProcessType => ProcessTypes.EquipmentDownload;
        
        protected override bool CollectSequenceNumberForMultipleTerritories => false;

        protected override bool ManageUpdatedDatabaseFlag => false;

        /// <summary>
        /// Lists EquipmentUpload as the one process this download depends on.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes>{ProcessTypes.EquipmentUpload};

        protected override SyncProcess SyncProcessType => SyncProcess.Equipment;
        
        protected override bool VerifyCountOnStart => true;
        
        protected override CompressedMessage<IEnumerable<Equipment>> CallWebService(IEquipmentService service, IList<SequenceNumberData> sequenceNumbers, int batchSizeToDownload)
        {
            // Only the first entry's sequence number is sent. ProcessReceivedData leaves exactly
            // one entry after a non-empty batch, so the next request resumes from the highest
            // sequence number saved before.
            return service.GetBatchEquipmentData(ConfigurationData.UserName, sequenceNumbers.FirstOrDefault().SequenceNumber, batchSizeToDownload);
        }

        protected override bool ProcessReceivedData(CompressedMessage<IEnumerable<Equipment>> serviceResponse, ref IList<SequenceNumberData> sequenceNumbers, ref int progress, int totalNumberOfItemsToDownload)
        {
            var equipmentList = serviceResponse.DecompressData().ToList();

            // An empty batch returns false without touching sequenceNumbers or progress.
            if (!equipmentList.Any()) return false;

            SaveEquipment(equipmentList, ref progress, totalNumberOfItemsToDownload);

            // Example: a batch with sequence numbers 12, 15 and 14 leaves one entry holding 15,
            // which the next CallWebService sends.
            sequenceNumbers = new List<SequenceNumberData>
            {
                new SequenceNumberData
                {
                    SequenceNumber = equipmentList.Max(x => (int)x.SequenceNumber)
                }
            };

            return true;
        }

        private void SaveEquipment(List<Equipment> equipment, ref int progress, int totalNumberOfItemsToDownload)
        {
            var equipmentProcess = Proxy.Current.Factory.CreateProxy<IEquipmentProcess>();
            
            var savedItems = 0;
            var equipmentCount = equipment.Count;
            try
            {
                // Items are saved in ascending sequence order whatever order the server returned,
                // so the numbers passed to UpdateDataTrackingData rise through the batch.
                foreach (var equipmentDownload in equipment.OrderBy(x => x.SequenceNumber))
                {
                    // savedItems counts every item, deleted or not, and is what CommitTransaction
                    // receives, while BeginTransaction gets the batch size.
                    savedItems += 1;
                    BeginTransaction(equipmentCount);
                    if (equipmentDownload.Deleted)
                    {
                        // Deleted items are not removed here: their server id is queued in
                        // DeleteDataProcess.DataToBeDeleted, and no tracking update is made for
                        // them.
                        DeleteDataProcess.DataToBeDeleted.Add(new DeleteData { EntityType = EntityType.Equipment, ServerId = equipmentDownload.ServerID.Value });
                    }
                    else
                    {
                        // A null set of certification cases becomes an empty list, so the contract
                        // always receives a list.
                        var certificationCases = equipmentDownload.CertificationCases == null ? new List<string>() : new List<string>(equipmentDownload.CertificationCases);
                        // Dimensions are copied field by field into DimensionContract, or passed
                        // as null when absent. ServiceProviderNumber is reduced to a flag that is
                        // true when it holds non-blank text.
                        var clientEquipmentDownload = new EquipmentContract(equipmentDownload.ServerID, equipmentDownload.EquipmentClass?.EquipmentClassName,
                            equipmentDownload.EquipmentType.EquipmentTypeName, equipmentDownload.EquipmentNumber, equipmentDownload.CertificateNumber, equipmentDownload.DateOfIssue,
                            equipmentDownload.CalibrationDueDate, equipmentDownload.CalibrationLab, equipmentDownload.Description1, equipmentDownload.Description2, equipmentDownload.Details,
                            equipmentDownload.IsPrimary, equipmentDownload.Deleted, false, equipmentDownload.IsCustom, certificationCases, equipmentDownload.ModelType, equipmentDownload.BuretteType, equipmentDownload.BuretteVolume,
                            equipmentDownload.Uncertainty, equipmentDownload.Supplier, equipmentDownload.TrimmingResistorCertifiedValue,
                            equipmentDownload.ChipId, equipmentDownload.FirmwareVersion, equipmentDownload.Certified,
                            equipmentDownload.ActualDimension != null ? new DimensionContract { Heigth = equipmentDownload.ActualDimension.Height, Width = equipmentDownload.ActualDimension.Width, Length = equipmentDownload.ActualDimension.Length } : null,
                            equipmentDownload.NominalDimension != null ? new DimensionContract { Heigth = equipmentDownload.NominalDimension.Height, Width = equipmentDownload.NominalDimension.Width, Length = equipmentDownload.NominalDimension.Length } : null,
                            equipmentDownload.UnitOfMeasure,
                            !string.IsNullOrWhiteSpace(equipmentDownload.ServiceProviderNumber),
                            equipmentDownload.ReferenceBuretteIsSerialNoOnGlass,
                            equipmentDownload.SensorModelType, equipmentDownload.SensorSerialNumber,
                            equipmentDownload.SortOrder);

                        equipmentProcess.Call(x => x.AddUpdateEquipmentDownload(clientEquipmentDownload));
                        UpdateDataTrackingData((int)equipmentDownload.SequenceNumber);
                    }

                    CommitTransaction(savedItems);

                    // progress is shared with the caller by ref, so it keeps counting across
                    // batches toward totalNumberOfItemsToDownload.
                    progress++;
                    RaiseOnProgress(progress, totalNumberOfItemsToDownload);
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged, the open transaction is rolled back and the exception is
                // rethrown unchanged.
                ServiceLocator.Current.GetInstance<ILogger>().Error("Error while saving equipment download data", ex);
                RollbackTransaction();
                throw;
            }     
        }
    }
}

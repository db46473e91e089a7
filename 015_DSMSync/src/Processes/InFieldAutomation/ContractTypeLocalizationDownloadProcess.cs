/*
 * Downloads contract type localizations in batches from the in-field automation service and stores
 * them through the localization methods of the IContractTypeProcess proxy. Each entry pairs an
 * entity code and a three-letter language code with a description. The base class calls
 * CallWebService with the tracked sequence numbers. ProcessReceivedData saves the decompressed
 * batch in sequence order and moves the tracking to the batch's highest sequence number. An empty
 * batch returns false. Deleted entries are removed for their code and language; on failure the
 * current transaction is rolled back and the exception rethrown.
 */
using Castle.Core.Logging;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DSMSync.Processes.InFieldAutomation
{
  internal class ContractTypeLocalizationDownloadProcess : NegotiableDataDownloadProcess<IInFieldAutomationService, CompressedMessage<IEnumerable<ContractTypeLocalization>>>
  {
    public ContractTypeLocalizationDownloadProcess(int startBatchSize, int maxNegotiationAttempts, int saveItemInLocalDbTransactionSize)
      : base(startBatchSize, maxNegotiationAttempts, saveItemInLocalDbTransactionSize)
    {
    }

    public override ProcessTypes ProcessType { get { return ProcessTypes.ContractTypeLocalizationDownload; } }

    protected override SyncProcess SyncProcessType
    {
      get
      {
        return SyncProcess.ContractTypeLocalization;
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
    /// Left false, consistent with CallWebService using only the first entry of sequenceNumbers.
    /// </summary>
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

    protected override IList<ProcessTypes> ProcessDependencies
    {
      get
      {
        // Names ContractTypeDownload as the process this one depends on.
        return new List<ProcessTypes>() { ProcessTypes.ContractTypeDownload };
      }
    }

    protected override CompressedMessage<IEnumerable<ContractTypeLocalization>> CallWebService(IInFieldAutomationService service, IList<SequenceNumberData> sequenceNumbers, int batchSizeToDownload)
    {
      // Only the first sequence number is passed on, along with the negotiated batch size.
      return service.GetContractTypeLocalizations(sequenceNumbers.FirstOrDefault().SequenceNumber, batchSizeToDownload);
    }

    protected override bool ProcessReceivedData(CompressedMessage<IEnumerable<ContractTypeLocalization>> serviceResponse, ref IList<SequenceNumberData> sequenceNumbers, ref int progress, int totalNumberOfItemsToDownload)
    {
      var items = serviceResponse.DecompressData().ToList();

      if (!items.Any())
      {
        return false;
      }

      this.Save(items, ref progress, totalNumberOfItemsToDownload);

      sequenceNumbers = new List<SequenceNumberData>()
                {
                    new SequenceNumberData()
                    {
                        // Example: sequence numbers 5, 8 and 6 in one batch make 8 the next
                        // starting point.
                        SequenceNumber = items.Max(x => x.SequenceNumber)
                    }
                };

      return true;
    }

    private void Save(List<ContractTypeLocalization> localizations, ref int progress, int totalNumberOfItemsToDownload)
    {
      var proxy = Proxy.Current.Factory.CreateProxy<IContractTypeProcess>();

      int dataTotalSaveToDB = localizations.Count;
      int currentDataSaveToDB = 0;

      try
      {
        // Items are applied in ascending sequence order, 5, 6, 8 in the example, whatever order
        // the service used.
        foreach (var local in localizations.OrderBy(x => x.SequenceNumber))
        {
          currentDataSaveToDB++;
          // BeginTransaction sees the batch size, and CommitTransaction sees the running position
          // of the item just saved. The base class maps these onto database transactions.
          this.BeginTransaction(dataTotalSaveToDB);

          if (local.Deleted)
          {
            // Removal needs both the entity code and the language code; other languages of that
            // code are untouched.
            proxy.Call((x) => x.DeleteLocalizationFromSync(local.LocalizedEntityCode, local.ThreeLetterLanguageCode));
          }
          else
          {
            proxy.Call((x) => x.AddUpdateLocalizationFromSync(local.LocalizedEntityCode, local.Description, local.ThreeLetterLanguageCode));
            // Only non-deleted localizations update the data tracking sequence number.
            this.UpdateDataTrackingData(local.SequenceNumber);
          }

          this.CommitTransaction(currentDataSaveToDB);
          progress++;
          // progress continues across batches and is reported against the overall download total
          // after each item.
          RaiseOnProgress(progress, totalNumberOfItemsToDownload);
        }
      }
      catch (Exception ex)
      {
        ServiceLocator.Current.GetInstance<ILogger>().Error("Error while saving contract type localization download data", ex);
        this.RollbackTransaction();
        // The rethrow passes the failure to the base class after rollback. Items committed earlier
        // in the batch stay saved.
        throw;
      }
    }
  }
}

/*
 * Downloads device-to-environmental-factor assignments from the sync service in batches and writes
 * them into the local store. Start reads the locally tracked sequence number for the
 * "DeviceEnvironmentalFactor" data type. It then calls Get repeatedly; each call fetches a batch
 * using that number and passes it to Save. Save applies the batch and advances the tracking row
 * inside one transaction, so Start reads that row again to find where the next batch begins. The
 * loop ends on a short batch or a lost connection.
 */
using Castle.Core.Logging;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMSync.Processes.Data;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.InFieldAutomation.SyncService.Models;
using VALTEMEX.Service.Proxy;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DSMSync.Processes.EnvironmentalFactors
{
  internal class DeviceEnvironmentalFactorDownloadProcess : DataProcessBase
  {
    private readonly Lazy<IEnvironmentalFactorSyncService> _efSyncService;
    private readonly Lazy<ILogger> _logger;

    public DeviceEnvironmentalFactorDownloadProcess()
    {
        // The service and logger are resolved from the service locator on first use, not when the
        // process is constructed.
        _efSyncService = new Lazy<IEnvironmentalFactorSyncService>(() => Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IEnvironmentalFactorSyncService>());
        _logger = new Lazy<ILogger>(() => Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ILogger>());
    }

    public override string MessageKey => TranslationDictionary.GetText("SYNC_DEVICEENVIRONMENTALFACTOR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD");

    public override ProcessTypes ProcessType => ProcessTypes.DeviceEnvironmentalFactorsDownload;

    /// <summary>
    /// Save can attach rows only to devices already stored locally, and rows for devices it cannot
    /// find are skipped.
    /// </summary>
    protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes>()
    {
      ProcessTypes.DeviceDownload,
      ProcessTypes.EnvironmentalFactorsDownload
    };

    public override void Start(int count)
    {
      string correlationId = Guid.NewGuid().ToString();
      // UpdatedDatabase stays false only when there is nothing to download. It is set true before
      // any batch is tried, so it is also true if the download later fails.
      this.UpdatedDatabase = false;
      if (count == 0)
      {
        string message = TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_DEVICEENVIRONMENTALFACTOR") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD");
        this.OnCompleted(message, false);
        this._logger.Value.Info(correlationId + ": " + message);
      }
      else
      {
        this.UpdatedDatabase = true;
        string startedMessage = string.Format("{0} {1} {2}(s)", TranslationDictionary.GetText("SYNC_DOWNLOADING"), count, TranslationDictionary.GetText("SYNC_DEVICEENVIRONMENTALFACTOR"));
        this.OnStarted(startedMessage);
        this._logger.Value.Info(correlationId + ": " + startedMessage);
        try
        {
          IProxy<IDataUpdateTrackingProcess> proxy = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
          // A missing tracking row means nothing has been downloaded yet, so the first request
          // uses sequence number 0.
          IDataUpdateTracking dataUpdateTracking = proxy.Call<IList<IDataUpdateTracking>>(x => x.GetByTypeAndServiceTool("DeviceEnvironmentalFactor", null)).FirstOrDefault<IDataUpdateTracking>();
          // current is the number of rows downloaded so far. batchCount starts at 1 only so the
          // loop runs at least once.
          int current = 0;
          int batchCount = 1;
          int sequenceNumber = dataUpdateTracking == null ? 0 : dataUpdateTracking.SequenceNumber;
          // count is used only for messages and progress. The loop stops on a short batch, not
          // when current reaches count.
          while (batchCount > 0 && count > 0 && !ServiceAccess.ConnectionLost)
          {
            // .Result blocks until the batch is fetched and saved, and it wraps any failure in an
            // AggregateException that the catch below reports. Get awaits with
            // ConfigureAwait(false), so its continuation does not need this thread.
            batchCount = this.Get(current, count, sequenceNumber, this.BatchDownloadSize, correlationId, this._efSyncService.Value).Result;
            current += batchCount;
            // A batch smaller than BatchDownloadSize ends the download. Example: with a batch size
            // of 100 and 250 pending rows, the batches return 100, 100 and 50. The third is short,
            // so the loop stops with current at 250.
            if (batchCount < this.BatchDownloadSize)
              break;
            // Save has just committed this full batch's highest sequence number into the tracking
            // row. Reading the row back gives the starting point for the next request, and the row
            // cannot be null here.
            dataUpdateTracking = proxy.Call<IList<IDataUpdateTracking>>(x => x.GetByTypeAndServiceTool("DeviceEnvironmentalFactor", null)).FirstOrDefault<IDataUpdateTracking>();
            sequenceNumber = dataUpdateTracking.SequenceNumber;
          }
          // Batches committed before the connection dropped stay saved, and their sequence number
          // is already tracked, so a later run continues after them.
          if (ServiceAccess.ConnectionLost)
          {
            string message = TranslationDictionary.GetText("SYNC_CONNECTIONLOST");
            this.OnError(message, null, true);
            this._logger.Value.Error(correlationId + ": " + message);
          }
          else
          {
            string completedMessage = string.Format("{0} {1}s {2}", current, TranslationDictionary.GetText("SYNC_DEVICEENVIRONMENTALFACTOR"), TranslationDictionary.GetText("SYNC_DOWNLOADED"));
            this.OnCompleted(completedMessage, true);
            this._logger.Value.Info(correlationId + ": " + completedMessage);
          }
        }
        catch (Exception ex)
        {
          string message = TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_DEVICEENVIRONMENTALFACTOR") + "s";
          this.OnError(message, ex, true);
          this._logger.Value.Error(correlationId + ": " + message, ex);
          // A failing batch was rolled back by Save, while earlier batches remain committed.
          throw;
        }
      }
    }

    private async Task<int> Get(
      int current,
      int totalCount,
      int sequenceNumber,
      int batchSize,
      string correlationId,
      IEnvironmentalFactorSyncService service)
    {
      IEnumerable<DeviceEnvironmentalFactor> deviceEnvironmentalFactors = await service.GetAllDeviceEnvironmentalFactors(sequenceNumber, batchSize, correlationId).ConfigureAwait(false);
      // Save is skipped for an empty batch because it takes the Max of the sequence numbers, which
      // throws on no rows. Returning 0 then ends the loop in Start.
      if (deviceEnvironmentalFactors.Any<DeviceEnvironmentalFactor>())
      {
        this.Save(deviceEnvironmentalFactors);
        // current is the total from earlier batches only, so progress reports the rows saved
        // before this batch.
        this.OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current.ToString() + "/" + totalCount.ToString() + " " + TranslationDictionary.GetText("SYNC_DEVICEENVIRONMENTALFACTOR") + "(s)");
      }
      return deviceEnvironmentalFactors.Count<DeviceEnvironmentalFactor>();
    }

    private void Save(IEnumerable<DeviceEnvironmentalFactor> deviceEnvironmentalFactors)
    {
      IProxy<ITransactionProcess> transactionProxy = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
      IProxy<IEnvironmentalFactorProcess> environmentalFactorProxy = Proxy.Current.Factory.CreateProxy<IEnvironmentalFactorProcess>();
      IProxy<IDeviceProcess> deviceProxy = Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
      IProxy<IDataUpdateTrackingProcess> trackingProxy = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
      try
      {
        // The assignment writes and the tracking update share this transaction. A failure rolls
        // back both, and the tracked sequence number stays where it was.
        transactionProxy.Call(x => x.BeginTransaction());
        Dictionary<long, Dictionary<string, bool>> assignmentsByDeviceId = new Dictionary<long, Dictionary<string, bool>>();
        // Incoming rows carry server device ids. Only devices stored locally with a matching
        // ServerId get an entry, keyed by their local EntityId, so rows for unknown devices are
        // not assigned.
        List<long> deviceIds = deviceEnvironmentalFactors.Select<DeviceEnvironmentalFactor, long>(def => def.DeviceId).Distinct<long>().ToList<long>();
        foreach (IDevice device in deviceProxy.Call<IList<IDevice>>(x => x.GetDevicesByServerIds(deviceIds)))
          assignmentsByDeviceId[device.EntityId.Id] = deviceEnvironmentalFactors.Where<DeviceEnvironmentalFactor>(def =>
          {
            long deviceId = def.DeviceId;
            long? serverId = device.ServerId;
            long serverIdValue = serverId.GetValueOrDefault();
            // A device with a null ServerId gets 0 from GetValueOrDefault, but the HasValue check
            // stops it from matching a row whose DeviceId is 0.
            return deviceId == serverIdValue & serverId.HasValue;
          }).ToDictionary<DeviceEnvironmentalFactor, string, bool>(def => def.EnvironmentalFactorCode, def => def.Deleted);
        using (Dictionary<long, Dictionary<string, bool>>.Enumerator enumerator = assignmentsByDeviceId.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            KeyValuePair<long, Dictionary<string, bool>> deviceAssignments = enumerator.Current;
            environmentalFactorProxy.Call<long>(x => x.AssignToDevice(deviceAssignments.Key, deviceAssignments.Value, true));
          }
        }
        // The tracking row moves to the highest sequence number in the batch, including rows
        // skipped for unknown devices.
        int highestSequenceNumber = deviceEnvironmentalFactors.Max<DeviceEnvironmentalFactor>(def => def.SequenceNumber);
        IDataUpdateTracking dataUpdateTracking = trackingProxy.Call<IList<IDataUpdateTracking>>(x => x.GetByTypeAndServiceTool("DeviceEnvironmentalFactor", null)).FirstOrDefault<IDataUpdateTracking>();
        // On the first download the tracking row does not exist yet, so it is created before its
        // type and sequence number are set.
        if (dataUpdateTracking == null)
          dataUpdateTracking = trackingProxy.Call<IDataUpdateTracking>(x => x.InitializeDataUpdateTracking());
        dataUpdateTracking.DataType = "DeviceEnvironmentalFactor";
        dataUpdateTracking.SequenceNumber = highestSequenceNumber;
        trackingProxy.Call<IDataUpdateTracking>(x => x.SaveDataUpdateTracking(dataUpdateTracking, true));
        transactionProxy.Call(x => x.Commit());
      }
      catch
      {
        // The rethrow lets Get and then Start see the failure after the rollback.
        transactionProxy.Call(x => x.Rollback());
        throw;
      }
    }
  }
}

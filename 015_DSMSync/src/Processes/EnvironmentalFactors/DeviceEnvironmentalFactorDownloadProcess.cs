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
  /// <summary>
  /// Downloads device environmental factor assignments in batches after the last stored sequence
  /// number, saving each batch in its own transaction.
  /// </summary>
  internal class DeviceEnvironmentalFactorDownloadProcess : DataProcessBase
  {
    private readonly Lazy<IEnvironmentalFactorSyncService> _efSyncService;
    private readonly Lazy<ILogger> _logger;

    public DeviceEnvironmentalFactorDownloadProcess()
    {
        _efSyncService = new Lazy<IEnvironmentalFactorSyncService>(() => Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IEnvironmentalFactorSyncService>());
        _logger = new Lazy<ILogger>(() => Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ILogger>());
    }

    public override string MessageKey => TranslationDictionary.GetText("SYNC_DEVICEENVIRONMENTALFACTOR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD");

    public override ProcessTypes ProcessType => ProcessTypes.DeviceEnvironmentalFactorsDownload;

    /// <summary>
    /// Needs the local devices and environmental factors to exist before assignments can refer to
    /// them.
    /// </summary>
    protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes>()
    {
      ProcessTypes.DeviceDownload,
      ProcessTypes.EnvironmentalFactorsDownload
    };

    public override void Start(int count)
    {
      string correlationId = Guid.NewGuid().ToString();
      // Reset first, so a run with nothing to download reports no database change.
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
        string message1 = string.Format("{0} {1} {2}(s)", TranslationDictionary.GetText("SYNC_DOWNLOADING"), count, TranslationDictionary.GetText("SYNC_DEVICEENVIRONMENTALFACTOR"));
        this.OnStarted(message1);
        this._logger.Value.Info(correlationId + ": " + message1);
        try
        {
          IProxy<IDataUpdateTrackingProcess> proxy = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
          IDataUpdateTracking dataUpdateTracking = proxy.Call<IList<IDataUpdateTracking>>(x => x.GetByTypeAndServiceTool("DeviceEnvironmentalFactor", null)).FirstOrDefault<IDataUpdateTracking>();
          // current is the number of rows downloaded so far. num starts at 1 only so the loop runs
          // at least once.
          int current = 0;
          int num = 1;
          // With no tracking row, the download starts at sequence 0.
          int sequenceNumber = dataUpdateTracking == null ? 0 : dataUpdateTracking.SequenceNumber;
          while (num > 0 && count > 0 && !ServiceAccess.ConnectionLost)
          {
            num = this.Get(current, count, sequenceNumber, this.BatchDownloadSize, correlationId, this._efSyncService.Value).Result;
            current += num;
            // A short batch means the server has nothing more, so the loop stops without fetching
            // the tracking row again.
            if (num < this.BatchDownloadSize)
              break;
            // Save stored the highest sequence number of the batch just written. Reading it back
            // makes the next request continue from there.
            dataUpdateTracking = proxy.Call<IList<IDataUpdateTracking>>(x => x.GetByTypeAndServiceTool("DeviceEnvironmentalFactor", null)).FirstOrDefault<IDataUpdateTracking>();
            sequenceNumber = dataUpdateTracking.SequenceNumber;
          }
          // A lost connection is reported as an error even if some batches were already saved and
          // committed.
          if (ServiceAccess.ConnectionLost)
          {
            string message = TranslationDictionary.GetText("SYNC_CONNECTIONLOST");
            this.OnError(message, null, true);
            this._logger.Value.Error(correlationId + ": " + message);
          }
          else
          {
            string message2 = string.Format("{0} {1}s {2}", current, TranslationDictionary.GetText("SYNC_DEVICEENVIRONMENTALFACTOR"), TranslationDictionary.GetText("SYNC_DOWNLOADED"));
            this.OnCompleted(message2, true);
            this._logger.Value.Info(correlationId + ": " + message2);
          }
        }
        catch (Exception ex)
        {
          string message = TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_DEVICEENVIRONMENTALFACTOR") + "s";
          this.OnError(message, ex, true);
          this._logger.Value.Error(correlationId + ": " + message, ex);
          throw;
        }
      }
    }

    /// <summary>
    /// Returns the batch size. Zero ends the loop in Start, and an empty batch saves nothing and
    /// does not move the sequence number.
    /// </summary>
    private async Task<int> Get(
      int current,
      int totalCount,
      int sequenceNumber,
      int batchSize,
      string correlationId,
      IEnvironmentalFactorSyncService service)
    {
      IEnumerable<DeviceEnvironmentalFactor> deviceEnvironmentalFactors = await service.GetAllDeviceEnvironmentalFactors(sequenceNumber, batchSize, correlationId).ConfigureAwait(false);
      if (deviceEnvironmentalFactors.Any<DeviceEnvironmentalFactor>())
      {
        this.Save(deviceEnvironmentalFactors);
        // current is the count before this batch was added, so progress lags one batch behind.
        this.OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current.ToString() + "/" + totalCount.ToString() + " " + TranslationDictionary.GetText("SYNC_DEVICEENVIRONMENTALFACTOR") + "(s)");
      }
      return deviceEnvironmentalFactors.Count<DeviceEnvironmentalFactor>();
    }

    /// <summary>
    /// Writes one batch and advances the sequence number in the same transaction. A failure rolls
    /// both back, so the batch is fetched again next time.
    /// </summary>
    private void Save(IEnumerable<DeviceEnvironmentalFactor> deviceEnvironmentalFactors)
    {
      IProxy<ITransactionProcess> proxy1 = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
      IProxy<IEnvironmentalFactorProcess> proxy2 = Proxy.Current.Factory.CreateProxy<IEnvironmentalFactorProcess>();
      IProxy<IDeviceProcess> proxy3 = Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
      IProxy<IDataUpdateTrackingProcess> proxy4 = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
      try
      {
        proxy1.Call(x => x.BeginTransaction());
        Dictionary<long, Dictionary<string, bool>> dictionary = new Dictionary<long, Dictionary<string, bool>>();
        // The server sends server ids. They are mapped to local devices, keyed by local entity id.
        List<long> deviceIds = deviceEnvironmentalFactors.Select<DeviceEnvironmentalFactor, long>(def => def.DeviceId).Distinct<long>().ToList<long>();
        // Assignments for server ids with no local device are skipped, but the sequence number
        // still moves past them.
        foreach (IDevice device in proxy3.Call<IList<IDevice>>(x => x.GetDevicesByServerIds(deviceIds)))
          dictionary[device.EntityId.Id] = deviceEnvironmentalFactors.Where<DeviceEnvironmentalFactor>(def =>
          {
            long deviceId = def.DeviceId;
            long? serverId = device.ServerId;
            long valueOrDefault = serverId.GetValueOrDefault();
            return deviceId == valueOrDefault & serverId.HasValue;
          }).ToDictionary<DeviceEnvironmentalFactor, string, bool>(def => def.EnvironmentalFactorCode, def => def.Deleted);
        using (Dictionary<long, Dictionary<string, bool>>.Enumerator enumerator = dictionary.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            KeyValuePair<long, Dictionary<string, bool>> def = enumerator.Current;
            // Each device's code-to-deleted map is applied in one call.
            proxy2.Call<long>(x => x.AssignToDevice(def.Key, def.Value, true));
          }
        }
        // The highest sequence number in the batch becomes the resume point. For sequences 101 to
        // 150, the next request starts from 150.
        int num = deviceEnvironmentalFactors.Max<DeviceEnvironmentalFactor>(def => def.SequenceNumber);
        IDataUpdateTracking dataUpdateTracking = proxy4.Call<IList<IDataUpdateTracking>>(x => x.GetByTypeAndServiceTool("DeviceEnvironmentalFactor", null)).FirstOrDefault<IDataUpdateTracking>();
        // The first download creates the tracking row.
        if (dataUpdateTracking == null)
          dataUpdateTracking = proxy4.Call<IDataUpdateTracking>(x => x.InitializeDataUpdateTracking());
        dataUpdateTracking.DataType = "DeviceEnvironmentalFactor";
        dataUpdateTracking.SequenceNumber = num;
        proxy4.Call<IDataUpdateTracking>(x => x.SaveDataUpdateTracking(dataUpdateTracking, true));
        proxy1.Call(x => x.Commit());
      }
      catch
      {
        proxy1.Call(x => x.Rollback());
        throw;
      }
    }
  }
}

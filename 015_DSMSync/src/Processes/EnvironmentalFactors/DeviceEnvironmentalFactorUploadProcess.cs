/*
 * Uploads locally changed device-to-environmental-factor assignments to the sync service, one
 * request per device. Start loads every assignment that is not marked synchronized and groups them
 * by their device's server id into code/deleted pairs. For each group it calls Send and then
 * SetAsSynchronized with the local device id. The count passed to Start drives only the messages
 * and progress, not which rows are sent.
 */
using Castle.Core.Logging;
using BELDAVIK.WPF.Core.Common;
using DSMSync.Processes.Data;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using static VALTEMEX.InFieldAutomation.SyncService.Models.EnvironmentalFactorAssignment;
using VALTEMEX.Service.Proxy;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DSMSync.Processes.EnvironmentalFactors
{
  internal class DeviceEnvironmentalFactorUploadProcess : DataProcessBase
  {
    private readonly Lazy<IEnvironmentalFactorSyncService> _efSyncService;
    private readonly Lazy<ILogger> _logger;

    public DeviceEnvironmentalFactorUploadProcess()
    {
        _efSyncService = new Lazy<IEnvironmentalFactorSyncService>(() => Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IEnvironmentalFactorSyncService>());
        _logger = new Lazy<ILogger>(() => Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ILogger>());
    }

    public override string MessageKey => TranslationDictionary.GetText("SYNC_DEVICEENVIRONMENTALFACTOR") + " " + TranslationDictionary.GetText("SYNC_UPLOAD");

    public override ProcessTypes ProcessType => ProcessTypes.DeviceEnvironmentalFactorsUpload;

    protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes>()
    {
      ProcessTypes.DeviceUpload,
      ProcessTypes.DeviceDownload
    };

    public override void Start(int count)
    {
      string correlationId = Guid.NewGuid().ToString();
      // When count is 0, nothing is read from the local store, even if unsynchronized assignments
      // exist.
      if (count == 0)
      {
        string message = TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_DEVICEENVIRONMENTALFACTOR") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORUPLOAD");
        this.OnCompleted(message, false);
        this._logger.Value.Info(correlationId + ": " + message);
      }
      else
      {
        string startedMessage = string.Format("{0} {1} {2}(s)", TranslationDictionary.GetText("SYNC_UPLOADING"), count, TranslationDictionary.GetText("SYNC_DEVICEENVIRONMENTALFACTOR"));
        this.OnStarted(startedMessage);
        this._logger.Value.Info(correlationId + ": " + startedMessage);
        try
        {
          IProxy<IEnvironmentalFactorProcess> proxy = Proxy.Current.Factory.CreateProxy<IEnvironmentalFactorProcess>();
          // This local list, not count, decides what is uploaded.
          List<IDeviceEnvironmentalFactor> unsynchronizedAssignments = proxy.Call<IList<IDeviceEnvironmentalFactor>>(x => x.GetBySynchronized(false)).ToList<IDeviceEnvironmentalFactor>();
          Dictionary<long, List<CodeDeletedPair>> pairsByServerId = new Dictionary<long, List<CodeDeletedPair>>();
          // Every unsynchronized assignment's device needs a server id. A null ServerId makes
          // .Value throw here, which the catch below reports and rethrows before any request is
          // sent.
          using (IEnumerator<long> enumerator = unsynchronizedAssignments.Select<IDeviceEnvironmentalFactor, long>(def => def.Device.ServerId.Value).Distinct<long>().GetEnumerator())
          {
            while (enumerator.MoveNext())
            {
              long id = enumerator.Current;
              // The keys are distinct server ids, so Add cannot hit a duplicate. Each list holds
              // the code and deleted flag of every assignment for that device.
              pairsByServerId.Add(id, unsynchronizedAssignments.Where<IDeviceEnvironmentalFactor>(def =>
              {
                long? serverId = def.Device.ServerId;
                long groupServerId = id;
                return serverId.GetValueOrDefault() == groupServerId & serverId.HasValue;
              }).Select<IDeviceEnvironmentalFactor, CodeDeletedPair>(def => new CodeDeletedPair()
              {
                Code = def.EnvironmentalFactor.Code,
                Deleted = def.Deleted
              }).ToList<CodeDeletedPair>());
            }
          }
          // current counts devices and starts at 1, so the first progress report shows 1 out of
          // count.
          int current = 1;
          using (Dictionary<long, List<CodeDeletedPair>>.Enumerator enumerator = pairsByServerId.GetEnumerator())
          {
            while (enumerator.MoveNext())
            {
              KeyValuePair<long, List<CodeDeletedPair>> deviceAndCode = enumerator.Current;
              // Send runs before SetAsSynchronized. If a request throws, that device stays
              // unsynchronized, while devices sent earlier in this loop are already marked.
              current = this.Send(this._efSyncService.Value, deviceAndCode, current, count, correlationId);
              // The first assignment in the group supplies the local device id that
              // SetAsSynchronized needs.
              long deviceId = unsynchronizedAssignments.FirstOrDefault<IDeviceEnvironmentalFactor>(def =>
              {
                long? serverId = def.Device.ServerId;
                long groupServerId = deviceAndCode.Key;
                return serverId.GetValueOrDefault() == groupServerId & serverId.HasValue;
              }).Device.EntityId.Id;
              proxy.Call(x => x.SetAsSynchronized(deviceId));
            }
          }
          // The completed message counts assignments, while progress counted devices.
          string completedMessage = string.Format("{0} {1}(s) {2}", unsynchronizedAssignments.Count<IDeviceEnvironmentalFactor>(), TranslationDictionary.GetText("SYNC_DEVICEENVIRONMENTALFACTOR"), TranslationDictionary.GetText("SYNC_UPLOADED"));
          this.OnCompleted(completedMessage, false);
          this._logger.Value.Info(correlationId + ": " + completedMessage);
        }
        catch (Exception ex)
        {
          string message = TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_UPLOADING") + " " + TranslationDictionary.GetText("SYNC_DEVICEENVIRONMENTALFACTOR") + "s";
          this.OnError(message, ex, true);
          this._logger.Value.Error(correlationId + ": " + message, ex);
          throw;
        }
      }
    }

    private int Send(
      IEnvironmentalFactorSyncService service,
      KeyValuePair<long, List<CodeDeletedPair>> deviceEnvironmentalFactors,
      int current,
      int totalCount,
      string correlationId)
    {
      Request request = new Request()
      {
        DeviceId = deviceEnvironmentalFactors.Key
      };
      request.CodeDeletedPairs.AddRange(deviceEnvironmentalFactors.Value);
      // GetAwaiter().GetResult() blocks until the service call finishes and rethrows its exception
      // directly, not wrapped in an AggregateException.
      service.AssignEnvironmentalFactorsToDevice(request, correlationId).GetAwaiter().GetResult();
      this.OnProgress(current, totalCount, string.Format("{0} {1}/{2} {3}(s)", TranslationDictionary.GetText("SYNC_UPLOADED"), current, totalCount, TranslationDictionary.GetText("SYNC_DEVICEENVIRONMENTALFACTOR")));
      // Returns the next device number for the progress counter in Start.
      return current + 1;
    }
  }
}

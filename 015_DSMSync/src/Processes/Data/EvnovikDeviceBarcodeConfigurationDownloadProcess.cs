namespace DSMSync.Processes.Data
{
  using System;
  using System.Collections.Generic;
  using System.Linq;

  using Castle.Core.Logging;

  using DSMUtilities;

  using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
  using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
  using VALTEMEX.Client.BELDAVIK.Contracts;
  using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
  using EntityType = VALTEMEX.Server.DSM.Service.Contracts.DataContracts.EntityType;
  using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
  using VALTEMEX.Service.Proxy;

  using Microsoft.Practices.ServiceLocation;

  using DSMApplication.Service.Utilities;

  /// <summary>
  /// The ServerAgent evnovik device barcodeConfiguration download data process.
  /// </summary>
  public class EvnovikDeviceBarcodeConfigurationDownloadProcess : NegotiableEvnovikDataDownloadProcess<IDeviceBarcodeConfigurationService, CompressedMessage<IEnumerable<DeviceBarcodeConfiguration>>>
  {
    /// <summary>
    /// Gets the process type.
    /// </summary>
    public override ProcessTypes ProcessType
    {
      get
      {
        return ProcessTypes.DeviceBarcodeConfigurationDownload;
      }
    }

    /// <summary>
    /// Gets the sync process type.
    /// </summary>
    protected override SyncProcess SyncProcessType
    {
      get
      {
        return SyncProcess.DeviceBarcodeConfiguration;
      }
    }

    /// <summary>
    /// Gets the entity type.
    /// </summary>
    protected override EntityType EntityType
    {
      get
      {
        return EntityType.DeviceBarcodeConfiguration;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the process should first attempt to verify downloaded count.
    /// </summary>
    protected override bool VerifyCountOnStart
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the process should manage updated database flag.
    /// </summary>
    protected override bool ManageUpdatedDatabaseFlag
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EvnovikDeviceBarcodeConfigurationDownloadProcess"/> class.
    /// </summary>
    /// <param name="startBatchSize">
    /// The start batch Size.  The process negotiate a batch size with the server until all data is downloaded.
    /// </param>
    /// <param name="maxNegotiationAttempts">
    /// The max Negotiation Attempts.
    /// </param>
    /// <param name="saveItemInLocalDbTransactionSize">
    /// The save Item In Local Db Transaction Size.
    /// </param>
    /// <param name="technicianNumber">
    /// The technician Number.
    /// </param>
    /// <param name="shouldFilterDivisions">
    /// The should Filter Divisions.
    /// </param>
    /// <param name="addMissingEntities">
    /// The add Missing Entities.
    /// </param>
    public EvnovikDeviceBarcodeConfigurationDownloadProcess(int startBatchSize, int maxNegotiationAttempts, int saveItemInLocalDbTransactionSize, string technicianNumber, bool shouldFilterDivisions, bool addMissingEntities) : base(startBatchSize, maxNegotiationAttempts, saveItemInLocalDbTransactionSize, technicianNumber, shouldFilterDivisions, addMissingEntities)
    {
    }

    /// <summary>
    /// Gets the process dependencies.
    /// </summary>
    protected override IList<ProcessTypes> ProcessDependencies
    {
      get
      {
        return new List<ProcessTypes> { ProcessTypes.DeviceDownload, ProcessTypes.DeviceBarcodeConfigurationUpload, ProcessTypes.BarcodeInstrumentTypeDownload, ProcessTypes.DeleteData };
      }
    }

    /// <summary>
    /// Calls the web service.
    /// </summary>
    protected override CompressedMessage<IEnumerable<DeviceBarcodeConfiguration>> CallWebService(IDeviceBarcodeConfigurationService service, IList<EvnovikSequenceNumberData> sequenceNumbers, int batchSizeToDownload)
    {
      // Without AddMissingEntities the server only returns records newer than the sequence numbers
      // sent, so an empty list means there is nothing to compare against and the call is skipped.
      if (!AddMissingEntities)
      {
        //if we are getting more records, but we do not have anything to compare them to - don't call ws, since it's an empty list
        //sorting by SN does not guarantee adding missing records, since
        //  if we have sequence numbers 1,3,4, highest sn is 4, so if the ws, returns sn > 5, we will never get sn 2
        if (sequenceNumbers == null || !sequenceNumbers.Any())
        {
          return new CompressedMessage<IEnumerable<DeviceBarcodeConfiguration>>(new List<DeviceBarcodeConfiguration>());
        }
      }

      return service.GetBatchEvnovikDeviceBarcodeConfigurationData(sequenceNumbers, batchSizeToDownload, TechnicianNumber, ShouldFilterDivisions, AddMissingEntities);
    }

    /// <summary>
    /// Processes the received data.  Returns true if any records were downloaded, false otherwise.
    /// </summary>
    protected override bool ProcessReceivedData(CompressedMessage<IEnumerable<DeviceBarcodeConfiguration>> serviceResponse, ref IList<EvnovikSequenceNumberData> sequenceNumbers, ref int progress, int totalNumberOfItemsToDownload)
    {
      //process server results into client entities and save them in local db
      var data = serviceResponse.DecompressData().ToList();
      // An empty batch ends the download loop; the base class treats false as nothing more to
      // fetch.
      if (!data.Any())
      {
        LogEmptyResult(sequenceNumbers, progress, totalNumberOfItemsToDownload);
        return false;
      }

      //the tracking data is stored per customer location, hence have to ask for the locations of the devices
      //for per location stores it's the same, but this is important for the per device stores, that can get data from all locations
      var deviceProxy = Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
      // Tracking is kept per customer location, so every distinct device in the batch must be
      // mapped to its location before saving. Stores kept per device can hold devices from many
      // locations.
      var deviceServerIds = data.Select(c => c.DeviceId).Distinct().ToList();

      var locationNumbers = GetCustomerLocationNumbersForDevices(deviceServerIds);

      Save(deviceProxy, locationNumbers, data, ref progress, totalNumberOfItemsToDownload);

      // get new sequence numbers - exclude old tracking data which was not updated during save (ex. for deleted devices)
      var trackingProcess = Proxy.Current.Factory.CreateProxy<IEvnovikDataUpdateTrackingProcess>();
      // Sequence numbers are reread from local tracking so the next request reflects what was
      // saved, dropping stale entries such as those for deleted devices.
      sequenceNumbers = trackingProcess.Call(x => x.GetByType("DeviceBarcodeConfiguration").Select(y => new EvnovikSequenceNumberData { CustomerLocationNumber = y.CustomerLocationNumber, SequenceNumber = y.SequenceNumber })).ToList();
      return true;
    }

    /// <summary>
    /// Gets the devicerental locationnumbers
    /// </summary>
    private IList<Tuple<long, string>> GetCustomerLocationNumbersForDevices(List<long> deviceServerIds)
    {
      //this may happen, that in a single dl we have over 2000 devices, and then the query fails because of sql parameter limit, hence we take them in catches
      var deviceProxy = Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
      var locationNumbers = new List<Tuple<long, string>>();
      // Lookups go in chunks of 2000 ids to stay under the SQL parameter limit. For 4500 ids, i
      // runs 0 to 2, taking 2000, 2000 and 500. With exactly 4000 ids the last pass gets an empty
      // range.
      for (int i = 0; i <= deviceServerIds.Count / 2000; i++)
      {
        var skip = i * 2000;
        var range = deviceServerIds.Skip(skip).Take(2000).ToList();
        locationNumbers.AddRange(deviceProxy.Call(x => x.GetCustomerLocationNumbersForDevices(range)));
      }

      return locationNumbers;
    }

    /// <summary>
    /// Saves the ws response on local device.
    /// </summary>
    private void Save(
      IProxy<IDeviceProcess> deviceProxy,
      IList<Tuple<long, string>> locationNumbers,
      IList<DeviceBarcodeConfiguration> configurations,
      ref int progress,
      int totalNumberOfItemsToDownload)
    {
      var deviceBarcodeConfigurationProxy = Proxy.Current.Factory.CreateProxy<IDeviceBarcodeConfigurationProcess>();

      //initialize progress values
      var totalItemsInCurrentResult = configurations.Count;
      var currentItemIndex = 0;

      //save data returned by ws in local database, in order to serialize data want from server, and address tranaction lock issue
      try
      {
        var trackingData = new List<IEvnovikDataUpdateTracking>();
        // Saving in ascending sequence number order keeps the tracking data moving forward within
        // the batch.
        foreach (var deviceBarcodeConfiguration in configurations.OrderBy(x => x.SequenceNumber))
        {
          // A null device id is only logged here; the record is still processed.
          DeviceIdLogger.LogIfNull(deviceBarcodeConfiguration.DeviceId, configurations, Logger);

          //logging
          currentItemIndex++;
          BeginTransaction(totalItemsInCurrentResult);

          // Downloaded configurations are always stored with CustomConfiguration false, marking
          // them as coming from the server.
          var clientDeviceBarcodeConfiguration = new DeviceBarcodeConfigurationContract
          {
            ServerId = deviceBarcodeConfiguration.ServerId.Value,
            DeviceServerId = deviceBarcodeConfiguration.DeviceId,
            BarcodeInstrumentType = deviceBarcodeConfiguration.BarcodeInstrumentType,
            CustomConfiguration = false
          };

          //save the configuration in the local db
          deviceBarcodeConfigurationProxy.Call(x => x.AddUpdateDeviceBarcodeConfigurationDownload(clientDeviceBarcodeConfiguration));

          // First throws if a device has no location in the local database, which aborts and rolls
          // back the current item.
          var location = locationNumbers.First(x => x.Item1 == deviceBarcodeConfiguration.DeviceId).Item2;
          // The sequence number is cast to int, so values above int.MaxValue would overflow.
          AddEvnovikDataUpdateTrackingDataToList(trackingData, (int)deviceBarcodeConfiguration.SequenceNumber, location);

          //commit local transaction
          CommitTransaction(currentItemIndex);

          progress++;
          RaiseOnProgress(progress, totalNumberOfItemsToDownload);
        }

        // Tracking is written only after every item in the batch succeeds; a failure leaves the
        // previous sequence numbers so the batch is fetched again.
        UpdateDataTrackingData(trackingData);
      }
      catch (Exception exc)
      {
        ServiceLocator.Current.GetInstance<ILogger>().Error("Error while saving device barcode configuration download data", exc);
        // Only the open transaction is rolled back; earlier committed items stay, and rethrowing
        // lets the caller see the failure.
        RollbackTransaction();
        throw;
      }
    }
  }
}

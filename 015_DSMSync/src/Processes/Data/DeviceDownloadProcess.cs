/*
 * Downloads device data from the server into the local store through either of two paths that this
 * class supplies to its negotiable bulk-load base class. The bulk path receives a compressed
 * payload, writes it to a file, has IDeviceProcess load that file, and records the sequence number
 * the payload reports. The incremental path decompresses Device objects and saves them one at a
 * time, deleting, creating proposed customers and upserting devices. Both paths advance per
 * provider and territory sequence numbers, so later requests can resume after data already stored.
 */
using VALTEMEX.Data.Core;
using System.Runtime.CompilerServices;
using AutoMapper;
using DSMApplication.Service.Utilities;
using DSMSync.Entities;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using MediatR;
using Microsoft.Practices.ServiceLocation;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using EntityType = VALTEMEX.Server.DSM.Service.Contracts.DataContracts.EntityType;

namespace DSMSync.Processes.Data
{
  /// <summary>
  /// Supplies the device-specific service calls, dependencies and storage steps; the service
  /// lifestyle passed to the base is ServiceLifeStyle.Reuse.
  /// </summary>
  internal class DeviceDownloadProcess : NegotiableDataBulkLoadDownloadProcess<IDeviceService,
        CompressedMessage<IEnumerable<Device>>, CompressedMessage<BulkLoadData>>
  {

    public DeviceDownloadProcess(int startBatchSize, int maxNegotiableAttempts, int saveItemInLocalDbTransactionSize,
         string bulkFolderPath) : base(startBatchSize, maxNegotiableAttempts, saveItemInLocalDbTransactionSize, bulkFolderPath, ServiceLifeStyle.Reuse)
    {
    }

    #region Overrides

    public override ProcessTypes ProcessType
    {
      get { return ProcessTypes.DeviceDownload; }
    }

    protected override bool CollectSequenceNumberForMultipleTerritories => true;

    /// <summary>
    /// A new list is built on every read, so a caller that changes the returned list does not
    /// affect later reads.
    /// </summary>
    protected override IList<SyncProcess> DependantBulkLoadEntities
    {
      get
      {
        return new List<SyncProcess>
                {
                    SyncProcess.Model,
                    SyncProcess.Customer
                };
      }
    }

    protected override bool ManageUpdatedDatabaseFlag => false;

    protected override IList<ProcessTypes> ProcessDependencies
    {
      get
      {
        return new List<ProcessTypes>
                {
                   ProcessTypes.DeviceUpload,
                   ProcessTypes.SalesOrgDownload
                };
      }
    }

    protected override SyncProcess SyncProcessType
    {
      get
      {
        return SyncProcess.Device;
      }
    }

    protected override bool VerifyCountOnStart => true;

    /// <summary>
    /// Territories and provider ids are taken from the same sequenceNumbers list and each joined
    /// into one string; lastDownloadedItemId is only read here and is advanced in
    /// ProcessReceivedBulkData.
    /// </summary>
    protected override CompressedMessage<BulkLoadData> CallBulkLoadWebService(IDeviceService service, IList<SequenceNumberData> sequenceNumbers,
      ref int lastDownloadedItemId, int batchSizeToDownload)
    {

      var territories = CreatePipeSeparatedString(sequenceNumbers, data => data.ServiceTerritory);
      var serviceProviders = CreatePipeSeparatedString(sequenceNumbers, data => data.ServiceProviderId);
      return service.GetCompressedBuldDevices(territories, serviceProviders, lastDownloadedItemId, batchSizeToDownload,
          DSMUtilities.Utilities.ConfigurationData.UserName);
    }

    protected override CompressedMessage<IEnumerable<Device>> CallWebService(IDeviceService service,
        IList<SequenceNumberData> sequenceNumbers, int batchSizeToDownload)
    {
      // Unlike the bulk call, the incremental call sends the sequence number records themselves
      // together with the batch size and configured user name.
      return service.GetBatchDeviceData(sequenceNumbers, batchSizeToDownload, DSMUtilities.Utilities.ConfigurationData.UserName);
    }

    protected override bool HasChangedEntitiesExist()
    {
      // Asks the local device process, through a proxy, whether changed devices exist locally.
      return DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceProcess>().Call(x => x.ChangedDevicesExist());
    }

    /// <summary>
    /// Returns false and leaves every ref value untouched when the payload's MaxId is zero or
    /// below; otherwise it sets lastDownloadedItemId to MaxId, rewrites the file, loads it, and
    /// caps progress at the total, e.g. progress 900 plus BatchSize 200 with a total of 1000 gives
    /// 1000. Sequence numbers are saved only after the file has been loaded.
    /// </summary>
    protected override bool ProcessReceivedBulkData(CompressedMessage<BulkLoadData> serviceResponse,
      ref int progress, int totalNumberOfItemsToDownload, ref int lastDownloadedItemId, IList<SequenceNumberData> sequenceNumbers, string bulkFilePath)
    {
      // fetch download data from the current service response
      var downloadedData = serviceResponse.DecompressData();

      // no data was returned from the service call, so return, else update the required information
      if (downloadedData.MaxId <= 0)
        return false;

      // update the last downloaded device data record id
      lastDownloadedItemId = downloadedData.MaxId;

      // write the data received from the service into the current file
      using (var output = new StreamWriter(bulkFilePath, false, System.Text.Encoding.Unicode))
      {
        // The writer was opened with append set to false, so each batch replaces the previous file
        // contents, written as UTF-16.
        output.Write(downloadedData.Data);
        output.Flush();
      }

      // increment the processed count
      progress = Math.Min(progress + BatchSize, totalNumberOfItemsToDownload);

      // then load the devices from the current file
      DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceProcess>().Call(p => p.BulkLoadDevicesFromFile(bulkFilePath));

      // raise the notification
      RaiseOnProgress(progress, totalNumberOfItemsToDownload);

      // update the device sequence number for what data we have actually downloaded
      SaveDataUpdateTrackingFromBulkLoad(downloadedData.SequenceNumber, sequenceNumbers);

      return true;
    }

    /// <summary>
    /// The sequenceNumbers entries are changed in place, and the list reference itself is never
    /// reassigned. An empty batch returns false before anything is saved.
    /// </summary>
    protected override bool ProcessReceivedData(CompressedMessage<IEnumerable<Device>> serviceResponse,
      ref IList<SequenceNumberData> sequenceNumbers, ref int progress, int totalNumberOfItemsToDownload)
    {
      // fetch the data from the current web service
      var devices = serviceResponse.DecompressData().ToList();
      if (!devices.Any())
        return false;

      SaveDevices(devices, ref progress, totalNumberOfItemsToDownload);
      // For each provider and territory pair in the batch this takes the highest device sequence
      // number and raises any matching entry whose number is lower. Matching ignores case, and the
      // null filter after DefaultIfEmpty drops pairs that have no entry, so no new entries are
      // added. E.g. devices 5 and 8 under "sp1"/"T1" with an entry "SP1"/"t1" at 6 set that entry
      // to 8, while an entry at 9 stays.
      devices.SelectMany(d => d.ServiceProviders, (device, serviceProvider) => new {device, serviceProvider})
          .GroupBy(c => new {c.serviceProvider.ServiceProviderId, c.serviceProvider.ServiceTerritory}, c => new {c.serviceProvider.ServiceProviderId, c.serviceProvider.ServiceTerritory, c.device.SequenceNumber})
          .Select(g => new {g, item = new {MaxSequenceNumber = g.Max(x => x.SequenceNumber), g.Key.ServiceProviderId, g.Key.ServiceTerritory}})
          .GroupJoin(sequenceNumbers,
              c => new {ServiceProviderId = c.item.ServiceProviderId.ToUpperInvariant(), ServiceTerritory = c.item.ServiceTerritory.ToUpperInvariant()},
              sequence => new {ServiceProviderId = sequence.ServiceProviderId.ToUpperInvariant(), ServiceTerritory = sequence.ServiceTerritory.ToUpperInvariant()},
              (c, gj) => new {c, gj})
          .SelectMany(c => c.gj.DefaultIfEmpty(), (c, joined) => new {c, joined})
          .Where(c => c.joined != null && c.joined.SequenceNumber < c.c.c.item.MaxSequenceNumber)
          .Select(c => new {MatchedSequenceData = c.joined, DeviceSequenceNumber = c.c.c.item.MaxSequenceNumber})
          .ForEach(x => x.MatchedSequenceData.SequenceNumber = (int)x.DeviceSequenceNumber);

      return true;
    }

    #endregion

    #region Helper Methods

    /// <summary>
    /// Proxies are created once and reused for the whole batch; devices are handled in ascending
    /// SequenceNumber order, each inside its own Begin/Commit pair that receives the batch total
    /// and the running device number.
    /// </summary>
    private void SaveDevices(IList<Device> devices, ref int progress, int totalNumberOfItemsToDownload)
    {
      var deviceProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
      var customerProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ICustomerProcess>();
      var devicesTotalCount = devices.Count;
      var deviceNumber = 0;
      try
      {
        foreach (var device in devices.OrderBy(x => x.SequenceNumber))
        {
          deviceNumber++;
          BeginTransaction(devicesTotalCount);

          // Deleted devices are not removed here but queued on DeleteDataProcess.DataToBeDeleted;
          // ServerId must have a value, or reading Value throws and the catch below rolls back.
          if (device.Deleted)
          {
            DeleteDataProcess.DataToBeDeleted.Add(new DeleteData
            {
              EntityType = EntityType.Device,
              ServerId = device.ServerId.Value
            });
          }
          else
          {
            // A customer is created only when a proposed customer is present and no local customer
            // has its location number; an existing customer is left unchanged.
            if (device.ProposedCustomer != null && customerProcess.Call(y => y.GetCustomerByLocationNumber(device.ProposedCustomer.CustomerLocationNumber)) == null)
            {
              // InitializeCustomer supplies a new entity that is then filled field by field from
              // the proposed customer before it is saved.
              var customer = customerProcess.Call(u => u.InitializeCustomer());
              customer.Address1 = device.ProposedCustomer.Address1;
              customer.Address2 = device.ProposedCustomer.Address2;
              customer.Address3 = device.ProposedCustomer.Address3;
              customer.Address4 = device.ProposedCustomer.Address4;
              customer.Address5 = device.ProposedCustomer.Address5;
              customer.City = device.ProposedCustomer.City;
              customer.Contact = device.ProposedCustomer.Contact;
              customer.Country = device.ProposedCustomer.Country;
              customer.CustomerLocationNumber = device.ProposedCustomer.CustomerLocationNumber;
              customer.Email = device.ProposedCustomer.Email;
              customer.Name = device.ProposedCustomer.Name;
              customer.Name2 = device.ProposedCustomer.Name2;
              customer.Name3 = device.ProposedCustomer.Name3;
              customer.Name4 = device.ProposedCustomer.Name4;
              customer.Phone = device.ProposedCustomer.Phone;
              customer.PostalCode = device.ProposedCustomer.PostalCode;
              customer.ServerId = device.ProposedCustomer.ServerId;
              customer.ServiceEmailAddress = device.ProposedCustomer.ServiceEmailAddress;
              customer.StateProvince = device.ProposedCustomer.StateProvince;
              customerProcess.Call(z => z.AddUpdateCustomer(customer));
            }

            // The downloaded device is converted to the client contract before being added or
            // updated locally.
            DeviceContract clientDeviceDownload = device.ToDeviceContract();


            deviceProcess.Call(x => x.AddUpdateDeviceDownload(clientDeviceDownload));
            // Each distinct provider and territory pair on this one device gets the device's own
            // sequence number, so the Max only collapses duplicate pairs; pairs are compared
            // exactly as given. The query is deferred and runs when UpdateDataTrackingData
            // enumerates it.
            var sequenceNumbers = device.ServiceProviders
            .GroupBy(serviceProvider => new { serviceProvider.ServiceProviderId, serviceProvider.ServiceTerritory }, serviceProvider => new { serviceProvider.ServiceProviderId, serviceProvider.ServiceTerritory, device.SequenceNumber })
            .Select(g => new SequenceNumberData { SequenceNumber = (int)g.Max(x => x.SequenceNumber), ServiceProviderId = g.Key.ServiceProviderId, ServiceTerritory = g.Key.ServiceTerritory });
            UpdateDataTrackingData(sequenceNumbers);
          }
          // Deleted and saved devices both reach this commit, and progress then moves by one per
          // device rather than by BatchSize as in the bulk path.
          CommitTransaction(deviceNumber);

          // increment the processed count
          progress = progress + 1;

          // raise the notification
          RaiseOnProgress(progress, totalNumberOfItemsToDownload);
        }
      }
      catch (Exception e)
      {
        // Any failure is logged, the open transaction is rolled back, and the exception is
        // rethrown unchanged to the caller.
        ServiceLocator.Current.GetInstance<Castle.Core.Logging.ILogger>().Error("Error while saving device download data", e);
        RollbackTransaction();
        throw;
      }
    }
    #endregion
  }


}

namespace DSMSync.Processes.Data
{
  using System;
  using System.Collections.Generic;
  using System.Linq;

  using Castle.Core.Logging;

  using DSMApplication.Service.Utilities;

  using DSMUtilities;

  using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
  using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
  using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
  using EntityType = VALTEMEX.Server.DSM.Service.Contracts.DataContracts.EntityType;
  using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
  using VALTEMEX.Service.Proxy;

  using Microsoft.Practices.ServiceLocation;

  public class EvnovikCustomerDownloadProcess :
    NegotiableEvnovikDataDownloadProcess<ICustomerService, CompressedMessage<IEnumerable<Customer>>>
  {
    public override ProcessTypes ProcessType
    {
      get
      {
        return ProcessTypes.CustomerDownload;
      }
    }

    protected override SyncProcess SyncProcessType
    {
      get
      {
        return SyncProcess.Customer;
      }
    }

    protected override EntityType EntityType
    {
      get
      {
        return EntityType.Customer;
      }
    }

    protected override bool VerifyCountOnStart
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

    public EvnovikCustomerDownloadProcess(
       int startBatchSize,
       int maxNegotiationAttempts,
       int saveItemInLocalDbTransactionSize,
       string technicianNumber,
       bool shouldFilterDivisions,
       bool addMissingEntities,
       ServiceLifeStyle serviceLifeStyle = ServiceLifeStyle.Reuse)
       : base(startBatchSize, maxNegotiationAttempts, saveItemInLocalDbTransactionSize, technicianNumber, shouldFilterDivisions, addMissingEntities, serviceLifeStyle)
    {
    }

    protected override IList<ProcessTypes> ProcessDependencies
    {
      get
      {
        return new List<ProcessTypes>
               {
                 ProcessTypes.AssignmentDownload, ProcessTypes.ProposedCustomerChangeUpload, ProcessTypes.CountryDownload,
                 ProcessTypes.StateProvinceDownload
               };
      }
    }

    /// <summary>
    /// Calls the web service.
    /// </summary>
    protected override CompressedMessage<IEnumerable<Customer>> CallWebService(ICustomerService service, IList<EvnovikSequenceNumberData> sequenceNumbers, int batchSizeToDownload)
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
          // Returning an empty message makes ProcessReceivedData log an empty result and return
          // false, which ends the download loop for this run.
          return new CompressedMessage<IEnumerable<Customer>>(new List<Customer>());
        }
      }

      return service.GetBatchEvnovikCustomerData(sequenceNumbers, batchSizeToDownload, TechnicianNumber, ShouldFilterDivisions, AddMissingEntities);
    }

    /// <summary>
    /// Processes the received data.  Returns true if any records were downloaded, false otherwise.
    /// </summary>
    protected override bool ProcessReceivedData(CompressedMessage<IEnumerable<Customer>> serviceResponse, ref IList<EvnovikSequenceNumberData> sequenceNumbers, ref int progress, int totalNumberOfItemsToDownload)
    {
      //process server results into client entities and save them in local db
      var data = serviceResponse.DecompressData().ToList();
      // An empty batch means the server has nothing more; returning false tells the base class to
      // stop requesting batches.
      if (!data.Any())
      {
        LogEmptyResult(sequenceNumbers, progress, totalNumberOfItemsToDownload);
        return false;
      }

      Save(data, ref progress, totalNumberOfItemsToDownload);

      // get new sequence numbers - exclude old tracking data which was not updated during save (ex. for deleted devices)
      var trackingProcess = Proxy.Current.Factory.CreateProxy<IEvnovikDataUpdateTrackingProcess>();
      // Sequence numbers are reloaded from the local tracking table rather than taken from the
      // batch, so the next call reflects what was actually saved; entries not updated during the
      // save drop out.
      sequenceNumbers = trackingProcess.Call(x => x.GetByType("Customer").Select(y => new EvnovikSequenceNumberData { CustomerLocationNumber = y.CustomerLocationNumber, SequenceNumber = y.SequenceNumber })).ToList();
      return true;
    }

    /// <summary>
    /// Adds the deleted entity to delete queue
    /// </summary>
    protected void AddToDeleteQueue(Customer entity)
    {
      // ServerId.Value throws if the server sends a deleted record without a server id.
      DeleteDataProcess.DataToBeDeleted.Add(new DeleteData { EntityType = EntityType, ServerId = entity.ServerId.Value });
    }

    /// <summary>
    /// Saves the ws response on local device.
    /// </summary>
    private void Save(List<Customer> customers, ref int progress, int totalNumberOfItemsToDownload)
    {
      var customerProxy = Proxy.Current.Factory.CreateProxy<ICustomerProcess>();

      //initialize progress values
      var totalItemsInCurrentResult = customers.Count;
      var currentItemIndex = 0;

      //save data returned by ws in local database, in order to serialize data want from server, and address tranaction lock issue
      try
      {
        var trackingData = new List<IEvnovikDataUpdateTracking>();
        // Records are saved in ascending sequence number order so tracking data advances
        // monotonically within the batch.
        foreach (var entity in customers.OrderBy(x => x.SequenceNumber))
        {
          //logging
          currentItemIndex++;
          // Each item opens a transaction; CommitTransaction receives the running item index, so
          // grouping into larger commits is left to the base class and the transaction size.
          BeginTransaction(totalItemsInCurrentResult);

          if (entity.Deleted)
          {
            // Deleted customers are only queued here; the actual removal happens later through the
            // delete data process, and they still get tracked below.
            AddToDeleteQueue(entity);
          }
          else
          {
            // Create new customer for Sync
            var clientCustomer = customerProxy.Call(x => x.InitializeCustomer());
            clientCustomer.CustomerLocationNumber = entity.CustomerLocationNumber;
            clientCustomer.ServerId = entity.ServerId;
            clientCustomer.Name = entity.Name;
            clientCustomer.Name2 = entity.Name2;
            clientCustomer.Name3 = entity.Name3;
            clientCustomer.Address1 = entity.Address1;
            clientCustomer.Address2 = entity.Address2;
            clientCustomer.City = entity.City;
            clientCustomer.StateProvince = entity.StateProvince;
            clientCustomer.PostalCode = entity.PostalCode;
            clientCustomer.Country = entity.Country;
            clientCustomer.Contact = entity.Contact;
            clientCustomer.Phone = entity.Phone;
            clientCustomer.Email = entity.Email;
            clientCustomer.Address3 = entity.Address3;
            clientCustomer.Address4 = entity.Address4;
            clientCustomer.Address5 = entity.Address5;
            clientCustomer.Name4 = entity.Name4;
            clientCustomer.ServiceEmailAddress = entity.ServiceEmailAddress;
            clientCustomer.AccountSiteId = entity.AccountSiteId;

            //save field data
            clientCustomer = customerProxy.Call(x => x.AddUpdateCustomer(clientCustomer));

            // The changed flag is set after the add or update so the saved customer is marked
            // using the location number of the stored record.
            customerProxy.Call(x => x.UpdateCustomerChangedFlag(clientCustomer.CustomerLocationNumber));
          }

          // Tracking is recorded for deleted and saved records alike, so a deletion still moves
          // the location's sequence number forward.
          AddEvnovikDataUpdateTrackingDataToList(trackingData, (int)entity.SequenceNumber, entity.CustomerLocationNumber);

          CommitTransaction(currentItemIndex);

          progress++;
          RaiseOnProgress(progress, totalNumberOfItemsToDownload);
        }

        // Tracking is written once after the whole batch; if any item fails, nothing is written
        // and the next run resumes from the previous numbers.
        UpdateDataTrackingData(trackingData);
      }
      catch (Exception exc)
      {
        ServiceLocator.Current.GetInstance<ILogger>().Error("Error while saving customer download data", exc);
        // Rolls back only the transaction still open; items already committed stay in the local
        // database, and the exception is rethrown so the sync reports failure.
        RollbackTransaction();
        throw;
      }
    }
  }
}

using VALTEMEX.Data.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using DSMApplication.Service.Utilities;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

namespace DSMSync
{
	abstract public class NegotiableDataDownloadProcess<TServiceContractType, TServiceReturnedType>
		:NegotiableDataDownloadBaseProcess<TServiceContractType, TServiceReturnedType>
			where TServiceContractType : IServiceContractBase
	{
		/// <summary>
		/// The tracking process is always fetched; the territory process only when multiple
		/// territories are collected, so territoryProcess is null otherwise.
		/// </summary>
		protected readonly IDataUpdateTrackingProcess dataUpdateTrackingProcess;
		protected readonly ITerritoryProcess territoryProcess;

		protected abstract bool CollectSequenceNumberForMultipleTerritories { get; }

		/// <summary>
		/// Method to be overriden by the subclass to actually perform the web operation. 
		/// The method implementation must accept the service clasee (TServiceContractType) 
		/// and the requested number of batch to transfer.
		/// 
		/// Should return a type that can be processed by the ProcessReceivedData method of this class.
		/// </summary>
		/// <param name="service">An instance of TServiceContractType type (app service).</param>
		/// <param name="batchSizeToDownload">The number of batches to download.</param>
		/// <returns>The service operation response given service and negotiation parameters.</returns>
		protected abstract TServiceReturnedType CallWebService(TServiceContractType service, IList<SequenceNumberData> sequenceNumbers, int batchSizeToDownload);

		/// <summary>
		/// Method implemented by the subclass to perform the synchronization.
		/// This method must process the results returned by the Call method implemented by the subclass.
		/// The method implementation must accept an object of the subclass TServiceReturnedType 
		/// and a reference to the progress of the download. The progress indicates the number of items downloaded
		/// and needs to be updated as items are processed and saved in the local database.
		/// The method implementation must return true if the next batch of data needs to be downloaded/processed.
		/// Otherwise, the method must return false which base class now that all the data has been downloaded.
		/// </summary>
		/// <param name="serviceResponse">An object of TServiceReturnedType type.</param>
		/// <param name="progress">The download progress reference.</param>
		/// <param name="totalNumberOfItemsToDownload">Total number of items to download.</param>
		/// <returns>True if batch needs to continue. False if the download is complete.</returns>
		protected abstract bool ProcessReceivedData(TServiceReturnedType serviceResponse, ref IList<SequenceNumberData> sequenceNumbers, ref int progress, int totalNumberOfItemsToDownload);

		protected NegotiableDataDownloadProcess(
			int startBatchSize, 
			int maxNegotiationAttempts, 
			int saveItemInLocalDbTransactionSize, 
			ServiceLifeStyle serviceLifeStyle = ServiceLifeStyle.Reuse)
				: base(startBatchSize, 
						maxNegotiationAttempts, 
						saveItemInLocalDbTransactionSize, 
						serviceLifeStyle)
		{
			dataUpdateTrackingProcess = Proxy.Current.Get<IDataUpdateTrackingProcess>();
			
			// This virtual property is read from the base constructor, so an override must not
			// depend on fields that the subclass constructor sets.
			if (CollectSequenceNumberForMultipleTerritories)
			{
				territoryProcess = Proxy.Current.Get<ITerritoryProcess>();
			}
		}

		public virtual IList<SequenceNumberData> GetSequenceNumber()
		{
			List<SequenceNumberData> sequenceNumbers = dataUpdateTrackingProcess.GetByType(DataTypeName).Select(x => new SequenceNumberData
			{
				SequenceNumber = x.SequenceNumber,
				ServiceProviderId = x.ServiceProviderId,
				ServiceTerritory = x.Territory?.ServiceTerritory
			}).ToList(); 

			// Single-territory types send one entry; with no tracking yet, this is a default entry
			// with sequence number 0, so the server sends everything.
			if (!CollectSequenceNumberForMultipleTerritories)
			{
				if (sequenceNumbers.Any())
				{
					return sequenceNumbers;
				}

				return new List<SequenceNumberData>()
				{
					new SequenceNumberData()
					{
						SequenceNumber = 0
					}
				};
			}
			
			List<DSMUtilities.Utilities.ServiceProvider> assignedServiceProviders = DSMUtilities.Utilities.GetServiceProvidersForUser(DSMUtilities.Utilities.ConfigurationData.UserName);
			// Empty territories become null so that they match tracking rows whose territory is
			// null in the join below.
			assignedServiceProviders.Where(x => x.ServiceTerritory == string.Empty).ToList().ForEach(g => g.ServiceTerritory = null);

			// Left outer join keeping only assigned provider and territory pairs that have no
			// tracking yet; each one is added with sequence number 0. Matching ignores case.
			var nextSequenceNumbers = from assignedProvider in assignedServiceProviders
				join added in sequenceNumbers on new
					{
						a = assignedProvider.ServiceProviderId.ToUpperInvariant(),
						b = assignedProvider.ServiceTerritory?.ToUpperInvariant()
					} equals new
					{
						a = added.ServiceProviderId?.ToUpperInvariant(),
						b = added.ServiceTerritory?.ToUpperInvariant()
					} into gj
				from g in gj.DefaultIfEmpty()
				where g == null
				select new SequenceNumberData
				{
					SequenceNumber = 0,
					ServiceProviderId = assignedProvider.ServiceProviderId,
					ServiceTerritory = assignedProvider.ServiceTerritory
				};

			return sequenceNumbers.Concat(nextSequenceNumbers).ToList();
		}

		protected override void StartDownloading(int count)
		{
			TServiceContractType service = GetService();

			try
			{
				var sequenceNumbers = GetSequenceNumber();

				int progress = 0;
				// sequenceNumbers is passed by ref to the processing callback, so each next
				// request uses the numbers it updated.
				ProcessWebServiceRequest(
					(batchSizeToDownload) => { return CallWebService(service, sequenceNumbers, batchSizeToDownload); },
					(serviceResponse) => { return ProcessReceivedData(serviceResponse, ref sequenceNumbers, ref progress, count); });
				if (ServiceAccess.ConnectionLost)
				{
					RaiseOnConnectionLost();
				}
				else
				{
					RaiseOnComplete(progress);
				}
			}
			catch (Exception ex)
			{
				RaiseOnError(ex);
				// Unlike the bulk path, the error is rethrown after being raised.
				throw;
			}
		}

		protected void UpdateDataTrackingData(int sequenceNumber, string type = null)
		{
			UpdateDataTrackingData(new[] { new SequenceNumberData { SequenceNumber = sequenceNumber } }, type);
		}

		protected void UpdateDataTrackingData(IEnumerable<SequenceNumberData> sequenceNumbers, string type = null)
		{
			if (type == null)
			{
				type = DataTypeName;
			}

			var existing = dataUpdateTrackingProcess.GetByTypeAndServiceTool(type, null);

			// Entries are handled in ascending sequence number order; Distinct uses the default
			// equality of SequenceNumberData.
			foreach (SequenceNumberData snd in sequenceNumbers.Distinct().OrderBy(x => x.SequenceNumber))
			{
				// Without multiple territories the first existing record is always reused. With
				// them, a record whose territory is null matches any territory of the same
				// provider. If none matches, a new record is created.
				IDataUpdateTracking dataUpdateTracking = existing.FirstOrDefault(x => CollectSequenceNumberForMultipleTerritories ? x.ServiceProviderId == snd.ServiceProviderId && (x.Territory == null || x.Territory.ServiceTerritory == snd.ServiceTerritory) : true) ?? dataUpdateTrackingProcess.InitializeDataUpdateTracking();
				dataUpdateTracking.DataType = type;
				
				if (CollectSequenceNumberForMultipleTerritories)
				{
					dataUpdateTracking.Territory = territoryProcess.GetTerritoryByNameAndProviderId(snd.ServiceTerritory, snd.ServiceProviderId);
					dataUpdateTracking.ServiceProviderId = snd.ServiceProviderId;
				}

				// The stored sequence number never decreases; a lower incoming value leaves it
				// unchanged.
				if (dataUpdateTracking.SequenceNumber <= snd.SequenceNumber)
				{
					dataUpdateTracking.SequenceNumber = snd.SequenceNumber;
				}
				dataUpdateTrackingProcess.SaveDataUpdateTracking(dataUpdateTracking, true);
			}
		}
	}
}

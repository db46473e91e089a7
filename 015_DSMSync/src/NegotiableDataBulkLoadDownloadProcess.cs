/*
 * Downloads a data type in one bulk pass, or through the inherited batched download when bulk
 * loading is not allowed or fails. Start verifies the count, then CanBulkLoad checks that tracking
 * allows a bulk load and that no changed entities exist. DownloadBulkData then runs a negotiation
 * loop that repeatedly calls the subclass's CallBulkLoadWebService and ProcessReceivedBulkData.
 * Those two share a download cursor and a progress count, held as locals in DownloadBulkData and
 * passed by reference, plus a per-type CSV file in the bulk folder that is deleted once the
 * attempt ends.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using DSMApplication.Service.Utilities;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

namespace DSMSync
{
	public abstract class NegotiableDataBulkLoadDownloadProcess<TServiceContractType, TServiceReturnedType, TServiceBulkReturnedType> 
		: NegotiableDataDownloadProcess<TServiceContractType, TServiceReturnedType>
		where TServiceContractType : IServiceContractBase
	{
		/// <summary>
		/// Folder that holds each type's CSV file, named after DataTypeName, while a bulk load
		/// runs.
		/// </summary>
		private readonly string bulkFileFolder;
		
		protected abstract IList<SyncProcess> DependantBulkLoadEntities { get; }

		protected abstract TServiceBulkReturnedType CallBulkLoadWebService(TServiceContractType service, IList<SequenceNumberData> sequenceNumbers, ref int lastDownloadedItemId, int batchSizeToDownload);

		protected abstract bool HasChangedEntitiesExist();
		protected abstract bool ProcessReceivedBulkData(TServiceBulkReturnedType serviceResponse, ref int progress, int totalNumberOfItemsToDownload, ref int lastDownloadedItemId, IList<SequenceNumberData> sequenceNumbers, string bulkFilePath);

		public NegotiableDataBulkLoadDownloadProcess(
			int startBatchSize, 
			int maxNegotiationAttempts, 
			int saveItemInLocalDbTransactionSize, 
			string bulkFileFolder, 
			ServiceLifeStyle serviceLifeStyle = ServiceLifeStyle.Reuse) 
				: base(
						startBatchSize, 
						maxNegotiationAttempts, 
						saveItemInLocalDbTransactionSize, 
						serviceLifeStyle)
		{
			this.bulkFileFolder = bulkFileFolder;
		}

		public override void Start(int count)
		{
			if (!VerifyProcessStart(count))
			{
				return;
			}
			
			// Because of short-circuit evaluation, the bulk download only starts when CanBulkLoad
			// passes. When DownloadBulkData returns false after an error, the batched download
			// runs instead.
			if (CanBulkLoad() && DownloadBulkData(count))
			{
				return;
			}
				
			StartDownloading(count);
		}

		protected string CreatePipeSeparatedString(IList<SequenceNumberData> sequenceNumbers, Func<SequenceNumberData, string> fieldSelectorFunc)
		{
			// Joins one selected field per entry; for example, provider ids "A" and "B" become
			// "A|B".
			return string.Join("|", sequenceNumbers.Select(fieldSelectorFunc));
		}

		/// <summary>
		/// Looks up one territory per sequence number entry, in the same order, so the tracking
		/// record covers every provider and territory the bulk load was requested for. A type
		/// without territories has no territory process and saves its single tracking record.
		/// </summary>
		protected virtual void SaveDataUpdateTrackingFromBulkLoad(int lastSequenceNumber, IList<SequenceNumberData> sequenceNumbers)
		{
			if (territoryProcess == null)
			{
				UpdateDataTrackingData(lastSequenceNumber);
				return;
			}

			var territories = new List<ITerritory>();
			foreach (var territory in sequenceNumbers)
			{
				territories.Add(territoryProcess.GetTerritoryByNameAndProviderId(territory.ServiceTerritory, territory.ServiceProviderId));
			}

			// One proxy call saves the last sequence number against the whole territory list,
			// rather than once per entry.
			Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call(x => x.SaveDataUpdateTrackingFromBulkLoad(DataTypeName, lastSequenceNumber, territories));
		}

		private bool CanBulkLoad()
		{
			// The dependant types are turned into names, which both the tracking query and the
			// warning message use.
			var dependantBulkLoadEntities = DependantBulkLoadEntities.Select(x => x.ToString()).ToList();
			
			if (!dataUpdateTrackingProcess.GetCanBulkLoad(DataTypeName, dependantBulkLoadEntities))
			{
				Logger.Warn(DataTypeName + " cannot be bulk loaded as either already some data exists or dependant entities " + string.Join(", ", dependantBulkLoadEntities) + " were not bulk loaded");
				return false;
			}

			if (HasChangedEntitiesExist())
			{
				Logger.Warn(DataTypeName + " cannot be bulk loaded as already changed entities exists");
				return false;
			}

			return true;
		}

		private bool DownloadBulkData(int count)
		{
			string bulkFilePath = Path.Combine(bulkFileFolder, DataTypeName + ".csv");
			TServiceContractType service = GetService();
			try
			{
				var sequenceNumbers = GetSequenceNumber();
				int lastDownloadedItemId = 0;
				int progress = 0;
				
				// The lambdas capture lastDownloadedItemId and progress, so passing them by ref
				// lets each web call and each processed response advance the same cursor and count
				// across loop iterations.
				ProcessBulkDownloadWebServiceRequest(
					(batchSizeToDownload) => { return CallBulkLoadWebService(service, sequenceNumbers, ref lastDownloadedItemId, batchSizeToDownload); },
					(serviceResponse) =>
					{
						return ProcessReceivedBulkData(serviceResponse, ref progress, count, ref lastDownloadedItemId, sequenceNumbers, bulkFilePath);
					});

				if (ServiceAccess.ConnectionLost)
				{
					RaiseOnConnectionLost();
				}
				else
				{
					RaiseOnComplete(progress);
				}

				// True is returned even after a lost connection, so Start does not fall back to
				// the batched download.
				return true;
			}
			catch (Exception ex)
			{
				RaiseOnError(ex);
				return false;
			}
			finally
			{
				// Runs whether the load completed, lost the connection or threw.
				if (System.IO.File.Exists(bulkFilePath))
				{
					System.IO.File.Delete(bulkFilePath);
				}
			}
		}

		/// <summary>
		/// Mirrors the base class's ProcessWebServiceRequest for the bulk response type.
		/// DetermineBatchSize receives the previous outcome, the attempts left, the attempts used
		/// and the last call's duration, and from these chooses the next batch size.
		/// </summary>
		private void ProcessBulkDownloadWebServiceRequest(Func<int, TServiceBulkReturnedType> webServiceBulkDownloadOperation, Func<TServiceBulkReturnedType, bool> processReceivedBuldData)
		{
			ResetBatchSize();
			int negotiationAttemptsUsed = 0;
			bool? previousRequestSucceeded = null;
			bool repeatOperation = true;
			TimeSpan operationDuration = new TimeSpan(0);
			Stopwatch watch = new Stopwatch();
			while (repeatOperation)
			{
				if (ServiceAccess.ConnectionLost)
				{
					break;
				}


				try
				{
					int newBatchSize = DetermineBatchSize(previousRequestSucceeded, MaxNegotiationAttempts - negotiationAttemptsUsed, negotiationAttemptsUsed, operationDuration);
					watch.Restart();
					TServiceBulkReturnedType serviceResponse = webServiceBulkDownloadOperation(newBatchSize);
					watch.Stop();
					operationDuration = watch.Elapsed;
					previousRequestSucceeded = true;
					// A success earns back one spent attempt, so isolated timeouts spread over a
					// long download do not use up the limit.
					if (negotiationAttemptsUsed > 0)
					{
						negotiationAttemptsUsed--;
					}

					repeatOperation = processReceivedBuldData(serviceResponse);
				}
				catch (TimeoutException ex)
				{
					previousRequestSucceeded = false;
					negotiationAttemptsUsed++;
					if (Logger.IsWarnEnabled)
					{
						Logger.Warn(string.Format("Data download operation has timedout #{0} time for a batch size {1}; {2} negotiation attempt(s) left", negotiationAttemptsUsed, BatchSize, MaxNegotiationAttempts - negotiationAttemptsUsed), ex);
					}
					// With MaxNegotiationAttempts of 3, three timeouts in a row are retried and
					// the fourth rethrows. Exceptions other than TimeoutException leave the loop
					// at once.
					if (negotiationAttemptsUsed > MaxNegotiationAttempts)
					{
						throw;
					}
				}
			}
		}
	}
}

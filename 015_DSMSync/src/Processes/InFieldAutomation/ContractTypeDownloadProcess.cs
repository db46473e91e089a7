/*
 * Downloads contract types from the in-field automation service in batches and applies each one to
 * the local store by code, either deleting it or adding/updating it. ProcessReceivedData hands
 * back the highest sequence number received, and CallWebService reads it for the next request, so
 * each batch starts after the previous one. Items are saved one by one, with progress reported
 * after each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMUtilities;
using Microsoft.Practices.ServiceLocation;
using Castle.Core.Logging;

namespace DSMSync.Processes.InFieldAutomation
{
	internal class ContractTypeDownloadProcess : NegotiableDataDownloadProcess<IInFieldAutomationService, CompressedMessage<IEnumerable<ContractType>>>
	{
		protected override bool CollectSequenceNumberForMultipleTerritories => false;

		protected override bool ManageUpdatedDatabaseFlag => false;

		public override ProcessTypes ProcessType => ProcessTypes.ContractTypeDownload;

		protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes>
		{
			ProcessTypes.ContractChangePriorityDownload
		};

		protected override SyncProcess SyncProcessType => SyncProcess.ContractType;

		protected override bool VerifyCountOnStart => false;

		public ContractTypeDownloadProcess(int startBatchSize, int maxNegotiationAttempts, int saveItemInLocalDbTransactionSize) : base(startBatchSize, maxNegotiationAttempts, saveItemInLocalDbTransactionSize, ServiceLifeStyle.NoCache)
		{
		}

		protected override CompressedMessage<IEnumerable<ContractType>> CallWebService(IInFieldAutomationService service, IList<SequenceNumberData> sequenceNumbers, int batchSizeToDownload)
		{
			// Only the first sequence number entry is read; after each batch ProcessReceivedData
			// leaves exactly one.
			return service.GetContractTypes(sequenceNumbers.FirstOrDefault().SequenceNumber, batchSizeToDownload);
		}

		protected override bool ProcessReceivedData(CompressedMessage<IEnumerable<ContractType>> serviceResponse, ref IList<SequenceNumberData> sequenceNumbers, ref int progress, int totalNumberOfItemsToDownload)
		{
			List<ContractType> list = serviceResponse.DecompressData().ToList();
			// An empty batch returns false without saving anything and without changing the
			// sequence numbers.
			if (!list.Any())
			{
				return false;
			}
			Save(list, ref progress, totalNumberOfItemsToDownload);
			sequenceNumbers = new List<SequenceNumberData>
			{
				new SequenceNumberData
				{
					// For a batch with sequence numbers 11, 14 and 12, the next request starts
					// from 14.
					SequenceNumber = list.Max((ContractType x) => x.SequenceNumber)
				}
			};
			return true;
		}

		private void Save(List<ContractType> contactFuncs, ref int progress, int totalNumberOfItemsToDownload)
		{
			IProxy<IContractTypeProcess> proxy = Proxy.Current.Factory.CreateProxy<IContractTypeProcess>();
			int itemCount = contactFuncs.Count;
			int processedCount = 0;
			try
			{
				// Items are applied in ascending sequence order, so the tracking data is updated
				// in the order the server numbered them.
				foreach (ContractType item in contactFuncs.OrderBy((ContractType x) => x.SequenceNumber))
				{
					processedCount++;
					BeginTransaction(itemCount);
					// Deleted items are removed by code and do not call UpdateDataTrackingData.
					// Only added or updated items record their sequence number.
					if (item.Deleted)
					{
						proxy.Call(delegate(IContractTypeProcess x)
						{
							x.DeleteFromSync(item.Code);
						});
					}
					else
					{
						proxy.Call((IContractTypeProcess x) => x.AddUpdateFromSync(item.Code));
						UpdateDataTrackingData(item.SequenceNumber, null);
					}
					CommitTransaction(processedCount);
					progress++;
					RaiseOnProgress(progress, totalNumberOfItemsToDownload);
				}
			}
			catch (Exception ex)
			{
				// Any failure is logged, the current transaction is rolled back and the exception
				// is rethrown to the caller.
				ServiceLocator.Current.GetInstance<ILogger>().Error("Error while saving contract type download data", ex);
				RollbackTransaction();
				throw ;
			}
		}
	}
}

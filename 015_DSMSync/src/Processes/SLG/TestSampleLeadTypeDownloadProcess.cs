/*
 * Downloads test sample lead types from the test sample lead service in batches and applies them
 * to the local store. Progress is tracked with a sequence number kept in a data update tracking
 * record of type "TestSampleLeadType". Start reads the stored sequence number and then calls Get
 * repeatedly. Each Get fetches one batch, saves it through SaveTestSampleLeadTypes and moves the
 * sequence number to the highest one received. Each batch is saved in its own transaction together
 * with its tracking record, so a failed batch leaves neither the lead types nor the stored
 * sequence number changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMSync.Processes.Data;
using DSMUtilities;
using Castle.Core.Logging;

namespace DSMSync.Processes.SLG
{
	internal class TestSampleLeadTypeDownloadProcess : DataProcessBase
	{
		private readonly ILogger logger;

		public override string MessageKey => TranslationDictionary.GetText("SYNC_TESTSAMPLELEADTYPE") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD");

		public override ProcessTypes ProcessType => ProcessTypes.TestSampleLeadTypeDownload;

		protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes>();

		public TestSampleLeadTypeDownloadProcess(ILogger logger) : base(ServiceLifeStyle.NoCache)
		{
			this.logger = logger;
		}

		public override void Start(int count)
		{
			// UpdatedDatabase is false when there is nothing to download and true once downloading
			// starts, even if it later fails.
			UpdatedDatabase = false;
			// A count of zero completes at once without contacting the service.
			if (count == 0)
			{
				OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " + TranslationDictionary.GetText("SYNC_TESTSAMPLELEADTYPE") + "s " + TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
				return;
			}
			UpdatedDatabase = true;
			OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + count + " " + TranslationDictionary.GetText("SYNC_TESTSAMPLELEADTYPE") + "(s)");
			ITestSampleLeadService service = InitializeServiceClient<ITestSampleLeadService>();
			try
			{
				IDataUpdateTracking dataUpdateTracking = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>().Call<IList<IDataUpdateTracking>>((IDataUpdateTrackingProcess x) => x.GetByTypeAndServiceTool("TestSampleLeadType", null)).FirstOrDefault();
				int storedSequenceNumber;
				// Without a tracking record, the download starts from sequence number 0.
				if (dataUpdateTracking != null)
				{
					storedSequenceNumber = dataUpdateTracking.SequenceNumber;
				}
				else
				{
					storedSequenceNumber = 0;
				}
				int sequenceNumber = storedSequenceNumber;
				int downloaded = 0;
				int noRecords = 1;
				while (noRecords > 0 && count > 0 && !ServiceAccess.ConnectionLost)
				{
					noRecords = Get(downloaded, count, ref sequenceNumber, service);
					downloaded += noRecords;
					// A batch shorter than BatchDownloadSize is taken as the last one. A full
					// batch asks again, and an empty reply then ends the loop. For example, with a
					// batch size of 100 and 250 items the batches are 100, 100 and 50, and
					// downloaded ends at 250.
					if (noRecords < BatchDownloadSize)
					{
						break;
					}
				}
				// A lost connection is reported as an error rather than as completion, even if
				// some batches were saved.
				if (ServiceAccess.ConnectionLost)
				{
					OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
				}
				else
				{
					OnCompleted(downloaded + " " + TranslationDictionary.GetText("SYNC_TESTSAMPLELEADTYPE") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
				}
			}
			catch (Exception exception)
			{
				// The error is reported and then rethrown, so the caller still sees the exception.
				OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_TESTSAMPLELEADTYPE") + "s", exception, true);
				throw;
			}
		}

		private int Get(int current, int totalCount, ref int sequenceNumber, ITestSampleLeadService service)
		{
			IList<TestSampleLeadType> list = service.GetTestSampleLeadTypes(sequenceNumber, BatchDownloadSize);
			if (list.Any())
			{
				SaveTestSampleLeadTypes(list);
				sequenceNumber = list.Max((TestSampleLeadType x) => x.SequenceNumber);
				// current is the number downloaded before this batch, so progress shows the
				// running total against the expected count.
				current += list.Count;
				OnProgress(current, totalCount, TranslationDictionary.GetText("SYNC_DOWNLOADED") + " " + current + "/" + totalCount + " " + TranslationDictionary.GetText("SYNC_TESTSAMPLELEADTYPE") + "(s)");
			}
			return list.Count;
		}

		private void SaveTestSampleLeadTypes(IEnumerable<TestSampleLeadType> testSampleLeadTypes)
		{
			IProxy<ITransactionProcess> transactionProxy = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
			IProxy<ITestSampleLeadTypeProcess> leadTypeProxy = Proxy.Current.Factory.CreateProxy<ITestSampleLeadTypeProcess>();
			IProxy<IDataUpdateTrackingProcess> trackingProxy = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
			string leadTypeCode = string.Empty;
			string description = string.Empty;
			try
			{
				int lastSequenceNumber = 0;
				transactionProxy.Call(delegate(ITransactionProcess x)
				{
					x.BeginTransaction();
				});
				foreach (TestSampleLeadType testSampleLeadType in testSampleLeadTypes)
				{
					// Code and description are copied into the outer variables before each call,
					// so the lambdas below and the error log see the current item.
					leadTypeCode = testSampleLeadType.Code;
					description = testSampleLeadType.Description;
					try
					{
						if (testSampleLeadType.Deleted)
						{
							leadTypeProxy.Call(delegate(ITestSampleLeadTypeProcess x)
							{
								x.DeleteTestSampleLeadType(leadTypeCode);
							});
						}
						else
						{
							leadTypeProxy.Call((ITestSampleLeadTypeProcess x) => x.AddUpdateTestSampleLeadType(leadTypeCode, description));
						}
						lastSequenceNumber = testSampleLeadType.SequenceNumber;
					}
					catch (Exception)
					{
						logger.Error("An error occurred processing TestSampleLeadType data with code: " + leadTypeCode);
						throw;
					}
				}
				IDataUpdateTracking dataUpdateTracking = trackingProxy.Call((IDataUpdateTrackingProcess x) => x.GetByTypeAndServiceTool("TestSampleLeadType", null)).FirstOrDefault();
				// A tracking record is created when none exists yet, as on the first download.
				dataUpdateTracking = dataUpdateTracking ?? trackingProxy.Call((IDataUpdateTrackingProcess x) => x.InitializeDataUpdateTracking());
				dataUpdateTracking.DataType = "TestSampleLeadType";
				// The tracking record receives the sequence number of the last item processed and
				// is saved inside the same transaction as the lead types.
				dataUpdateTracking.SequenceNumber = lastSequenceNumber;
				trackingProxy.Call((IDataUpdateTrackingProcess x) => x.SaveDataUpdateTracking(dataUpdateTracking, true));
				transactionProxy.Call(delegate(ITransactionProcess x)
				{
					x.Commit();
				});
			}
			catch
			{
				// Any failure, including one already logged for a single item, rolls back the
				// whole batch before rethrowing.
				transactionProxy.Call(delegate(ITransactionProcess x)
				{
					x.Rollback();
				});
				throw;
			}
		}
	}
}

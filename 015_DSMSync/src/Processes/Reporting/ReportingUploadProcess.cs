/*
 * Uploads report elements changed in the local store to the reporting service. Each client-side
 * ReportElementContract is copied into the service contract of the same name, and the batch is
 * sent as a compressed message. When the upload is marked done, the reporting process clears its
 * sync flags.
 */
using DSMSync;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using DSMApplication.Service.Utilities;
using DSMUtilities;
using ReportElementContract = VALTEMEX.Server.DSM.Service.Contracts.DataContracts.ReportElementContract;

namespace DSMSync.Processes.Reporting
{
	public class ReportingUploadProcess : NegotiableDataUploadProcess<IReportingService, IEnumerable<VALTEMEX.Client.BELDAVIK.Contracts.ReportElementContract>, VALTEMEX.Client.BELDAVIK.Contracts.ReportElementContract>
	{
		public ReportingUploadProcess(int startBatchSize, int maxNegotiationAttempts) : base(startBatchSize, maxNegotiationAttempts, ServiceLifeStyle.NoCache)
		{
		}

		public override ProcessTypes ProcessType => ProcessTypes.ReportingUpload;

		protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes>();

		protected override SyncProcess SyncProcessType => SyncProcess.Reporting;

		protected override bool VerifyCountOnStart => false;

		protected override void CallWebService(IReportingService service, IEnumerable<VALTEMEX.Client.BELDAVIK.Contracts.ReportElementContract> batchToSend)
		{
			// Eight fields are copied by name, and ToList builds the whole batch before it is
			// wrapped in the message.
			CompressedMessage<IEnumerable<ReportElementContract>> message = new CompressedMessage<IEnumerable<ReportElementContract>>(batchToSend.Select((VALTEMEX.Client.BELDAVIK.Contracts.ReportElementContract x) => new ReportElementContract
			{
				AreaName = x.AreaName,
				AreaCode = x.AreaCode,
				FieldCode = x.FieldCode,
				FieldName = x.FieldName,
				FieldValue = x.FieldValue,
				FileName = x.FileName,
				GroupCode = x.GroupCode,
				GroupName = x.GroupName
			}).ToList());
			service.SaveReportElements(message);
		}

		protected override IEnumerable<VALTEMEX.Client.BELDAVIK.Contracts.ReportElementContract> GetDataToSend()
		{
			// ToList runs the query once, so enumerating the returned data again does not call the
			// reporting process again.
			return Proxy.Current.Factory.CreateProxy<IReportingProcess>().Call<IEnumerable<VALTEMEX.Client.BELDAVIK.Contracts.ReportElementContract>>((IReportingProcess x) => x.GetChangedReportElements()).ToList();
		}

		protected override void MarkSentItemsAsProcessed()
		{
			Proxy.Current.Factory.CreateProxy<IReportingProcess>().Call(delegate(IReportingProcess x)
			{
				// ClearSyncFlags takes no arguments, so which elements it clears is decided by the
				// reporting process rather than by the batches that were sent.
				x.ClearSyncFlags();
			});
		}
	}
}

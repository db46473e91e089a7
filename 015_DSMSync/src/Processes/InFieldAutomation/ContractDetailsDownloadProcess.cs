/*
 * Refreshes contracts from the server for assignments whose local contract details were received
 * at least 30 days ago, but only when the current user allows contract sync. Start collects the
 * distinct assignment IDs from the local details and passes them all to Get in a single call. Get
 * fetches a compressed batch, decompresses it and saves any contracts it holds. Get's returned
 * count becomes the completion message's number. A lost connection is reported as an error
 * instead, and exceptions are reported and then rethrown.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMSync.Processes.Data;
using DSMSync.Utilities;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

namespace DSMSync.Processes.InFieldAutomation
{
    /// <summary>
    /// Downloads the ContractDetails data from the VALTEMEX server.
    /// </summary>
    public class ContractDetailsDownloadProcess : DataProcessBase
    {
        public ContractDetailsDownloadProcess()
            : base(ServiceLifeStyle.NoCache)
        {
        }

        /// <summary>
        /// Gets the description of the data being processed.
        /// </summary>
        public override string MessageKey
        {
            get { return TranslationDictionary.GetText("SYNC_CONTRACTDETAILS") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
        }

        /// <summary>
        /// Gets the type of the process.
        /// </summary>
        /// <value>The type of the process.</value>
        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.ContractDetailsDownload; }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                return new List<ProcessTypes>
                {
                    ProcessTypes.ContractChangePriorityLocalizationDownload
                };
            }
        }

        /// <summary>
        /// Start the process.
        /// </summary>
        /// <param name="count"></param>
        public override void Start(int count)
        {
            count = 0;
            this.UpdatedDatabase = false;

            // Days is the whole-day part of the elapsed time, so a detail received 29 days 23
            // hours ago (Days = 29) is skipped, while one received 30 days 1 hour ago (Days = 30)
            // qualifies. Distinct makes each assignment appear once in the request.
            var contractDetails = DSMUtilities.Proxy.Current.Factory.CreateProxy<IContractProcess>().Call(g => g.GetAllContractDetails()).Where(y => DateTime.Now.Subtract(y.ReceivedDate).Days >= 30).Select(y => y.AssignmentId).Distinct().ToList();

            // Missing user information yields null, which the following check treats the same as
            // sync not allowed.
            bool? contractSync = DSMUtilities.Utilities.GetUserInformation()?.AllowContractSync;

            // If any condition fails, the method returns without raising OnStarted, OnCompleted or
            // OnError.
            if (contractSync.HasValue && contractSync.Value && contractDetails.Any())
            {
                this.OnStarted(TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_CONTRACTDETAILS") + "(s)");
                var service = this.InitializeServiceClient<IInFieldAutomationService>();

                try
                {
                    var current = 0;
                    var incremental = 1;
                    incremental = this.Get(current, count, service, contractDetails);
                    // current ends up as the number of contracts the server returned, which can
                    // differ from the number of assignment IDs requested.
                    current = current + incremental;

                    // The connection flag is checked after the call returns, so a lost connection
                    // overrides the completion message.
                    if (ServiceAccess.ConnectionLost)
                    {
                        this.OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                    }
                    else
                    {
                        this.OnCompleted(current + " " + TranslationDictionary.GetText("SYNC_CONTRACTDETAILS") + "(s) " + TranslationDictionary.GetText("SYNC_DOWNLOADED"), true);
                    }
                }
                catch (Exception exception)
                {
                    this.OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + TranslationDictionary.GetText("SYNC_CONTRACTDETAILS") + "s", exception, true);
                    // Rethrowing after OnError lets the caller see the failure as well as the
                    // reported message.
                    throw;
                }
            }
        }

        private int Get(int current, int totalCount, IInFieldAutomationService service, List<string> assignmentsId)
        {
            // All assignment IDs are sent in one request.
            CompressedMessage<IEnumerable<Contract>> data = service.GetContractsData(assignmentsId);

            // A null message or a null decompressed payload leads to a return value of 0 with
            // nothing saved.
            if (data?.DecompressData() != null)
            {
                List<Contract> contractsInfo = data.DecompressData().ToList();

                // An empty batch skips saving but still returns its count of 0.
                if (contractsInfo.Any())
                {
                    ContractDataUtil.SaveContractData(contractsInfo);
                }

                return contractsInfo.Count;
            }

            return 0;
        }

    }
}

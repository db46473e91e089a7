/*
 * Builds download models for the search view model and records each manual download in the
 * activity log before starting it. The factory holds the single download service and passes it to
 * every model. CanBeginDownload reads the service's busy flag, so only one download can be running
 * at a time.
 */
using BELDAVIK.EVNOVIK.Features.IBaseSearch.Domain;
using BELDAVIK.WPF.Core.Thread;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using System;

namespace BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels
{
    public class IBaseSearchDownloadModelFactory
    {
        public bool CanBeginDownload => !_downloadService.DownloadInProgress;

        private readonly ICustomerDownloadService _downloadService;
        private readonly IThreadSyncHelper _threadSyncHelper;

        public IBaseSearchDownloadModelFactory(ICustomerDownloadService downloadService, IThreadSyncHelper threadSyncHelper)
        {
            _downloadService = downloadService;
            _threadSyncHelper = threadSyncHelper;
        }

        /// <summary>
        /// Throws InvalidOperationException while the service reports a download in progress.
        /// Otherwise it saves the log entry first. Only then does it build the model, whose
        /// constructor starts the download.
        /// </summary>
        public IBaseSearchDownload BeginDownload(string customerLo, string customerName, string serialNumber)
        {
            if (!CanBeginDownload)
            {
                throw new InvalidOperationException("Download already in progress");
            }

            AddActivityLogMessage(customerLo, customerName);
            return new IBaseSearchDownloadModel(_downloadService, customerLo, serialNumber, _threadSyncHelper);
        }

        /// <summary>
        /// Creates proxies for the activity log and service tool processes and asks the log process
        /// for a new entry. It fills in the message, area and local time, then saves the entry
        /// through the same log process.
        /// </summary>
        private static void AddActivityLogMessage(string customerLo, string customerName)
        {
            var logProcess = Proxy.Current.Factory.CreateProxy<IActivityLogProcess>();
            var toolProcess = Proxy.Current.Factory.CreateProxy<IServiceToolProcess>();

            var logEntry = logProcess.Call(x => x.InitializeActivityLog());
            // Ties the entry to the EVNOVIK service tool, looked up by its description.
            logEntry.ServiceTool = toolProcess.Call(x => x.GetServiceToolByName(ServiceTools.EVNOVIK.GetDescription()));

            // The message holds the location number and name exactly as passed in, and either may
            // be null.
            logEntry.Message = $"Technician required and manually downloaded ibase for customer {customerLo}, {customerName}";
            logEntry.AreaOccurred = "IBase Manual Download";
            logEntry.TimeStamp = DateTime.Now;

            logProcess.Call(x => x.SaveActivityLog(logEntry, true));
        }
    }
}

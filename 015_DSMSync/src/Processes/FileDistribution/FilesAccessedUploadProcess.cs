/*
 * Uploads file-access records that changed locally to the file distribution service in batches,
 * then flags them as uploaded in the local store. Start fetches the changed records through the
 * IFD_FileProcess proxy, converts each to its service entity stamped with the configured user
 * name, and collects them in one reusable list. Each time that list reaches BatchUploadSize, Send
 * posts it, reports progress, clears it and returns the running total, which Start passes into the
 * next call. After the loop, Start either reports a lost connection or sends the remainder and
 * writes each record back.
 */
namespace DSMSync.Processes.FileDistribution
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;

    using BELDAVIK.WPF.Core.Common;

    using DSMApplication.Service.Utilities;

    using DSMSync.Processes.Data;
    using DSMSync.Processes.Data.Translations;

    using DSMUtilities;
    using DSMUtilities;
    using static DSMUtilities.Utilities;

    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
    using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
    using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

    internal class FilesAccessedUploadProcess : DataProcessBase
    {
        public override string MessageKey => TranslationDictionary.GetText("SYNC_FD_FILESACCESED") + " "
                                             + TranslationDictionary.GetText("SYNC_UPLOAD");

        public override ProcessTypes ProcessType => ProcessTypes.FileAccessedUpload;

        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes>();

        public FilesAccessedUploadProcess()
            : base(ServiceLifeStyle.Recreate)
        {
        }

        /// <summary>
        /// The count argument is never read; it is overwritten with the number of changed records
        /// before any reporting.
        /// </summary>
        public override void Start(int count)
        {
            // Created before the try block, so a failure while setting up the client is not
            // reported through OnError here.
            var service = this.InitializeServiceClient<IFileDistributionService>();

            try
            {
                var searches = Proxy.Current.Factory.CreateProxy<IFD_FileProcess>()
                    .Call(x => x.GetChangedFilesAccessed());

                count = searches.Count;

                // Nothing to upload: completes with a false flag and returns before OnStarted, so
                // the service is never called.
                if (searches.Count == 0)
                {
                    OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " "
                                + TranslationDictionary.GetText("SYNC_FD_FILESACCESED") + "s "
                                + TranslationDictionary.GetText("SYNC_AVAILABLEFORUPLOAD"), false);
                    return;
                }

                OnStarted(
                    TranslationDictionary.GetText("SYNC_UPLOADING") + " " + count + " "
                    + TranslationDictionary.GetText("SYNC_FD_FILESACCESED") + "(s)");

                // Running total of records already sent; Send returns the updated value, so it
                // must be reassigned after every call.
                var current = 0;
                var fileAccessedToSend = new List<FD_FilesAccessed>();
                foreach (var accessedFile in searches)
                {
                    // Checked before each record; after a break, records still waiting in the
                    // pending list are not sent.
                    if (ServiceAccess.ConnectionLost)
                    {
                        break;
                    }

                    var restFile = accessedFile.ToServiceEntity();
                    restFile.TechnicianNumber = Utilities.ConfigurationData.UserName;
                    fileAccessedToSend.Add(restFile);

                    // With BatchUploadSize 50 and 120 records, batches go out at records 50 and
                    // 100 (progress 50/120, then 100/120) and the last 20 wait for the send after
                    // the loop.
                    if (fileAccessedToSend.Count >= BatchUploadSize)
                    {
                        current = Send(current, searches.Count, fileAccessedToSend, service);
                    }
                }

                if (ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                }
                else
                {
                    // Sends what is left in the list, fewer than BatchUploadSize records when that
                    // size is positive; the returned total is not needed afterwards.
                    Send(current, searches.Count, fileAccessedToSend, service);

                    // Marked uploaded only once every batch has gone out; a lost connection or a
                    // failed send leaves them all for the next sync.
                    foreach (var fdaccessedFile in searches)
                    {
                        fdaccessedFile.UploadedToServer = true;

                        // A new proxy is created for each record, and each record is saved with
                        // its own call.
                        Proxy.Current.Factory.CreateProxy<IFD_FileProcess>()
                            .Call(x => x.AddUpdateFileAccessed(fdaccessedFile));
                    }

                    OnCompleted(
                        searches.Count + " " + TranslationDictionary.GetText("SYNC_FD_FILESACCESED") + "(s) "
                        + TranslationDictionary.GetText("SYNC_UPLOADED"), true);
                }
            }
            catch (Exception ex)
            {
                // Failures from fetching, sending or saving end up here; the error is reported and
                // then rethrown so the caller also sees it.
                this.OnError(
                    TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_UPLOADING")
                    + " " + TranslationDictionary.GetText("SYNC_FD_FILESACCESED") + "s",
                    ex,
                    true);
                throw;
            }
        }

        /// <summary>
        /// Posts the whole pending list as one array, adds its size to current, reports current
        /// against totalCount and clears the list so Start can keep filling the same instance.
        /// </summary>
        private int Send(
            int current,
            int totalCount,
            List<FD_FilesAccessed> fileAccessedToSend,
            IFileDistributionService service)
        {
            service.SendFileAccessed(fileAccessedToSend.ToArray());
            current += fileAccessedToSend.Count;

            this.OnProgress(
                current,
                totalCount,
                TranslationDictionary.GetText("SYNC_UPLOADED") + " " + current + "/" + totalCount + " "
                + TranslationDictionary.GetText("SYNC_FD_FILESACCESED") + "(s)");
            
            // Reached only after a successful send, so if SendFileAccessed throws, the list still
            // holds the batch when the exception reaches Start.
            fileAccessedToSend.Clear();

            return current;
        }
    }
}

/*
 * Uploads locally changed search conditions to the file distribution service in batches and then
 * flags each one as uploaded in the local store. Start reads the changed conditions through the
 * IFD_FileProcess proxy, turns each into its service entity with the configured user name as
 * technician number, and adds it to a single pending list. Whenever the list holds BatchUploadSize
 * items, Send posts it, reports progress and empties it, returning the new sent total that Start
 * keeps for the next call. Once the loop ends, Start reports a lost connection or sends the rest
 * and saves every condition back.
 */
namespace DSMSync.Processes.FileDistribution
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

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

    internal class FilesSearchConditionUploadProcess : DataProcessBase
    {
        public override string MessageKey => TranslationDictionary.GetText("SYNC_FD_SEARCHCONDITIONS") + " "
                                             + TranslationDictionary.GetText("SYNC_UPLOAD");

        public override ProcessTypes ProcessType => ProcessTypes.FilesSearchConditionUpload;

        protected override IList<ProcessTypes> ProcessDependencies =>
        new List<ProcessTypes> { };

        public FilesSearchConditionUploadProcess()
            : base(ServiceLifeStyle.Recreate)
        {
        }

        /// <summary>
        /// The value passed in is ignored; count is replaced by the number of changed conditions.
        /// </summary>
        public override void Start(int count)
        {
            // The client is set up outside the try, so an exception here bypasses the OnError
            // report below.
            var service = this.InitializeServiceClient<IFileDistributionService>();

            try
            {
                var searches = Proxy.Current.Factory.CreateProxy<IFD_FileProcess>()
                    .Call(x => x.GetChangedSearchConditions());

                count = searches.Count;

                // With no changed conditions, the process completes with a false flag and returns
                // without calling OnStarted or the service.
                if (count == 0)
                {
                    OnCompleted(
                        TranslationDictionary.GetText("SYNC_NO") + " "
                        + TranslationDictionary.GetText("SYNC_FD_SEARCHCONDITIONS") + "s "
                        + TranslationDictionary.GetText("SYNC_AVAILABLEFORUPLOAD"),
                        false);

                    return;
                }

                OnStarted(
                    TranslationDictionary.GetText("SYNC_UPLOADING") + " " + count + " "
                    + TranslationDictionary.GetText("SYNC_FD_SEARCHCONDITIONS") + "(s)");

                // Number of conditions sent so far; it only changes through the value Send
                // returns.
                var current = 0;
                var searchConditionsToSend = new List<FD_SearchConditions>();
                foreach (var search in searches)
                {
                    // Tested before each condition is converted; breaking here leaves the partly
                    // filled list unsent.
                    if (ServiceAccess.ConnectionLost)
                    {
                        break;
                    }

                    var restSearch = search.ToServiceEntity();
                    restSearch.TechnicianNumber = Utilities.ConfigurationData.UserName;
                    searchConditionsToSend.Add(restSearch);

                    // Example: with BatchUploadSize 25 and 60 conditions, Send runs after the 25th
                    // and 50th items, reporting 25/60 and 50/60, and the final 10 go out after the
                    // loop.
                    if (searchConditionsToSend.Count >= BatchUploadSize)
                    {
                        current = Send(current, searches.Count, searchConditionsToSend, service);
                    }
                }

                if (ServiceAccess.ConnectionLost)
                {
                    OnError(TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
                }
                else
                {
                    // Flushes the remaining conditions, fewer than BatchUploadSize when that size
                    // is positive; its return value is dropped.
                    Send(current, searches.Count, searchConditionsToSend, service);

                    // Marked uploaded only once every batch has gone out; a lost connection or a
                    // failed send leaves them all for the next sync.
                    foreach (var fdSearchCondtion in searches)
                    {
                        fdSearchCondtion.UploadedToServer = true;

                        // Each condition is written back through a freshly created proxy in a
                        // separate call.
                        Proxy.Current.Factory.CreateProxy<IFD_FileProcess>()
                           .Call(x => x.AddUpdateSearchConditions(fdSearchCondtion));
                    }

                    OnCompleted(
                        searches.Count + " " + TranslationDictionary.GetText("SYNC_FD_SEARCHCONDITIONS") + "(s) "
                        + TranslationDictionary.GetText("SYNC_UPLOADED"), true);
                }
            }
            catch (Exception ex)
            {
                // Any exception from reading, uploading or saving back is reported with this
                // message and rethrown to the caller.
                this.OnError(
                    TranslationDictionary.GetText("SYNC_ERROR") + " " + TranslationDictionary.GetText("SYNC_UPLOADING")
                    + " " + TranslationDictionary.GetText("SYNC_FD_SEARCHCONDITIONS") + "s",
                    ex,
                    true);
                throw;
            }
        }

        /// <summary>
        /// Sends the list as an array, advances current by the list size, reports current out of
        /// totalCount, then empties the list the caller keeps reusing.
        /// </summary>
        private int Send(
            int current,
            int totalCount,
            List<FD_SearchConditions> searchConditionsToSend,
            IFileDistributionService service)
        {
            service.SendSearchConditions(searchConditionsToSend.ToArray());
            current += searchConditionsToSend.Count;

            this.OnProgress(
                current,
                totalCount,
                TranslationDictionary.GetText("SYNC_UPLOADED") + " " + current + "/" + totalCount + " "
                + TranslationDictionary.GetText("SYNC_FD_SEARCHCONDITIONS") + "(s)");

            // Happens only once SendSearchConditions has returned, so a throwing send leaves the
            // batch in the list.
            searchConditionsToSend.Clear();

            return current;
        }
    }
}

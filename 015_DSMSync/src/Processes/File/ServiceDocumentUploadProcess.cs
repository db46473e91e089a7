/*
 * Sync process that uploads completed service documents. Start reports that it has begun, then
 * uploads only when the service connection is up and no file request is pending. Status text from
 * ServiceDocumentUploader goes to OnProgress, and progress percentages are dropped. Failures
 * inside the uploader are swallowed, so completion is still reported when the upload was skipped,
 * succeeded or failed there. Other errors are reported through OnError and rethrown.
 */
using System;
using System.Collections.Generic;
using DSMApplication.Service.Utilities;
using DSMSync.Utilities;
using DSMServiceDocuments.DocumentTransfer;
using BELDAVIK.WPF.Core.Common;

namespace DSMSync.Processes.File
{
    /// <summary>
    /// Class for controling document uploads to the service
    /// </summary>
    class ServiceDocumentUploadProcess : ProcessBase
    {
        /// <summary>
        /// Message to display for this process
        /// </summary>
        public override string MessageKey
        {
            get { return TranslationDictionary.GetText("SYNC_SERVICEDOCUMENT") + " " + TranslationDictionary.GetText("SYNC_UPLOAD"); }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                // A new list is built on each read; the only dependency listed is
                // AssignmentDownload.
                return new List<ProcessTypes>
                           {
                               ProcessTypes.AssignmentDownload
                           };
            }
        }

        /// <summary>
        /// Starts the document upload process
        /// </summary>
        /// <param name="count">Unused</param>
        public override void Start(int count)
        {
            OnStarted(TranslationDictionary.GetText("SYNC_STARTING") + " " +
                      TranslationDictionary.GetText("SYNC_SERVICEDOCUMENT") + " " +
                      TranslationDictionary.GetText("SYNC_UPLOAD"));

            try
            {
                // Both flags must be false; if either is set, nothing is uploaded and the process
                // still completes normally.
                if (!(ServiceAccess.ConnectionLost || DsmTransferUtilities.FileRequest)) // Only upload if a connection with the service exists
                {
                    // The shared timeout flag is cleared before each upload attempt.
                    DSMApplication.Service.Utilities.ServiceAccess.TimeoutExpired = false;
                    try
                    {
						var documentUploader = new ServiceDocumentUploader(ServiceLifeManager);
						documentUploader.SetStatusMessage += OnProgress;
						// Percentages are ignored; only the status messages wired above reach the
						// process events.
						documentUploader.SetProgress += (percentage) => { };
						documentUploader.UploadCompletedDocuments();
                    }
                    catch
                    {
						// no op - per DSM client team
                    }

                }
            }
            catch (Exception ex)
            {
                // Only exceptions raised outside the inner try reach here, because the inner catch
                // takes everything from the uploader. The error is reported and then rethrown so
                // the caller also sees it.
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " +
                        TranslationDictionary.GetText("SYNC_UPLOADING") + " " +
                        TranslationDictionary.GetText("SYNC_SERVICEDOCUMENT") + "s", ex, true);
                throw;
            }
            // Reached after a skipped upload, a finished upload, or an upload that failed inside
            // the inner try.
            OnCompleted(TranslationDictionary.GetText("SYNC_FINISHED") + " " +
                        TranslationDictionary.GetText("SYNC_SERVICEDOCUMENT") + " " +
                        TranslationDictionary.GetText("SYNC_UPLOAD"), false);
        }

		/// <summary>
		/// Gets the process type being executed
		/// </summary>
		public override ProcessTypes ProcessType
		{
			get { return ProcessTypes.ServiceDocumentUpload; }
		}

        public ServiceDocumentUploadProcess() : base(ServiceLifeStyle.Reuse)
        {
        }
	}
}

/*
 * Sync process that uploads service tool files through the shared FileTransfer.Current object. It
 * uploads only when connected and no file request is pending. Start assigns the status and
 * completion callbacks, resumes or starts uploads, then polls once a second until FilesUploaded
 * sets a local flag. Otherwise it reports completion at once. Errors are reported and rethrown,
 * and it declares AssignmentDownload and ServiceFileDownload as dependencies.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DSMApplication.Service.Utilities;
using DSMSync.Utilities;
using BELDAVIK.WPF.Core.Common;
using DSMUtilities;
using DSMUtilities.ServiceTool;

namespace DSMSync.Processes.File
{
    /// <summary>
    /// Class for controling file uploads to the service
    /// </summary>
    class ServiceFileUploadProcess : ProcessBase
    {
        /// <summary>
        /// Message to display for this process
        /// </summary>
        public override string MessageKey
        {
            get { return TranslationDictionary.GetText("SYNC_SERVICEFILE") + " " + TranslationDictionary.GetText("SYNC_UPLOAD"); }
        }

        /// <summary>
        /// Gets the process type being executed
        /// </summary>
        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.ServiceFileUpload; }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                // Listing ServiceFileDownload here ties this process to the download process that
                // uses the same FileTransfer instance.
                return new List<ProcessTypes>
                           {
                               ProcessTypes.AssignmentDownload, ProcessTypes.ServiceFileDownload
                           };
            }
        }

        /// <summary>
        /// Starts the file upload process
        /// </summary>
        /// <param name="count">Unused</param>
        public override void Start(int count)
        {
            // Captured by the FilesUploaded lambda, which is the only place it becomes true.
            var bCompleted = false;

            OnStarted(TranslationDictionary.GetText("SYNC_STARTING") + " " +
                      TranslationDictionary.GetText("SYNC_SERVICEFILE") + " " +
                      TranslationDictionary.GetText("SYNC_UPLOAD"));
            try
            {
                // Unlike the download process, a pending file request also skips this upload.
                if (!(ServiceAccess.ConnectionLost || DsmTransferUtilities.FileRequest))
                {
                    var transfers = FileTransfer.Current;
                    bCompleted = false;
                    var paths = ServiceToolPaths.Instance;

                    // Set up the delegates for the FileTransfer class
                    transfers.SetStatusMessage = OnProgress;
                    transfers.SetProgress = (percentage) => { };
                    // Uploads have a single completion callback and no separate "nothing to
                    // upload" callback, so FileTransfer must call FilesUploaded even when there is
                    // nothing to send.
                    transfers.FilesUploaded = () =>
                        {
                            OnCompleted(TranslationDictionary.GetText("SYNC_FINISHED") + " " +
                                        TranslationDictionary.GetText("SYNC_SERVICEFILE") + " " +
                                        TranslationDictionary.GetText("SYNC_UPLOAD"), false);
                            bCompleted = true;
                        };

                    // The choice between resume and fresh upload is made from the same
                    // ServiceToolDownloads collection the download process checks.
                    if (DsmTransferUtilities.ServiceToolDownloads != null && DsmTransferUtilities.ServiceToolDownloads.Count > 0)
                        transfers.ResumeUploads();
                    else transfers.DoUploads(DSMUtilities.Utilities.ConfigurationData.UserName, paths);
                    // There is no timeout, so this blocks until FilesUploaded runs.
                    while (!bCompleted)
                    {
                        Thread.Sleep(1000);
                    }
                }
                // The connection with the service has been lost or a file request is pending, so the service upload has been completed
                else
                {
                    OnCompleted(TranslationDictionary.GetText("SYNC_FINISHED") + " " +
                                TranslationDictionary.GetText("SYNC_SERVICEFILE") + " " +
                                TranslationDictionary.GetText("SYNC_UPLOAD"), false);
                }
            }
            catch (Exception exception)
            {
                // Unlike the download process, nothing is called on FileTransfer before the error
                // is reported and rethrown.
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " +
                        TranslationDictionary.GetText("SYNC_UPLOADING") + " " +
                        TranslationDictionary.GetText("SYNC_SERVICEFILE") + "s", exception, true);
                throw;
            }
        }

        public ServiceFileUploadProcess() : base(ServiceLifeStyle.Reuse)
        {
        }
    }
}

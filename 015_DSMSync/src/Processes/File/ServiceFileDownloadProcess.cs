/*
 * Sync process that downloads service tool files through the shared FileTransfer.Current object.
 * When connected, Start assigns callbacks to that object and either resumes interrupted downloads
 * or starts new ones for the configured user. It then blocks the calling thread, polling once a
 * second until one of the two completion callbacks sets a local flag. When the connection is lost
 * it reports completion at once. On an exception it finishes the transfer, reports the error and
 * rethrows. Its declared dependencies are AssignmentDownload and
 * DeviceWeighingConfigurationDownload.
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
    /// Class for controling file downloads from the service
    /// </summary>
    class ServiceFileDownloadProcess : ProcessBase
    {
        /// <summary>
        /// Message to display for this process
        /// </summary>
        public override string MessageKey
        {
            get { return TranslationDictionary.GetText("SYNC_SERVICEFILE") + " " + TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
        }

        /// <summary>
        /// Gets the process type being executed
        /// </summary>
        public override ProcessTypes ProcessType
        {
            get { return ProcessTypes.ServiceFileDownload; }
        }

        protected override IList<ProcessTypes> ProcessDependencies
        {
            get
            {
                return new List<ProcessTypes>
                           {
                               ProcessTypes.AssignmentDownload,
							   ProcessTypes.DeviceWeighingConfigurationDownload
                           };
            }
        }

        /// <summary>
        /// Starts the file download process
        /// </summary>
        /// <param name="count">Unused</param>
        public override void Start(int count)
        {
            // The lambdas capture this local, so a callback running on another thread can end the
            // wait loop below.
            var bCompleted = false;

            OnStarted(TranslationDictionary.GetText("SYNC_STARTING") + " " +
                      TranslationDictionary.GetText("SYNC_SERVICEFILE") + " " +
                      TranslationDictionary.GetText("SYNC_DOWNLOAD"));

            FileTransfer trasferObj = null;
            try
            {
                // Only do the download if a connection with the service exists
                if (!ServiceAccess.ConnectionLost)
                {
                    // The shared instance is reused, and each run assigns its own callbacks before
                    // any transfer begins.
                    trasferObj = FileTransfer.Current;
                    bCompleted = false;
                    var paths = ServiceToolPaths.Instance;

                    // Set up the delegates for the FileTransfer class
                    trasferObj.SetStatusMessage = OnProgress;
                    trasferObj.SetProgress = (percentage) => { };
                    // Downloaded files complete the process with true, while an empty download
                    // completes it with false.
                    trasferObj.FilesDownloaded = () =>
                        {
                            OnCompleted(TranslationDictionary.GetText("SYNC_FINISHED") + " " +
                                        TranslationDictionary.GetText("SYNC_SERVICEFILE") + " " +
                                        TranslationDictionary.GetText("SYNC_DOWNLOAD"), true);
                            bCompleted = true;
                        };

                    trasferObj.NoFilesDownloaded = () =>
                        {
                            OnCompleted(TranslationDictionary.GetText("SYNC_NO") + " " +
                                        TranslationDictionary.GetText("SYNC_SERVICEFILE") + "s " +
                                        TranslationDictionary.GetText("SYNC_AVAILABLEFORDOWNLOAD"), false);
                            bCompleted = true;
                        };
                    // With interrupted downloads present it resumes them; otherwise it starts a
                    // fresh download for the user name in the configuration data.
                    if (DsmTransferUtilities.ServiceToolDownloads != null && DsmTransferUtilities.ServiceToolDownloads.Count > 0)
                        trasferObj.ResumeFileDownloads(paths); //downloads that were interupted
                    else
                        trasferObj.DoFileDownloads(DSMUtilities.Utilities.ConfigurationData.UserName, paths);

                    // There is no timeout here, so Start returns only after FileTransfer calls
                    // FilesDownloaded or NoFilesDownloaded.
                    while (!bCompleted)
					    {
					        Thread.Sleep(1000);
					    }
                }
                // The connection with the service has been lost, so the service download has been completed
                else
                {
                    OnCompleted(TranslationDictionary.GetText("SYNC_FINISHED") + " " +
                                TranslationDictionary.GetText("SYNC_SERVICEFILE") + " " +
                                TranslationDictionary.GetText("SYNC_DOWNLOAD"), true);
                }
            }
            catch(Exception exception)
            {
                // trasferObj is still null if the exception came before FileTransfer.Current was
                // read, so the transfer is only finished when it was actually used.
                if (trasferObj != null) trasferObj.FinishFileDownloads(true);
                OnError(TranslationDictionary.GetText("SYNC_ERROR") + " " +
                        TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " +
                        TranslationDictionary.GetText("SYNC_SERVICEFILE") + "s", exception, true);
                // Rethrowing after OnError lets the process runner see the failure as well as the
                // listeners.
                throw;
            }
        }

        public ServiceFileDownloadProcess() : base(ServiceLifeStyle.Reuse)
        {
        }
    }
}

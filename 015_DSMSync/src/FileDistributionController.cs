/*
 * Runs file distribution sync through a shared controller that holds four processes: metadata
 * download, two uploads, then file download. The availability checks report fixed download and
 * upload entries, each with a count of 0, without contacting any service. Sync runs under the
 * static lock that also guards lazy creation of the shared instance, so concurrent Sync calls on
 * any instance run one at a time.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System.Collections.Generic;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using DSMApplication.Service.Utilities;
using DSMSync.Processes.FileDistribution;

namespace DSMSync
{
    public class FileDistributionController : Controller
    {
        private static readonly object LockObject = new object();
        private static Controller _current;

        /// <summary>
        /// Gets the current Controller instance
        /// </summary>
        public static Controller Current
        {
            get
            {
                if (_current == null)
                {
                    lock (LockObject)
                    {
                        // Rechecked under the lock so that two threads that both saw null do not
                        // each create an instance.
                        if (_current != null)
                            return _current;

                        _current = new FileDistributionController();
                    }
                }

                return _current;
            }
        }

        public FileDistributionController()
        {
            ProcessList = new List<Contracts.IProcess>();
            // Both download processes receive the Logger inherited from the base controller.
            ProcessList.Add(new FileDistributionMetadataDownloadProcess(Logger));
            ProcessList.Add(new FilesAccessedUploadProcess());
            ProcessList.Add(new FilesSearchConditionUploadProcess());
            ProcessList.Add(new FileDistributionFileDownloadProcess(Logger));
        }
        public override void Sync()
        {
            lock (LockObject)
            {
                base.Sync();
            }
        }

        protected override void GetAvailableProcessesForDownload(Dictionary<ProcessTypes, int> processList)
        {
            // Entries are fixed and carry a count of 0 rather than a figure reported by a server.
            processList.Add(ProcessTypes.FileDistributionMetadataDownload, 0);
            processList.Add(ProcessTypes.FileDistributionFileDownload, 0);
        }

        protected override void GetAvailableProcessesForUpload(Dictionary<ProcessTypes, int> processList)
        {
            processList.Add(ProcessTypes.FileAccessedUpload, 0);
            processList.Add(ProcessTypes.FilesSearchConditionUpload, 0);
        }
    }
}

/*
 * Shared base for sync data processes, adding an UpdatedDatabase flag and batch sizes read from
 * configuration on each access; subclasses may override only the download size.
 */
using System;
using DSMApplication.Service.Utilities;

namespace DSMSync.Processes.Data
{
    public abstract class DataProcessBase : ProcessBase
    {
        protected DataProcessBase(ServiceLifeStyle serviceLife = ServiceLifeStyle.Reuse) : base(serviceLife)
        {
        }

        public bool UpdatedDatabase { get; internal set; }

		[Obsolete]
		protected virtual int BatchDownloadSize { get { return DSMUtilities.Utilities.ConfigurationData.BatchDownloadSize; } }

		[Obsolete]
		protected int BatchUploadSize { get { return DSMUtilities.Utilities.ConfigurationData.BatchUploadSize; } }
	}
}

/*
 * Wraps one downloadable patch record received as IFileDownloadData, copying its fields into
 * mostly read-only properties when it is built. The only later changes are AutoApply, which has a
 * public setter, and NotificationDate, which SetPatchNotificationDate updates after it reports the
 * notification to the service. Construction is internal, so instances come from code inside this
 * assembly.
 */
using System;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;

namespace DSMUtilities.Patching
{
    public class PatchData
    {        
        /// <summary>
        /// Every field is read from data at construction and never re-read, so later changes to the
        /// source record do not show up here; the ServiceTool member of data is dereferenced for
        /// its Name.
        /// </summary>
        internal PatchData(IFileDownloadData data)
        {
            this.PatchFileName = data.FileName;
            this.PatchRelativePath = data.FilePath;
            this.BatchFile = data.ExecutionScript;
            this.AutoApply = data.AutoApply;
            this.SequenceNumber = (int)data.SequenceNumber;
            this.Id = (int)data.EntityId.Id;
            this.SoftwareVersion = data.Version;
            this.NotificationDate = data.NotificationDate;
            this.ServiceTool = data.ServiceTool.Name;
            this.StoragePath = data.StoragePath;
            this.PatchDate = data.Date;
        }

        public void SetPatchNotificationDate()
        {                        
            Proxy.Current.Factory.CreateProxy<IFileDownloadDataProcess>().Call(x => x.SetPatchNotificationDate(this.Id));
            // Uses the local clock, not a time returned by the service, so this value can differ
            // slightly from the one the service stores.
            this.NotificationDate = DateTime.Now;            
        }

        #region Public Properties

        public string PatchFileName { get; }

        public string PatchRelativePath { get; }

        public string StoragePath { get; }

        public string BatchFile { get; }

        public bool AutoApply { get; set; }

        public int SequenceNumber { get; }

        public long Id { get; }

        public string SoftwareVersion { get; }

        public DateTime? NotificationDate { get; private set; }

        public DateTime? PatchDate { get; }

        public string ServiceTool { get; }

        #endregion

    }
}

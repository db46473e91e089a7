/*
 * Snapshot of one downloadable patch record, copied field by field from an IFileDownloadData in
 * the internal constructor, so only this assembly creates it. After construction every property is
 * read-only except AutoApply. SetPatchNotificationDate reports the notification to the remote
 * file-download process by Id, then records it locally.
 */
using System;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;

namespace DSMUtilities.Patching
{
    public class PatchData
    {
        public string PatchFileName { get; private set; }
        public string PatchRelativePath { get; private set; }
        public string StoragePath { get; private set; }
        public string BatchFile { get; private set; }
        public bool AutoApply { get; set; }
        public int SequenceNumber { get; private set; }
        public long Id { get; private set; }
        public string SoftwareVersion { get; private set; }
        public DateTime? NotificationDate { get; private set; }
        public DateTime? PatchDate { get; private set; }
        public string ServiceTool { get; private set; }

        internal PatchData(IFileDownloadData data)
        {
            PatchFileName = data.FileName;
            PatchRelativePath = data.FilePath;
            BatchFile = data.ExecutionScript;
            AutoApply = data.AutoApply;
            // The sequence number is narrowed to int; it is the primary sort key when patches are
            // listed.
            SequenceNumber = (int)data.SequenceNumber;
            // The id is read through the IEntity interface's EntityId, narrowed to int, then
            // stored as long; it is the key later passed to SetPatchNotificationDate and
            // MarkPatchAsDeployed.
            Id = (int)((IEntity<IFileDownloadData>)data).EntityId.Id;
            SoftwareVersion = data.Version;
            NotificationDate = data.NotificationDate;
            // Keeps only the related service tool's name; that name appears in the deployment log
            // lines.
            ServiceTool = data.ServiceTool.Name;
            StoragePath = data.StoragePath;
            PatchDate = data.Date;
        }

        public void SetPatchNotificationDate()
        {
            Proxy.Current.Factory.CreateProxy<IFileDownloadDataProcess>().Call(x => x.SetPatchNotificationDate(Id));

            // Set after the remote call, from the client clock rather than any server-side time.
            NotificationDate = DateTime.Now;
        }
    }
}

/*
 * Record of one downloadable file for a service tool. It holds the file's name, path and storage
 * path, its version, two descriptions and two optional dates, plus an execution script kept as
 * text.
 */
#region Using Statements
using System;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class FileDownloadData : DataEntityBase<IFileDownloadData>, IFileDownloadData
    {
        /// <summary>
        /// A separate long counter, distinct from the inherited Id.
        /// </summary>
        public virtual long SequenceNumber { get; set; }
        public virtual IServiceTool ServiceTool { get; set; }
        public virtual string FileName { get; set; }
        public virtual string FilePath { get; set; }
        public virtual string StoragePath { get; set; }
        public virtual string Version { get; set; }
        public virtual string Description1 { get; set; }
        public virtual string Description2 { get; set; }
        public virtual DateTime? Date { get; set; }
        /// <summary>
        /// IsPatchFile, Deployed and AutoApply are plain bools that default to false, and nothing
        /// in this class changes them.
        /// </summary>
        public virtual bool IsPatchFile { get; set; }
        public virtual string ExecutionScript { get; set; }
        public virtual bool Deployed { get; set; }
        public virtual bool AutoApply { get; set; }
        public virtual DateTime? NotificationDate { get; set; }
    }
}

/*
 * Describes one downloadable file for a service tool: a long sequence number, names and paths,
 * version, descriptions, an optional date, patch and script data, and deployed and auto-apply
 * flags.
 */
using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IFileDownloadData : IEntity, IEntity<IFileDownloadData>
    {
        long SequenceNumber { get; set; }
        IServiceTool ServiceTool { get; set; }
        string FileName { get; set; }
        string FilePath { get; set; }
        string StoragePath { get; set; }
        string Version { get; set; }
        string Description1 { get; set; }
        string Description2 { get; set; }
        DateTime? Date { get; set; }
        bool IsPatchFile { get; set; }
        string ExecutionScript { get; set; }
        bool Deployed { get; set; }
        bool AutoApply { get; set; }
        DateTime? NotificationDate { get; set; }
    }
}

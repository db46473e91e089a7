/*
 * Contract for a downloadable file tied to a service tool: where it lives, its version and
 * descriptions, whether it is a patch with an execution script, and flags for deployment and
 * automatic application.
 */
using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    public interface IFileDownloadData : IEntity<IFileDownloadData>
    {
        long SequenceNumber { get; set; }
        IServiceTool ServiceTool { get; set; }
        string FileName { get; set; }
        string FilePath { get; set; }
        string StoragePath { get; set; }
        string Version { get; set; }
        string Description1 { get; set; }
        string Description2 { get; set; }
        Nullable<DateTime> Date { get; set; }
        Boolean IsPatchFile { get; set; }
        string ExecutionScript { get; set; }
        Boolean Deployed { get; set; }
        Boolean AutoApply { get; set; }
        Nullable<DateTime> NotificationDate { get; set; }
    }
}

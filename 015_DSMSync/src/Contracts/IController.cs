/*
 * Contract for a sync controller that also acts as a listener: Sync starts work, IsSyncing and
 * ProcessesInQueue report state, and events signal start, progress, completion, errors and status.
 */
using DSMSync.Entities;
using DSMSync.Events;
using DSMSync.Mapping;
using System;

namespace DSMSync.Contracts
{
    public interface IController : IListener
    {
        string ProcessesInQueue { get; }
        bool IsSyncing { get; }
        event EventHandler<CompletedEventArgs> CompletedEvent;
        event EventHandler<EventArgs> ConfigurationDownloadedEvent;
        event EventHandler<ErrorEventArgs> ErrorEvent;
        event EventHandler<ProgressEventArgs> ProgressEvent;
        event EventHandler<BaseEventArgs> StartedEvent;
        void Sync();
        event EventHandler<EventArgs> SyncStatusChangedEvent;
        event EventHandler<BaseEventArgs> TaskbarNotificationEvent;
    }
}

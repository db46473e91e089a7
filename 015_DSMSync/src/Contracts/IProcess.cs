/*
 * A sync step that raises start, progress, completion and error events, accepts listeners, and
 * uses CanRun to decide from the already completed process types whether it may run.
 */
using DSMSync.Events;
using System;
using System.Collections.Generic;

namespace DSMSync.Contracts
{
    public interface IProcess
    {
        ProcessTypes ProcessType { get; }

        event EventHandler<CompletedEventArgs> CompletedEvent;

        event EventHandler<ErrorEventArgs> ErrorEvent;

        event EventHandler<ProgressEventArgs> ProgressEvent;

        event EventHandler<BaseEventArgs> StartedEvent;

        void AddListener(IListener listener);

        bool CanRun(IList<ProcessTypes> processesComplete);

        void Run(int count);
    }
}

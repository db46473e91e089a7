/*
 * Receives a process's lifecycle callbacks: start, progress, completion, error and taskbar
 * notification, each with a sender and its event arguments.
 */
using DSMSync.Events;


namespace DSMSync.Contracts
{
    public interface IListener
    {
        void OnCompletedEvent(object sender, CompletedEventArgs args);
        void OnErrorEvent(object sender, ErrorEventArgs args);
        void OnProgressEvent(object sender, ProgressEventArgs args);
        void OnStartedEvent(object sender, BaseEventArgs args);
        void OnTaskbarNotificationEvent(object sender, BaseEventArgs args);
    }
}

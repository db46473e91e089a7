/*
 * ObservableCollection that captures the SynchronizationContext current at construction and raises
 * its notifications on it, so changes made on other threads reach handlers such as WPF bindings on
 * the capturing thread. Collection-changed events are delivered synchronously with Send,
 * property-changed events asynchronously with Post.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading;

namespace BELDAVIK.WPF.Core.Objects.Collections
{
    public class AsyncObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Captured once at construction, so the collection must be created on the thread whose
        /// handlers should receive its events, usually the UI thread.
        /// </summary>
        private SynchronizationContext _synchronizationContext = SynchronizationContext.Current;

        public AsyncObservableCollection()
        { }

        public AsyncObservableCollection(System.Collections.Generic.IEnumerable<T> list)
            : base(list)
        { }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Contexts are compared by reference; on the capturing thread the event is raised
            // directly without marshaling.
            if (SynchronizationContext.Current == _synchronizationContext)
            {
                RaiseCollectionChanged(e);
            }
            else
            {
                // Send is synchronous: the calling thread waits until handlers have run, so
                // handlers see the collection in the state that matches the event.
                _synchronizationContext.Send(RaiseCollectionChanged, e);
            }
        }

        private void RaiseCollectionChanged(object param)
        {
            base.OnCollectionChanged((NotifyCollectionChangedEventArgs)param);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (SynchronizationContext.Current == _synchronizationContext)
            {
                RaisePropertyChanged(e);
            }
            else
            {
                // Post returns at once, so notifications such as Count may arrive after further
                // changes.
                _synchronizationContext.Post(RaisePropertyChanged, e);
            }
        }

        private void RaisePropertyChanged(object param)
        {
            base.OnPropertyChanged((PropertyChangedEventArgs)param);
        }
    }
}

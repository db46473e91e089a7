using System.ComponentModel;
using System.Linq.Expressions;

namespace ServiceToolManagerPatcher.Core
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Threading;

    /// <summary>
    /// Base class for the data binding framework.
    /// </summary>
    public class NotifyPropertyBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Cache for the PropertyChangedEventArg.
        /// </summary>
        private static Dictionary<string, PropertyChangedEventArgs> eventArgCache;
        
        /// <summary>
        /// The dispatcher of the thread that created the instance.
        /// </summary>
        private readonly Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
        
        /// <summary>
        /// Initializes a new instance of the NotifyPropertyBase class.
        /// </summary>
        public NotifyPropertyBase()
        {
            eventArgCache = new Dictionary<string, PropertyChangedEventArgs>();
        }

        /// <summary>
        /// PropertyChange event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
          
        /// <summary>
        /// This method raises the property changed event.
        /// If the binding isnt set to notify the changes this method does nothing
        /// </summary>
        /// <param name="propertyName">The property to raise the event for</param>
        /// <remarks>The mode needs to be set to TwoWay in the XAML binding, and not using Lost Focus as notify source</remarks>
        /// <example><code>RaisePropertyChanged("PropertyName");</code></example> 
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            // With no handler attached nothing is raised and nothing is queued to the dispatcher.
            if (PropertyChanged != null)
            {
                // Handlers only ever run on the thread that created the instance; calls from other
                // threads are queued there and return at once, so the event fires later.
                if (dispatcher.CheckAccess())
                {
                    PropertyChanged(this, GetPropertyChangedEventArgs(propertyName));
                }
                else
                {
                    // Re-enters this same method on the dispatcher thread, where CheckAccess then
                    // succeeds.
                    dispatcher.BeginInvoke(new Action<string>(this.RaisePropertyChanged), propertyName);
                }
            }
        }

        /// <summary>
        /// This method uses a expression to get the property being set
        /// Will be slower, but this allows the developer to remove a reference
        /// in the bound XAML file allowing for better refactoring.
        /// If the binding isnt set to notify the changes this method does nothing
        /// </summary>
        /// <typeparam name="TValue">The Property Type</typeparam>
        /// <param name="propertySelector">The property expression doing the selection</param>
        /// <example><code>RaisePropertyChanged(() => PropertyName);</code></example>
        protected virtual void RaisePropertyChanged<TValue>(Expression<Func<TValue>> propertySelector)
        {
            // Only a plain member access such as () => Text yields a name; any other expression
            // shape raises nothing and reports no error.
            var memberExpression = propertySelector.Body as MemberExpression;

            if (memberExpression != null)
            {
                this.RaisePropertyChanged(memberExpression.Member.Name);
            }
        }

        /// <summary>
        /// Uses a cache to get the PropertyChangedEventArgs.
        /// </summary>
        /// <param name="propertyName">
        /// The property name.
        /// </param>
        /// <returns>
        /// The PropertyChangedEventArgs.
        /// </returns>
        /// <exception cref="ArgumentException">
        /// Throws exception if propertyName is null or empty.
        /// </exception>
        private static PropertyChangedEventArgs GetPropertyChangedEventArgs(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentException("propertyName cannot be null or empty.");
            }

            PropertyChangedEventArgs eventArgs;
            // The cache is static and shared by every instance, so lookups and inserts are
            // serialized on the type lock.
            lock (typeof(NotifyPropertyBase))
            {
                // One args object is created per property name and reused for every later raise of
                // that name.
                if (!eventArgCache.ContainsKey(propertyName))
                {
                    eventArgCache.Add(propertyName, new PropertyChangedEventArgs(propertyName));
                }

                eventArgs = eventArgCache[propertyName];
            }
            
            return eventArgs;
        }
    }
}

/*
 * WPF control base that implements INotifyPropertyChanged. It raises PropertyChanged on the
 * control's own Dispatcher thread and reuses one PropertyChangedEventArgs per property name from a
 * static cache shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Controls;
using System.Windows.Threading;
using VALTEMEX.WPF.Core.DataModels;

namespace VALTEMEX.WPF.Core.ViewModels
{
    public class BaseControl : Control, INotifyPropertyChanged
    {
        #region construction

        public BaseControl()
        {
            eventArgCache = new Dictionary<string, PropertyChangedEventArgs>();
        }

        #endregion

        #region property functions

        /// <summary>
        /// Does nothing when there are no subscribers. From another thread it queues itself onto
        /// the Dispatcher with BeginInvoke and returns without waiting, so the event fires later on
        /// the UI thread.
        /// </summary>
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                var currentDispatcher = this.Dispatcher;

                if (currentDispatcher.CheckAccess())
                    PropertyChanged(this, GetPropertyChangedEventArgs(propertyName));
                else
                {
                    currentDispatcher.BeginInvoke(new Action<string>(RaisePropertyChanged), new object[] { propertyName });
                }
            }
        }

        /// <summary>
        /// Only a selector whose body is a member access, such as () =&gt; Name, raises anything;
        /// other expressions are ignored.
        /// </summary>
        protected virtual void RaisePropertyChanged<TValue>(Expression<Func<TValue>> propertySelector)
        {
            var memberExpression = propertySelector.Body as MemberExpression;

            if (memberExpression != null)
            {
                this.RaisePropertyChanged(memberExpression.Member.Name);
            }
        }

        private static PropertyChangedEventArgs GetPropertyChangedEventArgs(string propertyName)
        {
            // A null or empty name throws, so a name is required whenever subscribers exist.
            if (String.IsNullOrEmpty(propertyName)) throw new ArgumentException("propertyName cannot be null or empty.");

            PropertyChangedEventArgs args;

            // The lookup and add run under a lock because the cache is static and shared across
            // instances.
            lock (typeof(NotifyPropertyBase))
            {
                bool containsProperty = eventArgCache.ContainsKey(propertyName);
                if (!containsProperty)
                {
                    eventArgCache.Add(propertyName, new PropertyChangedEventArgs(propertyName));
                }

                args = eventArgCache[propertyName];
            }

            return args;
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Members

        static Dictionary<string, PropertyChangedEventArgs> eventArgCache;

        #endregion
    }
}

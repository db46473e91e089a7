using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace VALTEMEX.WPF.Core.DataModels
{
    /// <summary>
    /// Base of the view models and data models: raises PropertyChanged by name or by a member lambda.
    /// Event args come from a cache shared per property name.
    /// </summary>
    [Serializable]
    public class NotifyPropertyBase : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, GetPropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Only member-access lambdas such as () =&gt; Name raise an event. Any other expression is
        /// ignored without error.
        /// </summary>
        protected virtual void RaisePropertyChanged<TValue>(Expression<Func<TValue>> propertySelector)
        {
            if (propertySelector.Body is MemberExpression memberExpression)
            {
                RaisePropertyChanged(memberExpression.Member.Name);
            }
        }

        private static PropertyChangedEventArgs GetPropertyChangedEventArgs(string propertyName)
        {
            if (String.IsNullOrEmpty(propertyName)) throw new ArgumentException("propertyName cannot be null or empty.");

            lock (typeof(NotifyPropertyBase))
            {
                if (!eventArgCache.TryGetValue(propertyName, out var args))
                {
                    args = new PropertyChangedEventArgs(propertyName);
                    eventArgCache.Add(propertyName, args);
                }

                return args;
            }
        }

        private static readonly Dictionary<string, PropertyChangedEventArgs> eventArgCache = new Dictionary<string, PropertyChangedEventArgs>();
    }
}

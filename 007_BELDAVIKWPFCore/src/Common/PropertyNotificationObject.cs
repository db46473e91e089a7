/*
 * Base class for objects that raise INotifyPropertyChanged, built around SetProperty. SetProperty
 * stores a new value only when object.Equals says it differs from the old one. It then moves a
 * forwarding subscription from the old value to the new one, and raises the event for the
 * property. If the stored value is itself INotifyPropertyChanged, its own change events are
 * re-raised through this object's PropertyChanged, keeping the child as sender. Listeners can
 * therefore get events whose sender is not this object.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace BELDAVIK.WPF.Core.Common
{
    public class PropertyNotificationObject : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members

        /// <summary>
        /// The field target puts NonSerialized on the compiler-generated delegate field, so
        /// subscribers are not serialized along with the object.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Values that do not implement INotifyPropertyChanged, and null, turn the as-cast into
        /// null, so nothing is subscribed.
        /// </summary>
        protected void AddPropertyEventHandlers(object obj)
        {
            var notifyPropertyChanged = obj as INotifyPropertyChanged;
            if (notifyPropertyChanged != null)
            {
                notifyPropertyChanged.PropertyChanged += SubObject_PropertyChanged;
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            var e = new PropertyChangedEventArgs(propertyName);
            OnPropertyChanged(e);
        }

        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            OnPropertyChanged(this, e);
        }

        protected void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        protected void RemovePropertyEventHandlers(object obj)
        {
            var notifyPropertyChanged = obj as INotifyPropertyChanged;
            if (notifyPropertyChanged != null)
            {
                notifyPropertyChanged.PropertyChanged -= SubObject_PropertyChanged;
            }
        }

        /// <summary>
        /// Example: if the field holds child A and value is child B, the field becomes B, A's
        /// events stop being forwarded, B's start, and one event for propertyName is raised.
        /// Setting B again does nothing.
        /// </summary>
        protected void SetProperty<T>(string propertyName, ref T propertyField, T value)
        {
            if (!object.Equals(value, propertyField))
            {
                var old = propertyField;
                propertyField = value;
                // This unsubscribes the previous value before subscribing the new one, so a
                // replaced child no longer raises events through this object.
                RemovePropertyEventHandlers(old);
                AddPropertyEventHandlers(propertyField);
                OnPropertyChanged(propertyName);
            }
        }

        /// <summary>
        /// The child's sender and property name are passed on unchanged, so the name refers to the
        /// child's property, not to one on this object.
        /// </summary>
        protected void SubObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(sender, e);
        }

        #endregion
    }
}

using DSMUtilities;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace BELDAVIK.EVNOVIK.Features.SpareParts
{
    /// <summary>
    /// Bindable sort value. PropertyChanged fires only when the text actually changes.
    /// </summary>
    public class SortParameter : INotifyPropertyChanged
    {
        #region PublicPrperties
        private string sortValue;

        public string SortValue
        {
            get
            {
                return this.sortValue;
            }
            set
            {
                // Ordinal comparison, so a change in letter case alone still raises
                // PropertyChanged.
                if (string.Equals(this.sortValue, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                this.sortValue = value;
                this.OnPropertyChanged("SortValue");
            }
        }
        #endregion

        /// <summary>
        /// Set all string properties to empty string. Needed to clear bindings in view when all values are reset.
        /// </summary>
        public void Reset()
        {
            // Uses the runtime type, so string properties added by subclasses are cleared too, but
            // only those with a public setter. The setters raise their own notifications, for
            // example when null becomes empty.
            foreach (var property in this.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).ToArray())
            {
                if (property.PropertyType == typeof(string) && property.GetSetMethod() != null)
                {
                    property.SetValue(this, string.Empty, null);
                }
            }
        }

        #region Event Hndlers

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The name of the changed property.</param>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // Nothing is raised when no handler is attached.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

    }
}

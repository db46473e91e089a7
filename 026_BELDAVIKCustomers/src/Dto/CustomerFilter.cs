/*
 * Holds the search criteria for customers and raises change notifications so that bound views stay
 * current. Each setter ignores an unchanged value. Otherwise it stores the value and raises
 * notifications for both IsActive and the property itself, because IsActive is computed from every
 * field and has no storage of its own. Reset clears the writable public string and bool properties
 * through reflection, so each cleared value passes through its own setter and notifies listeners.
 */
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace BELDAVIK.Customers.Dto
{
    /// <summary>
    /// Instances start inactive, because every text field begins as an empty string and HasChanges
    /// begins false.
    /// </summary>
    public class CustomerFilter : INotifyPropertyChanged
    {
        private string locationNumber = "";
        public string LocationNumber
        {
            get
            {
                return locationNumber;
            }
            set
            {
                // The static string.Equals compares ordinally and case-sensitively, so changing
                // only letter case still counts as a change. Null and an empty string are not
                // equal, so switching between them also raises notifications.
                if (string.Equals(locationNumber, value)) return;
                locationNumber = value;
                // Raising IsActive alongside the field lets any view bound only to IsActive
                // refresh. Both notifications fire after the field is stored, so handlers read the
                // new value.
                OnPropertyChanged("IsActive");
                OnPropertyChanged("LocationNumber");
            }
        }

        private string name = "";
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                if (string.Equals(name, value)) return;
                name = value;
                OnPropertyChanged("IsActive");
                OnPropertyChanged("Name");
            }
        }

        private string name2 = "";
        public string Name2
        {
            get
            {
                return name2;
            }
            set
            {
                if (string.Equals(name2, value)) return;
                name2 = value;
                OnPropertyChanged("IsActive");
                OnPropertyChanged("Name2");
            }
        }

        private string name3 = "";
        public string Name3
        {
            get
            {
                return name3;
            }
            set
            {
                if (string.Equals(name3, value)) return;
                name3 = value;
                OnPropertyChanged("IsActive");
                OnPropertyChanged("Name3");
            }
        }

        private string address1 = "";
        public string Address1
        {
            get
            {
                return address1;
            }
            set
            {
                if (string.Equals(address1, value)) return;
                address1 = value;
                OnPropertyChanged("IsActive");
                OnPropertyChanged("Address1");
            }
        }

        private string address2 = "";
        public string Address2
        {
            get
            {
                return address2;
            }
            set
            {
                if (string.Equals(address2, value)) return;
                address2 = value;
                OnPropertyChanged("IsActive");
                OnPropertyChanged("Address2");
            }
        }

        private string city = "";
        public string City
        {
            get
            {
                return city;
            }
            set
            {
                if (string.Equals(city, value)) return;
                city = value;
                OnPropertyChanged("IsActive");
                OnPropertyChanged("City");
            }
        }

        private string stateProvince = "";
        public string StateProvince
        {
            get
            {
                return stateProvince;
            }
            set
            {
                if (string.Equals(stateProvince, value)) return;
                stateProvince = value;
                OnPropertyChanged("IsActive");
                OnPropertyChanged("StateProvince");
            }
        }

        private string postalCode = "";
        public string PostalCode
        {
            get
            {
                return postalCode;
            }
            set
            {
                if (string.Equals(postalCode, value)) return;
                postalCode = value;
                OnPropertyChanged("IsActive");
                OnPropertyChanged("PostalCode");
            }
        }

        private string country = "";
        public string Country
        {
            get
            {
                return country;
            }
            set
            {
                if (string.Equals(country, value)) return;
                country = value;
                OnPropertyChanged("IsActive");
                OnPropertyChanged("Country");
            }
        }

        /// <summary>
        /// This flag feeds IsActive just like the text fields do. Setting it true makes the filter
        /// active even when every text field is empty.
        /// </summary>
        private bool hasChanges = false;
        public bool HasChanges
        {
            get
            {
                return hasChanges;
            }
            set
            {
                // object.Equals boxes both bools and compares their values, so assigning the
                // current value raises no notifications.
                if (Equals(hasChanges, value)) return;
                hasChanges = value;
                OnPropertyChanged("IsActive");
                OnPropertyChanged("HasChanges");
            }
        }

        /// <summary>
        /// The value is recomputed on every read. IsNullOrEmpty does not trim, so a field holding
        /// only spaces counts as filled; for example, City set to " " makes this true.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return
                !string.IsNullOrEmpty(LocationNumber)
                || !string.IsNullOrEmpty(Name)
                || !string.IsNullOrEmpty(Name2)
                || !string.IsNullOrEmpty(Name3)
                || !string.IsNullOrEmpty(Address1)
                || !string.IsNullOrEmpty(Address2)
                || !string.IsNullOrEmpty(City)
                || !string.IsNullOrEmpty(StateProvince)
                || !string.IsNullOrEmpty(PostalCode)
                || !string.IsNullOrEmpty(Country)
                || HasChanges;
            }
        }

        /// <summary>
        /// A property that is already empty or false is left unchanged by its setter's equality
        /// check and raises nothing. Only fields that actually change notify listeners.
        /// </summary>
        public void Reset()
        {
            // GetType returns the runtime type, so public properties declared on a derived class
            // are cleared too.
            foreach (var prop in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).ToArray())
            {
                // GetSetMethod with no arguments returns only a public setter. IsActive, which has
                // no setter, is skipped, as is any property whose setter is not public.
                if (prop.PropertyType == typeof(string) && prop.GetSetMethod() != null)
                {
                    prop.SetValue(this, string.Empty);
                }

                if (prop.PropertyType == typeof(bool) && prop.GetSetMethod() != null)
                {
                    prop.SetValue(this, false);
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName supplies a name only when the caller omits one. The setters here pass
        /// names explicitly, which is how IsActive gets notified from other properties.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The null-conditional call avoids an exception when there are no subscribers.
            // Handlers run synchronously on the thread that called the setter.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

/*
 * Holds one customer's editable name, address and contact fields plus change-request flags, and
 * reports each change through INotifyPropertyChanged so bound views can refresh. Every setter
 * compares the new value with the stored one first and returns without raising anything when they
 * are equal, so a notification means the value really changed. Country and state are stored as
 * codes. The read-only LocalizedCountry and LocalizedState properties turn them into display text
 * from ReferenceData.Instance on each read. The Country and StateProvince setters also raise
 * notifications for those derived names so bindings to them refresh.
 */
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using DSMUtilities;

namespace BELDAVIK.Customers.Dto
{
    public class CustomerDetails : INotifyPropertyChanged
    {
        /// <summary>
        /// String fields start as empty strings rather than null, so a new instance reads as blank
        /// text. A setter can still store null, and string.Equals treats null as equal to null, so
        /// setting null twice raises only once.
        /// </summary>
        private string _customerLocationNumber = "";
        private string _name = "";
        private string _name2 = "";
        private string _name3 = "";
        private string _name4 = "";
        private string _address1 = "";
        private string _address2 = "";
        private string _address3 = "";
        private string _address4 = "";
        private string _address5 = "";
        private string _country = "";
        private string _stateProvince = "";
        private string _city = "";
        private string _postalCode = "";
        private string _contact = "";
        private string _email = "";
        private string _phone = "";
        private string _serviceEmailAddress = "";

        private bool _updated;
        private bool _requestPermanentChange;
        private long? _proposedCustomerChangeId;


        public string CustomerLocationNumber
        {
            get { return _customerLocationNumber; }
            set
            {
                // The comparison is ordinal, so a change of case alone, e.g. "oslo" to "Oslo",
                // counts as a change and raises PropertyChanged.
                if (string.Equals(_customerLocationNumber, value, System.StringComparison.Ordinal))
                    return;

                _customerLocationNumber = value;
                // No name is passed; CallerMemberName on OnPropertyChanged supplies
                // "CustomerLocationNumber", and the other setters rely on the same mechanism.
                OnPropertyChanged();
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (string.Equals(_name, value, System.StringComparison.Ordinal))
                    return;

                _name = value;
                OnPropertyChanged();
            }
        }

        public string Name2
        {
            get { return _name2; }
            set
            {
                if (string.Equals(_name2, value, System.StringComparison.Ordinal))
                    return;

                _name2 = value;
                OnPropertyChanged();
            }
        }

        public string Name3
        {
            get { return _name3; }
            set
            {
                if (string.Equals(_name3, value, System.StringComparison.Ordinal))
                    return;

                _name3 = value;
                OnPropertyChanged();
            }
        }

        public string Name4
        {
            get { return _name4; }
            set
            {
                if (string.Equals(_name4, value, System.StringComparison.Ordinal))
                    return;

                _name4 = value;
                OnPropertyChanged();
            }
        }

        public string Address1
        {
            get { return _address1; }
            set
            {
                if (string.Equals(_address1, value, System.StringComparison.Ordinal))
                    return;

                _address1 = value;
                OnPropertyChanged();
            }
        }

        public string Address2
        {
            get { return _address2; }
            set
            {
                if (string.Equals(_address2, value, System.StringComparison.Ordinal))
                    return;

                _address2 = value;
                OnPropertyChanged();
            }
        }

        public string Address3
        {
            get { return _address3; }
            set
            {
                if (string.Equals(_address3, value, System.StringComparison.Ordinal))
                    return;

                _address3 = value;
                OnPropertyChanged();
            }
        }

        public string Address4
        {
            get { return _address4; }
            set
            {
                if (string.Equals(_address4, value, System.StringComparison.Ordinal))
                    return;

                _address4 = value;
                OnPropertyChanged();
            }
        }

        public string Address5
        {
            get { return _address5; }
            set
            {
                if (string.Equals(_address5, value, System.StringComparison.Ordinal))
                    return;

                _address5 = value;
                OnPropertyChanged();
            }
        }

        public string Country
        {
            get { return _country; }
            set
            {
                if (string.Equals(_country, value, System.StringComparison.Ordinal))
                    return;

                _country = value;
                // LocalizedState is raised as well because its lookup filters on Country too, so
                // the same StateProvince code can resolve to a different description once Country
                // changes.
                OnPropertyChanged(nameof(LocalizedCountry));
                OnPropertyChanged(nameof(LocalizedState));
                // The raw property is raised last, after both derived names.
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Looks up the country whose Code equals Country exactly. With no match FirstOrDefault
        /// yields null, ?. keeps it null and ?? falls back to the raw code, so an unknown "XX" is
        /// shown as "XX". The lookup runs on every read; nothing is cached.
        /// </summary>
        public string LocalizedCountry => ReferenceData.Instance.Countries.FirstOrDefault(x => x.Code == Country)?.LocalizedDescription ?? Country;

        public string StateProvince
        {
            get { return _stateProvince; }
            set
            {
                if (string.Equals(_stateProvince, value, System.StringComparison.Ordinal))
                    return;

                _stateProvince = value;
                // Only LocalizedState depends on the state code, so LocalizedCountry is not raised
                // here.
                OnPropertyChanged(nameof(LocalizedState));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Both the state code and its country code must match, so a state is resolved only within
        /// the current Country. With no match, or with no Country set, the raw StateProvince text
        /// is returned.
        /// </summary>
        public string LocalizedState => ReferenceData.Instance.StateProvinces.FirstOrDefault(x => x.Code == StateProvince && Country == x.Country.Code)?.LocalizedDescription ?? StateProvince;

        public string City
        {
            get { return _city; }
            set
            {
                if (string.Equals(_city, value, System.StringComparison.Ordinal))
                    return;

                _city = value;
                OnPropertyChanged();
            }
        }

        public string PostalCode
        {
            get { return _postalCode; }
            set
            {
                if (string.Equals(_postalCode, value, System.StringComparison.Ordinal))
                    return;

                _postalCode = value;
                OnPropertyChanged();
            }
        }

        public string Contact
        {
            get { return _contact; }
            set
            {
                if (string.Equals(_contact, value, System.StringComparison.Ordinal))
                    return;

                _contact = value;
                OnPropertyChanged();
            }
        }

        public string Email
        {
            get { return _email; }
            set
            {
                if (string.Equals(_email, value, System.StringComparison.Ordinal))
                    return;

                _email = value;
                OnPropertyChanged();
            }
        }

        public string Phone
        {
            get { return _phone; }
            set
            {
                if (string.Equals(_phone, value, System.StringComparison.Ordinal))
                    return;

                _phone = value;
                OnPropertyChanged();
            }
        }

        public string ServiceEmailAddress
        {
            get { return _serviceEmailAddress; }
            set
            {
                if (string.Equals(_serviceEmailAddress, value, System.StringComparison.Ordinal))
                    return;

                _serviceEmailAddress = value;
                OnPropertyChanged();
            }
        }

        public bool Updated
        {
            get { return _updated; }
            set
            {
                // object.Equals boxes both bools and compares their values; equal values return
                // early just like the string setters.
                if (Equals(_updated, value))
                    return;

                _updated = value;
                OnPropertyChanged();
            }
        }

        public bool RequestPermanentChange
        {
            get { return _requestPermanentChange; }
            set
            {
                if (Equals(_requestPermanentChange, value))
                    return;

                _requestPermanentChange = value;
                OnPropertyChanged();
            }
        }

        public long? ProposedCustomerChangeId
        {
            get { return _proposedCustomerChangeId; }
            set
            {
                // Equals treats two nulls as equal and null against any number as different, so
                // clearing an id that is already null raises nothing, while going from null to 5
                // raises once.
                if (Equals(_proposedCustomerChangeId, value))
                    return;

                _proposedCustomerChangeId = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Virtual so a subclass can change how notifications are raised. CallerMemberName fills
        /// propertyName with the calling property's name when no argument is given, while the
        /// Country and StateProvince setters pass derived names explicitly through nameof.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The null-conditional call skips raising when no handler is attached, and the event
            // delegate is read only once for the check and the call.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

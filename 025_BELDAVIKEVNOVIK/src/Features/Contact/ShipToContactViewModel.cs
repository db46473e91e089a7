/*
 * Edits a customer's ship-to contact and, separately, a proposed change to that customer's name
 * and address. The customer-id constructor loads the customer, copies its extra name and address
 * lines and its country and state into bindable properties, then asynchronously fetches any stored
 * proposed change. If no proposed change exists, the proposed fields are seeded from the current
 * customer. Every proposed-field setter marks a dirty flag and refreshes SaveCommand. SaveExecuted
 * then copies the proposed fields into the proposed-change entity, creating one if needed, and
 * sends it to the service.
 */
using BELDAVIK.Core;
using BELDAVIK.Customers.Legacy.Features.Edit;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.WPF.Core.DataModels;

namespace BELDAVIK.EVNOVIK.Features.Contact
{
    public class ShipToContactViewModel : CustomerViewModel
    {
        #region Fields

        /// <summary>
        /// Dirty flag for the proposed fields. RaiseProposedCustomerChangePropertyChanged sets it,
        /// the load callback clears it after seeding, and the save completion callback clears it
        /// again; SaveCanExecute requires it.
        /// </summary>
        private bool _proposedCustomerChangeHasChanged;
        /// <summary>
        /// Proposed-change entity returned by the service for this customer. It stays null when
        /// none exists, and ApplyProposedCustomerChangeProperties then obtains a new one at save
        /// time.
        /// </summary>
        private IProposedCustomerChange _proposedCustomerChange;
        /// <summary>
        /// Backing fields for customer-side values; their setters report through
        /// RaiseCustomerPropertyChanged rather than the proposed-change path.
        /// </summary>
        private string _name2;
        private string _name3;
        private string _name4;
        /// <summary>
        /// Backing fields for the proposed values; their setters report through
        /// RaiseProposedCustomerChangePropertyChanged, which marks
        /// _proposedCustomerChangeHasChanged.
        /// </summary>
        private string _nameProposed;
        private string _name2Proposed;
        private string _name3Proposed;
        private string _name4Proposed;

        private string _address3;
        private string _address4;
        private string _address5;
        private string _addressProposed;
        private string _address2Proposed;
        private string _address3Proposed;
        private string _address4Proposed;
        private string _address5Proposed;
        private string _cityProposed;

        private IStateProvince _stateProvince;
        private IStateProvince _stateProvinceProposed;
        private ICountry _countryProposed;
        private ICountry _country;

        private string _postalCodeProposed;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes without loading a customer, so every field keeps its default and no proposed
        /// change is fetched.
        /// </summary>
        public ShipToContactViewModel()
        {
            Initialize(null);
        }

        /// <summary>
        /// Loading is chained: the customer load runs inside the Initialize callback, and the
        /// proposed-change fetch runs inside the load callback, because it needs Customer.EntityId.
        /// </summary>
        public ShipToContactViewModel(string customerId)
        {
            Initialize(() =>
            {
                LoadCustomer(customerId, () =>
                 {
                     Name2 = Customer.Name2;
                     Name3 = Customer.Name3;
                     Name4 = Customer.Name4;

                     Address3 = Customer.Address3;
                     Address4 = Customer.Address4;
                     Address5 = Customer.Address5;

                     // Announces the state list so the view re-reads it for the loaded customer;
                     // the Country setter announces it again if the country differs.
                     RaiseCustomerPropertyChanged(() => StateProvinces);

                     // The customer's country may be stored as a description or a code, so a match
                     // on Description is tried first and Code is used as a fallback; with no
                     // match, Country becomes null.
                     Country = ReferenceData.Instance.Countries.FirstOrDefault(x => x.Description == Customer.Country) ?? ReferenceData.Instance.Countries.FirstOrDefault(x => x.Code == Customer.Country);
                     // Resolved against the whole state list, not only the states of the country
                     // just chosen, using the same Description-then-Code fallback.
                     StateProvince = ReferenceData.Instance.StateProvinces.FirstOrDefault(x => x.Description == Customer.StateProvince) ?? ReferenceData.Instance.StateProvinces.FirstOrDefault(x => x.Code == Customer.StateProvince);

                     // Cleared only after every loaded value has been assigned through its setter,
                     // so the assignments above do not leave the customer reported as edited.
                     CustomerHasChanged = false;


                     var proposedCustomerChangeProcess = Factory.CreateProxy<IProposedCustomerChangeProcess>();
                     // Exceptions from the asynchronous call below are routed to
                     // AsyncExceptionOccurred instead of being raised inside the callback.
                     proposedCustomerChangeProcess.ExceptionOccurred += AsyncExceptionOccurred;

                     proposedCustomerChangeProcess.BeginCall(x => x.GetProposedCustomerChangeByCustomer(Customer.EntityId), (customer) =>
                     {
                         // The service result is stored as-is; a null result means no proposed
                         // change exists yet for this customer.
                         _proposedCustomerChange = customer;

                         if (_proposedCustomerChange != null)
                         {
                             // A stored proposed change takes precedence: every proposed field
                             // shows what was proposed earlier, not the customer's current data.
                             NameProposed = _proposedCustomerChange?.Name;
                             Name2Proposed = _proposedCustomerChange.Name2;
                             Name3Proposed = _proposedCustomerChange.Name3;
                             Name4Proposed = _proposedCustomerChange.Name4;

                             AddressProposed = _proposedCustomerChange.Address;
                             Address2Proposed = _proposedCustomerChange.Address2;
                             Address3Proposed = _proposedCustomerChange.Address3;
                             Address4Proposed = _proposedCustomerChange.Address4;
                             Address5Proposed = _proposedCustomerChange.Address5;

                             CityProposed = _proposedCustomerChange.City;

                             // Country and state go through the same Description-then-Code lookup
                             // as the customer fields, because the entity stores them as text.
                             StateProvinceProposed = ReferenceData.Instance.StateProvinces.FirstOrDefault(x => x.Description == _proposedCustomerChange.StateProvince) ?? ReferenceData.Instance.StateProvinces.FirstOrDefault(x => x.Code == _proposedCustomerChange.StateProvince);
                             CountryProposed = ReferenceData.Instance.Countries.FirstOrDefault(x => x.Description == _proposedCustomerChange.Country) ?? ReferenceData.Instance.Countries.FirstOrDefault(x => x.Code == _proposedCustomerChange.Country);

                             PostalCodeProposed = _proposedCustomerChange.PostalCode;
                         }
                         else
                         {
                             // With no stored proposal, the proposed fields start as a copy of the
                             // current customer, with Address1 mapped to AddressProposed.
                             NameProposed = Customer?.Name;
                             Name2Proposed = Customer.Name2;
                             Name3Proposed = Customer.Name3;
                             Name4Proposed = Customer.Name4;

                             AddressProposed = Customer.Address1;
                             Address2Proposed = Customer.Address2;
                             Address3Proposed = Customer.Address3;
                             Address4Proposed = Customer.Address4;
                             Address5Proposed = Customer.Address5;

                             CityProposed = Customer.City;

                             StateProvinceProposed = ReferenceData.Instance.StateProvinces.FirstOrDefault(x => x.Description == Customer.StateProvince) ?? ReferenceData.Instance.StateProvinces.FirstOrDefault(x => x.Code == Customer.StateProvince);
                             CountryProposed = ReferenceData.Instance.Countries.FirstOrDefault(x => x.Description == Customer.Country) ?? ReferenceData.Instance.Countries.FirstOrDefault(x => x.Code == Customer.Country);

                             PostalCodeProposed = Customer.PostalCode;
                         }

                         // Refreshes the proposed state list for the CountryProposed just
                         // assigned.
                         RaiseCustomerPropertyChanged(() => StateProvincesProposed);

                         // Each proposed setter above set the flag through
                         // RaiseProposedCustomerChangePropertyChanged, so it is cleared here;
                         // otherwise seeding alone would enable Save.
                         _proposedCustomerChangeHasChanged = false;

                         // Makes the view re-query SaveCommand now that the flag is false.
                         RaisePropertyChanged(() => SaveCommand);                         
                     });
                 });
            });
        }
        #endregion

        #region Properties
        public string Name2
        {
            get
            {
                return _name2;
            }
            set
            {
                // Ordinal comparison: an identical value returns before any notification, so the
                // customer is not marked changed. null and an empty string count as different.
                if (string.Equals(_name2, value, StringComparison.Ordinal))
                {
                    return;
                }
                _name2 = value;
                RaisePropertyChanged(() => Name2);
                RaiseCustomerPropertyChanged(() => Name2);
            }
        }

        public string Name3
        {
            get
            {
                return _name3;
            }
            set
            {
                if (string.Equals(_name3, value, StringComparison.Ordinal))
                {
                    return;
                }
                _name3 = value;
                RaisePropertyChanged(() => Name3);
                RaiseCustomerPropertyChanged(() => Name3);
            }
        }

        public string Name4
        {
            get
            {
                return _name4;
            }
            set
            {
                if (string.Equals(_name4, value, StringComparison.Ordinal))
                {
                    return;
                }
                _name4 = value;
                RaisePropertyChanged(() => Name4);
                RaiseCustomerPropertyChanged(() => Name4);
            }
        }

        public string NameProposed
        {
            get
            {
                return _nameProposed;
            }
            set
            {
                // The same early return applies here, so assigning an unchanged value does not set
                // _proposedCustomerChangeHasChanged or enable Save.
                if (string.Equals(_nameProposed, value, StringComparison.Ordinal))
                {
                    return;
                }
                _nameProposed = value;
                RaisePropertyChanged(() => NameProposed);
                RaiseProposedCustomerChangePropertyChanged(() => NameProposed);
            }
        }

        public string Name2Proposed
        {
            get
            {
                return _name2Proposed;
            }
            set
            {
                if (string.Equals(_name2Proposed, value, StringComparison.Ordinal))
                {
                    return;
                }
                _name2Proposed = value;
                RaisePropertyChanged(() => Name2Proposed);
                RaiseProposedCustomerChangePropertyChanged(() => Name2Proposed);
            }
        }

        public string Name3Proposed
        {
            get
            {
                return _name3Proposed;
            }
            set
            {
                if (string.Equals(_name3Proposed, value, StringComparison.Ordinal))
                {
                    return;
                }
                _name3Proposed = value;
                RaisePropertyChanged(() => Name3Proposed);
                RaiseProposedCustomerChangePropertyChanged(() => Name3Proposed);
            }
        }

        public string Name4Proposed
        {
            get
            {
                return _name4Proposed;
            }
            set
            {
                if (string.Equals(_name4Proposed, value, StringComparison.Ordinal))
                {
                    return;
                }
                _name4Proposed = value;
                RaisePropertyChanged(() => Name4Proposed);
                RaiseProposedCustomerChangePropertyChanged(() => Name4Proposed);
            }
        }


        public string Address3
        {
            get
            {
                return _address3;
            }
            set
            {
                if (string.Equals(_address3, value, StringComparison.Ordinal))
                {
                    return;
                }
                _address3 = value;
                RaisePropertyChanged(() => Address3);
                RaiseCustomerPropertyChanged(() => Address3);
            }
        }
        public string Address4
        {
            get
            {
                return _address4;
            }
            set
            {
                if (string.Equals(_address4, value, StringComparison.Ordinal))
                {
                    return;
                }
                _address4 = value;
                RaisePropertyChanged(() => Address4);
                RaiseCustomerPropertyChanged(() => Address4);
            }
        }

        public string Address5
        {
            get
            {
                return _address5;
            }
            set
            {
                if (string.Equals(_address5, value, StringComparison.Ordinal))
                {
                    return;
                }
                _address5 = value;
                RaisePropertyChanged(() => Address5);
                RaiseCustomerPropertyChanged(() => Address5);
            }
        }
        /// <summary>
        /// Proposed first address line; on load it is filled from Customer.Address1 when no
        /// proposal exists.
        /// </summary>
        public string AddressProposed
        {
            get
            {
                return _addressProposed;
            }
            set
            {
                if (string.Equals(_addressProposed, value, StringComparison.Ordinal))
                {
                    return;
                }
                _addressProposed = value;
                RaisePropertyChanged(() => AddressProposed);
                RaiseProposedCustomerChangePropertyChanged(() => AddressProposed);
            }
        }
        public string Address2Proposed
        {
            get
            {
                return _address2Proposed;
            }
            set
            {
                if (string.Equals(_address2Proposed, value, StringComparison.Ordinal))
                {
                    return;
                }
                _address2Proposed = value;
                RaisePropertyChanged(() => Address2Proposed);
                RaiseProposedCustomerChangePropertyChanged(() => Address2Proposed);
            }
        }
        public string Address3Proposed
        {
            get
            {
                return _address3Proposed;
            }
            set
            {
                if (string.Equals(_address3Proposed, value, StringComparison.Ordinal))
                {
                    return;
                }
                _address3Proposed = value;
                RaisePropertyChanged(() => Address3Proposed);
                RaiseProposedCustomerChangePropertyChanged(() => Address3Proposed);
            }
        }
        public string Address4Proposed
        {
            get
            {
                return _address4Proposed;
            }
            set
            {
                if (string.Equals(_address4Proposed, value, StringComparison.Ordinal))
                {
                    return;
                }
                _address4Proposed = value;
                RaisePropertyChanged(() => Address4Proposed);
                RaiseProposedCustomerChangePropertyChanged(() => Address4Proposed);
            }
        }
        public string Address5Proposed
        {
            get
            {
                return _address5Proposed;
            }
            set
            {
                if (string.Equals(_address5Proposed, value, StringComparison.Ordinal))
                {
                    return;
                }
                _address5Proposed = value;
                RaisePropertyChanged(() => Address5Proposed);
                RaiseProposedCustomerChangePropertyChanged(() => Address5Proposed);
            }
        }
        public string CityProposed
        {
            get
            {
                return _cityProposed;
            }
            set
            {
                if (string.Equals(_cityProposed, value, StringComparison.Ordinal))
                {
                    return;
                }
                _cityProposed = value;
                RaisePropertyChanged(() => CityProposed);
                RaiseProposedCustomerChangePropertyChanged(() => CityProposed);
            }
        }
        public IStateProvince StateProvince
        {
            get
            {
                return _stateProvince;
            }
            set
            {
                // == on an interface type compares references, so an equal-looking but different
                // instance still counts as a change.
                if (_stateProvince == value)
                {
                    return;
                }
                _stateProvince = value;
                RaisePropertyChanged(() => StateProvince);
                RaiseCustomerPropertyChanged(() => StateProvince);
            }
        }
        /// <summary>
        /// Recomputed on every read: states whose Country is the same reference as the selected
        /// Country, sorted by localized description. With Country null it yields only states whose
        /// Country is null.
        /// </summary>
        public IEnumerable<IStateProvince> StateProvinces
        {
            get
            {
                return ReferenceData.Instance.StateProvinces.Where(x => x.Country == Country).OrderBy(x => x.LocalizedDescription);
            }
        }
        public IStateProvince StateProvinceProposed
        {
            get
            {
                return _stateProvinceProposed;
            }
            set
            {
                // Reference comparison, as in StateProvince.
                if (_stateProvinceProposed == value)
                {
                    return;
                }
                _stateProvinceProposed = value;
                RaisePropertyChanged(() => StateProvinceProposed);
                RaiseProposedCustomerChangePropertyChanged(() => StateProvinceProposed);
            }
        }

        /// <summary>
        /// Matches by country Code rather than reference, unlike StateProvinces. It returns null
        /// instead of an empty sequence when no proposed country is selected.
        /// </summary>
        public IEnumerable<IStateProvince> StateProvincesProposed
        {
            get
            {
                if (CountryProposed != null)
                {
                    return ReferenceData.Instance.StateProvinces.Where(x => x.Country.Code == CountryProposed.Code).OrderBy(x => x.LocalizedDescription);
                }
                return null;
            }
        }

        public ICountry CountryProposed
        {
            get
            {
                return _countryProposed;
            }
            set
            {
                if (_countryProposed == value)
                {
                    return;
                }
                // The proposed state list is announced before the country itself. Both also go
                // through the proposed-change path, which sets the dirty flag and refreshes
                // SaveCommand. The selected StateProvinceProposed is left as it was.
                _countryProposed = value;
                RaisePropertyChanged(() => StateProvincesProposed);
                RaisePropertyChanged(() => CountryProposed);
                RaiseProposedCustomerChangePropertyChanged(() => CountryProposed);
                RaiseProposedCustomerChangePropertyChanged(() => StateProvincesProposed);
            }
        }

        public ICountry Country
        {
            get
            {
                return _country;
            }
            set
            {
                // Reference comparison: only a different instance rebuilds the state list.
                if (_country == value)
                {
                    return;
                }
                _country = value;
                // StateProvinces depends on Country, so it is announced along with it;
                // StateProvince itself is not reset.
                RaisePropertyChanged(() => StateProvinces);
                RaisePropertyChanged(() => Country);
                RaiseCustomerPropertyChanged(() => Country);
                RaiseCustomerPropertyChanged(() => StateProvinces);
            }
        }
        /// <summary>
        /// Full country list with no filtering or sorting.
        /// </summary>
        public IEnumerable<ICountry> Countries
        {
            get
            {
                return ReferenceData.Instance.Countries;
            }
        }

        public string PostalCodeProposed
        {
            get
            {
                return _postalCodeProposed;
            }

            set
            {
                // Postal code follows the same ordinal no-op rule, and it is not trimmed when
                // saved.
                if (string.Equals(_postalCodeProposed, value, StringComparison.Ordinal))
                {
                    return;
                }
                _postalCodeProposed = value;
                RaisePropertyChanged(() => PostalCodeProposed);
                RaiseProposedCustomerChangePropertyChanged(() => PostalCodeProposed);
            }
        }

        #endregion

        /// <summary>
        /// Every proposed-field setter ends here. Setting the flag before raising SaveCommand means
        /// SaveCanExecute already sees true when the view re-queries it.
        /// </summary>
        protected void RaiseProposedCustomerChangePropertyChanged<TValue>(System.Linq.Expressions.Expression<Func<TValue>> propertySelector)
        {
            _proposedCustomerChangeHasChanged = true;

            RaisePropertyChanged(propertySelector);
            RaisePropertyChanged(() => SaveCommand);
        }

        /// <summary>
        /// String-name overload with the same three steps, for callers that have only a property
        /// name.
        /// </summary>
        protected void RaiseProposedCustomerChangePropertyChanged(string property)
        {
            _proposedCustomerChangeHasChanged = true;
            RaisePropertyChanged(property);
            RaisePropertyChanged(() => SaveCommand);
        }

        /// <summary>
        /// Only proposed-change edits are sent. Customer-side edits are not saved here, and
        /// base.SaveExecuted is not called. With the flag false, the method does nothing.
        /// </summary>
        protected override void SaveExecuted(object parameters)
        {
            // Passed to both status updates and never filled in this method.
            var parametersDictionary = new Dictionary<string, bool>();
            if (_proposedCustomerChangeHasChanged)
            {
                var proposedCustomerChangeProcessSave = Factory.CreateProxy<IProposedCustomerChangeProcess>();
                // Status is reported as not done before the service call, then as done with a
                // completion callback afterward.
                Helpers.UpdateStatus(proposedCustomerChangeProcessSave.ToString(), false, parametersDictionary, null);

                // Copies the proposed fields into the entity before the call, so the service
                // receives the current values. If the entity is null, it is created first.
                ApplyProposedCustomerChangeProperties();
                // Synchronous Call, unlike the BeginCall used when loading; the completion status
                // below follows only after it returns.
                proposedCustomerChangeProcessSave.Call(x => x.AddUpdateProposedCustomerChange(_proposedCustomerChange));

                Helpers.UpdateStatus(proposedCustomerChangeProcessSave.ToString(), true, parametersDictionary, () =>
                {
                    // Closing the window and clearing the dirty flag both run in the completion
                    // callback passed to UpdateStatus.
                    CloseWindow();
                    _proposedCustomerChangeHasChanged = false;
                });
            }
        }

        /// <summary>
        /// Ensures _proposedCustomerChange exists before copying values into it. A new entity is
        /// requested from the service only when none was loaded, and it is then kept for later
        /// saves.
        /// </summary>
        private void ApplyProposedCustomerChangeProperties()
        {
            if (_proposedCustomerChange == null)
            {
                var proposedCustomerChangeProcessInitialize = Factory.CreateProxy<IProposedCustomerChangeProcess>();
                _proposedCustomerChange = proposedCustomerChangeProcessInitialize.Call(x => x.InitializeProposedCustomerChange());

                // A newly initialized proposal is linked to the customer by the Id part of
                // Customer.EntityId. An existing proposal keeps its stored CustomerId.
                _proposedCustomerChange.CustomerId = Customer.EntityId.Id;
                UpdateProposedCustomerChangeProperties();
            }
            else
            {
                UpdateProposedCustomerChangeProperties();
            }
        }

        /// <summary>
        /// Copies every proposed field into the entity. Requires _proposedCustomerChange to be
        /// non-null, which ApplyProposedCustomerChangeProperties ensures.
        /// </summary>
        private void UpdateProposedCustomerChangeProperties()
        {            
            // Name lines are trimmed null-safely, for example "  North Depot " becomes "North
            // Depot" and null stays null. Address, city and postal code are stored untrimmed.
            _proposedCustomerChange.Name = NameProposed?.Trim();
            _proposedCustomerChange.Name2 = Name2Proposed?.Trim();
            _proposedCustomerChange.Name3 = Name3Proposed?.Trim();
            _proposedCustomerChange.Name4 = Name4Proposed?.Trim();

            _proposedCustomerChange.Address = AddressProposed;
            _proposedCustomerChange.Address2 = Address2Proposed;
            _proposedCustomerChange.Address3 = Address3Proposed;
            _proposedCustomerChange.Address4 = Address4Proposed;
            _proposedCustomerChange.Address5 = Address5Proposed;
            _proposedCustomerChange.City = CityProposed;
            // State and country are stored by Description, even though loading also accepts a
            // Code; a null selection is stored as null.
            _proposedCustomerChange.StateProvince = StateProvinceProposed == null ? null : StateProvinceProposed.Description;
            _proposedCustomerChange.Country = CountryProposed == null ? null : CountryProposed.Description;
            _proposedCustomerChange.PostalCode = PostalCodeProposed;
        }

        /// <summary>
        /// Save is enabled only after a real edit to a proposed field and while the base IsValid
        /// check passes. Customer-side edits alone never enable it.
        /// </summary>
        protected override bool SaveCanExecute(object parameters)
        {
            return _proposedCustomerChangeHasChanged && IsValid;
        }
    }
}

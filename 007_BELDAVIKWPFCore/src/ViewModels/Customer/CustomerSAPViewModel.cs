/*
 * Edits a customer record alongside a separate proposed change to it, then saves that proposed
 * change through an asynchronous process proxy. The customer-id constructor loads the customer
 * first and copies its fields into plain properties. It then fetches any stored proposed change,
 * filling the "Proposed" properties from it, or from the customer when none exists. Every setter
 * in the proposed path sets a shared dirty flag and re-evaluates SaveCommand. SaveExecuted uses
 * that flag to decide whether to create or update the proposed-change entity before closing the
 * window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;

using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.ProcessInterfaces;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using VALTEMEX.WPF.Core.DataModels;

using DSMInterop;
using DSMInterop.BigNumbers;

namespace BELDAVIK.WPF.Core.ViewModels.Customer
{
    /// <summary>
    /// Splits its state into current customer values, raised through RaiseCustomerPropertyChanged,
    /// and proposed values, raised through RaiseProposedCustomerChangePropertyChanged. Only the
    /// proposed values are written back on save.
    /// </summary>
    public class CustomerSAPViewModel : CustomerViewModel
    {
        #region Member Variables

        /// <summary>
        /// Dirty flag for the proposed change. Any proposed-path setter sets it, the load callback
        /// clears it, and a completed save clears it again. SaveExecuted and SaveCanExecute both
        /// read it.
        /// </summary>
        private bool _proposedCustomerChangeHasChanged;
        /// <summary>
        /// Stays null until the server returns an existing proposed change for this customer, or
        /// until ApplyProposedCustomerChangeProperties asks the server to initialize a new one at
        /// save time.
        /// </summary>
        private IProposedCustomerChange _proposedCustomerChange;        
        /// <summary>
        /// Working copies of customer fields. These are shown for comparison and are never copied
        /// into the proposed-change entity.
        /// </summary>
        private string _name2;
        private string _name3;
        private string _name4;
        /// <summary>
        /// Editable proposed values. UpdateProposedCustomerChangeProperties copies them into
        /// _proposedCustomerChange just before saving.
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
        private string _emailAddress;
        private string _serviceEmailAddress;
        private string _emailAddressProposed;
        private string _serviceEmailAddressProposed;
        /// <summary>
        /// Round-trips through the proposed-change entity's RequestPermanentChange. It keeps its
        /// default of false when no proposed change exists, because the else branch of the load
        /// callback never sets it.
        /// </summary>
        private bool _requestPermanentChange;

        #endregion
        #region Properties
        /// <summary>
        /// Evaluated on every read, with no caching. It returns false when no user information is
        /// available.
        /// </summary>
        public bool IsSapPrep
        {
            get
            {
                var user = DSMUtilities.Utilities.GetUserInformation();
                // The null check comes first, so a missing user yields false instead of a
                // dereference. The label comparison ignores case.
                return ((user != null) && (user.SapUserType.Equals("SAP Preparation", StringComparison.OrdinalIgnoreCase)));
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initialize runs first and CanSaveWithoutChange is set afterwards. The order doesn't
        /// matter here, because the value set is the same default of false.
        /// </summary>
        public CustomerSAPViewModel()
        {
            Initialize();
            CanSaveWithoutChange = false;
        }
        /// <summary>
        /// Sets the flag before Initialize, so it is already in place when the base initialization
        /// runs.
        /// </summary>
        public CustomerSAPViewModel(bool canSaveWithoutChange)
        {
            CanSaveWithoutChange = canSaveWithoutChange;
            Initialize();
        }
        /// <summary>
        /// Chains to the customer-id constructor, which sets CanSaveWithoutChange to false. It then
        /// overwrites that value once the chained constructor returns, so the caller's choice wins
        /// even though loading has started.
        /// </summary>
        public CustomerSAPViewModel(string customerId, bool notRequiresChangeToSave)
            : this(customerId)
        {
            CanSaveWithoutChange = notRequiresChangeToSave;
        }
        /// <summary>
        /// The ID cannot be edited because it identifies an existing customer. Loading is
        /// asynchronous: SetBusy marks the view busy until the nested proposed-change fetch calls
        /// SetIdle.
        /// </summary>
        public CustomerSAPViewModel(string customerId)
        {
            CanSaveWithoutChange = false;
            IDIsEditable = false;
            SetBusy();
            // The lambda runs as LoadCustomer's continuation, so Customer is already populated by
            // the time the copies below read it.
            Initialize(() => LoadCustomer(customerId, () =>
            {
                Name2 = Customer.Name2;
                Name3 = Customer.Name3;
                Name4 = Customer.Name4;
                Address3 = Customer.Address3;
                Address4 = Customer.Address4;
                Address5 = Customer.Address5;
                EmailAddress = Customer.Email;
                ServiceEmailAddress = Customer.ServiceEmailAddress;
                // StateProvinces is raised before StateProvince is assigned. This lets the bound
                // list refresh ahead of the selection.
                RaiseCustomerPropertyChanged(() => StateProvinces);
                // Tries a Description match first and falls back to a Code match. For example, a
                // stored value "X1" that equals no description but does equal a code still selects
                // that entry. With neither match the result is null.
                StateProvince = LocationStaticData.Instance().StateProvinces
                    .FirstOrDefault(x => x.Description == Customer.StateProvince)
                    ?? LocationStaticData.Instance().StateProvinces.FirstOrDefault(x => x.Code == Customer.StateProvince);

                // Uses the same Description-then-Code fallback as the state lookup. Assigning
                // Country also raises StateProvinces through its setter.
                Country = LocationStaticData.Instance().Countries
                            .FirstOrDefault(x => x.Description == Customer.Country)
                            ?? LocationStaticData.Instance().Countries.FirstOrDefault(x => x.Code == Customer.Country);
                // The assignments above went through property setters. This clears the
                // customer-side flag so that simply loading the record does not count as a change.
                CustomerHasChanged = false;
                // A second proxy call, chained inside the customer load. The proposed values can
                // only be filled once Customer.EntityId is known.
                var proposedCustomerChangeProxy = Factory.CreateProxy<IProposedCustomerChangeProcess>();
                SetBusy();
                proposedCustomerChangeProxy.ExceptionOccurred += AsyncExceptionOccurred;
                // A null result means no proposed change exists yet for this customer. That case
                // takes the else branch.
                proposedCustomerChangeProxy.BeginCall(
                    x => x.GetProposedCustomerChangeByCustomer(Customer.EntityId),
                    proposedCustomerChange =>
                    {
                        // The returned entity is kept so that a later save updates it in place
                        // rather than initializing a new one.
                        _proposedCustomerChange = proposedCustomerChange;

                        if (_proposedCustomerChange != null)
                        {
                            NameProposed = _proposedCustomerChange.Name;
                            Name2Proposed = _proposedCustomerChange.Name2;
                            Name3Proposed = _proposedCustomerChange.Name3;
                            Name4Proposed = _proposedCustomerChange.Name4;
                            AddressProposed = _proposedCustomerChange.Address;
                            Address2Proposed = _proposedCustomerChange.Address2;
                            Address3Proposed = _proposedCustomerChange.Address3;
                            Address4Proposed = _proposedCustomerChange.Address4;
                            Address5Proposed = _proposedCustomerChange.Address5;
                            CityProposed = _proposedCustomerChange.City;
                            // Proposed location values are stored as text. They are resolved back
                            // to lookup entries with the same Description-then-Code fallback used
                            // for the customer.
                            StateProvinceProposed = LocationStaticData.Instance().StateProvinces.FirstOrDefault(x => x.Description == _proposedCustomerChange.StateProvince) ??
                                LocationStaticData.Instance().StateProvinces.FirstOrDefault(x => x.Code == _proposedCustomerChange.StateProvince);
                            CountryProposed = LocationStaticData.Instance().Countries.FirstOrDefault(x => x.Description == _proposedCustomerChange.Country) ??
                                LocationStaticData.Instance().Countries.FirstOrDefault(x => x.Code == _proposedCustomerChange.Country);
                            PostalCodeProposed = _proposedCustomerChange.PostalCode;
                            EmailAddressProposed = _proposedCustomerChange.Email;
                            ServiceEmailAddressProposed = _proposedCustomerChange.ServiceEmailAddress;
                            RequestPermanentChange = _proposedCustomerChange.RequestPermanentChange;
                        }
                        else
                        {
                            // With no stored proposal, the proposed fields start as copies of the
                            // current customer values. Saving without edits would then submit the
                            // customer's own data. Note that Customer.Address1 maps to
                            // AddressProposed.
                            NameProposed = Customer.Name;
                            Name2Proposed = Customer.Name2;
                            Name3Proposed = Customer.Name3;
                            Name4Proposed = Customer.Name4;
                            AddressProposed = Customer.Address1;
                            Address2Proposed = Customer.Address2;
                            Address3Proposed = Customer.Address3;
                            Address4Proposed = Customer.Address4;
                            Address5Proposed = Customer.Address5;
                            CityProposed = Customer.City;
                            StateProvinceProposed = LocationStaticData.Instance().StateProvinces.FirstOrDefault(x => x.Description == Customer.StateProvince) ??
                                LocationStaticData.Instance().StateProvinces.FirstOrDefault(x => x.Code == Customer.StateProvince);
                            CountryProposed = LocationStaticData.Instance().Countries.FirstOrDefault(x => x.Description == Customer.Country) ??
                                LocationStaticData.Instance().Countries.FirstOrDefault(x => x.Code == Customer.Country);                            
                            PostalCodeProposed = Customer.PostalCode;
                            EmailAddressProposed = Customer.Email;
                            ServiceEmailAddressProposed = Customer.ServiceEmailAddress;
                        }
                        
                        // Refreshes the proposed state list after CountryProposed has been set.
                        // The CountryProposed setter already raised it once.
                        RaiseCustomerPropertyChanged(() => StateProvincesProposed);

                        // Every proposed setter above set the dirty flag. Resetting it here means
                        // only user edits made after loading enable Save.
                        _proposedCustomerChangeHasChanged = false;
                        // The flag changed without a setter being called, so SaveCommand has to be
                        // raised directly for its can-execute state to update.
                        RaisePropertyChanged(() => SaveCommand);
                        SetIdle();
                    });
            }));
        }

        #endregion
        /// <summary>
        /// Hides the base Initialize. It sets IsEditable before handing the optional callback to
        /// the base, where the customer-id constructor passes its load sequence.
        /// </summary>
        protected void Initialize(
            Action callback = null)
        {
            IsEditable = true;
            base.Initialize(callback);
        }

        /// <summary>
        /// Set to true by Initialize and never changed elsewhere in this class.
        /// </summary>
        public bool IsEditable { get; set; }
        
        #region Non Proposed Properties
        #region Name2
        /// <summary>
        /// The non-proposed setters store the value unchanged, with no trimming, and raise through
        /// the customer path. They therefore leave the proposed dirty flag alone.
        /// </summary>
        public string Name2
        {
            get
            {
                return _name2;
            }
            set
            {
                _name2 = value;
                RaiseCustomerPropertyChanged(() => Name2);
            }
        }
        #endregion
        #region Name3
        public string Name3
        {
            get
            {
                return _name3;
            }
            set
            {
                _name3 = value;
                RaiseCustomerPropertyChanged(() => Name3);
            }
        }
        #endregion
        #region Name4
        public string Name4
        {
            get
            {
                return _name4;
            }
            set
            {
                _name4 = value;
                RaiseCustomerPropertyChanged(() => Name4);
            }
        }
        #endregion
        #region Address3
        public string Address3
        {
            get
            {
                return _address3;
            }
            set
            {
                _address3 = value;
                RaiseCustomerPropertyChanged(() => Address3);
            }
        }
        #endregion
        #region Address4
        public string Address4
        {
            get
            {
                return _address4;
            }
            set
            {
                _address4 = value;
                RaiseCustomerPropertyChanged(() => Address4);
            }
        }
        #endregion
        #region Address5
        public string Address5
        {
            get
            {
                return _address5;
            }
            set
            {
                _address5 = value;
                RaiseCustomerPropertyChanged(() => Address5);
            }
        }
       
        #endregion
        #region StateProvince
        /// <summary>
        /// Holds a lookup entry, not text. The load callback resolves it from
        /// Customer.StateProvince.
        /// </summary>
        public IStateProvince StateProvince
        {
            get
            {
                return _stateProvince;
            }
            set
            {
                _stateProvince = value;
                RaiseCustomerPropertyChanged(() => StateProvince);
            }
        }
        public IEnumerable<IStateProvince> StateProvinces
        {
            get
            {
                // Rebuilt on each read, filtered to the current Country and sorted by description.
                // The filter compares the Country values directly with ==, while
                // StateProvincesProposed compares by Code.
                return LocationStaticData.Instance().StateProvinces.Where(x => x.Country == Country).OrderBy(x => x.Description);
            }
        }
        #endregion
        #region Country
        /// <summary>
        /// Besides itself, the setter raises StateProvinces so that the dependent list re-queries
        /// for the new country.
        /// </summary>
        public ICountry Country
        {
            get
            {
                return _country;
            }
            set
            {
                _country = value;
                RaiseCustomerPropertyChanged(() => Country);
                RaiseCustomerPropertyChanged(() => StateProvinces);
            }
        }
        /// <summary>
        /// Returns the shared lookup list as is, without filtering or sorting.
        /// </summary>
        public IEnumerable<ICountry> Countries
        {
            get
            {
                return LocationStaticData.Instance().Countries;
            }
        }
        #endregion
        #region EmailAddress
        public string EmailAddress
        {
            get
            {
                return _emailAddress;
            }
            set
            {
                _emailAddress = value;
                // Unlike the other non-proposed properties, this goes through the proposed-change
                // path. Setting it therefore marks the proposed change dirty and re-evaluates
                // SaveCommand.
                RaiseProposedCustomerChangePropertyChanged(() => EmailAddress);
            }
        }
        #endregion
        #region ServiceEmailAddress
        public string ServiceEmailAddress
        {
            get
            {
                return _serviceEmailAddress;
            }
            set
            {
                _serviceEmailAddress = value;
                // Also sets the proposed dirty flag, the same way EmailAddress does.
                RaiseProposedCustomerChangePropertyChanged(() => ServiceEmailAddress);
            }
        }
        #endregion
        #endregion
        #region Proposed Properties
        #region NameProposed
        public string NameProposed
        {
            get
            {
                return _nameProposed;
            }
            set
            {
                // Null or empty values are stored as they are, and anything else is trimmed. For
                // example, " North Hall " is stored as "North Hall", and "" stays "". Only the
                // four name properties trim; address, city, postal code and email values are
                // stored as given.
                _nameProposed = string.IsNullOrEmpty(value) ? value : value.Trim();
                RaiseProposedCustomerChangePropertyChanged(() => NameProposed);
            }
        }
        #endregion
        #region Name2Proposed
        public string Name2Proposed
        {
            get
            {
                return _name2Proposed;
            }
            set
            {
                _name2Proposed = string.IsNullOrEmpty(value) ? value : value.Trim();
                RaiseProposedCustomerChangePropertyChanged(() => Name2Proposed);
            }
        }
        #endregion
        #region Name3Proposed
        public string Name3Proposed
        {
            get
            {
                return _name3Proposed;
            }
            set
            {
                _name3Proposed = string.IsNullOrEmpty(value) ? value : value.Trim();
                RaiseProposedCustomerChangePropertyChanged(() => Name3Proposed);
            }
        }
        #endregion
        #region Name4Proposed
        public string Name4Proposed
        {
            get
            {
                return _name4Proposed;
            }
            set
            {
                _name4Proposed = string.IsNullOrEmpty(value) ? value : value.Trim();
                RaiseProposedCustomerChangePropertyChanged(() => Name4Proposed);
            }
        }
        #endregion
        #region AddressProposed
        /// <summary>
        /// No trimming here, so surrounding spaces reach the saved entity unchanged.
        /// </summary>
        public string AddressProposed
        {
            get
            {
                return _addressProposed;
            }
            set
            {
                _addressProposed = value;
                RaiseProposedCustomerChangePropertyChanged(() => AddressProposed);
            }
        }
        #endregion
        #region Address2Proposed
        public string Address2Proposed
        {
            get
            {
                return _address2Proposed;
            }
            set
            {
                _address2Proposed = value;
                RaiseProposedCustomerChangePropertyChanged(() => Address2Proposed);
            }
        }
        #endregion
        #region Address3Proposed
        public string Address3Proposed
        {
            get
            {
                return _address3Proposed;
            }
            set
            {
                _address3Proposed = value;
                RaiseProposedCustomerChangePropertyChanged(() => Address3Proposed);
            }
        }
        #endregion
        #region Address4Proposed
        public string Address4Proposed
        {
            get
            {
                return _address4Proposed;
            }
            set
            {
                _address4Proposed = value;
                RaiseProposedCustomerChangePropertyChanged(() => Address4Proposed);
            }
        }
        #endregion
        #region Address5Proposed
        public string Address5Proposed
        {
            get
            {
                return _address5Proposed;
            }
            set
            {
                _address5Proposed = value;
                RaiseProposedCustomerChangePropertyChanged(() => Address5Proposed);
            }
        }
        #endregion
        #region CityProposed
        public string CityProposed
        {
            get
            {
                return _cityProposed;
            }
            set
            {
                _cityProposed = value;
                RaiseProposedCustomerChangePropertyChanged(() => CityProposed);
            }
        }
        #endregion
        #region StateProvinceProposed
        /// <summary>
        /// A lookup entry. Only its Description is written to the entity on save, in
        /// UpdateProposedCustomerChangeProperties.
        /// </summary>
        public IStateProvince StateProvinceProposed
        {
            get
            {
                return _stateProvinceProposed;
            }
            set
            {
                _stateProvinceProposed = value;
                RaiseProposedCustomerChangePropertyChanged(() => StateProvinceProposed);
            }
        }
        public IEnumerable<IStateProvince> StateProvincesProposed
        {
            get
            {
                // Returns null rather than an empty list when no proposed country is chosen.
                // Bindings must tolerate a null source.
                if (CountryProposed != null)
                {
                    // Matches on Country.Code, so a state whose country is a different instance
                    // with the same code is still included.
                    return LocationStaticData.Instance().StateProvinces.Where(x => x.Country.Code == CountryProposed.Code).OrderBy(x => x.Description);
                }
                else
                    return null;
            }
        }
        #endregion
        #region CountryProposed
        /// <summary>
        /// Changing the proposed country does not clear StateProvinceProposed. A previously chosen
        /// state can stay selected even if it is absent from the new list.
        /// </summary>
        public ICountry CountryProposed
        {
            get
            {
                return _countryProposed;
            }
            set
            {
                _countryProposed = value;
                RaiseProposedCustomerChangePropertyChanged(() => CountryProposed);
                // Raised through the proposed path as well, so the dirty flag gets set a second
                // time, which has no further effect.
                RaiseProposedCustomerChangePropertyChanged(() => StateProvincesProposed);
            }
        }
        #endregion
        #region PostalCodeProposed
        public string PostalCodeProposed
        {
            get
            {
                return _postalCodeProposed;
            }
            set
            {
                _postalCodeProposed = value;
                RaiseProposedCustomerChangePropertyChanged(() => PostalCodeProposed);
            }
        }
        #endregion
        #region EmailAddressProposed
        public string EmailAddressProposed
        {
            get
            {
                return _emailAddressProposed;
            }
            set
            {
                _emailAddressProposed = value;
                RaiseProposedCustomerChangePropertyChanged(() => EmailAddressProposed);
            }
        }
        #endregion
        #region ServiceEmailAddressProposed
        public string ServiceEmailAddressProposed
        {
            get
            {
                return _serviceEmailAddressProposed;
            }
            set
            {
                _serviceEmailAddressProposed = value;
                RaiseProposedCustomerChangePropertyChanged(() => ServiceEmailAddressProposed);
            }
        }
        #endregion       
        #region RequestPermanentChange
        /// <summary>
        /// Setting this alone is enough to mark the proposed change dirty and allow Save, if the
        /// view is valid.
        /// </summary>
        public bool RequestPermanentChange
        {
            get
            {
                return _requestPermanentChange;
            }
            set
            {
                _requestPermanentChange = value;
                RaiseProposedCustomerChangePropertyChanged(() => RequestPermanentChange);
            }
        }
        #endregion
        #endregion Proposed Properties
        #region Raise Property Changed
        /// <summary>
        /// The shared path for every proposed-side change. It sets the dirty flag, raises the named
        /// property, then raises SaveCommand so that SaveCanExecute is re-queried.
        /// </summary>
        protected void RaiseProposedCustomerChangePropertyChanged<TValue>(Expression<Func<TValue>> propertySelector)
        {
            _proposedCustomerChangeHasChanged = true;
            RaisePropertyChanged(propertySelector);
            // Without this raise, Save could stay disabled after the first edit, because nothing
            // else signals that the flag changed.
            RaisePropertyChanged(() => SaveCommand);
        }
        /// <summary>
        /// A string-keyed overload with the same three steps, for callers that name the property as
        /// text.
        /// </summary>
        protected void RaiseProposedCustomerChangePropertyChanged(string property)
        {
            _proposedCustomerChangeHasChanged = true;
            RaisePropertyChanged(property);
            RaisePropertyChanged(() => SaveCommand);
        }
        #endregion
        #region Save Command overrides
        /// <summary>
        /// When nothing proposed has changed, it skips the server and just closes the window.
        /// Otherwise it copies the proposed values into the entity, sends an asynchronous
        /// add/update, and closes on completion.
        /// </summary>
        protected override void SaveExecuted(object parameters)
        {
            // A completion tracker shared with Helpers.UpdateStatus. It is keyed by the proxy's
            // ToString value, marked false before the call and true in the completion callback.
            var asyncCompleted = new Dictionary<string, bool>();
            SetBusy();

            if (_proposedCustomerChangeHasChanged)
            {
                var proposedCustomerChangeProxy = Factory.CreateProxy<IProposedCustomerChangeProcess>();
                Helpers.UpdateStatus(proposedCustomerChangeProxy.ToString(), false, asyncCompleted);

                // Runs before BeginCall because the call captures _proposedCustomerChange, which
                // must already exist and hold the current values. When no entity exists yet, this
                // makes a synchronous server call.
                ApplyProposedCustomerChangeProperties();

                proposedCustomerChangeProxy.ExceptionOccurred += AsyncExceptionOccurred;
                // The exception handler is attached before the call starts, so failures during the
                // call reach AsyncExceptionOccurred.
                proposedCustomerChangeProxy.BeginCall(
                    x => x.AddUpdateProposedCustomerChange(_proposedCustomerChange),
                    () => Helpers.UpdateStatus(proposedCustomerChangeProxy.ToString(), true, asyncCompleted,
                        () =>
                        {
                            SetIdle();
                            CloseWindow();
                            // Cleared only after completion. A failed call leaves the proposed
                            // change marked dirty.
                            _proposedCustomerChangeHasChanged = false;
                        }));
            }
            else
            {
                // Also the path taken when CanSaveWithoutChange enabled Save with no edits. The
                // window closes without any server call.
                SetIdle();
                CloseWindow();
            }
        }
        
        /// <summary>
        /// Ensures an entity exists and then fills it. A missing entity is created by the server
        /// and tied to this customer before the proposed values are copied in.
        /// </summary>
        private void ApplyProposedCustomerChangeProperties()
        {
            if (_proposedCustomerChange == null)
            {
                var proposedCustomerChangeProxy = Factory.CreateProxy<IProposedCustomerChangeProcess>();
                SetBusy();
                // A blocking call, unlike the BeginCall pattern used elsewhere. SetBusy is raised
                // before it, and SetIdle is left to SaveExecuted's completion path.
                _proposedCustomerChange = proposedCustomerChangeProxy.Call(x => x.InitializeProposedCustomerChange());
                // Only the Id from Customer.EntityId is stored, linking the new proposed change to
                // the loaded customer.
                _proposedCustomerChange.CustomerId = Customer.EntityId.Id;

                UpdateProposedCustomerChangeProperties();
            }
            else
            {
                UpdateProposedCustomerChangeProperties();
            }
        }

        /// <summary>
        /// Copies every proposed property onto the entity, overwriting what was there. Lookup
        /// entries are reduced to their Description text.
        /// </summary>
        private void UpdateProposedCustomerChangeProperties()
        {
            _proposedCustomerChange.Name = NameProposed;
            _proposedCustomerChange.Name2 = Name2Proposed;
            _proposedCustomerChange.Name3 = Name3Proposed;
            _proposedCustomerChange.Name4 = Name4Proposed;
            _proposedCustomerChange.Address = AddressProposed;
            _proposedCustomerChange.Address2 = Address2Proposed;
            _proposedCustomerChange.Address3 = Address3Proposed;
            _proposedCustomerChange.Address4 = Address4Proposed;
            _proposedCustomerChange.Address5 = Address5Proposed;
            _proposedCustomerChange.City = CityProposed;
            // A null selection is written as null. Otherwise the Description is written, which the
            // load path matches first when resolving it back.
            _proposedCustomerChange.StateProvince = (StateProvinceProposed == null) ? null : StateProvinceProposed.Description;
            _proposedCustomerChange.Country = (CountryProposed == null) ? null : CountryProposed.Description;
            _proposedCustomerChange.PostalCode = PostalCodeProposed;
            _proposedCustomerChange.Email = EmailAddressProposed;
            _proposedCustomerChange.ServiceEmailAddress = ServiceEmailAddressProposed;
            _proposedCustomerChange.RequestPermanentChange = RequestPermanentChange;
        }
        /// <summary>
        /// Save is enabled when the proposed change is dirty and IsValid holds, or unconditionally
        /// when CanSaveWithoutChange is set.
        /// </summary>
        protected override bool SaveCanExecute(object parameters)
        {
            // For example, dirty = true, IsValid = false and CanSaveWithoutChange = false gives
            // false. Dirty = false with CanSaveWithoutChange = true gives true, even if validation
            // fails.
            return (_proposedCustomerChangeHasChanged && IsValid) || (CanSaveWithoutChange);
        }
        /// <summary>
        /// Set by the constructors and publicly settable. Its value at the time SaveCommand is
        /// re-queried decides whether an unedited form can be saved.
        /// </summary>
        public bool CanSaveWithoutChange { get; set; }
        #endregion
    }
    
}

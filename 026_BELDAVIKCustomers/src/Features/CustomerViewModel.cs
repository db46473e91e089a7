/*
 * Edits one customer's details in a window. Every bindable field property reads and writes a
 * single edit copy, CustomerDetailsToSave, while CustomerDetails holds a reference copy that only
 * some constructors fill. The parameterless constructor builds the shared parts: reference lists,
 * the country-to-state refresh, the Save and Cancel commands, and validation. The other two
 * constructors chain to it, load the edit copy, then reset HasChanged and watch for the first
 * edit. Save takes one of two paths depending on the user's IsSap flag: it either writes non-empty
 * fields onto the stored customer or records a proposed change.
 */
using BELDAVIK.Core.MVVM;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using BELDAVIK.WPF.MVVM;
using BELDAVIK.Customers.Service;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using Castle.Core.Logging;
using Microsoft.Practices.ServiceLocation;
using BELDAVIK.Core;
using DynamicData.Binding;
using ExpressMapper.Extensions;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using BELDAVIK.WPF.Core;
using System;
using System.Reactive.Linq;
using BELDAVIK.Customers.Dto;
using BELDAVIK.Customers.Mapping;
using DSMUtilities.Localization;
using DSMUtilities;

namespace BELDAVIK.Customers.Features
{
    public class CustomerViewModel : ValidatedViewModel
    {
        private readonly ICustomerService _customerService;
        /// <summary>
        /// Resolved from the service locator during field initialization, so a locator without an
        /// ILogger registration makes construction fail before any constructor body runs.
        /// </summary>
        private readonly ILogger _logger = ServiceLocator.Current.GetInstance<ILogger>();
        /// <summary>
        /// Gates Save together with IsValid. It starts true for a blank customer and false for a
        /// loaded one until that customer's first edit.
        /// </summary>
        private bool hasChanged;
        private bool saved;
        /// <summary>
        /// Holds only the states or provinces of the current country. It stays null until a
        /// non-empty country code has been seen.
        /// </summary>
        private IList<IStateProvince> _stateProvinces;
        private bool _canEditLocationNumber;

        /// <summary>
        /// Used on its own, this opens a blank customer. HasChanged stays true, so Save is allowed
        /// as soon as validation passes, and the location number is editable only for non-SAP
        /// users.
        /// </summary>
        public CustomerViewModel()
        {
            Title = TranslationSupport.GetText("CUSTOMER_EDIT");
            _customerService = new CustomerService();
            Countries = ReferenceData.Instance.Countries.ToList();
            CustomerDetailsToSave = new CustomerDetails();
            CanEditLocationNumber = !IsSap;

            HasChanged = true;
            // Whenever the edit copy's country code changes to a non-empty value, the state list
            // is rebuilt for that country. For code "CA", only entries whose Country.Code is "CA"
            // remain, sorted by localized description. An empty or null code leaves the previous
            // list in place. The subscription is kept in Disposables with the view model's other
            // subscriptions.
            Disposables.Add(CustomerDetailsToSave
                .WhenValueChanged(x => x.Country)
                .Where(x=> !string.IsNullOrEmpty(x))
                .Subscribe(country =>
                {
                    StateProvinces = ReferenceData.Instance.StateProvinces
                                        .Where(x => x.Country.Code == country)
                                        .OrderBy(x => x.LocalizedDescription)
                                        .ToList();
                    // Matches the stored state code against the new list. A code that belongs to
                    // another country yields null, so no state shows as selected, while the code
                    // itself stays in the edit copy.
                    StateProvince = StateProvinces.FirstOrDefault(x => x.Code == CustomerDetailsToSave?.StateProvince);
                })
                );
            // Enabled only while IsValid and HasChanged are both true. It reloads the stored
            // customer by the edit copy's location number, so the record written is the current
            // stored one, not the object the window was opened with.
            Save = new Command(() =>
             {
                 try
                 {
                     IsBusy = true;

                     var dbCustomer = _customerService.GetByLocationNumber(CustomerLocationNumber);
                     // Non-SAP users write directly. Each field is copied only when it is
                     // non-empty, so an empty input keeps the stored value instead of clearing it.
                     // Country and state are stored as descriptions converted from the edit copy's
                     // codes, and the state lookup also takes the country code.
                     if (!IsSap)
                     {
                         if (!string.IsNullOrEmpty(CustomerDetailsToSave.Name))
                             dbCustomer.Name = CustomerDetailsToSave.Name;
                         if (!string.IsNullOrEmpty(CustomerDetailsToSave.Name2))
                             dbCustomer.Name2 = CustomerDetailsToSave.Name2;
                         if (!string.IsNullOrEmpty(CustomerDetailsToSave.Name3))
                             dbCustomer.Name3 = CustomerDetailsToSave.Name3;
                         if (!string.IsNullOrEmpty(CustomerDetailsToSave.Name4))
                             dbCustomer.Name4 = CustomerDetailsToSave.Name4;
                         if (!string.IsNullOrEmpty(CustomerDetailsToSave.Address1))
                             dbCustomer.Address1 = CustomerDetailsToSave.Address1;
                         if (!string.IsNullOrEmpty(CustomerDetailsToSave.Address2))
                             dbCustomer.Address2 = CustomerDetailsToSave.Address2;
                         if (!string.IsNullOrEmpty(CustomerDetailsToSave.Address3))
                             dbCustomer.Address3 = CustomerDetailsToSave.Address3;
                         if (!string.IsNullOrEmpty(CustomerDetailsToSave.Address4))
                             dbCustomer.Address4 = CustomerDetailsToSave.Address4;
                         if (!string.IsNullOrEmpty(CustomerDetailsToSave.Address5))
                             dbCustomer.Address5 = CustomerDetailsToSave.Address5;
                         if (!string.IsNullOrEmpty(CustomerDetailsToSave.Country))
                             dbCustomer.Country = CustomerMappingExtensions.CountryDescription(CustomerDetailsToSave.Country);
                         if (!string.IsNullOrEmpty(CustomerDetailsToSave.StateProvince))
                             dbCustomer.StateProvince = CustomerMappingExtensions.StateDescription(CustomerDetailsToSave.StateProvince, CustomerDetailsToSave.Country);
                         if (!string.IsNullOrEmpty(CustomerDetailsToSave.City))
                             dbCustomer.City = CustomerDetailsToSave.City;
                         if (!string.IsNullOrEmpty(CustomerDetailsToSave.PostalCode))
                             dbCustomer.PostalCode = CustomerDetailsToSave.PostalCode;
                         if (!string.IsNullOrEmpty(CustomerDetailsToSave.ServiceEmailAddress))
                             dbCustomer.ServiceEmailAddress = CustomerDetailsToSave.ServiceEmailAddress;

                         _customerService.SaveCustomer(dbCustomer);
                     }
                     else if (!IsOutOfTerritory)
                     {
                         // SAP users inside their territory submit a proposed change instead. Any
                         // existing proposal for this customer is passed with the edits to
                         // ToProposedCustomerChange, and the result is saved. The as-cast gives
                         // null when the service returns nothing or an object of another type.
                         // Out-of-territory SAP users reach neither branch, so nothing is
                         // persisted here, yet Saved still becomes true.
                         var proposedChanges = _customerService.GetProposedCustomerChange(dbCustomer);
                         var proposedCustomerChange = CustomerDetailsToSave.ToProposedCustomerChange(proposedChanges as ProposedCustomerChange);
                         _customerService.SaveProposedCustomerChange(proposedCustomerChange);
                     }

                     // Saved is set before CloseWindow, so it already holds true when the window
                     // is closed.
                     Saved = true;
                     IsBusy = false;
                     WPFWindowManager.Instance.CloseWindow(this);
                 }
                 catch (Exception e)
                 {
                     // On failure the busy flag is cleared and the error is logged, then rethrown.
                     // Saved is left as it was and the window stays open.
                     _logger.Error("Error when saving a customer", e);
                     IsBusy = false;
                     throw;
                 }
             }, () => IsValid && HasChanged);

            // Cancel is always enabled and closes the window without saving.
            Cancel = new Command(() =>
            {
                Saved = false;
                WPFWindowManager.Instance.CloseWindow(this);
            });
            // Validation starts only after the edit copy, its country subscription and both
            // commands exist.
            StartValidationAsync();
        }

        /// <summary>
        /// Opens an existing customer. Its details are copied into the edit copy before HasChanged
        /// is reset and before the change watcher is attached, so the load itself never counts as
        /// an edit. Reversing that order would enable Save at once.
        /// </summary>
        public CustomerViewModel(ICustomer dbCustomer) : this()
        {
            CanEditLocationNumber = false;
            dbCustomer.ToDetails().Map(CustomerDetailsToSave);
            // The edit copy keeps the same instance, so this tells bindings that go through
            // CustomerDetailsToSave to reread it after the in-place copy. The wrapper properties
            // such as Name raise nothing here.
            OnPropertyChanged(nameof(CustomerDetailsToSave));
            if (IsSap)
            {
                // For SAP users, a freshly loaded stored copy becomes the reference in
                // CustomerDetails. For other users it stays null.
                CustomerDetails = _customerService.GetByLocationNumber(dbCustomer.CustomerLocationNumber).ToDetails();
            }
            HasChanged = false;
            // Take(1) means only the first property change on the edit copy matters: it sets
            // HasChanged and then the subscription completes. Nothing in this class sets
            // HasChanged back to false after the constructors.
            Disposables.Add(CustomerDetailsToSave
                .WhenAnyPropertyChanged()
                .Take(1)
                .Subscribe(data =>
                {
                    HasChanged = true;
                }));
        }

        /// <summary>
        /// Opens a ship-to customer. Out of territory, the passed details become the reference and
        /// are copied into the edit copy only when marked Updated. Otherwise the edit copy stays as
        /// the parameterless constructor created it.
        /// </summary>
        public CustomerViewModel(CustomerDetails shipToCustomer, bool outOfTerritory) : this()
        {
            CanEditLocationNumber = false;
            IsOutOfTerritory = outOfTerritory;
            if (outOfTerritory)
            {
                CustomerDetails = shipToCustomer;
                if (shipToCustomer.Updated)
                {
                    shipToCustomer.Map(CustomerDetailsToSave);
                }
            }
            else
            {
                // In territory, the stored customer is reloaded and becomes the reference. The
                // edit copy is filled from its pending proposed change when one exists, or from
                // the stored customer when none does.
                var dbCustomer = _customerService.GetByLocationNumber(shipToCustomer.CustomerLocationNumber);
                CustomerDetails = dbCustomer.ToDetails();
                var proposedChanges = _customerService.GetProposedCustomerChange(dbCustomer)?.ToDetails(dbCustomer) ?? dbCustomer.ToDetails();
                // The location number is forced to the stored customer's, so a later Save reloads
                // this same record whatever the proposal's conversion put there.
                proposedChanges.CustomerLocationNumber = dbCustomer.CustomerLocationNumber;
                proposedChanges.Map(CustomerDetailsToSave);

            }
            // As in the other constructor, this is reset after loading and before watching, so
            // Save needs a real edit.
            HasChanged = false;
            Disposables.Add(CustomerDetailsToSave
                .WhenAnyPropertyChanged()
                .Take(1)
                .Subscribe(data =>
                {
                    HasChanged = true;
                }));
        }

        /// <summary>
        /// The private setter means only the constructors and the first-edit subscription change
        /// it.
        /// </summary>
        public bool HasChanged
        {
            get { return hasChanged; }
            private set
            {
                if (Equals(hasChanged, value)) return;
                hasChanged = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Tells which command closed the window: true after Save completes, false after Cancel. It
        /// is unchanged if Save threw.
        /// </summary>
        public bool Saved
        {
            get { return saved; }
            set
            {
                if (Equals(saved, value)) return;
                saved = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Fixed at construction. Only the ship-to constructor sets it, so it is false for the
        /// other two.
        /// </summary>
        public bool IsOutOfTerritory { get; }

        /// <summary>
        /// Reread from user information on every access instead of being cached. The constructors
        /// and each Save therefore see the value current at that moment.
        /// </summary>
        public bool IsSap => Utilities.GetUserInformation().IsSap;

        public bool IsSapPrep => Utilities.GetUserInformation().IsSapPrep;

        /// <summary>
        /// Reference copy for comparison. It is null unless the SAP existing-customer path or the
        /// ship-to constructor filled it.
        /// </summary>
        public CustomerDetails CustomerDetails { get; }

        /// <summary>
        /// All field properties wrap this one object, and Save reads it. The instance never changes
        /// after construction; only its values do.
        /// </summary>
        public CustomerDetails CustomerDetailsToSave { get; }

        public IList<ICountry> Countries { get; }

        /// <summary>
        /// The setter also raises StateProvince, because the StateProvince getter searches this
        /// list and can return a different result once the list is replaced. The comparison is by
        /// reference, so a rebuilt list always notifies.
        /// </summary>
        public IList<IStateProvince> StateProvinces
        {
            get { return _stateProvinces; }
            private set
            {
                if (value == _stateProvinces) return;
                _stateProvinces = value;
                OnPropertyChanged(nameof(StateProvince));
                OnPropertyChanged();
            }
        }
        public bool CanEditLocationNumber
        {
            get { return _canEditLocationNumber; }
            set
            {
                if (Equals(_canEditLocationNumber, value)) return;
                _canEditLocationNumber = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Save uses this number to reload the stored customer. Like each string wrapper below, it
        /// forwards to the same-named member of the edit copy, and string.Equals skips the
        /// notification when the value is unchanged, including null to null.
        /// </summary>
        public string CustomerLocationNumber
        {
            get { return CustomerDetailsToSave.CustomerLocationNumber; }
            set
            {
                if (string.Equals(CustomerLocationNumber, value)) return;
                CustomerDetailsToSave.CustomerLocationNumber = value;
                OnPropertyChanged();
            }
        }

        public string Name
        {
            get { return CustomerDetailsToSave.Name; }
            set
            {
                if (string.Equals(Name, value)) return;
                CustomerDetailsToSave.Name = value;
                OnPropertyChanged();
            }
        }

        public string Name2
        {
            get { return CustomerDetailsToSave.Name2; }
            set
            {
                if (string.Equals(Name2, value)) return;
                CustomerDetailsToSave.Name2 = value;
                OnPropertyChanged();
            }
        }

        public string Name3
        {
            get { return CustomerDetailsToSave.Name3; }
            set
            {
                if (string.Equals(Name3, value)) return;
                CustomerDetailsToSave.Name3 = value;
                OnPropertyChanged();
            }
        }

        public string Name4
        {
            get { return CustomerDetailsToSave.Name4; }
            set
            {
                if (string.Equals(Name4, value)) return;
                CustomerDetailsToSave.Name4 = value;
                OnPropertyChanged();
            }
        }

        public string Address1
        {
            get { return CustomerDetailsToSave.Address1; }
            set
            {
                if (string.Equals(Address1, value)) return;
                CustomerDetailsToSave.Address1 = value;
                OnPropertyChanged();
            }
        }

        public string Address2
        {
            get { return CustomerDetailsToSave.Address2; }
            set
            {
                if (string.Equals(Address2, value)) return;
                CustomerDetailsToSave.Address2 = value;
                OnPropertyChanged();
            }
        }

        public string Address3
        {
            get { return CustomerDetailsToSave.Address3; }
            set
            {
                if (string.Equals(Address3, value)) return;
                CustomerDetailsToSave.Address3 = value;
                OnPropertyChanged();
            }
        }

        public string Address4
        {
            get { return CustomerDetailsToSave.Address4; }
            set
            {
                if (string.Equals(Address4, value)) return;
                CustomerDetailsToSave.Address4 = value;
                OnPropertyChanged();
            }
        }

        public string Address5
        {
            get { return CustomerDetailsToSave.Address5; }
            set
            {
                if (string.Equals(Address5, value)) return;
                CustomerDetailsToSave.Address5 = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Looks up the country object by the edit copy's code on each read; a code not in
        /// Countries gives null. A null value cannot be stored, since the setter reads its Code.
        /// </summary>
        public ICountry Country
        {
            get { return Countries.FirstOrDefault(x => x.Code == CustomerDetailsToSave.Country); }
            set
            {
                if (Country == value) return;
                // Stores only the code; Country is derived from it on the next read.
                CustomerDetailsToSave.Country = value.Code;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Writes the same code as Country but raises change only for CountryText. The state list
        /// is still rebuilt, because the country subscription watches the edit copy itself.
        /// </summary>
        public string CountryText
        {
            get { return CustomerDetailsToSave.Country; }
            set
            {
                if (string.Equals(CountryText, value)) return;
                CustomerDetailsToSave.Country = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Returns null while no state list exists or the stored code is not in it. Like Country's
        /// setter, this one stores only the code and needs a non-null value.
        /// </summary>
        public IStateProvince StateProvince
        {
            get { return StateProvinces?.FirstOrDefault(x => x.Code == CustomerDetailsToSave?.StateProvince); }
            set
            {
                if (StateProvince == value) return;
                CustomerDetailsToSave.StateProvince = value.Code;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Free-text counterpart that writes the same state code as StateProvince and raises change
        /// only for itself.
        /// </summary>
        public string StateProvinceText
        {
            get { return CustomerDetailsToSave.StateProvince; }
            set
            {
                if (string.Equals(StateProvinceText, value)) return;
                CustomerDetailsToSave.StateProvince = value;
                OnPropertyChanged();
            }
        }

        public string City
        {
            get { return CustomerDetailsToSave.City; }
            set
            {
                if (string.Equals(City, value)) return;
                CustomerDetailsToSave.City = value;
                OnPropertyChanged();
            }
        }

        public string PostalCode
        {
            get { return CustomerDetailsToSave.PostalCode; }
            set
            {
                if (string.Equals(PostalCode, value)) return;
                CustomerDetailsToSave.PostalCode = value;
                OnPropertyChanged();
            }
        }

        public string ServiceEmailAddress
        {
            get { return CustomerDetailsToSave.ServiceEmailAddress; }
            set
            {
                if (string.Equals(ServiceEmailAddress, value)) return;
                CustomerDetailsToSave.ServiceEmailAddress = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Kept on the edit copy. Save's direct-write branch does not copy it; only the
        /// proposed-change branch passes the whole edit copy on.
        /// </summary>
        public bool RequestPermanentChange
        {
            get { return CustomerDetailsToSave.RequestPermanentChange; }
            set
            {
                if (Equals(RequestPermanentChange, value)) return;
                CustomerDetailsToSave.RequestPermanentChange = value;
                OnPropertyChanged();
            }
        }

        public ICommand Save { get; }
        public ICommand Cancel { get; }
    }
}

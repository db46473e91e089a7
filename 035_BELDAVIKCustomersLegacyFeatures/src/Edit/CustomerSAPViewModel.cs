/*
 * Edits a customer's extra SAP name, address and email fields alongside a parallel set of proposed
 * values that are saved to a service as a proposed customer change. The customer-id constructor
 * loads the customer, copies its fields into the current-value properties, then asynchronously
 * fetches any existing proposed change and seeds the proposed properties from it or, when none
 * exists, from the customer. Every proposed setter goes through
 * RaiseProposedCustomerChangePropertyChanged, which sets a shared dirty flag and re-queries
 * SaveCommand. The load callback clears that flag after seeding. SaveExecuted calls the service
 * only while the flag is set, first creating a new change record if none was loaded.
 */
using VALTEMEX.Client.BELDAVIK.Business;
using DSMUtilities;
using FluentValidation;
using FluentValidation.Validators;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.WPF.Core.DataModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Windows.Input;

namespace BELDAVIK.Customers.Legacy.Features.Edit
{
  public class CustomerSAPViewModel : CustomerViewModel
  {
    /// <summary>
    /// Set by every proposed-property setter through RaiseProposedCustomerChangePropertyChanged and
    /// cleared after loading and after a successful save; SaveExecuted and SaveCanExecute read it
    /// to decide whether there is anything to send.
    /// </summary>
    private bool _proposedCustomerChangeHasChanged;
    /// <summary>
    /// Holds the proposed change fetched for the customer, or null if the service returned none;
    /// ApplyProposedCustomerChangeProperties replaces a null with a freshly initialized record
    /// before saving.
    /// </summary>
    private IProposedCustomerChange _proposedCustomerChange;

    /// <summary>
    /// Runs Initialize with no load callback, so all properties start empty and saving requires a
    /// change.
    /// </summary>
    public CustomerSAPViewModel()
    {
      this.Initialize(null);
      this.CanSaveWithoutChange = false;
    }

    /// <summary>
    /// Sets the flag before Initialize runs, unlike the parameterless constructor, which sets it
    /// afterwards.
    /// </summary>
    public CustomerSAPViewModel(bool canSaveWithoutChange)
    {
      this.CanSaveWithoutChange = canSaveWithoutChange;
      this.Initialize(null);
    }

    /// <summary>
    /// The chained constructor runs first and sets CanSaveWithoutChange to false, so this
    /// assignment replaces that value.
    /// </summary>
    public CustomerSAPViewModel(string customerId, bool notRequiresChangeToSave)
      : this(customerId)
    {
      this.CanSaveWithoutChange = notRequiresChangeToSave;
    }

    public CustomerSAPViewModel(string customerId)
    {
      this.CanSaveWithoutChange = false;
      this.IDIsEditable = false;
      // Busy is set before Initialize so the view shows work in progress while the customer loads;
      // the nested proposed-change call sets busy again and clears it with SetIdle in its own
      // callback.
      this.SetBusy();
      this.Initialize(() => this.LoadCustomer(customerId, () =>
      {
        this.Name2 = this.Customer.Name2;
        this.Name3 = this.Customer.Name3;
        this.Name4 = this.Customer.Name4;
        this.Address3 = this.Customer.Address3;
        this.Address4 = this.Customer.Address4;
        this.Address5 = this.Customer.Address5;
        this.EmailAddress = this.Customer.Email;
        this.ServiceEmailAddress = this.Customer.ServiceEmailAddress;
        // State and country are matched first by Description and then by Code, so a value stored
        // as a code still resolves; if neither matches, the property becomes null.
        this.RaiseCustomerPropertyChanged<IEnumerable<IStateProvince>>(() => this.StateProvinces);
        IStateProvince currentStateProvince = DSMUtilities.ReferenceData.Instance.StateProvinces.FirstOrDefault<IStateProvince>(x => x.Description == this.Customer.StateProvince);
        if (currentStateProvince == null)
          currentStateProvince = DSMUtilities.ReferenceData.Instance.StateProvinces.FirstOrDefault<IStateProvince>(x => x.Code == this.Customer.StateProvince);
        // Country is assigned before StateProvince because the Country setter refreshes the
        // StateProvinces list that the selected province must belong to.
        this.Country = DSMUtilities.ReferenceData.Instance.Countries.FirstOrDefault<ICountry>(x => x.Description == this.Customer.Country) ?? DSMUtilities.ReferenceData.Instance.Countries.FirstOrDefault<ICountry>(x => x.Code == this.Customer.Country);
        this.StateProvince = currentStateProvince;
        // Reset after the setters above have run, so that values copied from the loaded customer
        // are not treated as user edits.
        this.CustomerHasChanged = false;
        IProxy<IProposedCustomerChangeProcess> proxy = this.Factory.CreateProxy<IProposedCustomerChangeProcess>();
        this.SetBusy();
        // Exceptions from the asynchronous call are routed to AsyncExceptionOccurred instead of
        // surfacing in this callback.
        proxy.ExceptionOccurred += new EventHandler<VALTEMEX.Core.EventArgs<Exception>>(this.AsyncExceptionOccurred);
        proxy.BeginCall<IProposedCustomerChange>(x => x.GetProposedCustomerChangeByCustomer(this.Customer.EntityId), proposedCustomerChange =>
        {
          // A null result means the customer has no stored proposed change yet, which selects the
          // branch that seeds proposed values from the customer itself.
          this._proposedCustomerChange = proposedCustomerChange;
          if (this._proposedCustomerChange != null)
          {
            this.NameProposed = this._proposedCustomerChange.Name;
            this.Name2Proposed = this._proposedCustomerChange.Name2;
            this.Name3Proposed = this._proposedCustomerChange.Name3;
            this.Name4Proposed = this._proposedCustomerChange.Name4;
            this.AddressProposed = this._proposedCustomerChange.Address;
            this.Address2Proposed = this._proposedCustomerChange.Address2;
            this.Address3Proposed = this._proposedCustomerChange.Address3;
            this.Address4Proposed = this._proposedCustomerChange.Address4;
            this.Address5Proposed = this._proposedCustomerChange.Address5;
            this.CityProposed = this._proposedCustomerChange.City;
            IStateProvince stateProvince = DSMUtilities.ReferenceData.Instance.StateProvinces.FirstOrDefault<IStateProvince>(x => x.Description == this._proposedCustomerChange.StateProvince);
            if (stateProvince == null)
              stateProvince = DSMUtilities.ReferenceData.Instance.StateProvinces.FirstOrDefault<IStateProvince>(x => x.Code == this._proposedCustomerChange.StateProvince);
            this.StateProvinceProposed = stateProvince;
            this.CountryProposed = DSMUtilities.ReferenceData.Instance.Countries.FirstOrDefault<ICountry>(x => x.Description == this._proposedCustomerChange.Country) ?? DSMUtilities.ReferenceData.Instance.Countries.FirstOrDefault<ICountry>(x => x.Code == this._proposedCustomerChange.Country);
            this.PostalCodeProposed = this._proposedCustomerChange.PostalCode;
            this.EmailAddressProposed = this._proposedCustomerChange.Email;
            this.ServiceEmailAddressProposed = this._proposedCustomerChange.ServiceEmailAddress;
            // RequestPermanentChange is copied only from an existing change; the customer branch
            // leaves it at its current value.
            this.RequestPermanentChange = this._proposedCustomerChange.RequestPermanentChange;
          }
          else
          {
            this.NameProposed = this.Customer.Name;
            this.Name2Proposed = this.Customer.Name2;
            this.Name3Proposed = this.Customer.Name3;
            this.Name4Proposed = this.Customer.Name4;
            this.AddressProposed = this.Customer.Address1;
            this.Address2Proposed = this.Customer.Address2;
            this.Address3Proposed = this.Customer.Address3;
            this.Address4Proposed = this.Customer.Address4;
            this.Address5Proposed = this.Customer.Address5;
            this.CityProposed = this.Customer.City;
            IStateProvince stateProvince = DSMUtilities.ReferenceData.Instance.StateProvinces.FirstOrDefault<IStateProvince>(x => x.Description == this.Customer.StateProvince);
            if (stateProvince == null)
              stateProvince = DSMUtilities.ReferenceData.Instance.StateProvinces.FirstOrDefault<IStateProvince>(x => x.Code == this.Customer.StateProvince);
            this.StateProvinceProposed = stateProvince;
            this.CountryProposed = DSMUtilities.ReferenceData.Instance.Countries.FirstOrDefault<ICountry>(x => x.Description == this.Customer.Country) ?? DSMUtilities.ReferenceData.Instance.Countries.FirstOrDefault<ICountry>(x => x.Code == this.Customer.Country);
            this.PostalCodeProposed = this.Customer.PostalCode;
            this.EmailAddressProposed = this.Customer.Email;
            this.ServiceEmailAddressProposed = this.Customer.ServiceEmailAddress;
          }
          this.RaiseCustomerPropertyChanged<IEnumerable<IStateProvince>>(() => this.StateProvincesProposed);
          // Every proposed setter above set the dirty flag, so it is cleared here; otherwise Save
          // would be enabled for values the user never edited.
          this._proposedCustomerChangeHasChanged = false;
          // SaveCommand is raised again after the flag reset so its CanExecute is re-evaluated
          // against the cleared state.
          this.RaisePropertyChanged<ICommand>(() => this.SaveCommand);
          this.SetIdle();
        }, null);
      }));
    }

    /// <summary>
    /// Sets IsEditable before handing the optional load callback to the base Initialize.
    /// </summary>
    protected void Initialize(Action callback = null)
    {
      this.IsEditable = true;
      base.Initialize(callback);
    }

    #region Properties

    /// <summary>
    /// Computed on each read from the current user information. It returns false when no user
    /// information is available, and the comparison ignores case.
    /// </summary>
    public bool IsSapPrep
    {
      get
      {
        UserInformation userInformation = DSMUtilities.Utilities.GetUserInformation();
        return userInformation != null && userInformation.SapUserType.Equals("SAP Preparation", StringComparison.OrdinalIgnoreCase);
      }
    }

    /// <summary>
    /// Set to true by Initialize on every construction path.
    /// </summary>
    public bool IsEditable { get; set; }

    private string _name2;
    public string Name2
    {
      get { return this._name2; }
      set
      {
        this._name2 = value;
        this.RaiseCustomerPropertyChanged<string>(() => this.Name2);
      }
    }

    private string _name3;
    public string Name3
    {
      get { return this._name3; }
      set
      {
        this._name3 = value;
        this.RaiseCustomerPropertyChanged<string>(() => this.Name3);
      }
    }

    private string _name4;
    public string Name4
    {
      get { return this._name4; }
      set
      {
        this._name4 = value;
        this.RaiseCustomerPropertyChanged<string>(() => this.Name4);
      }
    }

    private string _nameProposed;
    public string NameProposed
    {
      get { return this._nameProposed; }
      set
      {
        this._nameProposed = value;
        this.RaiseProposedCustomerChangePropertyChanged<string>(() => this.NameProposed);
      }
    }

    private string _name2Proposed;
    public string Name2Proposed
    {
      get { return this._name2Proposed; }
      set
      {
        this._name2Proposed = value;
        this.RaiseProposedCustomerChangePropertyChanged<string>(() => this.Name2Proposed);
      }
    }

    private string _name3Proposed;
    public string Name3Proposed
    {
      get { return this._name3Proposed; }
      set
      {
        this._name3Proposed = value;
        this.RaiseProposedCustomerChangePropertyChanged<string>(() => this.Name3Proposed);
      }
    }

    private string _name4Proposed;
    public string Name4Proposed
    {
      get { return this._name4Proposed; }
      set
      {
        this._name4Proposed = value;
        this.RaiseProposedCustomerChangePropertyChanged<string>(() => this.Name4Proposed);
      }
    }

    private string _address3;
    public string Address3
    {
      get { return this._address3; }
      set
      {
        this._address3 = value;
        this.RaiseCustomerPropertyChanged<string>(() => this.Address3);
      }
    }

    private string _address4;
    public string Address4
    {
      get { return this._address4; }
      set
      {
        this._address4 = value;
        this.RaiseCustomerPropertyChanged<string>(() => this.Address4);
      }
    }

    private string _address5;
    public string Address5
    {
      get { return this._address5; }
      set
      {
        this._address5 = value;
        this.RaiseCustomerPropertyChanged<string>(() => this.Address5);
      }
    }

    private string _addressProposed;
    public string AddressProposed
    {
      get { return this._addressProposed; }
      set
      {
        this._addressProposed = value;
        this.RaiseProposedCustomerChangePropertyChanged<string>(() => this.AddressProposed);
      }
    }

    private string _address2Proposed;
    public string Address2Proposed
    {
      get { return this._address2Proposed; }
      set
      {
        this._address2Proposed = value;
        this.RaiseProposedCustomerChangePropertyChanged<string>(() => this.Address2Proposed);
      }
    }

    private string _address3Proposed;
    public string Address3Proposed
    {
      get { return this._address3Proposed; }
      set
      {
        this._address3Proposed = value;
        this.RaiseProposedCustomerChangePropertyChanged<string>(() => this.Address3Proposed);
      }
    }

    private string _address4Proposed;
    public string Address4Proposed
    {
      get { return this._address4Proposed; }
      set
      {
        this._address4Proposed = value;
        this.RaiseProposedCustomerChangePropertyChanged<string>(() => this.Address4Proposed);
      }
    }

    private string _address5Proposed;
    public string Address5Proposed
    {
      get { return this._address5Proposed; }
      set
      {
        this._address5Proposed = value;
        this.RaiseProposedCustomerChangePropertyChanged<string>(() => this.Address5Proposed);
      }
    }

    private string _cityProposed;
    public string CityProposed
    {
      get { return this._cityProposed; }
      set
      {
        this._cityProposed = value;
        this.RaiseProposedCustomerChangePropertyChanged<string>(() => this.CityProposed);
      }
    }

    private IStateProvince _stateProvince;
    public IStateProvince StateProvince
    {
      get { return this._stateProvince; }
      set
      {
        this._stateProvince = value;
        this.RaiseCustomerPropertyChanged<IStateProvince>(() => this.StateProvince);
      }
    }

    /// <summary>
    /// Filters the reference provinces to those of Country and sorts them by localized description.
    /// Because == on interface-typed values compares references, a province matches only when its
    /// Country is the same instance as this.Country.
    /// </summary>
    public IEnumerable<IStateProvince> StateProvinces
    {
      get
      {
        return DSMUtilities.ReferenceData.Instance.StateProvinces.Where<IStateProvince>(x => x.Country == this.Country).OrderBy<IStateProvince, string>(x => x.LocalizedDescription);
      }
    }

    private IStateProvince _stateProvinceProposed;
    public IStateProvince StateProvinceProposed
    {
      get { return this._stateProvinceProposed; }
      set
      {
        this._stateProvinceProposed = value;
        this.RaiseProposedCustomerChangePropertyChanged<IStateProvince>(() => this.StateProvinceProposed);
      }
    }

    /// <summary>
    /// Returns null rather than an empty list when no proposed country is chosen. Unlike
    /// StateProvinces, it matches by country Code instead of by reference.
    /// </summary>
    public IEnumerable<IStateProvince> StateProvincesProposed
    {
      get
      {
        if (this.CountryProposed != null)
          return DSMUtilities.ReferenceData.Instance.StateProvinces.Where<IStateProvince>(x => x.Country.Code == this.CountryProposed.Code).OrderBy<IStateProvince, string>(x => x.LocalizedDescription);
        return null;
      }
    }

    private ICountry _countryProposed;
    public ICountry CountryProposed
    {
      get { return this._countryProposed; }
      set
      {
        this._countryProposed = value;
        this.RaiseProposedCustomerChangePropertyChanged<ICountry>(() => this.CountryProposed);
        // A country change refreshes the province list, but StateProvinceProposed is not cleared,
        // so a province from the previous country stays selected until the user changes it.
        this.RaiseProposedCustomerChangePropertyChanged<IEnumerable<IStateProvince>>(() => this.StateProvincesProposed);
      }
    }

    private ICountry _country;
    public ICountry Country
    {
      get { return this._country; }
      set
      {
        this._country = value;
        this.RaiseCustomerPropertyChanged<ICountry>(() => this.Country);
        this.RaiseCustomerPropertyChanged<IEnumerable<IStateProvince>>(() => this.StateProvinces);
      }
    }

    /// <summary>
    /// Returns the full reference country list unfiltered; both Country and CountryProposed are
    /// chosen from it.
    /// </summary>
    public IEnumerable<ICountry> Countries
    {
      get
      {
        return DSMUtilities.ReferenceData.Instance.Countries;
      }
    }

    private string _postalCodeProposed;
    public string PostalCodeProposed
    {
      get { return this._postalCodeProposed; }
      set
      {
        this._postalCodeProposed = value;
        this.RaiseProposedCustomerChangePropertyChanged<string>(() => this.PostalCodeProposed);
      }
    }

    /// <summary>
    /// The setter raises through the proposed-change path, so assigning EmailAddress also sets the
    /// proposed dirty flag; during load, the flag reset at the end of the proposed callback clears
    /// it.
    /// </summary>
    private string _emailAddress;
    public string EmailAddress
    {
      get { return this._emailAddress; }
      set
      {
        this._emailAddress = value;
        this.RaiseProposedCustomerChangePropertyChanged<string>(() => this.EmailAddress);
      }
    }

    private string _serviceEmailAddress;
    public string ServiceEmailAddress
    {
      get { return this._serviceEmailAddress; }
      set
      {
        this._serviceEmailAddress = value;
        this.RaiseProposedCustomerChangePropertyChanged<string>(() => this.ServiceEmailAddress);
      }
    }

    private string _emailAddressProposed;
    public string EmailAddressProposed
    {
      get { return this._emailAddressProposed; }
      set
      {
        this._emailAddressProposed = value;
        this.RaiseProposedCustomerChangePropertyChanged<string>(() => this.EmailAddressProposed);
      }
    }

    private string _serviceEmailAddressProposed;
    public string ServiceEmailAddressProposed
    {
      get { return this._serviceEmailAddressProposed; }
      set
      {
        this._serviceEmailAddressProposed = value;
        this.RaiseProposedCustomerChangePropertyChanged<string>(() => this.ServiceEmailAddressProposed);
      }
    }

    /// <summary>
    /// Stored on the proposed change as-is by UpdateProposedCustomerChangeProperties, without any
    /// transformation.
    /// </summary>
    private bool _requestPermanentChange;
    public bool RequestPermanentChange
    {
      get { return this._requestPermanentChange; }
      set
      {
        this._requestPermanentChange = value;
        this.RaiseProposedCustomerChangePropertyChanged<bool>(() => this.RequestPermanentChange);
      }
    }

    /// <summary>
    /// Marks the proposed change as dirty before notifying, so the SaveCommand notification that
    /// follows sees the updated flag when CanExecute is re-queried.
    /// </summary>
    protected void RaiseProposedCustomerChangePropertyChanged<TValue>(Expression<Func<TValue>> propertySelector)
    {
      this._proposedCustomerChangeHasChanged = true;
      this.RaisePropertyChanged<TValue>(propertySelector);
      this.RaisePropertyChanged<ICommand>(() => this.SaveCommand);
    }

    /// <summary>
    /// Uses a property name instead of an expression and has the same effects as the overload
    /// above, including setting the dirty flag.
    /// </summary>
    protected void RaiseProposedCustomerChangePropertyChanged(string property)
    {
      this._proposedCustomerChangeHasChanged = true;
      this.RaisePropertyChanged(property);
      this.RaisePropertyChanged<ICommand>(() => this.SaveCommand);
    }

    /// <summary>
    /// When CanSaveWithoutChange lets Save run with no proposed edits, the else branch closes the
    /// window without any service call. The dictionary collects status entries keyed by the proxy's
    /// string form, passed to Helpers.UpdateStatus.
    /// </summary>
    protected override void SaveExecuted(object parameters)
    {
      var updateStatus = new Dictionary<string, bool>();
      this.SetBusy();

      if (this._proposedCustomerChangeHasChanged)
      {
        var proxy = this.Factory.CreateProxy<IProposedCustomerChangeProcess>();
        // The entry is recorded as not done before the synchronous Call. It is then recorded as
        // done afterwards, together with the callback that clears busy, closes the window and
        // resets the dirty flag.
        Helpers.UpdateStatus(proxy.ToString(), false, updateStatus, null);
        // The record must exist and hold the current proposed values before it is passed to
        // AddUpdateProposedCustomerChange.
        this.ApplyProposedCustomerChangeProperties();
        proxy.Call<IProposedCustomerChange>(x => x.AddUpdateProposedCustomerChange(this._proposedCustomerChange));
        Helpers.UpdateStatus(proxy.ToString(), true, updateStatus, () =>
        {
          this.SetIdle();
          this.CloseWindow();
          this._proposedCustomerChangeHasChanged = false;
        });
      }
      else
      {
        this.SetIdle();
        this.CloseWindow();
      }
    }

    /// <summary>
    /// Ensures a proposed-change record exists and then copies the current proposed values into it,
    /// whether the record was loaded or newly created.
    /// </summary>
    private void ApplyProposedCustomerChangeProperties()
    {
      if (this._proposedCustomerChange == null)
      {
        var proxy = this.Factory.CreateProxy<IProposedCustomerChangeProcess>();
        this.SetBusy();
        // A new record comes from the service's InitializeProposedCustomerChange and is then tied
        // to the loaded customer through its entity id, so Customer must already be loaded.
        this._proposedCustomerChange = proxy.Call(x => x.InitializeProposedCustomerChange());
        this._proposedCustomerChange.CustomerId = this.Customer.EntityId.Id;
        this.UpdateProposedCustomerChangeProperties();
      }
      else
      {
        this.UpdateProposedCustomerChangeProperties();
      }
    }

    /// <summary>
    /// Name fields are trimmed, and a null stays null through the ?. operator. Address, city,
    /// postal code and email fields are copied untrimmed.
    /// </summary>
    private void UpdateProposedCustomerChangeProperties()
    {
      this._proposedCustomerChange.Name = this.NameProposed?.Trim();
      this._proposedCustomerChange.Name2 = this.Name2Proposed?.Trim();
      this._proposedCustomerChange.Name3 = this.Name3Proposed?.Trim();
      this._proposedCustomerChange.Name4 = this.Name4Proposed?.Trim();
      this._proposedCustomerChange.Address = this.AddressProposed;
      this._proposedCustomerChange.Address2 = this.Address2Proposed;
      this._proposedCustomerChange.Address3 = this.Address3Proposed;
      this._proposedCustomerChange.Address4 = this.Address4Proposed;
      this._proposedCustomerChange.Address5 = this.Address5Proposed;
      this._proposedCustomerChange.City = this.CityProposed;
      // State and country are stored by Description, which is the form the load code tries first
      // when matching them back. A null selection is stored as null.
      this._proposedCustomerChange.StateProvince = this.StateProvinceProposed == null ? null : this.StateProvinceProposed.Description;
      this._proposedCustomerChange.Country = this.CountryProposed == null ? null : this.CountryProposed.Description;
      this._proposedCustomerChange.PostalCode = this.PostalCodeProposed;
      this._proposedCustomerChange.Email = this.EmailAddressProposed;
      this._proposedCustomerChange.ServiceEmailAddress = this.ServiceEmailAddressProposed;
      this._proposedCustomerChange.RequestPermanentChange = this.RequestPermanentChange;
    }

    /// <summary>
    /// Returns true only when the proposed change is both dirty and valid; in every other case it
    /// defers to CanSaveWithoutChange. For example, an edited but invalid form is still saveable
    /// when CanSaveWithoutChange is true, and an unedited valid form is not saveable when it is
    /// false.
    /// </summary>
    protected override bool SaveCanExecute(object parameters)
    {
      if (!this._proposedCustomerChangeHasChanged || !this.IsValid)
        return this.CanSaveWithoutChange;
      return true;
    }

    /// <summary>
    /// Chosen by the constructor overloads; it decides whether Save is enabled when no proposed
    /// value has been edited or the model is invalid.
    /// </summary>
    public bool CanSaveWithoutChange { get; set; }

    #endregion Properties
  }
  #region Validation

  /// <summary>
  /// Supplies validation for the view model by inheriting the rules of the generic
  /// CustomerSAPValidation base; it adds no rules of its own.
  /// </summary>
  public class CustomerSAPViewModelValidation : CustomerSAPValidation<CustomerSAPViewModel>
  {
    public CustomerSAPViewModelValidation()
    {
    }
  }
  #endregion Validation
 }

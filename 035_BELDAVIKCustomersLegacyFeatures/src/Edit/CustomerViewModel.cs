/*
 * Drives a window that creates or edits one customer through asynchronous ICustomerProcess proxy
 * calls. A constructor starts loading either a blank customer or an existing one by location
 * number. Loaded values are copied into trimmed, change-tracked properties, and any edit marks the
 * form changed. Changing the location number starts a background existence check. Saving copies
 * the fields back onto the loaded ICustomer, sends it, and closes the window. Cancel and proxy
 * errors also close the window.
 */
using System;
using System.Linq.Expressions;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using VALTEMEX.WPF.Core;
using VALTEMEX.WPF.Core.DataModels;
using System.Windows.Input;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.Core.Common;
using DSMUtilities;

namespace BELDAVIK.Customers.Legacy.Features.Edit
{
    public class CustomerViewModel : DSMBaseViewModel
    {
        protected readonly IProxyFactory Factory;

        /// <summary>
        /// New-customer mode: the location number can be typed, and saving depends on the existence
        /// check.
        /// </summary>
        public CustomerViewModel()
        {
            Factory = Proxy.Current.Factory;

            SaveCommand = new DelegateCommand(SaveExecuted, SaveCanExecute);
            CancelCommand = new DelegateCommand(CancelExecuted);
            IDIsEditable = true;
            
            Initialize(() =>
            {
                LoadNewCustomer(() => { });
            });
        }

        /// <summary>
        /// Edit mode: IDIsEditable is false, so SaveExecuted skips the existence check and saves
        /// straight away.
        /// </summary>
        public CustomerViewModel(string customerId)
        {
            Factory = Proxy.Current.Factory;

            SaveCommand = new DelegateCommand(SaveExecuted, SaveCanExecute);
            CancelCommand = new DelegateCommand(CancelExecuted);

            IDIsEditable = false;           

            Initialize(() =>
            {
                LoadCustomer(customerId, () => { });
            });
        }

        /// <summary>
        /// The callback only starts an asynchronous load, so the reset to unchanged here runs
        /// before the data arrives. The load's own completion handler resets it again.
        /// </summary>
        protected void Initialize(Action callback = null)
        {
            SetBusy();

            if (callback != null)
            {
                callback();
            }

            CustomerHasChanged = false;
        }

        public bool IDIsEditable { get; set; }

        #region Customer Exist

        /// <summary>
        /// Cached result of the most recent existence check that still matched the typed location
        /// number.
        /// </summary>
        private bool _customerExists;

        /// <summary>
        /// The location number that _customerExists belongs to. Save compares it with the current
        /// number so a stale answer is not trusted.
        /// </summary>
        private string _checkedLocationNumber;

        public bool CustomerExists
        {
            get
            {
                return _customerExists;
            }
            private set
            {
                _customerExists = value;
                RaisePropertyChanged(() => CustomerExists);
            }
        }

        /// <summary>
        /// Does nothing when the number is null or empty, so CustomerExists and
        /// _checkedLocationNumber keep their last values.
        /// </summary>
        private void UpdateCustomerExists()
        {
            var proxy = Factory.CreateProxy<ICustomerProcess>();

            if (!String.IsNullOrEmpty(CustomerLocationNumber))
            {

                SetBusy();
                proxy.ExceptionOccurred += AsyncExceptionOccurred;
                // The result is used to block saving a new customer whose location number is
                // already taken. A reply for a number that has since changed is ignored.
                var locationNumber = CustomerLocationNumber;
                proxy.BeginCall(x => x.GetCustomerExistsByLocationNumber(locationNumber), customerExists =>
                {
                    if (locationNumber == CustomerLocationNumber)
                    {
                        CustomerExists = customerExists;
                        _checkedLocationNumber = locationNumber;
                    }
                    SetIdle();
                });
            }
        }


        #endregion

        #region Customer Has Changed

        private bool _customerHasChanged;

        /// <summary>
        /// Setting this only raises a change for SaveCommand, so bindings refresh and
        /// SaveCanExecute, which reads this flag, can be re-evaluated.
        /// </summary>
        protected bool CustomerHasChanged
        {
            get
            {
                return _customerHasChanged;
            }
            set
            {
                _customerHasChanged = value;
                RaisePropertyChanged(() => SaveCommand);
            }
        }

        #endregion

        #region Customer

        /// <summary>
        /// Loads a blank customer from the server but copies no fields, so the form starts empty.
        /// </summary>
        protected void LoadNewCustomer(Action callback = null)
        {
            var proxy = Factory.CreateProxy<ICustomerProcess>();

            SetBusy();
            proxy.ExceptionOccurred += AsyncExceptionOccurred;
            proxy.BeginCall(x => x.InitializeCustomer(), customer =>
            {
                Customer = customer;
                SetIdle();
                if (callback != null)
                {
                    callback();
                }
                CustomerHasChanged = false;
            });
        }

        /// <summary>
        /// Setting each property below goes through RaiseCustomerPropertyChanged and marks the form
        /// changed. The final reset makes a freshly loaded customer count as unchanged. Setting
        /// CustomerLocationNumber also starts an existence check.
        /// </summary>
        protected void LoadCustomer(string customerId, Action callback = null)
        {
            IProxy<ICustomerProcess> proxy = Factory.CreateProxy<ICustomerProcess>();

            SetBusy();
            proxy.ExceptionOccurred += AsyncExceptionOccurred;
            proxy.BeginCall(x => x.GetCustomerByLocationNumber(customerId), customer =>
            {
                Customer = customer;
                CustomerLocationNumber = Customer.CustomerLocationNumber;
                Name = Customer.Name;
                Address1 = Customer.Address1;
                Address2 = Customer.Address2;
                City = Customer.City;
                Country = Customer.Country;
                StateProvince = Customer.StateProvince;
                PostalCode = Customer.PostalCode;
                SetIdle();
                if (callback != null)
                {
                    callback();
                }
                CustomerHasChanged = false;
            });
        }

        public ICustomer Customer { get; private set; }

        #region Customer number

        private string _customerLocationNumber;

        public string CustomerLocationNumber
        {
            get
            {
                return _customerLocationNumber;
            }
            set
            {
                // The value is trimmed, so "  A1 " is stored as "A1", and that is what the
                // existence check and save use; null and empty are kept as they are.
                _customerLocationNumber = string.IsNullOrEmpty(value) ? value : value.Trim();                
                RaiseCustomerPropertyChanged(() => CustomerLocationNumber);
                UpdateCustomerExists();
            }
        }

        #endregion

        #region Name

        private string _name;

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Name is trimmed like the location number, but the address, city, state, country
                // and postal code fields are stored as typed.
                _name = string.IsNullOrEmpty(value) ? value : value.Trim();
                RaiseCustomerPropertyChanged(() => Name);
            }
        }

        #endregion

        #region Address 1

        private string _address1;

        public string Address1
        {
            get
            {
                return _address1;
            }
            set
            {
                _address1 = value;
                RaiseCustomerPropertyChanged(() => Address1);
            }
        }

        #endregion

        #region Address 2

        private string _address2;

        public string Address2
        {
            get
            {
                return _address2;
            }
            set
            {
                _address2 = value;
                RaiseCustomerPropertyChanged(() => Address2);
            }
        }

        #endregion

        #region City

        private string _city;

        public string City
        {
            get
            {
                return _city;
            }
            set
            {
                _city = value;
                RaiseCustomerPropertyChanged(() => City);
            }
        }

        #endregion

        #region State/ Province

        private string _stateProvince;

        public string StateProvince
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

        #endregion

        #region Country
       
        private string _country;

        public string Country
        {
            get
            {
                return _country;
            }
            set
            {
                _country = value;
                RaiseCustomerPropertyChanged(() => Country);
            }
        }

        #endregion

        #region Postal Code

        private string _postalCode;

        public string PostalCode
        {
            get
            {
                return _postalCode;
            }

            set
            {
                _postalCode = value;
                RaiseCustomerPropertyChanged(() => PostalCode);
            }
        }

        #endregion

        /// <summary>
        /// Every tracked setter uses this, so any edit marks the form changed and refreshes the
        /// save command's binding.
        /// </summary>
        protected void RaiseCustomerPropertyChanged<TValue>(Expression<Func<TValue>> propertySelector)
        {
            CustomerHasChanged = true;
            RaisePropertyChanged(propertySelector);
            RaisePropertyChanged(() => SaveCommand);
        }

        protected void RaiseCustomerPropertyChanged(string property)
        {
            CustomerHasChanged = true;
            RaisePropertyChanged(property);
            RaisePropertyChanged(() => SaveCommand);
        }

        #endregion

        #region Is Cancelled

        public bool IsCancelled { get; set; }

        #endregion

        #region Commands

        public ICommand SaveCommand { get; }

        public ICommand CancelCommand { get; }

        private void CancelExecuted(object parameters)
        {
            // Clearing Customer and setting IsCancelled tells whoever opened the window that
            // nothing was saved.
            Customer = null;
            IsCancelled = true;
            CloseWindow();
        }

        protected virtual void SaveExecuted(object parameters)
        {
            // A new customer is saved only when the check answered "not found" for the exact
            // current number. For example, if "A1" was checked but the user then typed "A2" and
            // its reply has not arrived, the numbers differ and nothing happens. In edit mode the
            // check is skipped entirely.
            if ((CustomerExists == false && _checkedLocationNumber == CustomerLocationNumber) || !IDIsEditable)
            {
                SetBusy(TranslationDictionary.GetText("COMMON_SAVING"));

                // The typed values live only on this view model until they are copied onto
                // Customer here, before it is sent.
                ApplyCustomerProperties();

                var proxy = Factory.CreateProxy<ICustomerProcess>();

                proxy.ExceptionOccurred += AsyncExceptionOccurred;
                proxy.BeginCall(x => x.AddUpdateCustomer(Customer), customer =>
                {
                    SetIdle();
                    // Customer is replaced with the server's returned object, so the caller reads
                    // the saved version after the window closes.
                    Customer = customer;
                    CloseWindow();
                });
            }
        }

        private void ApplyCustomerProperties()
        {
            Customer.CustomerLocationNumber = CustomerLocationNumber;
            Customer.Name = Name;
            Customer.Address1 = Address1;
            Customer.Address2 = Address2;
            Customer.City = City;
            Customer.StateProvince = StateProvince;
            Customer.Country = Country;
            Customer.PostalCode = PostalCode;
        }

        protected void CloseWindow()
        {
            WPFWindowManager.Instance.CloseWindow(this);
        }

        protected virtual bool SaveCanExecute(object parameters)
        {
            // Save needs a location number, at least one edit since loading, and a passing IsValid
            // from the base view model.
            return !String.IsNullOrEmpty(CustomerLocationNumber) && CustomerHasChanged && IsValid;
        }

        #endregion

        protected void AsyncExceptionOccurred(object sender, EventArgs<Exception> e)
        {
            // On any failed proxy call the session is closed without waiting for a reply, the
            // error is logged and the window is shut.
            Factory.CreateProxy<IExtendedSessionProcess>().BeginCall(x => x.CloseSession());

            Logger.Error("Error loading model view", e.Argument);

            CloseWindow();
        }


    }
}

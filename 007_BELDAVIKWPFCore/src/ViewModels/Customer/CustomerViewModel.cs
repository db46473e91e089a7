using System;
using System.Windows.Input;
using VALTEMEX.Core;
using VALTEMEX.WPF.Core;
using VALTEMEX.Service.Proxy;
using BELDAVIK.WPF.Core.Common;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;

namespace BELDAVIK.WPF.Core.ViewModels.Customer
{
    /// <summary>
    /// View model for customer.
    /// </summary>
    public class CustomerViewModel : DSMBaseViewModel
    {
        private bool _customerExists;

        private string _checkedLocationNumber;

        private bool _customerHasChanged;

        /// <summary>
        /// <see cref="IProxyFactory" /> object used to create service proxies.
        /// </summary>
        protected IProxyFactory Factory;

        /// <summary>
        /// Get if the current customer exists.
        /// </summary>
        public bool CustomerExists
        {
            get
            {
                return _customerExists;
            }
            private set
            {
                _customerExists = value;
                // Bindings learn of the result only through this notification, since the check
                // completes asynchronously.
                RaisePropertyChanged(() => CustomerExists);
            }
        }

        /// <summary>
        /// Updates the CustomerExists property by determining if the current customer location number exists in the database.
        /// </summary>
        private void UpdateCustomerExists()
        {
            // The proxy is created even when no check follows.
            var customerProcess = Factory.CreateProxy<ICustomerProcess>();

            // On a null or empty number no call is made, and CustomerExists keeps its previous
            // value.
            if (!string.IsNullOrEmpty(CustomerLocationNumber))
            {
                // Set state to busy
                SetBusy();

                // Register delegate for exceptions
                customerProcess.ExceptionOccurred += AsyncExceptionOccurred;

                // Check asynchronously if a customer exists
                var locationNumber = CustomerLocationNumber;
                customerProcess.BeginCall(
                    x => x.GetCustomerExistsByLocationNumber(locationNumber),
                    (customerExists) =>
                        {
                            // This runs when the service replies. A reply for an older number can
                            // arrive after the number has changed again, and is then ignored.
                            if (locationNumber == CustomerLocationNumber)
                            {
                                CustomerExists = customerExists;
                                _checkedLocationNumber = locationNumber;
                            }
                            SetIdle();
                        }
                );
            }
        }

        /// <summary>
        /// Has the customer been changed since last save.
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
                // Changing this flag changes SaveCanExecute, so the Save binding is refreshed.
                RaisePropertyChanged(() => SaveCommand); 
            }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CustomerViewModel()
        {
            // A new customer gets an editable ID; the existence check then blocks saving a number
            // that is already taken.
            IDIsEditable = true;
            // The customer entity comes from InitializeCustomer, and the fields stay empty until
            // the user enters them.
            Initialize(() => LoadNewCustomer());
        }

        private bool _idIsEditable;
        public bool IDIsEditable
        {
            get { return this._idIsEditable; }
            set { this._idIsEditable = value; }
        }


        /// <summary>
        /// Initialize the view.
        /// </summary>
        /// <param name="callback"><see cref="Action" /> callback method to execute after initialization</param>
        protected void Initialize(Action callback = null)
        {
            // Create customer factory proxy
            Factory = DSMUtilities.Proxy.Current.Factory;

            // Set customer as busy
            SetBusy();

            // Execute the callback method if provided
            if (callback != null)
            {
                // The callback only starts an asynchronous load. The reset below happens before
                // the data arrives, and the load's own completion resets the flag again.
                callback();
            }

            // The customer does not have changed default state is false
            CustomerHasChanged = false;
        }

        /// <summary>
        /// Handle the asychronous exception occurring detection.
        /// </summary>
        protected void AsyncExceptionOccurred(object sender, VALTEMEX.Core.EventArgs<Exception> e)
        {
            // Close the current session
            Factory.CreateProxy<IExtendedSessionProcess>().BeginCall(x => x.CloseSession());

            // Log the error that occurred
            DSMUtilities.Proxy.Current.Factory.CreateProxy<ILogger>().BeginCall(x => x.LogError("Error loading model view", e.Argument));

            // Close the current window
            CloseWindow();
        }


        /// <summary>
        /// Initializes a new customer.
        /// </summary>
        protected void LoadNewCustomer(Action callback = null)
        {
            // Create process proxy
            var customerProcess = Factory.CreateProxy<ICustomerProcess>();

            // Set busy state
            SetBusy();

            // Register delegate for exceptions
            customerProcess.ExceptionOccurred += AsyncExceptionOccurred;

            // Invoke service method asynchronously
            customerProcess.BeginCall(x => x.InitializeCustomer(), 
                                (customer) => 
                                    {
                                        // Assign customer
                                        Customer = customer;

                                        // Set to idle state
                                        SetIdle();

                                        // Execute callback if provided
                                        if (callback != null)
                                        {
                                            // Runs before CustomerHasChanged is cleared, so values
                                            // it sets leave Save disabled.
                                            callback();
                                        }
               
                                        // The customer does not have changed default state is false
                                        CustomerHasChanged = false;
                                    });
        }

        /// <summary>
        /// Loads a customer by the ID which is the entire customer location number.
        /// </summary>
        /// <param name="customerId">A <see cref="System.String" /> that represents the customer location number</param>
        protected void LoadCustomer(string customerId, Action callback = null)
        {
            // Create process proxy
            var customerProcess = Factory.CreateProxy<ICustomerProcess>();

            // Set busy state
            SetBusy();

            // Register delegate for exceptions
            customerProcess.ExceptionOccurred += AsyncExceptionOccurred;

            // Invoke service method asynchronously
            customerProcess.BeginCall(
                x => x.GetCustomerByLocationNumber(customerId),
                (customer) =>
                {
                    // Assign customer
                    Customer = customer;

                    // Set customer properties with customer values
                    CustomerLocationNumber = Customer.CustomerLocationNumber;
                    // Each assignment goes through RaiseCustomerPropertyChanged and sets
                    // CustomerHasChanged to true. Setting CustomerLocationNumber also starts an
                    // existence check. The reset at the end of this callback clears the flag so a
                    // freshly loaded customer cannot be saved unchanged.
                    Name = Customer.Name;
                    Address1 = Customer.Address1;
                    Address2 = Customer.Address2;
                    City = Customer.City;
                    Country = Customer.Country;
                    StateProvince = Customer.StateProvince;
                    PostalCode = Customer.PostalCode;

                    // Set to idle state
                    SetIdle();

                    // Execute callback if provided
                    if (callback != null)
                    {
                        // The callback runs before the reset below, so any fields it sets do not
                        // count as edits.
                        callback();
                    }

                    // The customer does not have changed default state is false
                    CustomerHasChanged = false;
                }
            );
        }


        /// <summary>
        /// Constructor that loads an existing customer.
        /// </summary>
        /// <param name="customerId">A <see cref="System.String" /> that represents the customer location number to load</param>
        public CustomerViewModel(string customerId)
        {
            // An existing customer's ID is fixed. This is what lets SaveExecuted pass even though
            // its number exists.
            IDIsEditable = false;
            // The location number is both the key used to load and the ID shown.
            Initialize(() => LoadCustomer(customerId));
        }

        /// <summary>
        /// Customer getter. Read-only property
        /// </summary>
        public ICustomer Customer { get; private set; }

        private string _customerLocationNumber;

        /// <summary>
        /// Customer location number getter and setter
        /// </summary>
        public string CustomerLocationNumber
        {
            get { return _customerLocationNumber; }
            set
            {
                // Null and empty are stored as given; other values are trimmed, e.g. " A12 "
                // becomes "A12". Every set, even to the same value, marks the customer as changed
                // and starts a new existence check.
                _customerLocationNumber = string.IsNullOrEmpty(value) ? value : value.Trim();

                // Raise property changed for the customer specific property
                RaiseCustomerPropertyChanged(() => CustomerLocationNumber);

                // When the customer location number changes, update the CustomerExists property
                UpdateCustomerExists();
            }
        }

        private string _name;

        /// <summary>
        /// Name getter and setter
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                // Only the name and location number are trimmed; the address fields are stored as
                // entered.
                _name = string.IsNullOrEmpty(value) ? value : value.Trim();

                // Raise property changed for the customer specific property
                RaiseCustomerPropertyChanged(() => Name);
            }
        }

        private string _address1;

        /// <summary>
        /// Address 1 getter and setter
        /// </summary>
        public string Address1
        {
            get { return _address1; }
            set
            {
                _address1 = value;

                // Raise property changed for the customer specific property
                RaiseCustomerPropertyChanged(() => Address1);
            }
        }


        private string _address2;

        /// <summary>
        /// Address 2 getter and setter
        /// </summary>
        public string Address2
        {
            get { return _address2; }
            set
            {
                _address2 = value;

                // Raise property changed for the customer specific property
                RaiseCustomerPropertyChanged(() => Address2);
            }
        }

        private string _city;

        /// <summary>
        /// City getter and setter
        /// </summary>
        public string City
        {
            get { return _city; }
            set
            {
                _city = value;

                // Raise property changed for the customer specific property
                RaiseCustomerPropertyChanged(() => City);
            }
        }

        private string _stateProvince;

        /// <summary>
        /// StateProvince getter and setter
        /// </summary>
        public string StateProvince
        {
            get { return _stateProvince; }
            set
            {
                _stateProvince = value;

                // Raise property changed for the customer specific property
                RaiseCustomerPropertyChanged(() => StateProvince);
            }
        }

        private string _country;

        /// <summary>
        /// Country getter and setter
        /// </summary>
        public string Country
        {
            get { return _country; }
            set
            {
                _country = value;

                // Raise property changed for the customer specific property
                RaiseCustomerPropertyChanged(() => Country);
            }
        }

        private string _postalCode;

        /// <summary>
        /// PostalCode getter and setter
        /// </summary>
        public string PostalCode
        {
            get { return _postalCode; }
            set
            {
                _postalCode = value;

                // Raise property changed for the customer specific property
                RaiseCustomerPropertyChanged(() => PostalCode);
            }
        }

        /// <summary>
        /// Raise <see cref="System.ComponentModel.INotifyPropertyChanged.PropertyChanged" /> event for customer specific changes.
        /// </summary>
        /// <typeparam name="TValue">Type for the specific property</typeparam>
        /// <param name="propertySelector">A <see cref="System.Linq.Expressions.Expression" /> delegate indicating which property has changed</param>
        protected void RaiseCustomerPropertyChanged<TValue>(System.Linq.Expressions.Expression<Func<TValue>> propertySelector)
        {
            // The flag is set before the notifications, so handlers and SaveCanExecute already see
            // the customer as changed.
            CustomerHasChanged = true;
            
            // Call base method to raise the property changed
            RaisePropertyChanged(propertySelector);

            //Call to Save to check validation
            RaisePropertyChanged(()=> SaveCommand);
        }

        /// <summary>
        /// Raise <see cref="System.ComponentModel.INotifyPropertyChanged.PropertyChanged" /> event for customer specific changes.
        /// </summary>
        /// <param name="property">A <see cref="System.String" /> property that has changed</param>
        protected void RaiseCustomerPropertyChanged(string property)
        {
            // Same rule as the expression overload, for callers that only have the property name.
            CustomerHasChanged = true;
            
            // Call base method to raise the property changed
            RaisePropertyChanged(property);

            //Call to Save to check validation
            RaisePropertyChanged(() => SaveCommand);
        }


        private bool _isCancelled;

        /// <summary>
        /// Gets or sets a bool that determines if the view was cancelled.
        /// </summary>
        public bool IsCancelled
        {
            get { return this._isCancelled; }
            set { this._isCancelled = value; }
        }

        /// <summary>
        /// Save command getter
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                // A new DelegateCommand is built on every read. Raising PropertyChanged for
                // SaveCommand makes bindings fetch a fresh command and query SaveCanExecute again.
                return new DelegateCommand(SaveExecuted, SaveCanExecute);
            }
        }

        /// <summary>
        /// Cancel command getter
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new DelegateCommand(CancelExecuted);
            }
        }

        /// <summary>
        /// Handle the cancel command.
        /// </summary>
        /// <param name="parameters">An <see cref="System.Object" /> that represents the parameters from the command</param>
        private void CancelExecuted(object parameters)
        {
            // After a cancel, Customer is null, so the opener must check IsCancelled or null
            // before using it.
            Customer = null;

            // Set before closing so the value can be read once the window is gone.
            IsCancelled = true;
            CloseWindow();
        }

        /// <summary>
        /// Handle the save command.
        /// Save new or existing customer.
        /// </summary>
        /// <param name="parameters">An <see cref="System.Object" /> that represents the parameters from the command</param>
        protected virtual void SaveExecuted(object parameters)
        {
            // A save runs only for a location number not found by the existence check, or for a
            // loaded customer whose number cannot be edited. A loaded customer's own number always
            // exists, which is why !IDIsEditable lets it through. A new customer whose number is
            // taken is not saved and the window stays open, even though SaveCanExecute still
            // returns true.
            if ((!CustomerExists && _checkedLocationNumber == CustomerLocationNumber) || !IDIsEditable)
            {
                // The busy text comes from the translation key WPF_SAVINGCHANGES.
                SetBusy(TranslationDictionary.GetText("WPF_SAVINGCHANGES"));

                // Copies the edited fields onto Customer before the call. Customer must already be
                // set by InitializeCustomer or GetCustomerByLocationNumber, or this line fails.
                ApplyCustomerProperties();

                // Create the customer process proxy
                var customerProcess = Factory.CreateProxy<ICustomerProcess>();

                // Register delegate for exceptions
                customerProcess.ExceptionOccurred += AsyncExceptionOccurred;

                // Call the service method
                customerProcess.BeginCall(
                    x => x.AddUpdateCustomer(Customer),
                    (customer) =>
                    {
                        // Set idle state
                        SetIdle();

                        // Assign the customer to the property for later usage
                        Customer = customer;

                        // Customer holds the record the service returned before the window closes,
                        // so the opener can read the saved result.
                        CloseWindow();
                    }
                );
            }
        }

        /// <summary>
        /// Writes the view model fields back to the entity; it is the only place where edits reach
        /// Customer.
        /// </summary>
        private void ApplyCustomerProperties()
        {
            // The trimmed values are what get sent to the service.
            Customer.CustomerLocationNumber = CustomerLocationNumber;
            Customer.Name = Name;
            Customer.Address1 = Address1;
            Customer.Address2 = Address2;
            Customer.City = City;
            Customer.StateProvince = StateProvince;
            Customer.Country = Country;
            Customer.PostalCode = PostalCode;
        }

        /// <summary>
        /// Closes the current window.
        /// </summary>
        protected void CloseWindow()
        {
            // Close the window
            WPFWindowManager.Instance.CloseWindow(this);
        }

        /// <summary>
        /// Determines whether or not the save can be clicked.
        /// </summary>
        /// <param name="parameters">An <see cref="System.Object" /> that represents the parameters from the command</param>
        /// <returns>True if customerLocationNumber is given, the customer has changed and the model is valid, false otherwise</returns>
        protected virtual bool SaveCanExecute(object parameters)
        {
            // CustomerExists plays no part here, so the button can be enabled while SaveExecuted
            // does nothing.
            return !string.IsNullOrEmpty(CustomerLocationNumber) && CustomerHasChanged && IsValid;
        }
    }
}

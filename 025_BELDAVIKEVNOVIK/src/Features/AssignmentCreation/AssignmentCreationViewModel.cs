/*
 * Lets the user enter a service order number and an assignment suffix, checks on the server that
 * no assignment with that combined identifier exists, and creates a new locally created assignment
 * for a customer picked in the embedded customer list. Setting ServiceOrderId fills the first half
 * of the assignment identifier. A valid suffix edit, and each read of ValidOrderId with a valid
 * order number, runs the server existence check, whose result feeds IsValid. IsValid gates
 * CreateAssignment, which saves the assignment with a blank confirmation, publishes
 * NewWorkAssignment, disposes the customer list and closes the view.
 */
using System;
using System.Linq;
using System.Windows.Input;
using VALTEMEX.Client.BELDAVIK.Business;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using GalaSoft.MvvmLight.CommandWpf;
using BELDAVIK.Core.MVVM;
using BELDAVIK.Customers;
using BELDAVIK.Customers.Features;
using BELDAVIK.EVNOVIK.Core.MVVM;
using BELDAVIK.EVNOVIK.Features.IBaseSearch;
using BELDAVIK.EVNOVIK.Features.IBaseSearch.Domain;
using BELDAVIK.EVNOVIK.Mapping;
using BELDAVIK.EVNOVIK.Model;
using BELDAVIK.EVNOVIK.Parsing;
using BELDAVIK.WPF.Core;
using DSMUtilities;
using DSMUtilities.Localization;
using VALTEMEX.Service.Proxy;
using BELDAVIK.Core;
using BELDAVIK.Customers.Dto;
using FluentValidation;

namespace BELDAVIK.EVNOVIK.Features.AssignmentCreation
{
    /// <summary>
    /// Holds the entry state for one creation; a successful create disposes CustomerListVm, so an
    /// instance is not reused after that.
    /// </summary>
    public class AssignmentCreationViewModel : BELDAVIK.EVNOVIK.Core.MVVM.ValidatedViewModel
    {
        #region Private vars

        private readonly IProxy<IAssignmentProcess> _assignmentProcess;

        private readonly IIBaseSearchModelService _baseSearchModelFactory;

        private readonly ICustomerDownloadService _searchService;

        private ICommand _checkAssignmentExist;

        private ICommand _createAssignment;

        /// <summary>
        /// Starts true so that, before any server check has run, only validation and customer
        /// selection hold IsValid back; each check overwrites it.
        /// </summary>
        private bool _assignmentDoesNotExist = true;

        private WorkAssignment _newWorkAssignment;

        private string _serviceOrderId;

        /// <summary>
        /// Holds the order number followed by " -", written by the ServiceOrderId setter, e.g.
        /// "1234567890 -".
        /// </summary>
        private string _serviceAssignment1;

        private string _serviceAssignment2;

        #endregion

        public AssignmentCreationViewModel()
        {
            _baseSearchModelFactory =
                Microsoft.Practices.ServiceLocation.ServiceLocator.Current
                    .GetInstance<IIBaseSearchModelService>();

            _searchService =
                Microsoft.Practices.ServiceLocation.ServiceLocator.Current
                    .GetInstance<ICustomerDownloadService>();

            // After each successful customer download the list filter is set to the location
            // number carried by the event and the list is reloaded.
            _searchService.DownloadSucceded += _searchService_DownloadSucceded;

            _assignmentProcess = DSMUtilities.Proxy.Current.Factory
                                             .CreateProxy<IAssignmentProcess>();

            // Created before InitCommands because the commands and IsValid read it.
            CustomerListVm = new CustomerListViewModel();

            // Must run before anything reads ValidOrderId or sets ServiceAssignmentId2, since both
            // execute CheckAssignmentExist, which is null until this call.
            InitCommands();
            InitValidation();
        }

        private void _searchService_DownloadSucceded(
            object sender, DownloadEventArgs e)
        {
            CustomerListVm.Filter.LocationNumber = e.CustomerLo;
            CustomerListVm.RefreshService();
        }

        private void _baseSearchModelFactory_WindowClosed(
            object sender, EventArgs e) { CustomerListVm.RefreshService(); }

        public ICommand IBaseSearchCommand {
            get { return _baseSearchModelFactory.ShowIBaseSearchCommand; }
        }

        public bool ShowIBaseSearchButton {
            get { return _baseSearchModelFactory.CanSearchIBase(); }
        }

        private void InitCommands()
        {
            // Queries by the order number and the combined assignment id; any match makes
            // AssignmentDoesNotExist false, which makes IsValid false and so disables
            // CreateAssignment.
            CheckAssignmentExist = new RelayCommand(
                () =>
                {
                    var assignments =
                        _assignmentProcess.Call(x =>
                                x.GetAssignmentsByCSAServiceOrderAndAssignmentIdentifiers(ServiceOrderId,
                                    ServiceAssignmentId));
                    _assignmentDoesNotExist = !assignments.Any();
                    RaisePropertyChanged(() => AssignmentDoesNotExist);
                });

            // Enabled only while IsValid holds, which also means SelectedCustomer is not null when
            // it is cast below.
            CreateAssignment = new RelayCommand(
                () =>
                {
                    // Busy is raised before the name check, so the early return and the catch
                    // block each have to clear it again.
                    BusyMessage = TranslationSupport.GetText("COMMON_SAVING");
                    IsBusy = true;

                    var customer = (Customer) CustomerListVm.SelectedCustomer;

                    // Names over 40 characters are refused before anything is sent to the server;
                    // a null name gives a null length, the comparison is false and creation goes
                    // on.
                    if (customer.Name?.Length > 40)
                    {
                        var message =
                            DSMUtilities
                                .Localization
                                .TranslationFactory
                                .Instance
                                .TranslationSupport
                                .GetText($"{"MSGBOX_CUSTOMER_NAME_TOO_LONG_FOR_CSA_HEADER"}");

                        var caption =
                            DSMUtilities
                                .Localization
                                .TranslationFactory
                                .Instance
                                .TranslationSupport
                                .GetText($"{"MSGBOX_CUSTOMER_NAME_TOO_LONG_FOR_CSA_CREATE"}");

                        WPFMessageManager.Instance.DisplayMessage(this, caption, message);
                        IsBusy = false;
                        return;
                    }
                    try
                    {
                        // The server supplies the initial entity, which is filled in locally and
                        // sent back by AddUpdateAssignment.
                        var newAssignment = _assignmentProcess.Call(x => x.InitializeAssignment());


                        // Looked up by code in the reference data; if no entry has that code,
                        // FirstOrDefault leaves the type, and likewise the status below, null.
                        newAssignment.AssignmentType =
                            DSMUtilities.ReferenceData
                                        .Instance
                                        .AssignmentTypes
                                        .FirstOrDefault(
                                            x => x.Code == "Z520");

                        newAssignment.AssignmentStatus =
                            DSMUtilities.ReferenceData
                                        .Instance
                                        .AssignmentStatuses
                                        .FirstOrDefault(
                                            x => x.Code == "I");

                        // Converted once; the same details object fills the assignment's customer
                        // fields and becomes the confirmation's ship-to customer.
                        CustomerDetails customerDetails = customer.ToCustomerDetails();

                        newAssignment.CustomerAddress = customerDetails.Address1;
                        newAssignment.CustomerCity = customerDetails.City;
                        newAssignment.CustomerCountry = customerDetails.Country;
                        newAssignment.CustomerPostalCode = customerDetails.PostalCode;
                        newAssignment.CustomerStateProvince = customerDetails.StateProvince;
                        newAssignment.CustomerName = customerDetails.Name;
                        newAssignment.CustomerLocationNumber = customerDetails.CustomerLocationNumber;

                        newAssignment.CreatedLocally = true;
                        newAssignment.WorkDescription = "";
                        var now = DateTime.Now;
                        // Drops seconds and milliseconds: a creation at 14:37:52.6 gets an ETA of
                        // 14:37:00, and this value is reused for every date on the confirmation.
                        newAssignment.ETA = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);
                        // The combined identifier, e.g. "1234567890-012", and the plain order
                        // number are the same values the existence check queried with.
                        newAssignment.CSAAssignmentIdentifier = ServiceAssignmentId;
                        newAssignment.CSAServiceOrderIdentifier = ServiceOrderId;

                        // The user's SapUserId, first and last name become the technician on the
                        // confirmation.
                        var user = DSMUtilities.Utilities.GetUserInformation();

                        // A blank confirmation with the same ids, customer, status, type and ETA
                        // as the assignment; free-text and contact fields are empty strings and
                        // several reference fields hold "0".
                        WorkConfirmation confirmation = new WorkConfirmation
                        {
                            IsBlank = true,
                            ETA = newAssignment.ETA,
                            CreationDate = newAssignment.ETA,
                            AssignmentId = ServiceAssignmentId,
                            ServiceOrderId = ServiceOrderId,
                            ShipToCustomer = customerDetails,
                            Status = newAssignment.AssignmentStatus,
                            Type = newAssignment.AssignmentType,
                            TravelEndTime = newAssignment.ETA,
                            ServiceStartDate = newAssignment.ETA,
                            Priority = "Normal",
                            ExternalNotes = String.Empty,
                            ExternalReference = String.Empty,
                            ContractReference = "0",
                            ProblemDescription = String.Empty,
                            InternalNotes = String.Empty,
                            Division = "0",
                            DistributionChannel = "0",
                            SalesOrg = DSMUtilities.Utilities.GetUserInformation().SalesOrg,
                            ContactId = "0",
                            ContactEmail = String.Empty,
                            ContactFirstName = String.Empty,
                            ContactHonorificTitle = String.Empty,
                            ContactLastName = String.Empty,
                            ContactFax = String.Empty,
                            ContactPhone = String.Empty,
                            ContactTitle = String.Empty,
                            IsCustomerSignatureRequired = true,
                            IsTechnicianSignatureRequired = true,
                            CustomerSignatureName = String.Empty,
                            CustomerSignatureReason = null,
                            HeavyDutyTestTruck = false,
                            HeavyDutyTestTruckId = String.Empty,
                            TechnicianId = user.SapUserId,
                            TechnicianFirstName = user.FirstName,
                            TechnicianLastName = user.LastName
                        };

                        // The confirmation is stored on the assignment as XML, so it has to be
                        // fully built before this line.
                        newAssignment.CSAXml = CsaParser.SaveToXml(confirmation, false);

                        // Saving returns the server id, which is then written into the entity's id
                        // so NewWorkAssignment carries it.
                        var id = _assignmentProcess.Call(x => x.AddUpdateAssignment(newAssignment));

                        newAssignment.EntityId.Id = id;

                        // The in-memory confirmation object is attached next to its XML form, and
                        // setting the property raises its change notification.
                        NewWorkAssignment = new WorkAssignment(newAssignment)
                        {
                            Confirmation = confirmation
                        };

                        // Disposed only after a successful save; on failure the window stays open
                        // and the list remains usable.
                        CustomerListVm.Dispose();

                        IsBusy = false;
                        CloseView.Execute(null);
                    }
                    catch (Exception ex)
                    {
                        // Any exception in the try block ends here: it is logged, busy is cleared
                        // and a fixed message is shown, without closing the view.
                        Logger.Error(ex.ToString());
                        IsBusy = false;
                        WPFMessageManager.Instance
                                         .DisplayMessage(this,
                                             "Unexpected error when creating a new assignment.", "");
                    }
                },
                () => IsValid);
        }


        public bool AssignmentDoesNotExist => _assignmentDoesNotExist;


        /// <summary>
        /// Creation needs all three: the base validation, no existing assignment for the entered
        /// ids, and a selected customer.
        /// </summary>
        public override bool IsValid =>
            base.IsValid &&
            _assignmentDoesNotExist &&
            CustomerListVm.SelectedCustomer != null;


        public CustomerListViewModel CustomerListVm { get; }


        public WorkAssignment NewWorkAssignment {
            get { return _newWorkAssignment; }
            set {
                // Reference comparison: only a different instance is stored and announced.
                if (ReferenceEquals(_newWorkAssignment, value))
                    return;
                _newWorkAssignment = value;
                RaisePropertyChanged(() => NewWorkAssignment);
            }
        }

        public string ServiceOrderId {
            get { return _serviceOrderId; }

            set {
                if (!string.Equals(_serviceOrderId, value, StringComparison.Ordinal))
                {
                    _serviceOrderId = value;
                    RaisePropertyChanged(() => ServiceOrderId);
                    this.RaisePropertyChanged(() => ServiceOrderId);

                    // Keeps the first half of the assignment id in step with the order number:
                    // "1234567890" becomes "1234567890 -".
                    ServiceAssignmentId1 = $"{value} -";
                    this.RaisePropertyChanged(() => ServiceAssignmentId1);
                    // Raising ValidOrderId makes readers evaluate it again, and its getter runs
                    // the existence check when the new number is valid.
                    RaisePropertyChanged(() => ValidOrderId);
                }
            }
        }


        public ICommand CheckAssignmentExist {
            get { return _checkAssignmentExist; }

            private set {
                if (Equals(_checkAssignmentExist, value))
                    return;
                _checkAssignmentExist = value;
                RaisePropertyChanged(() => ValidOrderId);
                RaisePropertyChanged(() => CheckAssignmentExist);
            }
        }

        /// <summary>
        /// Reading this property validates ServiceOrderId and, when there is no error message, runs
        /// a server query through CheckAssignmentExist before returning true.
        /// </summary>
        public bool ValidOrderId {
            get {
                var errorMessage = this.ValidateProperty(() => ServiceOrderId);
                var isValid = string.IsNullOrEmpty(errorMessage);

                if(isValid)
                    CheckAssignmentExist.Execute(null);

                return isValid;
            }
        }


        public ICommand CreateAssignment {
            get { return _createAssignment; }

            private set {
                if (Equals(_createAssignment, value))
                    return;
                _createAssignment = value;
                RaisePropertyChanged(() => CreateAssignment);
            }
        }

        public string ServiceAssignmentId {
            // Spaces are stripped from the first half and the suffix appended: "1234567890 -" and
            // "012" give "1234567890-012"; a null first half counts as empty.
            get { return (ServiceAssignmentId1 ?? "").Replace(" ","") + ServiceAssignmentId2; }
        }

        public string ServiceAssignmentId1 {
            get { return _serviceAssignment1; }

            set {
                if (!string.Equals(_serviceAssignment1, value, StringComparison.Ordinal))
                {
                    _serviceAssignment1 = value;
                    RaisePropertyChanged(() => ServiceAssignmentId);
                    RaisePropertyChanged(() => ServiceAssignmentId1);
                }
            }
        }

        public string ServiceAssignmentId2 {
            get { return _serviceAssignment2; }

            set {
                if (!string.Equals(_serviceAssignment2, value, StringComparison.Ordinal))
                {
                    _serviceAssignment2 = value;
                    // Changing the suffix also changes the combined ServiceAssignmentId, so both
                    // are announced.
                    RaisePropertyChanged(() => ServiceAssignmentId);
                    RaisePropertyChanged(() => ServiceAssignmentId2);
                    this.RaisePropertyChanged(() => ServiceAssignmentId2);

                    // The server check runs only once the suffix itself passes its rules, 3 or 4
                    // digits.
                    if (string.IsNullOrEmpty(this.ValidateProperty(() => ServiceAssignmentId2)))
                    {
                        CheckAssignmentExist.Execute(null);
                    }
                }
            }
        }
    }
}

/*
 * Backs a window where the user pairs one unmatched work assignment with an assignment picked from
 * a supplied list, then records the match through a service proxy and the tech survey repository.
 * The constructor wires three commands: the match command marks the selection meeting-complete,
 * sends the match, may open an automatic sales lead dialog, moves the survey and closes the view.
 * The visible list is rebuilt from the original collection on every read of VisibleAssignments. It
 * applies the prefix and date filter fields, then at most one of three mutually exclusive scope
 * flags. Each filter setter raises a VisibleAssignments change so bound lists query again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using BELDAVIK.EVNOVIK.Core.Client.Business;
using BELDAVIK.EVNOVIK.Core.MVVM;
using BELDAVIK.EVNOVIK.Data.Extensions;
using BELDAVIK.EVNOVIK.Features.AutomaticLead;
using BELDAVIK.EVNOVIK.Features.TechSurvey;
using BELDAVIK.EVNOVIK.Model;
using BELDAVIK.Leads.Util;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.Core.Attributes;
using DSMServiceDocuments;
using DSMUtilities;
using DSMUtilities.Localization;
using GalaSoft.MvvmLight.CommandWpf;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using MaterialDesignThemes.Wpf;
using Microsoft.Practices.ServiceLocation;

namespace BELDAVIK.EVNOVIK.Features.AssignmentMatch {
    public class AssignmentMatchViewModel : ViewModel {
        /// <summary>
        /// Read again on every access from a per-user view attribute; a missing or non-boolean
        /// value makes TryParse leave canUse false, so lead generation stays off.
        /// </summary>
        public bool CanUseSalesLead
        {
            get
            {
                var canUse = false;
                bool.TryParse(Utilities.GetViewAttributeFromDrm(Utilities.GetDsmUserName(), DSMUtilities.ServiceTools.EVNOVIK, "SAP Settings", "Setting3"), out canUse);
                return canUse;
            }
        }

        /// <summary>
        /// Never reassigned after construction; every filter pass starts over from this collection,
        /// so narrowing from one read never carries into the next.
        /// </summary>
        private readonly IEnumerable<WorkAssignment> _availableAssignments;

        public AssignmentMatchViewModel(IEnumerable<WorkAssignment> availableAssignments, WorkAssignment unmatchedAssignment) {
            _availableAssignments = availableAssignments;
            UnMatchedAssignment   = unmatchedAssignment;

            // Starts in the scope that shows only assignments sharing both IDs with the unmatched
            // one; going through the setter also clears the other scope flags.
            FilterShowMatchAssignments = true;

            // IsBusy is reset only in the catch block; on success the view closes instead. The
            // command can run only while CanMatch is true.
            MatchAssignment = new RelayCommand(() => {
                IsBusy = true;
                try {
                    // The proxy and repository are resolved on each execution rather than held as
                    // fields.
                    var assignmentProxy = Proxy.Current.Factory.CreateProxy<IAssignmentProcess>();
                    var unMatchedAssignment = UnMatchedAssignment.Assignment;
                    var surveyRepository = ServiceLocator.Current.GetInstance<ITechSurveyRepository>();

                    var selected = SelectedAssignment.Assignment;
                    // Status is changed on the local selected object before the service call, so
                    // the match is sent with MeetingComplete status; First throws if reference
                    // data has no such code, which lands in the catch.
                    selected.AssignmentStatus = DSMUtilities.ReferenceData.Instance.AssignmentStatuses.First(x => x.Code == AssignmentStatus.MeetingComplete.GetCode());
                                

                    var shouldGenerateLead = false;

                    // The lead decision is made before matching, from the unmatched assignment's
                    // CSA XML, and only when the user setting allows it and that XML is non-empty.
                    if (CanUseSalesLead)
                    {
                        if (!string.IsNullOrEmpty(unMatchedAssignment.CSAXml))
                        {
                            shouldGenerateLead = LeadParser.ShouldGenerateCustomerOwnedPartsLead(unMatchedAssignment.CSAAssignmentIdentifier, unMatchedAssignment.CSAXml);
                        } 
                    }

                    // Sent before the lead and survey steps; if this call throws, neither of them
                    // runs and the view stays open.
                    assignmentProxy.Call(x => {
                        x.MatchAssignment(selected, unMatchedAssignment);
                    });

                    if (shouldGenerateLead)
                    {
                        // The selected assignment is read back from the service by its EntityId
                        // after the match, so the lead dialog gets what the service now returns; a
                        // null result skips the dialog.
                        var workAssignment = assignmentProxy.Call(x => x.GetAssignment(selected.EntityId));
                        if (workAssignment != null)
                        {
                            // Runs the command assigned further down in this constructor; it is
                            // always set before this command can execute.
                            CreateAutomaticSalesLead.Execute(workAssignment);
                        }
                    }


                    // Survey data keyed by the unmatched CSA identifier is moved to the selected
                    // assignment's identifier, with the selected confirmation's sales org; this
                    // happens only after the match, and any lead dialog, have finished without an
                    // exception.
                    surveyRepository.MatchSurveyToNonBlankAssignment(unMatchedAssignment.CSAAssignmentIdentifier, selected.CSAAssignmentIdentifier, SelectedAssignment.Confirmation.SalesOrg);

                    // Reached only when every earlier step succeeded.
                    CloseView.Execute(null);
                } catch (Exception e) {
                    // Any failure above ends up here: the error is logged, IsBusy is cleared so
                    // the user can try again, and a message is shown.
                    Logger.Error("Unexpected error. Could not match assignment.", e);
                    IsBusy = false;
                    WPFMessageManager.Instance.DisplayMessage(this, "Unexpected error. Could not match assignment.", "");
                }
            }, () => CanMatch);

            // Shows the given assignment's confirmation in the dialog host registered under this
            // name; the lambda is async void, so this try/catch is the only thing keeping a
            // failure from escaping.
            ShowAdditionalDetails = new RelayCommand<WorkAssignment>(async (a) => {
                try
                {
                    await DialogHost.Show(a.Confirmation, "MatchAssignmentDetailsDialog");
                }
                catch (Exception e)
                {
                    Logger.Error("Error while displaying the confirmatio details", e);
                }
            });

            // Wraps the assignment in a new AutomaticLeadGenerationViewModel and asks the window
            // manager to show it as a dialog, also passing the AssignmentMatch view entry.
            CreateAutomaticSalesLead = new RelayCommand<IAssignment>((a) =>
            {
                var assignment = new AutomaticLeadGenerationViewModel(a);
               WPFWindowManager.Instance.ShowDialogWindow(EVNOVIKViewList.AutomaticLeadGeneration, assignment, EVNOVIKViewList.AssignmentMatch);

            });
        }

        /// <summary>
        /// Matching needs a selection and is blocked while the assignment wizard is open; both
        /// setters raise a CanMatch change so bindings refresh.
        /// </summary>
        public bool CanMatch => SelectedAssignment != null && !IsAssignmentWizardOpened;

        private bool _isAssignmentWizardOpened;
        public bool IsAssignmentWizardOpened {
            get => _isAssignmentWizardOpened;
            set {
                if (Equals(_isAssignmentWizardOpened, value))
                    return;
                _isAssignmentWizardOpened = value;
                RaisePropertyChanged("CanMatch");
                RaisePropertyChanged();
            }
        }

        public WorkAssignment UnMatchedAssignment { get; }

        private WorkAssignment _selectedAssignment;
        public WorkAssignment SelectedAssignment {
            get => _selectedAssignment;
            set {
                // Reference comparison: choosing the same instance again raises nothing.
                if (_selectedAssignment == value)
                    return;
                _selectedAssignment = value;
                RaisePropertyChanged("CanMatch");
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Looked up through the translation service on every read.
        /// </summary>
        public string MatchTooltip => TranslationSupport.GetText("ASSIGNMENT_MATCH_SAW_OPEN");

        public ICommand MatchAssignment { get; }
        public ICommand ShowAdditionalDetails { get; }

        /// <summary>
        /// Assigned once in the constructor; the private setter still raises a change notification.
        /// </summary>
        private ICommand _createAutomaticSalesLead;
        public ICommand CreateAutomaticSalesLead
        {
            get => _createAutomaticSalesLead;
            private set
            {
                if (_createAutomaticSalesLead == value)
                    return;
                _createAutomaticSalesLead = value;
                RaisePropertyChanged();
            }
        }
        
        

        /// <summary>
        /// Not cached: each read runs the full filter and builds a new list, which is why the
        /// setters only need to raise this property's change.
        /// </summary>
        public IEnumerable<WorkAssignment> VisibleAssignments => FilterAssignments();

        /// <summary>
        /// Counts assignments whose status code is Initial or New; e.g. statuses Initial, New and
        /// MeetingComplete give 2. A null source gives 0.
        /// </summary>
        public int NewAssignmentsCount => _availableAssignments?.Count(x => x.Status.Code == AssignmentStatus.Initial.GetCode() || x.Status.Code == AssignmentStatus.New.GetCode()) ?? 0;
        public int AssignmentsThisWeekCount => 0;
        /// <summary>
        /// Same status test as above, limited to the Planned type; e.g. a Planned/New and an
        /// Unplanned/New assignment give 1 here and 1 in the unplanned count.
        /// </summary>
        public int PlannedAssignemntsCount => _availableAssignments?.Count(x => x.Type.Code == AssignmentType.Planned.GetCode() && (x.Status.Code == AssignmentStatus.Initial.GetCode() || x.Status.Code == AssignmentStatus.New.GetCode())) ?? 0;
        public int UnPlannedAssignmentsCount => _availableAssignments?.Count(x => x.Type.Code == AssignmentType.Unplanned.GetCode() && (x.Status.Code == AssignmentStatus.Initial.GetCode() || x.Status.Code == AssignmentStatus.New.GetCode())) ?? 0;

        private IEnumerable<WorkAssignment> FilterAssignments() {
            var assignments = _availableAssignments;

            // Each text filter is a case-insensitive prefix test applied only when non-empty, and
            // all active filters must pass; e.g. "12" keeps ServiceOrderId "1234" but drops
            // "5123".
            if(!string.IsNullOrEmpty(_filterServiceOrderId))
                assignments = assignments.Where(x => x.ServiceOrderId.StartsWith(_filterServiceOrderId, StringComparison.InvariantCultureIgnoreCase));

            if(!string.IsNullOrEmpty(_filterAssignmentId))
                assignments = assignments.Where(x => x.AssignmentId.StartsWith(_filterAssignmentId, StringComparison.InvariantCultureIgnoreCase));

            if(!string.IsNullOrEmpty(_filterAssignmentCustomer))
                assignments = assignments.Where(x => x.Customer.StartsWith(_filterAssignmentCustomer, StringComparison.InvariantCultureIgnoreCase));

            // Compares only day, month and year, so the time of day is ignored; e.g. a filter of 5
            // March keeps an ETA of 5 March 16:30.
            if(_filterAssignmentETA.HasValue)
                assignments = assignments.Where(x => x.ETA.Day == _filterAssignmentETA.Value.Day && x.ETA.Month == _filterAssignmentETA.Value.Month && x.ETA.Year == _filterAssignmentETA.Value.Year);

            if(!string.IsNullOrEmpty(_filterAssignmentDuration))
                assignments = assignments.Where(x => x.EstimatedDuration.StartsWith(_filterAssignmentDuration, StringComparison.InvariantCultureIgnoreCase));

            if(!string.IsNullOrEmpty(_filterAssignmentCity))
                assignments = assignments.Where(x => x.City.StartsWith(_filterAssignmentCity, StringComparison.InvariantCultureIgnoreCase));

            if(!string.IsNullOrEmpty(_filterAssignmentState))
                assignments = assignments.Where(x => x.State.StartsWith(_filterAssignmentState, StringComparison.InvariantCultureIgnoreCase));

            if(!string.IsNullOrEmpty(_filterAssignmentPostalCode))
                assignments = assignments.Where(x => x.PostalCode.StartsWith(_filterAssignmentPostalCode, StringComparison.InvariantCultureIgnoreCase));


            // The scope flags are checked in this order and only the first true one applies; when
            // none is true, as after choosing FilterAllNewAssignemnts, no scope narrowing happens.
            if(FilterShowMatchAssignments) {
                // Both IDs must match exactly, with case-sensitive comparison.
                assignments = assignments.Where(x => x.ServiceOrderId == UnMatchedAssignment.ServiceOrderId &&
                                                                     x.AssignmentId == UnMatchedAssignment.AssignmentId);
            }
            else if(FilterShowAssignmentsFromServiceDate) {
                assignments = assignments.Where(x => x.ETA.Year == UnMatchedAssignment.ETA.Year && x.ETA.Month == UnMatchedAssignment.ETA.Month &&
                                                    x.ETA.Day == UnMatchedAssignment.ETA.Day);
            }
            else if(FilterShowAssignmentsFromShipCustomer) {
                // Compares ship-to customer location numbers ignoring case; every candidate and
                // the unmatched assignment must have Confirmation and ShipToCustomer set.
                assignments = assignments.Where(x => x.Confirmation.ShipToCustomer.CustomerLocationNumber
                    .Equals(UnMatchedAssignment.Confirmation.ShipToCustomer.CustomerLocationNumber, StringComparison.InvariantCultureIgnoreCase));
            }

            // ToList runs the deferred Where chain now, so the result reflects the filter values
            // at the moment of this read.
            return assignments.ToList();
        }

        /// <summary>
        /// The setters below keep these four flags mutually exclusive by writing the other backing
        /// fields directly, which avoids re-entering the other setters.
        /// </summary>
        private bool _filterShowMatchAssignments;
        private bool _filterShowAssignmentsFromServiceDate;
        private bool _filterShowAssignmentsFromShipCustomer;
        private bool _filterAllNewAssignemnts;

        /// <summary>
        /// Setting this either way clears the other three flags; turning it off leaves no scope
        /// active and the full filtered list shows. Every flag and the list are then notified so
        /// radio-style bindings stay in step.
        /// </summary>
        public bool FilterShowMatchAssignments {
            get { return _filterShowMatchAssignments; }
            set {
                if(Equals(_filterShowMatchAssignments, value)) return;

                _filterAllNewAssignemnts = false;

                _filterShowMatchAssignments = value;
                RaisePropertyChanged("VisibleAssignments");
                RaisePropertyChanged("FilterShowMatchAssignments");

                _filterShowAssignmentsFromServiceDate = false;
                _filterShowAssignmentsFromShipCustomer = false;

                RaisePropertyChanged(() => FilterAllNewAssignemnts);
                RaisePropertyChanged(() => FilterShowMatchAssignments);
                RaisePropertyChanged(() => FilterShowAssignmentsFromServiceDate);
                RaisePropertyChanged(() => FilterShowAssignmentsFromShipCustomer);
                RaisePropertyChanged(() => VisibleAssignments);

              

            }
        }

        /// <summary>
        /// Turning this on makes the list keep only assignments whose ETA falls on the unmatched
        /// assignment's ETA date; the other three flags are cleared.
        /// </summary>
        public bool FilterShowAssignmentsFromServiceDate {
            get { return _filterShowAssignmentsFromServiceDate; }
            set {
                if(Equals(_filterShowAssignmentsFromServiceDate, value)) return;

                _filterAllNewAssignemnts = false;

                _filterShowMatchAssignments = false;
                _filterShowAssignmentsFromServiceDate = value;
                RaisePropertyChanged("VisibleAssignments");
                RaisePropertyChanged("FilterShowAssignmentsFromServiceDate");

                _filterShowAssignmentsFromShipCustomer = false;

                RaisePropertyChanged(() => FilterAllNewAssignemnts);
                RaisePropertyChanged(() => FilterShowMatchAssignments);
                RaisePropertyChanged(() => FilterShowAssignmentsFromServiceDate);
                RaisePropertyChanged(() => FilterShowAssignmentsFromShipCustomer);
                RaisePropertyChanged(() => VisibleAssignments);

            }
        }
        /// <summary>
        /// Turning this on makes the list keep only assignments with the unmatched assignment's
        /// ship-to location number; the other three flags are cleared.
        /// </summary>
        public bool FilterShowAssignmentsFromShipCustomer {
            get { return _filterShowAssignmentsFromShipCustomer; }
            set {
                if(Equals(_filterShowAssignmentsFromShipCustomer, value)) return;
                
                _filterAllNewAssignemnts = false;

                _filterShowMatchAssignments = false;
                _filterShowAssignmentsFromServiceDate = false;
                _filterShowAssignmentsFromShipCustomer = value;
                RaisePropertyChanged("VisibleAssignments");
                RaisePropertyChanged("FilterShowAssignmentsFromShipCustomer");

                RaisePropertyChanged(() => FilterAllNewAssignemnts);
                RaisePropertyChanged(() => FilterShowMatchAssignments);
                RaisePropertyChanged(() => FilterShowAssignmentsFromServiceDate);
                RaisePropertyChanged(() => FilterShowAssignmentsFromShipCustomer);
                RaisePropertyChanged(() => VisibleAssignments);
            }
        }

        /// <summary>
        /// Setting this either way clears the three narrowing flags, so the list shows every
        /// assignment that passes the prefix and date filters.
        /// </summary>
        public bool FilterAllNewAssignemnts {
            get { return _filterAllNewAssignemnts; }
            set {
                if (Equals(_filterAllNewAssignemnts, value)) return;

                _filterAllNewAssignemnts = value;
                RaisePropertyChanged("FilterAllNewAssignemnts");

                _filterShowMatchAssignments = false;
                _filterShowAssignmentsFromServiceDate = false;
                _filterShowAssignmentsFromShipCustomer = false;
               
                RaisePropertyChanged(() => FilterAllNewAssignemnts);
                RaisePropertyChanged(() => FilterShowMatchAssignments);
                RaisePropertyChanged(() => FilterShowAssignmentsFromServiceDate);
                RaisePropertyChanged(() => FilterShowAssignmentsFromShipCustomer);
                RaisePropertyChanged(() => VisibleAssignments);
            }
        }

        private string _filterServiceOrderId;
        private string _filterAssignmentId;
        private DateTime? _filterAssignmentETA;
        private string _filterAssignmentDuration;
        private string _filterAssignmentCustomer;
        private string _filterAssignmentCity;
        private string _filterAssignmentState;
        private string _filterAssignmentPostalCode;

        /// <summary>
        /// Ordinal comparison, so a case-only edit still counts as a change and re-filters, even
        /// though the filter itself ignores case.
        /// </summary>
        [FilterProperty]
        public string FilterServiceOrderId {
            get { return _filterServiceOrderId; }
            set {
                if(string.Equals(_filterServiceOrderId, value, StringComparison.Ordinal)) return;
                _filterServiceOrderId = value;
                RaisePropertyChanged("VisibleAssignments");
                RaisePropertyChanged("FilterServiceOrderId");
                RaisePropertyChanged(() => VisibleAssignments);
            }
        }

        [FilterProperty]
        public string FilterAssignmentId {
            get { return _filterAssignmentId; }
            set {
                if(string.Equals(_filterAssignmentId, value, StringComparison.Ordinal)) return;
                _filterAssignmentId = value;
                RaisePropertyChanged("VisibleAssignments");
                RaisePropertyChanged("FilterAssignmentId");
                RaisePropertyChanged(() => VisibleAssignments);
            }
        }

        /// <summary>
        /// Equals on the nullable value treats two nulls as equal and compares full date and time,
        /// so a time-only change also re-filters.
        /// </summary>
        [FilterProperty]
        public DateTime? FilterAssignmentETA {
            get { return _filterAssignmentETA; }
            set {
                if(Equals(_filterAssignmentETA, value)) return;
                _filterAssignmentETA = value;
                RaisePropertyChanged("FilterAssignmentETA");
                RaisePropertyChanged(() => VisibleAssignments);
            }
        }

        [FilterProperty]
        public string FilterAssignmentDuration {
            get { return _filterAssignmentDuration; }
            set {
                if(string.Equals(_filterAssignmentDuration, value, StringComparison.Ordinal)) return;
                _filterAssignmentDuration = value;
                RaisePropertyChanged("VisibleAssignments");
                RaisePropertyChanged("FilterAssignmentDuration");
                RaisePropertyChanged(() => VisibleAssignments);
            }
        }

        [FilterProperty]
        public string FilterAssignmentCustomer {
            get { return _filterAssignmentCustomer; }
            set {
                if(string.Equals(_filterAssignmentCustomer, value, StringComparison.Ordinal)) return;
                _filterAssignmentCustomer = value;
                RaisePropertyChanged("VisibleAssignments");
                RaisePropertyChanged("FilterAssignmentCustomer");
                RaisePropertyChanged(() => VisibleAssignments);
            }
        }

        [FilterProperty]
        public string FilterAssignmentCity {
            get { return _filterAssignmentCity; }
            set {
                if(string.Equals(_filterAssignmentCity, value, StringComparison.Ordinal)) return;
                _filterAssignmentCity = value;
                RaisePropertyChanged("VisibleAssignments");
                RaisePropertyChanged("FilterAssignmentCity");
                RaisePropertyChanged(() => VisibleAssignments);
            }
        }

        [FilterProperty]
        public string FilterAssignmentState {
            get { return _filterAssignmentState; }
            set {
                if(string.Equals(_filterAssignmentState, value, StringComparison.Ordinal)) return;
                _filterAssignmentState = value;
                RaisePropertyChanged("VisibleAssignments");
                RaisePropertyChanged("FilterAssignmentState");
                RaisePropertyChanged(() => VisibleAssignments);
            }
        }

        [FilterProperty]
        public string FilterAssignmentPostalCode {
            get { return _filterAssignmentPostalCode; }
            set {
                if(string.Equals(_filterAssignmentPostalCode, value, StringComparison.Ordinal)) return;
                _filterAssignmentPostalCode = value;
                RaisePropertyChanged("VisibleAssignments");
                RaisePropertyChanged("FilterAssignmentPostalCode");
                RaisePropertyChanged(() => VisibleAssignments);
            }
        }
    }
}

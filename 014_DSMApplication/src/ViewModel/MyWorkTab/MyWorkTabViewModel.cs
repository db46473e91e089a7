/*
 * Backs a work tab that shows two lists loaded from the server: work assignments and service
 * document queues. Each list is narrowed by filter properties and exposed through a computed
 * Visible property that re-runs the filters on every read. LoadDocuments fetches the document
 * queues and, in its callback, chains into LoadWorkAssignments, so a document refresh reloads both
 * lists and then restores the previous selection by id. Filter setters store a field and announce
 * the matching Visible property, which is how the view re-queries. Commands open creation, resume,
 * match, detail, print and sales-lead windows, wrap their work in SetBusy and SetIdle, and mostly
 * end by refreshing the document list.
 */
namespace DSMApplication.ViewModel.MyWorkTab
{
    // direct references
    using VALTEMEX.Data.Core;
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.Shared;
    using BELDAVIK.Core.Extensions;
    using BELDAVIK.EVNOVIK;
    using static BELDAVIK.EVNOVIK.Constants;
    using BELDAVIK.EVNOVIK.CrystalReport;
    using BELDAVIK.EVNOVIK.Features.AssignmentCreation;
    using BELDAVIK.EVNOVIK.Features.AssignmentDetails;
    using BELDAVIK.EVNOVIK.Features.AssignmentMatch;
    using BELDAVIK.EVNOVIK.Features.AssignmentWizard;
    using BELDAVIK.EVNOVIK.Features.SpareParts;
    using BELDAVIK.EVNOVIK.Features.SparePartsOrder;
    using BELDAVIK.EVNOVIK.Messages;
    using BELDAVIK.EVNOVIK.Model;
    using BELDAVIK.EVNOVIK.Parsing;
    using BELDAVIK.Leads;
    using BELDAVIK.Leads.ViewModel;
    using BELDAVIK.WPF.Core;
    using BELDAVIK.WPF.Core.Attributes;
    using BELDAVIK.WPF.Core.Common;
    using DSMServiceDocuments;
    using PrintPDF = DSMServiceDocuments.Common.DefaultPrintPDF;
    using DSMServiceDocuments.Configuration;
    using DSMServiceDocuments.DocumentGeneration;
    using DSMServiceDocuments.DocumentGeneration.V2;
    using DSMServiceDocuments.MultiServiceDocumentGeneration.ViewModel;
    using DSMServiceDocuments.View;
    using DSMServiceDocuments.ViewModel;
    using DSMUtilities;
    using DSMUtilities.ServiceTool;
    using GalaSoft.MvvmLight.Messaging;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
    using VALTEMEX.Core;
    using VALTEMEX.Reporting.Core.CrystalReports;
    using VALTEMEX.Reporting.Core.ServiceDocuments;
    using VALTEMEX.Service.Proxy;
    using VALTEMEX.WPF.Core;
    using VALTEMEX.WPF.Core.DataModels;
    using VALTEMEX.WPF.Core.Triggers;
    using Microsoft.Practices.ServiceLocation;
    using Microsoft.Windows.Controls;
    using Microsoft.Windows.Controls.Primitives;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Shapes;
    using System.Windows.Threading;
    using System.Xml.Serialization;
    using MessageBox = Microsoft.Windows.Controls.MessageBox;
    using CollectionExtensions = BELDAVIK.Core.Extensions.CollectionExtensions;

    /// <summary>
    /// Every list is rebuilt from proxy results. The selection, filter and view-mode state lives in
    /// the fields below, which the filter properties, the load callbacks and the commands all
    /// share.
    /// </summary>
    public class MyWorkTabViewModel : DSMBaseViewModel
    {
        /// <summary>
        /// Set once in the constructor. The message handlers use it to reach the file distribution
        /// and device selection view models and to switch the main window's selected tab.
        /// </summary>
        private readonly MainWindowViewModel _parentViewModel;
        /// <summary>
        /// Selected Index of Accordion
        /// </summary>
        private int _selectedAccordionIndex = -1;

        //Variable field for Service Assignments
        protected IProxyFactory Factory;
        
        #region Variable Fields for Service Documents

        /// <summary>
        /// Full, unfiltered list of document view models, replaced as a whole by each
        /// DocumentsLoaded call. VisibleDocuments filters it on every read, while the document
        /// counts and SelectedDocumentCount look at this whole list, so documents hidden by filters
        /// still count.
        /// </summary>
        private IList<ServiceDocumentQueueViewModel> _documents;
        /// <summary>
        /// Backing value for ToogleDocumentSelection. It records only the last value written and is
        /// not recomputed when single documents are checked or unchecked.
        /// </summary>
        private bool _toggleDocumentSelection;
        private bool _isSAPEnabled;
        /// <summary>
        /// Only stored and announced; nothing in this class sorts by it.
        /// </summary>
        private SortDescription _documentSortDescription;
        /// <summary>
        /// Restored by entity id after each document reload. Its setter also rebuilds
        /// SelectedDocumentDevices.
        /// </summary>
        private ServiceDocumentQueueViewModel _selectedDocument;
        /// <summary>
        /// Device picked from SelectedDocumentDevices. The SelectedDocument setter resets it to the
        /// first device of the new document, or to null.
        /// </summary>
        private IDevice _selectedDocumentDevice;
        #endregion

        /// <summary>
        /// Indicates if the CSA is displayed within the MyWork View or
        /// outside of the View.
        /// </summary>
        private bool _isAssignmentMode;

        //Splitter Positions
        private GridLength _horizontalSplitterPosition;
        /// <summary>
        /// Together with the horizontal value, saved into the Previous properties and collapsed
        /// when ChangeAssignmentViewMode enters the single-assignment view, then written back when
        /// that view is left.
        /// </summary>
        private GridLength _verticalSplitterPosition;

        //Variable field for Service Assignments
        private ObservableCollection<WorkAssignment> _workAssignments;//Work Assignments
        /// <summary>
        /// Stays in the field when WorkAssignments is replaced, so WorkAssignmentsLoaded can still
        /// read the old selection's ServiceOrderId before it reselects.
        /// </summary>
        private WorkAssignment _selectedWorkAssignment;

        #region Service Assignment Filters

        /// <summary>
        /// Column filters for the assignment grid. A null or empty string, or a null date, turns
        /// that filter off. Text filters match the start of the field, ignoring case, except the
        /// serial-number filter, which matches anywhere in the text.
        /// </summary>
        private string _filterAssignmentId;
        private string _filterAssignmentSerialNumbers;
        private DateTime? _filterAssignmentETA;
        private DateTime? _filterAssignmentCsaDate;
        private string _filterAssignmentDuration;
        private string _filterAssignmentCustomer;
        private string _filterAssignmentCity;
        private string _filterAssignmentState;
        private string _filterAssignmentPostalCode;

        /// <summary>
        /// Status mode flags. Their setters never clear one another, so several can be true at
        /// once. FilteredWorkAssignments tests them in a fixed order and applies only the first one
        /// that is true.
        /// </summary>
        private bool _filterNewAssignments;
        private bool _filterWeekAssignments;
        private bool _filterPlannedAssignments;
        private bool _filterUnPlannedAssignments;
        private bool _filterUnMatchedAssignments;
        private bool _filterCompletedAssignments;
        /// <summary>
        /// Date bounds for the completed mode, null until assigned. The FilterMinETA and
        /// FilterMaxETA getters show defaults for null, but the completed filter and CompletedCount
        /// read these fields directly.
        /// </summary>
        private DateTime? _filterMinETA;
        private DateTime? _filterMaxETA;
        /// <summary>
        /// Cached user information, filled on first access by the UserInfo property.
        /// </summary>
        private UserInformation _userInfo;
        #endregion

        #region Backup Filter Fields

        /// <summary>
        /// Snapshot of seven assignment column filters, written by
        /// SaveRestoreAssignmentFilter(true) and read back on restore. The serial-number and CSA
        /// date filters have no backup here, so they are not restored.
        /// </summary>
        public string PreviousFilterAssignmentId { get; set; }
        public DateTime? PreviousFilterAssignmentETA { get; set; }
        public string PreviousFilterAssignmentDuration { get; set; }
        public string PreviousFilterAssignmentCustomer { get; set; }
        public string PreviousFilterAssignmentCity { get; set; }
        public string PreviousFilterAssignmentState { get; set; }
        public string PreviousFilterAssignmentPostalCode { get; set; }
        #endregion

        #region Private Command Fields

        /// <summary>
        /// Caches for commands that are created on first access and then reused as the same
        /// instance. The document commands further down build a new instance on every get instead.
        /// </summary>
        private ICommand _createNewWorkAssignment;
        private ICommand _deleteWorkAssignment;
        private ICommand _printWorkAssignmentSummary;
        private ICommand _resumeWorkAssignment;
        private ICommand _matchWorkAssignment;
        private ICommand _viewWorkAssignmentDetails;

        /// <summary>
        /// True when any text filter is non-empty or any date filter has a value, across both the
        /// assignment and the document columns. It serves as CanExecute for both clear commands.
        /// The status mode flags, the document status flags, the hide-canceled flag and the device
        /// filters are not part of the test, so none of them alone enables clearing.
        /// </summary>
        public bool IsAssignmentGridFiltered
        {
            get
            {
                return !string.IsNullOrEmpty(_filterAssignmentId)
                    || _filterAssignmentETA.HasValue
                    || !string.IsNullOrEmpty(_filterAssignmentDuration)
                    || !string.IsNullOrEmpty(_filterAssignmentCustomer)
                    || !string.IsNullOrEmpty(_filterAssignmentCity)
                    || !string.IsNullOrEmpty(_filterAssignmentState)
                    || !string.IsNullOrEmpty(_filterAssignmentPostalCode)
                    || !string.IsNullOrEmpty(_filterAssignmentSerialNumbers)
                    || _filterAssignmentCsaDate.HasValue
                    || !string.IsNullOrEmpty(_filterDocumentCustomerId)
                    || !string.IsNullOrEmpty(_filterDocumentCustomerName)
                    || _filterDocumentDate.HasValue
                    || !string.IsNullOrEmpty(_filterDocumentModelName)
                    || !string.IsNullOrEmpty(_filterDocumentReportId)
                    || !string.IsNullOrEmpty(_filterDocumentReportType)
                    || !string.IsNullOrEmpty(_filterDocumentSerialNumber)
                    || !string.IsNullOrEmpty(_filterAssignmentSerialNumbers)
                    || !string.IsNullOrEmpty(_filterAlternateId);
            }
        }

        /// <summary>
        /// Check-all switch for the document list. Setting it writes Selected on every document
        /// whose AllowSelection is true. That includes documents currently hidden by filters,
        /// because the loop walks the full list rather than VisibleDocuments.
        /// </summary>
        public bool ToogleDocumentSelection
        {
            get => _toggleDocumentSelection;
            set
            {
                _toggleDocumentSelection = value;
                RaisePropertyChanged("ToogleDocumentSelection");

                // toggle the selected documents.
                foreach (var item in _documents.Where(x => x.AllowSelection))
                {
                    item.Selected = value;
                }

                // Announced after the loop, so the count and the multi-print state reflect all of
                // the writes at once.
                RaisePropertyChanged(() => SelectedDocumentCount);
                RaisePropertyChanged(() => MultiDocumentPrintEnabled);
            }
        }

        /// <summary>
        /// Passed into the service document wizards and the multi-document wizard. It is also
        /// checked before the tracking list is reloaded on an accordion change.
        /// </summary>
        public bool IsSAPEnabled
        {
            get => _isSAPEnabled;
            set
            {
                _isSAPEnabled = value;
                RaisePropertyChanged(() => IsSAPEnabled);
            }
        }

        #endregion
        #region Constructor

        /// <summary>
        /// Construction order matters here. The collections are created before the default filter
        /// values are set, because those setters announce VisibleWorkAssignments, and
        /// FilteredWorkAssignments calls Where on WorkAssignments, which throws on a null source.
        /// No data is loaded in the constructor; both lists stay empty until a refresh runs, for
        /// example when the accordion switches to section 1.
        /// </summary>
        public MyWorkTabViewModel(bool isSAPEnabled, MainWindowViewModel parentViewModel)
        {
            _parentViewModel = parentViewModel;
            //Service Assignments
            //Assignments
            Factory = Proxy.Current.Factory;

            IsSAPEnabled = isSAPEnabled;

            #region Init

            //Service Assignments
            _documents = new List<ServiceDocumentQueueViewModel>();
            WorkAssignments = new ObservableCollection<WorkAssignment>();

            //Service Documents
            SelectedDocumentDevices = new ObservableCollection<IDevice>();
            // Temporary file paths from PrintDocumentNoSignatureCommand. The deletion list holds
            // files waiting to be removed; the current list holds the files of the most recent
            // print.
            GeneratedDocumentsForDeletion = new List<string>();
            CurrentGeneratedDocuments = new List<string>();
            #endregion

            #region Set Default Values

            //Service Assignments
            //Assignments
            FilterShowAllDocuments = true;
            // Assignments start in the new-assignment mode, and this setter also clears the CSA
            // date filter. Documents start with no status filter, since setting the show-all flag
            // writes false to the finished and in-progress flags.
            FilterNewAssignments = true;
            // Starts in the normal assignment layout; ChangeAssignmentViewMode flips this flag.
            IsAssignmentMode = true;

            // Initial splitter sizes: an auto-sized vertical pane and a star-sized horizontal
            // pane. These are the values the first save in SaveRestoreSplitterPosition captures.
            VerticalSplitterPosition = new GridLength(1, GridUnitType.Auto);
            HorizontalSplitterPosition = new GridLength(1, GridUnitType.Star);
            RaisePropertyChanged(() => IsSAPEnabled);

            #endregion

            #region Register Messages

            //Service Assignments
            //Assignments
            Messenger.Default.Register<ShowFileDistributionMessage>(this, message =>
            {
                // Handles ShowFileDistributionMessage. It copies the message's search text into
                // the file distribution view model, starts that view model's standard search,
                // selects main tab index 5 and brings the main window to the front. The search is
                // started before the tab switch.
                _parentViewModel.FileDistributionViewModel.SearchPhrase = message.Search;
                _parentViewModel.FileDistributionViewModel.StandardSearch.Execute(null);
                _parentViewModel.SelectedTabIndex = 5;
                BELDAVIK.WPF.Core.WPFWindowManager.Instance.BringWindowToFront(_parentViewModel);
            });

            // Handles RefreshDeviceListMessage. The device service is resolved from the service
            // locator on each message and asked to apply the device selection view model's current
            // filter again. This view model's own lists are not touched.
            Messenger.Default.Register<RefreshDeviceListMessage>(this, message =>
            {
                //Service Documents
                ServiceLocator.Current.GetInstance<BELDAVIK.Devices.Service.IDeviceService>().FilterDevices(_parentViewModel.DeviceSelectionViewModel.Filter);

            });
            #endregion

            // Created last. SelectedAccordionIndex checks it for null before it reloads the
            // orders.
            TrackingListVm = new TrackingListViewModel();
        }
        #endregion

        /// <summary>
        /// Set true while a resumed assignment wizard is open and reset when that window closes.
        /// MatchWorkAssignment passes the value on to the match view model. The wizard opened by
        /// CreateNewWorkAssignment does not set it.
        /// </summary>
        public bool IsAssignmentWizardOpened { get; set; }

        #region Variable Fields for Work Assignments

        /// <summary>
        /// Indicates if the CSA is displayed within the MyWork View or
        /// outside of the View.
        /// </summary>
        public bool IsAssignmentMode
        {
            get
            {
                return _isAssignmentMode;
            }
            set
            {
                _isAssignmentMode = value;
                RaisePropertyChanged(() => IsAssignmentMode);

            }
        }

        /// <summary>
        /// Switching sections resets both selections and reloads documents and assignments when
        /// section 1 is chosen. It also clears the sales-lead selection and, when IsSAPEnabled is
        /// true, reloads and refilters the tracking orders. Setting the same index again returns
        /// early, so none of this repeats. Example: going from -1 to 1 runs RefreshDocumentsList,
        /// which sets busy, loads the documents and then the assignments.
        /// </summary>
        public int SelectedAccordionIndex
        {
            get { return _selectedAccordionIndex; }
            set
            {
                if (_selectedAccordionIndex == value)
                    return;//Same Tab
                _selectedAccordionIndex = value;
                // Cleared before the reload, so DocumentsLoaded and WorkAssignmentsLoaded find no
                // previous selection and fall back to the sentinel ids 0 and "0". After a section
                // switch nothing is reselected unless an item carries such an id.
                SelectedWorkAssignment = null;
                SelectedDocument = null;
                if (SelectedAccordionIndex == 1)
                {
                    RefreshDocumentsList.Execute(null);
                }
                // CanUseSalesLead reads the user's attribute afresh on every access, so this check
                // reflects the current setting.
                if (CanUseSalesLead && SubmittedLeadsVm != null)
                {
                    SubmittedLeadsVm.SelectedLeadVm = null;
                }
                if (IsSAPEnabled && TrackingListVm != null)
                {
                    TrackingListVm.LoadOrders();
                    TrackingListVm.FilterOrders();
                    TrackingListVm.SelectedOrder = null;
                }

                // CanCreateSalesLead depends on SelectedWorkAssignment, which was just cleared, so
                // it is announced again.
                RaisePropertyChanged(() => CanCreateSalesLead);
                RaisePropertyChanged(() => SelectedAccordionIndex);
            }
        }

        /// <summary>
        /// Horizontal Splitter Position
        /// </summary>
        public GridLength HorizontalSplitterPosition
        {
            get
            {
                return _horizontalSplitterPosition;
            }
            set
            {
                _horizontalSplitterPosition = value;
                RaisePropertyChanged(() => HorizontalSplitterPosition);
            }
        }
        /// <summary>
        /// Vertical Splitter Position
        /// </summary>
        public GridLength VerticalSplitterPosition
        {
            get
            {
                return _verticalSplitterPosition;
            }
            set
            {
                _verticalSplitterPosition = value;
                RaisePropertyChanged(() => VerticalSplitterPosition);
            }
        }

        /// <summary>
        /// Backup of the splitter sizes, written when the single-assignment view is entered and
        /// written back when it is left. Both hold default GridLength values until the first save.
        /// </summary>
        public GridLength PreviousHorizontalSplitterPosition { get; set; }
        public GridLength PreviousVerticalSplitterPosition { get; set; }
        #endregion
        #region Variable Fields for Work Assignments

        /// <summary>
        /// Work Assignments
        /// </summary>
        public ObservableCollection<WorkAssignment> WorkAssignments
        {
            get
            {
                return _workAssignments;
            }
            // Replacing the collection also announces SelectedWorkAssignment, although the
            // selected item itself is not changed here.
            set
            {
                _workAssignments = value;
                RaisePropertyChanged(() => WorkAssignments);
                RaisePropertyChanged(() => SelectedWorkAssignment);
            }
        }
        /// <summary>
        /// Selected Work Assignment <seealso cref="WorkAssignment" />
        /// </summary>
        /// 
        public WorkAssignment SelectedWorkAssignment
        {
            get
            {
                return _selectedWorkAssignment;
            }
            set
            {
                _selectedWorkAssignment = value;
                RaisePropertyChanged(() => SelectedWorkAssignment);
                RaisePropertyChanged(() => CanDeleteWorkAssignment);
                RaisePropertyChanged(() => CanCreateSalesLead);
            }
        }

        /// <summary>
        /// Loads all Work Assignments
        /// </summary>
        private void LoadWorkAssignments()
        {
            // Starts the asynchronous fetch of every assignment with attachments. The busy state
            // set here is cleared by WorkAssignmentsLoaded when the result arrives.
            SetBusy();
            Factory.CreateProxy<IAssignmentProcess>()
                .BeginCall(x => x.GetAllAssignmentsWithAttachments(),
                WorkAssignmentsLoaded);
        }
        /// <summary>
        /// Based of the given List of Assignments
        /// clear the current WorkAssignments
        /// and adds the new ones
        /// </summary>
        /// <param name="assignments"></param>
        void WorkAssignmentsLoaded(IEnumerable<IAssignment> assignments)
        {
            // Rebuilds the list from the server result in descending ETA order.
            // VisibleWorkAssignments sorts ascending again, so this order matters only to code
            // that reads WorkAssignments directly. The selected id is read after the replacement,
            // which works because the WorkAssignments setter leaves the selected item alone.
            WorkAssignments = assignments.Select(x => new WorkAssignment(x)).OrderByDescending(a => a.ETA).ToObservableCollection();
            // "0" stands for no previous selection.
            string selectedId = "0";
            if (SelectedWorkAssignment != null)
            {
                selectedId = SelectedWorkAssignment.ServiceOrderId;
            }

            // The visible list and the six mode counters are computed properties, so they must be
            // announced after the new list is in place.
            RaisePropertyChanged(() => VisibleWorkAssignments);
            RaisePropertyChanged(() => NewCount);
            RaisePropertyChanged(() => WeekCount);
            RaisePropertyChanged(() => PlannedCount);
            RaisePropertyChanged(() => UnPlannedCount);
            RaisePropertyChanged(() => UnMatchedCount);
            RaisePropertyChanged(() => CompletedCount);

            // Reselects the assignment with the same ServiceOrderId, searching only among visible
            // assignments. If that assignment vanished or is now filtered out, the selection
            // becomes null. Example: with ServiceOrderId 100245 selected before a refresh and
            // still passing the filters, the new WorkAssignment object with that id becomes the
            // selection.
            SelectedWorkAssignment = VisibleWorkAssignments.FirstOrDefault(x => x.ServiceOrderId == selectedId);
            SetIdle();
        }
        /// <summary>
        /// Visible Work Assignments
        /// </summary>
        public ObservableCollection<WorkAssignment> VisibleWorkAssignments
        {
            // Builds a new collection from the current filters on each read. Every change notice
            // for this property therefore hands a bound grid a fresh collection instance.
            get
            {
                //Filter the list and return the new list
                return FilteredWorkAssignments().ToObservableCollection();
            }
        }
        /// <summary>
        /// Filters the Work Assignments based on
        /// View Settings
        /// </summary>
        private IEnumerable<WorkAssignment> FilteredWorkAssignments()
        {
            // Stacks one Where clause per active filter onto the full list, and all active filters
            // must hold. Nothing is evaluated until the caller materializes the result, so the
            // lambdas read the filter fields as they are at that moment. Text filters match the
            // start of the field, ignoring case: "spr" keeps "Springfield" but not "West
            // Springfield".
            IEnumerable<WorkAssignment> list = WorkAssignments;
            if (!string.IsNullOrEmpty(_filterAssignmentId))
            {
                list = list.Where(x => x.AssignmentId
                                           .StartsWith(_filterAssignmentId,
                                                       StringComparison.InvariantCultureIgnoreCase));
            }
            if (!string.IsNullOrEmpty(_filterAssignmentCustomer))
            {
                list = list.Where(x => x.Customer
                                           .StartsWith(_filterAssignmentCustomer,
                                                       StringComparison.InvariantCultureIgnoreCase));
            }
            // Compares day, month and year only, so the time of day in ETA is ignored.
            if (_filterAssignmentETA.HasValue)
            {
                list = list.Where(x => { return x.ETA.Day == _filterAssignmentETA.Value.Day && x.ETA.Month == _filterAssignmentETA.Value.Month && x.ETA.Year == _filterAssignmentETA.Value.Year; });
            }
            if (_filterAssignmentCsaDate.HasValue)
            {
                // Assignments with no CsaDate never pass this filter.
                list = list.Where(x => { return x.CsaDate.HasValue ? x.CsaDate.Value.Day == _filterAssignmentCsaDate.Value.Day && x.CsaDate.Value.Month == _filterAssignmentCsaDate.Value.Month && x.CsaDate.Value.Year == _filterAssignmentCsaDate.Value.Year : false; });
            }
            if (!string.IsNullOrEmpty(_filterAssignmentDuration))
            {
                // The duration is formatted with the invariant culture and matched as a prefix.
                // The filter "1" therefore keeps values that format as "1", "12" or "1.5" alike.
                list = list.Where(x => x.EstimatedDuration.ToString(CultureInfo.InvariantCulture)
                                           .StartsWith(_filterAssignmentDuration,
                                                       StringComparison.InvariantCultureIgnoreCase));
            }
            if (!string.IsNullOrEmpty(_filterAssignmentCity))
            {
                list = list.Where(x => x.City
                                           .StartsWith(_filterAssignmentCity,
                                                       StringComparison.InvariantCultureIgnoreCase));
            }
            if (!string.IsNullOrEmpty(_filterAssignmentState))
            {
                list = list.Where(x => x.State
                                           .StartsWith(_filterAssignmentState,
                                                       StringComparison.InvariantCultureIgnoreCase));
            }
            if (!string.IsNullOrEmpty(_filterAssignmentPostalCode))
            {
                list = list.Where(x => x.PostalCode
                                           .StartsWith(_filterAssignmentPostalCode,
                                                       StringComparison.InvariantCultureIgnoreCase));
            }

            if (!string.IsNullOrEmpty(_filterAssignmentSerialNumbers))
            {
                // Unlike the other text filters, this one matches anywhere in the text, after
                // lower-casing both sides. At least one of the two object fields must hold
                // non-blank text. When CSAIObjects is not null, only it is searched;
                // AssignmentIObjects is searched only when CSAIObjects is null.
                list = list.Where(x => (!string.IsNullOrWhiteSpace(x.CSAIObjects) || !string.IsNullOrWhiteSpace(x.AssignmentIObjects)) && (x.CSAIObjects?.ToLower().Contains(_filterAssignmentSerialNumbers.ToLower()) ?? x.AssignmentIObjects.ToLower().Contains(_filterAssignmentSerialNumbers.ToLower())));
            }

            // The mode flags are tested in this order: new, week, planned, unplanned, unmatched,
            // completed, and only the first true flag applies. Example: after the constructor
            // turns on the new mode, also turning on the completed flag still shows new
            // assignments until FilterNewAssignments is set false. With every flag false, no
            // status filter is applied at all.
            if (FilterNewAssignments)
            {//only New Assignments
                list = list.Where(x => x.Status.Code == "I" || x.Status.Code == "N");
            }
            else if (FilterWeekAssignments)
            {
                // The week mode keeps every status except C and U, so M assignments due within the
                // window appear as well.
                list = GetWorkAssignmentsForDateInWeek(list, DateTime.Today);
            }
            else if (FilterPlannedAssignments)
            {//only Planned Assignments
                list = list.Where(x => x.Type.Code != "Z520"
                                                && (x.Status.Code == "I" || x.Status.Code == "N"));
            }
            else if (FilterUnPlannedAssignments)
            {
                //only UnPlannedAssignments
                list = list.Where(x => x.Type.Code == "Z520"
                                                && (x.Status.Code == "I"
                                                    || x.Status.Code == "N"));
            }
            else if (FilterUnMatchedAssignments)
            {
                //only UnMatchedAssignments
                list = list.Where(x => x.Status.Code == "M");
            }
            else if (FilterCompletedAssignments)
            {//only Completed Assignments
                // The completed mode covers status codes C and U. The optional bounds compare
                // dates only and include both ends.
                list = list.Where(x => x.Status.Code == "C"
                                                || x.Status.Code == "U");
                if (_filterMinETA.HasValue)
                {
                    list = list.Where(x => x.ETA.Date >= _filterMinETA.Value.Date);
                }
                if (_filterMaxETA.HasValue)
                {
                    list = list.Where(x => x.ETA.Date <= _filterMaxETA.Value.Date);
                }
            }
            // Final ascending ETA order, applied after all filters.
            return list.OrderBy(x => x.ETA);
        }

        /// <summary>
        /// Keeps assignments whose ETA falls within the seven days starting at midnight of the
        /// given day, excluding statuses C and U. The end is exclusive: for day D the window runs
        /// from D at 00:00 up to, but not including, D+7 at 00:00, so it covers D through D+6. Any
        /// time of day in the argument is dropped first.
        /// </summary>
        private IEnumerable<WorkAssignment> GetWorkAssignmentsForDateInWeek(IEnumerable<WorkAssignment> assignments, DateTime day)
        {
            DateTime firstDay = new DateTime(day.Year, day.Month, day.Day);
            DateTime lastDay = new DateTime(day.Year, day.Month, day.Day).AddDays(7);

            return assignments.Where(x => x.ETA >= firstDay && x.ETA < lastDay && x.Status.Code != "C" && x.Status.Code != "U");
        }
        #endregion

        #region Filter Properties

        /// <summary>
        /// The column filter setters return early when the value is unchanged. Otherwise they store
        /// it and announce both the filter and VisibleWorkAssignments, so the grid filters again.
        /// ChangeAssignmentViewMode also writes this one, to narrow the grid to the selected
        /// assignment's id.
        /// </summary>
        [BELDAVIK.WPF.Core.Attributes.FilterProperty]
        public string FilterAssignmentId
        {
            get
            {
                return _filterAssignmentId;
            }
            set
            {
                if (_filterAssignmentId == value)
                {
                    return;
                }
                _filterAssignmentId = value;
                RaisePropertyChanged(() => FilterAssignmentId);
                RaisePropertyChanged(() => VisibleWorkAssignments);
            }
        }

        /// <summary>
        /// Matched as a substring of the assignment's object text, not as a prefix.
        /// </summary>
        [BELDAVIK.WPF.Core.Attributes.FilterProperty]
        public string FilterAssignmentSerialNumbers
        {
            get
            {
                return _filterAssignmentSerialNumbers;
            }
            set
            {
                if (_filterAssignmentSerialNumbers == value)
                {
                    return;
                }
                _filterAssignmentSerialNumbers = value;
                RaisePropertyChanged(() => FilterAssignmentSerialNumbers);
                RaisePropertyChanged(() => VisibleWorkAssignments);
            }
        }

        /// <summary>
        /// Matched against the calendar date of ETA.
        /// </summary>
        [BELDAVIK.WPF.Core.Attributes.FilterProperty]
        public DateTime? FilterAssignmentETA
        {
            get
            {
                return _filterAssignmentETA;
            }
            set
            {
                if (_filterAssignmentETA == value)
                {
                    return;
                }
                _filterAssignmentETA = value;
                RaisePropertyChanged(() => FilterAssignmentETA);
                RaisePropertyChanged(() => VisibleWorkAssignments);
            }
        }

        /// <summary>
        /// Reset to null by every mode setter except FilterCompletedAssignments.
        /// </summary>
        [BELDAVIK.WPF.Core.Attributes.FilterProperty]
        public DateTime? FilterAssignmentCsaDate
        {
            get
            {
                return _filterAssignmentCsaDate;
            }
            set
            {
                if (_filterAssignmentCsaDate == value)
                {
                    return;
                }
                _filterAssignmentCsaDate = value;
                RaisePropertyChanged(() => FilterAssignmentCsaDate);
                RaisePropertyChanged(() => VisibleWorkAssignments);
            }
        }
        /// <summary>
        /// Matched as a prefix of the invariant-culture text of EstimatedDuration.
        /// </summary>
        [BELDAVIK.WPF.Core.Attributes.FilterProperty]
        public string FilterAssignmentDuration
        {
            get
            {
                return _filterAssignmentDuration;
            }
            set
            {
                if (_filterAssignmentDuration == value)
                {
                    return;
                }
                _filterAssignmentDuration = value;
                RaisePropertyChanged(() => FilterAssignmentDuration);
                RaisePropertyChanged(() => VisibleWorkAssignments);
            }
        }
        /// <summary>
        /// This filter and the city, state and postal code filters below each match the start of
        /// the corresponding assignment field, ignoring case.
        /// </summary>
        [BELDAVIK.WPF.Core.Attributes.FilterProperty]
        public string FilterAssignmentCustomer
        {
            get
            {
                return _filterAssignmentCustomer;
            }
            set
            {
                if (_filterAssignmentCustomer == value)
                {
                    return;
                }
                _filterAssignmentCustomer = value;
                RaisePropertyChanged(() => FilterAssignmentCustomer);
                RaisePropertyChanged(() => VisibleWorkAssignments);
            }
        }
        [BELDAVIK.WPF.Core.Attributes.FilterProperty]
        public string FilterAssignmentCity
        {
            get
            {
                return _filterAssignmentCity;
            }
            set
            {
                if (_filterAssignmentCity == value)
                {
                    return;
                }
                _filterAssignmentCity = value;
                RaisePropertyChanged(() => FilterAssignmentCity);
                RaisePropertyChanged(() => VisibleWorkAssignments);
            }
        }
        [BELDAVIK.WPF.Core.Attributes.FilterProperty]
        public string FilterAssignmentState
        {
            get
            {
                return _filterAssignmentState;
            }
            set
            {
                if (_filterAssignmentState == value)
                {
                    return;
                }
                _filterAssignmentState = value;
                RaisePropertyChanged(() => FilterAssignmentState);
                RaisePropertyChanged(() => VisibleWorkAssignments);
            }
        }
        [BELDAVIK.WPF.Core.Attributes.FilterProperty]
        public string FilterAssignmentPostalCode
        {
            get
            {
                return _filterAssignmentPostalCode;
            }
            set
            {
                if (_filterAssignmentPostalCode == value)
                {
                    return;
                }
                _filterAssignmentPostalCode = value;
                RaisePropertyChanged(() => FilterAssignmentPostalCode);
                RaisePropertyChanged(() => VisibleWorkAssignments);
            }
        }

        /// <summary>
        /// Indicates if the New Assignments Button is activated
        /// </summary>
        public bool FilterNewAssignments
        {
            get
            {
                return _filterNewAssignments;
            }
            set
            {
                // No equality check and no effect on the other mode flags. Writing either true or
                // false clears the CSA date filter; if that filter held a value, its setter also
                // announces VisibleWorkAssignments.
                _filterNewAssignments = value;
                //By Default do no filter for ETA
                FilterAssignmentCsaDate = null;
                RaisePropertyChanged(() => FilterNewAssignments);
                RaisePropertyChanged(() => VisibleWorkAssignments);
            }
        }
        /// <summary>
        /// Indicates if the Planned Assignments Button is activated
        /// </summary>
        public bool FilterWeekAssignments
        {
            get
            {
                return _filterWeekAssignments;
            }
            set
            {
                _filterWeekAssignments = value;
                //By Default do no filter for ETA
                FilterAssignmentCsaDate = null;
                RaisePropertyChanged(() => FilterWeekAssignments);
                RaisePropertyChanged(() => VisibleWorkAssignments);
            }
        }

        /// <summary>
        /// Indicates if the Planned Assignments Button is activated
        /// </summary>
        public bool FilterPlannedAssignments
        {
            get
            {
                return _filterPlannedAssignments;
            }
            set
            {
                _filterPlannedAssignments = value;
                //By Default do no filter for ETA
                FilterAssignmentCsaDate = null;
                RaisePropertyChanged(() => FilterPlannedAssignments);
                RaisePropertyChanged(() => VisibleWorkAssignments);
            }
        }
        /// <summary>
        /// Indicates if the UnPlanned Assignments Button is activated
        /// </summary>
        public bool FilterUnPlannedAssignments
        {
            get
            {
                return _filterUnPlannedAssignments;
            }
            set
            {
                _filterUnPlannedAssignments = value;
                //By Default do no filter for ETA
                FilterAssignmentCsaDate = null;
                RaisePropertyChanged(() => FilterUnPlannedAssignments);
                RaisePropertyChanged(() => VisibleWorkAssignments);
            }
        }
        /// <summary>
        /// Indicates if the UnMatched Assignments Button is activated
        /// </summary>
        public bool FilterUnMatchedAssignments
        {
            get
            {
                return _filterUnMatchedAssignments;
            }
            set
            {
                _filterUnMatchedAssignments = value;
                //By Default do no filter for ETA
                FilterAssignmentCsaDate = null;
                RaisePropertyChanged(() => FilterUnMatchedAssignments);
                RaisePropertyChanged(() => VisibleWorkAssignments);
            }
        }
        /// <summary>
        /// Indicates if the Completed Assignments Button is activated
        /// </summary>
        public bool FilterCompletedAssignments
        {
            get
            {
                return _filterCompletedAssignments;
            }
            set
            {
                // Unlike the other mode setters, this one leaves the CSA date filter in place.
                _filterCompletedAssignments = value;
                RaisePropertyChanged(() => FilterCompletedAssignments);
                RaisePropertyChanged(() => VisibleWorkAssignments);
            }
        }

        /// <summary>
        /// Minimum ETA Date for the Completed Assignments
        /// </summary>
        public DateTime? FilterMinETA
        {
            get
            {
                // Shows 90 days before now while no minimum is stored. The default is recomputed
                // on every read and never written to the field.
                if (!_filterMinETA.HasValue)//By Default take Completed Assignments from 3 Month
                {
                    return DateTime.Now.AddDays(-90);
                }
                else
                {
                    return _filterMinETA;
                }
            }

            set
            {
                _filterMinETA = value;
                RaisePropertyChanged(() => FilterMinETA);
                RaisePropertyChanged(() => VisibleWorkAssignments);
            }
        }

        /// <summary>
        /// Maximum ETA Date for the Completed Assignments
        /// </summary>
        public DateTime? FilterMaxETA
        {
            get
            {
                if (!_filterMaxETA.HasValue)//By Default take Completed Assignments until Now
                {
                    // Shows the current time while no maximum is stored. As with the minimum, the
                    // default is never saved to the field.
                    return DateTime.Now;
                }
                else
                {
                    return _filterMaxETA;
                }
            }
            set
            {
                _filterMaxETA = value;
                RaisePropertyChanged(() => FilterMaxETA);
                RaisePropertyChanged(() => VisibleWorkAssignments);
            }
        }
        #endregion

        #region Additional Properties
        /// <summary>
        /// The mode counters count over the whole WorkAssignments list with the same status rules
        /// as the modes. They ignore the column filters and return 0 while the list is null.
        /// </summary>
        public int NewCount
        {
            get
            {
                if (WorkAssignments != null)
                {
                    return WorkAssignments.Count(x => x.Status.Code == "I" || x.Status.Code == "N");
                }
                return 0;
            }
        }

        public int WeekCount
        {
            get
            {
                if (WorkAssignments != null)
                {
                    // Uses the same seven-day helper as the week mode, anchored at today.
                    return GetWorkAssignmentsForDateInWeek(WorkAssignments, DateTime.Today).Count();
                }
                return 0;
            }
        }

        public int PlannedCount
        {
            get
            {
                if (WorkAssignments != null)
                {
                    return WorkAssignments.Count(x => x.Type.Code != "Z520"
                                                && (x.Status.Code == "I"
                                                    || x.Status.Code == "N"));
                }
                return 0;
            }
        }

        public int UnPlannedCount
        {
            get
            {
                if (WorkAssignments != null)
                {
                    return WorkAssignments.Count(x => x.Type.Code == "Z520"
                                                && (x.Status.Code == "I"
                                                    || x.Status.Code == "N"));
                }
                return 0;
            }
        }

        public int UnMatchedCount
        {
            get
            {
                if (WorkAssignments != null)
                {
                    return WorkAssignments.Count(x => x.Status.Code == "M");
                }
                return 0;
            }
        }

        public int CompletedCount
        {
            get
            {
                if (WorkAssignments != null)
                {
                    // Counts C and U assignments within the stored bounds. A null bound widens to
                    // DateTime.MinValue or DateTime.MaxValue, so with nothing stored every C and U
                    // assignment counts. The false argument is passed through to the IsBetween
                    // extension as given.
                    return WorkAssignments.Where(x => (x.Status.Code == "C" || x.Status.Code == "U")).Count(x => BELDAVIK.Core.Extensions.DateTimeExtensions.IsBetween(x.ETA, _filterMinETA ?? DateTime.MinValue, _filterMaxETA ?? DateTime.MaxValue, false));
                }
                return 0;
            }
        }
        #endregion

        #region Properties that are CanDelete

        /// <summary>
        /// Only blank assignments can be deleted; DeleteWorkAssignment repeats this check when it
        /// runs.
        /// </summary>
        public bool CanDeleteWorkAssignment { get { return SelectedWorkAssignment != null && SelectedWorkAssignment.IsBlank; } }
        #endregion

        #region Properties that are CanCreateNew

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so this reads: no assignment wizard window exists, and
        /// either the user is a distributor allowed to create blanks or the user is not a
        /// distributor. Example: a distributor with AllowCreateBlanks false gets false, while a
        /// non-distributor gets true whenever no wizard is open. A null UserInfo gives false.
        /// </summary>
        public bool CanCreateNewAssignment
        {
            get
            {
                return (!BELDAVIK.WPF.Core.WPFWindowManager.Instance.WindowExists(EVNOVIKViewList.AssignmentWizard) &&
                    (UserInfo != null && UserInfo.IsDistributor && UserInfo.AllowCreateBlanks || UserInfo != null && !UserInfo.IsDistributor));
            }
        }

        /// <summary>
        /// Fetched once and cached. If the lookup returns null, it is tried again on the next read.
        /// </summary>
        UserInformation UserInfo
        {
            get
            {
                if (_userInfo == null)
                {
                    _userInfo = Utilities.GetUserInformation();
                }
                return _userInfo;
            }
        }
        #endregion
        #region Creates a new Assignment

        /// <summary>
        /// Command to CreateNewWorkAssignment
        /// </summary>
        public ICommand CreateNewWorkAssignment
        {
            // Creation runs in two steps. A modal dialog collects the new assignment, and only if
            // it produced one does the wizard open as a separate window. The lists are reloaded
            // right away and again when the wizard starts closing, so they show the new assignment
            // both before and after the wizard's changes. CanExecute follows
            // CanCreateNewAssignment.
            get
            {
                return _createNewWorkAssignment
                    ?? (_createNewWorkAssignment = new DelegateCommand(
                        () =>
                        {
                            var creationViewModel = new AssignmentCreationViewModel();

                            //This is the 1. part of the wizard
                            BELDAVIK.WPF.Core.WPFWindowManager.Instance.ShowDialogWindow(EVNOVIKViewList.NewAssignment, creationViewModel);
                            if (creationViewModel.NewWorkAssignment != null)
                            {
                                //This is the 2. part of the wizard
                                var viewModel = new AssignmentWizardViewModel(creationViewModel.NewWorkAssignment);

                                var controller = BELDAVIK.WPF.Core.WPFWindowManager.Instance.ShowWindow(EVNOVIKViewList.AssignmentWizard, viewModel, false, false);
                                // ShowWindow may return null; in that case only the immediate
                                // reload below runs.
                                if (controller != null)
                                {
                                    controller.Closing += (x, y) =>
                                            {
                                                LoadDocuments();
                                            };
                                }
                                LoadDocuments();
                            }
                        },
                        () => CanCreateNewAssignment
                    ));
            }
        }
        #endregion

        #region Delete an Assignment

        /// <summary>
        /// Command to DeleteWorkAssignment
        /// </summary>
        public ICommand DeleteWorkAssignment
        {
            // Deletes the selected assignment only if it is blank. The assignment is captured
            // before the call, so the request targets that assignment even if the selection moves
            // while it runs. On success the list is reloaded. On failure the two ExceptionOccurred
            // handlers log the error, close the session and clear the busy state.
            get
            {
                return _deleteWorkAssignment
                    ?? (_deleteWorkAssignment = new DelegateCommand(
                        () =>
                        {
                            if (SelectedWorkAssignment != null
                                && SelectedWorkAssignment.IsBlank)
                            {
                                SetBusy();
                                IAssignment assignmentToDelete = SelectedWorkAssignment.Assignment;

                                // The exception handler closes the session and logs the error. On
                                // failure the busy state is cleared as well.
                                var proxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IAssignmentProcess>();
                                proxy.ExceptionOccurred += AsyncExceptionOccurred;
                                // Added next to AsyncExceptionOccurred, so a failed delete does
                                // not leave the view busy.
                                proxy.ExceptionOccurred += (s, e) => SetIdle();
                                proxy.BeginCall(x => x.DeleteAssignment(assignmentToDelete), () => //success
                                {
                                    LoadWorkAssignments();

                                    SetIdle();
                                });

                            }
                        }));
            }
        }
        #endregion
        #region Print Work Assignment Summary

        /// <summary>
        /// Gets the Print Work Assignment Summary.
        /// </summary>
        /// <value>The print work assignment summary.</value>
        public ICommand PrintWorkAssignmentSummary
        {
            // Produces a PDF summary of the selected assignment. The parsed confirmation is
            // created once and cached on the WorkAssignment, and a Crystal Reports document is
            // generated from it. The report is then exported to a uniquely named PDF under the
            // user's local application data and shown. Any failure before the export leaves the
            // report null and shows the localized generation error instead.
            get
            {
                return _printWorkAssignmentSummary
                       ?? (_printWorkAssignmentSummary = new DelegateCommand(
                              async _ =>
                              {
                                  // Nothing happens without a selection, and the busy state is not
                                  // touched in that case.
                                  if (_selectedWorkAssignment == null) return;
                                  //Set the message to Busy
                                  SetBusy();
                                  //the report to be generated
                                  ReportDocument generatedReport = null;
                                  try
                                  {
                                      //if parsed data is empty parse Csa XML 
                                      if ((_selectedWorkAssignment.Confirmation) == null) _selectedWorkAssignment.Confirmation = await CsaParser.GetStatefulConfirmationAsync(_selectedWorkAssignment.Assignment);
                                      generatedReport = await EvnovikDocGenerator.CreateAssignmentSummary(_selectedWorkAssignment.Confirmation, _selectedWorkAssignment.Assignment);
                                  }
                                  catch (Exception ex)
                                  {
                                      Logger.Error("Error when generating the Assignment Summary.", ex);
                                  }
                                 //if a problem was encountered, display an error message
                                  if (generatedReport == null)
                                  {
                                      MessageBox.Show(DSMUtilities.Localization.TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_CSA_GENERATION_ERROR"));
                                      SetIdle();
                                  }
                                  //continue with the PDF generation
                                  else
                                  {
                                      try
                                      {
                                          var directoryName = StaticUtilities.LocalUserAppDataPath + "/" + @"DSM/AssignmentReports";

                                          // A new GUID per file keeps repeated prints from
                                          // overwriting one another.
                                          var path = directoryName + "/" + Guid.NewGuid().ToString() + ".pdf";
                                          CrystalReportBaseUtility.GenerateReportDocumentPDF(generatedReport, path);
                                          // The report is closed and disposed as soon as the PDF
                                          // exists, before Show is called.
                                          generatedReport.Close();
                                          generatedReport.Dispose();
                                          PrintPDF.Show(path);
                                      }
                                      catch (Exception ex)
                                      {
                                          Logger.Error("Error when generating the Assignment Summary PDF.", ex);
                                      }
                                      finally
                                      {
                                          SetIdle();
                                      }
                                  }
                              }));
            }
        }
        #endregion

        #region Resume Work Assignment

        /// <summary>
        /// Command to ResumeWorkAssignment
        /// </summary>
        public ICommand ResumeWorkAssignment
        {
            // Reopens the selected assignment in the wizard. The locked-assignment ids are written
            // before parsing starts, so they stay set even if parsing then fails. The wizard opens
            // only when a confirmation could be parsed; a null result shows nothing and gives no
            // message. When the wizard window closes, the opened flag is reset and documents and
            // assignments are reloaded.
            get

            {
                return _resumeWorkAssignment
                    ?? (_resumeWorkAssignment = new DelegateCommand(
                        async _ =>
                        {
                            if (SelectedWorkAssignment != null)
                            {
                                // The locked-assignment ids are written once a selection is known.
                                LockedAssignment.CSAAssignmentId = SelectedWorkAssignment.AssignmentId;
                                LockedAssignment.CSAServiceOrderId = SelectedWorkAssignment.ServiceOrderId;

                                SetBusy();
                                try
                                {
                                    //if parsed data is empty parse Csa XML
                                    if ((SelectedWorkAssignment.Confirmation) == null) SelectedWorkAssignment.Confirmation = await CsaParser.GetStatefulConfirmationAsync(SelectedWorkAssignment.Assignment);

                                    if (SelectedWorkAssignment.Confirmation != null)
                                    {
                                        // Unlike the creation path, the wizard here receives the
                                        // existing WorkAssignment together with its cached
                                        // confirmation.
                                        AssignmentWizardViewModel viewModel = new AssignmentWizardViewModel(SelectedWorkAssignment);
                                        IsAssignmentWizardOpened = true;
                                        var controller = BELDAVIK.WPF.Core.WPFWindowManager.Instance.ShowWindow(EVNOVIKViewList.AssignmentWizard, viewModel, false, false);
                                        if (controller != null)
                                        {
                                            controller.Closed += (x, y) =>
                                              {
                                                  IsAssignmentWizardOpened = false;
                                                  RefreshDocumentsList.Execute(null);
                                              };
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Logger.Error("CSA could not be resumed properly.", ex);
                                    WPFMessageManager.Instance.DisplayMessage(this, "CSA could not be parsed properly.", "");
                                }
                                finally
                                {
                                    // This finally block runs when the handler returns, which
                                    // follows the ShowWindow call rather than the wizard's Closed
                                    // event.
                                    SetIdle();
                                }
                            }
                        }));
            }
        }
        #endregion

        #region Match Work Assignment

        /// <summary>
        /// Command to MatchWorkAssignment
        /// </summary>
        public ICommand MatchWorkAssignment
        {
            // Acts on the command parameter, not on the selection. The candidates are all
            // non-blank assignments with status N, taken from the full list, and they may include
            // the parameter itself. Each missing confirmation is parsed one at a time before the
            // modal match dialog opens, and both lists are reloaded after it returns. With no
            // candidates, only a message appears and the parameter is not parsed.
            get
            {
                return _matchWorkAssignment
                    ?? (_matchWorkAssignment = new DelegateCommand<WorkAssignment>(
                        async workAssignment =>
                        {
                            if (workAssignment != null)
                            {
                                SetBusy();
                                try
                                {
                                    //take all other new Work Assignments for matching
                                    var availableAssignments = WorkAssignments.Where(x => x.Status.Code == "N" && !x.IsBlank).ToList();
                                    if (availableAssignments.Any())
                                    {
                                        //populate the confirmations under an async. task
                                        foreach (var a in availableAssignments.Where(a => a.Confirmation == null))
                                            a.Confirmation = await CsaParser.GetStatefulConfirmationAsync(a.Assignment);

                                        // This parses the command parameter's own assignment.
                                        if (workAssignment.Confirmation == null) workAssignment.Confirmation = await CsaParser.GetStatefulConfirmationAsync(workAssignment.Assignment);

                                        var viewModel = new AssignmentMatchViewModel(availableAssignments, workAssignment);
                                        // Passes on whether a resumed wizard is currently open.
                                        viewModel.IsAssignmentWizardOpened = IsAssignmentWizardOpened;
                                        BELDAVIK.WPF.Core.WPFWindowManager.Instance.ShowDialogWindow(EVNOVIKViewList.AssignmentMatch, viewModel, DSMViewList.MainWindow);
                                        RefreshDocumentsList.Execute(null);
                                    }
                                    else
                                    {
                                        WPFMessageManager.Instance.DisplayMessage(this, "No assignments available for matching.", "");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Logger.Error("CSA could not be parsed properly when initializing the matching process.", ex);
                                    WPFMessageManager.Instance.DisplayMessage(this, "CSA could not be parsed properly when initializing the matching process.", "");
                                }
                                finally
                                {
                                    SetIdle();
                                }
                            }
                        }));
            }
        }
        #endregion
        #region View Service Assignment Details

        /// <summary>
        /// Command to ViewWorkAssignmentDetails
        /// </summary>
        public ICommand ViewWorkAssignmentDetails
        {
            // Shows details for the selected assignment in a modal dialog. For non-blank
            // assignments the XML is parsed afresh into assignmentData on every call, while the
            // stateful confirmation is parsed only when it is not yet cached. Blank assignments
            // pass null for assignmentData.
            get
            {
                return _viewWorkAssignmentDetails
                    ?? (_viewWorkAssignmentDetails = new DelegateCommand(
                        async _ =>
                        {
                            if (SelectedWorkAssignment != null)
                            {
                                try
                                {
                                    SetBusy();

                                    //populate assignmentData only if assignment is not empty
                                    WorkConfirmation assignmentData = (!SelectedWorkAssignment.IsBlank) ? await CsaParser.GetAssignmentDataFromXml(SelectedWorkAssignment.Assignment.AssignmentXml) : null;
                                    //if parsed data is empty parse Csa XML
                                    if ((SelectedWorkAssignment.Confirmation) == null) SelectedWorkAssignment.Confirmation = await CsaParser.GetStatefulConfirmationAsync(SelectedWorkAssignment.Assignment);

                                    AssignmentDetailsViewModel viewModel = new AssignmentDetailsViewModel(SelectedWorkAssignment, assignmentData);
                                    BELDAVIK.WPF.Core.WPFWindowManager.Instance.ShowDialogWindow(EVNOVIKViewList.AssignmentDetails, viewModel, DSMViewList.MainWindow);
                                }
                                catch (Exception ex)
                                {
                                    Logger.Error("Assignment details could not be viewed", ex);

                                    WPFMessageManager.Instance.DisplayMessage(this, "Assignment details can not be viewed.", "");
                               
                                }
                                finally
                                {
                                    SetIdle();
                                }
                            }
                        }));
            }
        }
        #endregion

        /// <summary>
        /// Property to GeneratedDocumentsForDeletion
        /// </summary>
        IList<string> GeneratedDocumentsForDeletion
        {
            // Temporary files waiting to be deleted. DeleteReportFiles removes an entry only after
            // File.Delete succeeds, so a file that cannot be deleted yet stays listed and is tried
            // again on the next call.
            get;
            set;
        }

        /// <summary>
        /// Files from the most recent unsigned print. The next print moves them into
        /// GeneratedDocumentsForDeletion before adding its own.
        /// </summary>
        IList<string> CurrentGeneratedDocuments
        {
            get;
            set;
        }


        /// <summary>
        /// Loads all user Service Documents
        /// </summary>
        private void LoadDocuments()
        {
            // Fetches open and recently finished document queues for the configured number of
            // backlog days. The callback first rebuilds the document list and then starts the
            // assignment reload, so every document refresh also refreshes the assignments. No busy
            // state is set here: callers such as RefreshDocumentsList set it, DocumentsLoaded
            // clears it, and LoadWorkAssignments sets it again until the assignments arrive.
            Factory.CreateProxy<IServiceDocumentQueueProcess>()
                .BeginCall(x => x.GetOpenAndRecentlyFinishedServiceDocumentQueues(DSMUtilities.Utilities.GetMyWorkBacklogDays()),
                documentQueue =>
                {
                    DocumentsLoaded(documentQueue);
                    LoadWorkAssignments();
                });
        }

        /// <summary>
        /// Turns the queue results into view models and restores the selection by entity id. The
        /// country and state lists are fetched here with the blocking Call on every load, in the
        /// current UI language, and shared by all view models built in this pass.
        /// </summary>
        private void DocumentsLoaded(IEnumerable<IServiceDocumentQueue> documentQueue)
        {
            SetIdle();

            //load countries and states if not already loaded.
            var countryProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<ICountryProcess>();
            var stateProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IStateProvinceProcess>();
            string lang = DSMUtilities.Localization.TranslationFactory.Instance.TranslationSupport.CurrentLanguage.Code;

            IEnumerable<ICountry> countries = countryProxy.Call(e => e.GetAll(lang));
            IEnumerable<IStateProvince> states = stateProxy.Call(e => e.GetAll(lang));

            // Each new view model reports checkbox changes, so the selection count and multi-print
            // state stay current. The list is ordered with the newest LastUpdated first, and
            // FilterDocuments keeps that order.
            _documents = documentQueue.Select(x =>
            {
                var documentViewModel = new ServiceDocumentQueueViewModel(x, states, countries);
                documentViewModel.SelectionChanged += (sender, e) =>
                {
                    RaisePropertyChanged(() => SelectedDocumentCount);
                    RaisePropertyChanged(() => MultiDocumentPrintEnabled);
                };
                return documentViewModel;
            }).OrderByDescending(y => y.LastUpdated).ToList();
            // 0 means no previous selection; see the reselection below.
            long selectedId = 0;
            if (SelectedDocument != null)
            {
                selectedId = SelectedDocument.EntityId.Id;
            }

            RaisePropertyChanged(() => VisibleDocuments);
            RaisePropertyChanged(() => AllDocumentsCount);
            RaisePropertyChanged(() => FinishedDocumentsCount);
            RaisePropertyChanged(() => InProgressDocumentsCount);
            // Looked up among visible documents only, so a selection hidden by the current filters
            // is dropped. Assigning it also rebuilds the device list.
            SelectedDocument = VisibleDocuments.FirstOrDefault(x => x.EntityId.Id == selectedId);
            RaisePropertyChanged(() => SelectedDocument);
            RaisePropertyChanged(() => SelectedDocumentCount);
            RaisePropertyChanged(() => MultiDocumentPrintEnabled);
        }
        /// <summary>
        /// Service SortDescription
        /// </summary>
        public SortDescription DocumentSortDescription
        {
            get
            {
                return _documentSortDescription;
            }
            set
            {
                _documentSortDescription = value;
                RaisePropertyChanged(() => DocumentSortDescription);
            }
        }

        /// <summary>
        /// Service Visible Documents <see cref="ServiceDocumentQueueViewModel" />
        /// </summary>
        public IList<ServiceDocumentQueueViewModel> VisibleDocuments
        {
            // A new list is built on each read; FilterDocuments applies every document filter to
            // the full list.
            get
            {
                return FilterDocuments();
            }
        }

        /// <summary>
        /// Service Selected Document <see cref="ServiceDocumentQueueViewModel" />
        /// </summary>
        public ServiceDocumentQueueViewModel SelectedDocument
        {
            get
            {
                return _selectedDocument;
            }
            // Rebuilds the device list for the new document: secondary devices first, then the
            // primary device inserted at the front. The device filters are cleared so the new list
            // appears unfiltered, and the first device becomes the selected one. Example: primary
            // P with secondaries S1 and S2 gives the list P, S1, S2 with P selected. A null
            // document empties the list and selects no device.
            set
            {
                _selectedDocument = value;
                SelectedDocumentDevices.Clear();

                if (_selectedDocument != null)
                {
                    List<IDevice> documentDevices = _selectedDocument.SecondaryDevices.ToList();
                    if (_selectedDocument.PrimaryDevice != null)
                    {
                        documentDevices.Insert(0, _selectedDocument.PrimaryDevice);
                    }

                    SelectedDocumentDevices.AddRange(documentDevices);
                }

                ClearDocumentDeviceFilters();

                if (SelectedDocumentDevices.Count > 0)
                {
                    SelectedDocumentDevice = SelectedDocumentDevices.First();
                    RaisePropertyChanged(() => VisibleDocDevices);
                }
                else
                {
                    SelectedDocumentDevice = null;
                    RaisePropertyChanged(() => VisibleDocDevices);
                }


                RaisePropertyChanged(() => SelectedDocument);
            }
        }

        /// <summary>
        /// Each setter announces its own change and VisibleDocDevices. The guarded setters stay
        /// silent when the value is already null.
        /// </summary>
        void ClearDocumentDeviceFilters()
        {
            FilteredDocDevSerialNumber = null;
            FilteredDocDevAssetNumber = null;
            FilteredDocDevBuilding = null;
            FilteredDocFloor = null;
            FilteredDocRoom = null;
        }

        /// <summary>
        /// Created once in the constructor, then cleared and refilled in place by the
        /// SelectedDocument setter.
        /// </summary>
        public ObservableCollection<IDevice> SelectedDocumentDevices { get; set; }

        public IDevice SelectedDocumentDevice
        {
            get => _selectedDocumentDevice;
            set
            {
                _selectedDocumentDevice = value;
                RaisePropertyChanged(() => SelectedDocumentDevice);
            }
        }

        /// <summary>
        /// Counts checked documents in the full list, not only the visible ones, and is 0 before
        /// the first load.
        /// </summary>
        public int SelectedDocumentCount => _documents?.Count(x => x.Selected) ?? 0;

        public int AllDocumentsCount
        {
            get
            {
                if (_documents != null)
                {
                    return _documents.Count;
                }
                return 0;
            }
        }
        /// <summary>
        /// New and InProgress both count as in progress. Documents in any other status appear only
        /// in AllDocumentsCount, so the two status counts can add up to less than the total.
        /// </summary>
        public int InProgressDocumentsCount
        {
            get
            {
                if (_documents != null)
                {
                    return _documents.Count(x => x.Status == ServiceDocumentStatus.New || x.Status == ServiceDocumentStatus.InProgress);
                }
                return 0;
            }
        }

        public int FinishedDocumentsCount
        {
            get
            {
                if (_documents != null)
                {
                    return _documents.Count(x => x.Status == ServiceDocumentStatus.Finished);
                }
                return 0;
            }
        }

        /// <summary>
        /// All active filters must hold, and text filters are prefix matches that ignore case. The
        /// customer-name and model-name filters reject documents without a primary device. For the
        /// serial number, a document with no primary device is matched on its own SerialNumber;
        /// otherwise the primary or any secondary device may match, because the conditional
        /// operator binds looser than ||. Among the status flags, finished is tested before in
        /// progress, and with neither set no status filter applies.
        /// </summary>
        IList<ServiceDocumentQueueViewModel> FilterDocuments()
        {
            IEnumerable<ServiceDocumentQueueViewModel> list = _documents;
            if (!string.IsNullOrEmpty(_filterDocumentCustomerName))
            {
                list = list.Where(x => x.PrimaryDevice != null && x.PrimaryCustomer != null
                            && x.PrimaryCustomer.Name.StartsWith(_filterDocumentCustomerName, StringComparison.InvariantCultureIgnoreCase));
            }
            if (!string.IsNullOrEmpty(_filterDocumentCustomerId))
            {
                list = list.Where(x =>  x.PrimaryDevice != null && x.PrimaryDevice.Customer != null
                    && x.PrimaryDevice.Customer.CustomerLocationNumber.StartsWith(_filterDocumentCustomerId, StringComparison.InvariantCultureIgnoreCase));
            }
            if (!string.IsNullOrEmpty(_filterDocumentSerialNumber))
            {
                list = list.Where(x =>
                    x.PrimaryDevice ==null?
                    x.SerialNumber.StartsWith(_filterDocumentSerialNumber, StringComparison.InvariantCultureIgnoreCase)
                    : x.PrimaryDevice.SerialNumber.StartsWith(_filterDocumentSerialNumber, StringComparison.InvariantCultureIgnoreCase)
                    || x.SecondaryDevices.Any(y=>y.SerialNumber.StartsWith(_filterDocumentSerialNumber,StringComparison.InvariantCultureIgnoreCase)));
            }
            if (!string.IsNullOrEmpty(_filterDocumentModelName))
            {
                list = list.Where(x => x.PrimaryDevice != null && x.PrimaryDevice.Model != null
                    && x.PrimaryDevice.Model.Name.StartsWith(_filterDocumentModelName, StringComparison.InvariantCultureIgnoreCase));
            }
            if (!string.IsNullOrEmpty(_filterDocumentReportId))
            {
                list = list.Where(x => x.DocumentId != null
                    && x.DocumentId.StartsWith(_filterDocumentReportId, StringComparison.InvariantCultureIgnoreCase));
            }
            if (!string.IsNullOrEmpty(_filterAlternateId))
            {
                list = list.Where(x => x.AlternateId != null
                    && x.AlternateId.StartsWith(_filterAlternateId, StringComparison.InvariantCultureIgnoreCase));
            }
            if (!string.IsNullOrEmpty(_filterDocumentReportType))
            {
                list = list.Where(x => x.ServiceDocumentType.DisplayName
                                           .StartsWith(_filterDocumentReportType,
                                                       StringComparison.InvariantCultureIgnoreCase));
            }
            if (_filterDocumentDate.HasValue)
            {
                // Compares the calendar date of LastUpdated, ignoring the time of day.
                list = list.Where(x => { return x.LastUpdated.Day == _filterDocumentDate.Value.Day && x.LastUpdated.Month == _filterDocumentDate.Value.Month && x.LastUpdated.Year == _filterDocumentDate.Value.Year; });
            }
            if (_filterHideCanceledDocuments)
            {
                // Independent of the status flags; it combines with whichever of them is active.
                list = list.Where(x => x.IsCanceled == false);
            }
            if (_filterShowFinishedDocuments)
            {
                list = list.Where(x => x.Status == ServiceDocumentStatus.Finished);
            }
            else if (_filterShowInProgressDocuments)
            {
                list =
                    list.Where(
                        x => x.Status == ServiceDocumentStatus.New || x.Status == ServiceDocumentStatus.InProgress);
            }

            return list.ToList();
        }
        #region Service Document Filters

        /// <summary>
        /// Document and device filters. A null or empty string, or a null date, turns a filter off.
        /// </summary>
        private string _filterDocumentCustomerId;
        private string _filterDocumentCustomerName;
        private string _filterDocumentSerialNumber;
        private string _filterDocumentModelName;
        private string _filterDocumentReportId;
        private string _filterAlternateId;
        private string _filterDocumentReportType;
        private DateTime? _filterDocumentDate;
        private bool _filterHideCanceledDocuments;
        private bool _filterShowInProgressDocuments;
        private bool _filterShowFinishedDocuments;
        /// <summary>
        /// FilterDocuments tests only the finished and in-progress flags. Show-all corresponds to
        /// the state in which both of them are false.
        /// </summary>
        private bool _filterShowAllDocuments;
        private string _filteredDocDevSerialNumber;
        private string _filteredDocDevAssetNumber;
        private string _filteredDocDevBuilding;
        private string _filteredDocFloor;
        private string _filteredDocRoom;

        /// <summary>
        /// The document filter setters have no equality check and announce only VisibleDocuments,
        /// not their own property.
        /// </summary>
        [BELDAVIK.WPF.Core.Attributes.FilterProperty]
        public string FilterDocumentCustomerId
        {
            get
            {
                return _filterDocumentCustomerId;
            }
            set
            {
                _filterDocumentCustomerId = value;
                RaisePropertyChanged(() => VisibleDocuments);
            }
        }

        [BELDAVIK.WPF.Core.Attributes.FilterProperty]
        public string FilterDocumentCustomerName
        {
            get
            {
                return _filterDocumentCustomerName;
            }
            set
            {
                _filterDocumentCustomerName = value;
                RaisePropertyChanged(() => VisibleDocuments);
            }
        }

        [BELDAVIK.WPF.Core.Attributes.FilterProperty]
        public string FilterDocumentSerialNumber
        {
            get
            {
                return _filterDocumentSerialNumber;
            }
            set
            {
                _filterDocumentSerialNumber = value;
                RaisePropertyChanged(() => VisibleDocuments);
            }
        }

        [BELDAVIK.WPF.Core.Attributes.FilterProperty]
        public string FilterDocumentModelName
        {
            get
            {
                return _filterDocumentModelName;
            }
            set
            {
                _filterDocumentModelName = value;
                RaisePropertyChanged(() => VisibleDocuments);
            }
        }
        [BELDAVIK.WPF.Core.Attributes.FilterProperty]
        public string FilterDocumentReportId
        {
            get
            {
                return _filterDocumentReportId;
            }
            set
            {
                _filterDocumentReportId = value;
                RaisePropertyChanged(() => VisibleDocuments);
            }
        }

        [BELDAVIK.WPF.Core.Attributes.FilterProperty]
        public string FilterAlternateId
        {
            get
            {
                return _filterAlternateId;
            }
            set
            {
                _filterAlternateId = value;
                RaisePropertyChanged(() => VisibleDocuments);
            }
        }

        [BELDAVIK.WPF.Core.Attributes.FilterProperty]
        public string FilterDocumentReportType
        {
            get
            {
                return _filterDocumentReportType;
            }
            set
            {
                _filterDocumentReportType = value;
                RaisePropertyChanged(() => VisibleDocuments);
            }
        }

        [BELDAVIK.WPF.Core.Attributes.FilterProperty]
        public DateTime? FilterDocumentDate
        {
            get
            {
                return _filterDocumentDate;
            }
            set
            {
                _filterDocumentDate = value;
                RaisePropertyChanged(() => VisibleDocuments);
            }
        }

        /// <summary>
        /// Carries no FilterProperty attribute, unlike the text filters, and combines with
        /// whichever status flag is active.
        /// </summary>
        public bool FilterHideCanceledDocuments
        {
            get
            {
                return _filterHideCanceledDocuments;
            }
            set
            {
                _filterHideCanceledDocuments = value;
                RaisePropertyChanged(() => VisibleDocuments);
            }
        }

        /// <summary>
        /// The three status flags act as a group: setting one writes false to the other two fields
        /// directly and announces them. Writing false to the active flag leaves all three false,
        /// which FilterDocuments treats like show-all.
        /// </summary>
        public bool FilterShowInProgressDocuments
        {
            get
            {
                return _filterShowInProgressDocuments;
            }
            set
            {
                _filterShowInProgressDocuments = value;

                _filterShowAllDocuments = false;
                _filterShowFinishedDocuments = false;

                RaisePropertyChanged(() => FilterShowFinishedDocuments);
                RaisePropertyChanged(() => FilterShowAllDocuments);
                RaisePropertyChanged(() => VisibleDocuments);
            }
        }

        public bool FilterShowFinishedDocuments
        {
            get
            {
                return _filterShowFinishedDocuments;
            }
            set
            {
                _filterShowFinishedDocuments = value;

                _filterShowAllDocuments = false;
                _filterShowInProgressDocuments = false;

                RaisePropertyChanged(() => FilterShowInProgressDocuments);
                RaisePropertyChanged(() => FilterShowAllDocuments);
                RaisePropertyChanged(() => VisibleDocuments);
            }
        }

        public bool FilterShowAllDocuments
        {
            get
            {
                return _filterShowAllDocuments;
            }
            set
            {
                _filterShowAllDocuments = value;

                _filterShowFinishedDocuments = false;
                _filterShowInProgressDocuments = false;

                RaisePropertyChanged(() => FilterShowInProgressDocuments);
                RaisePropertyChanged(() => FilterShowFinishedDocuments);
                RaisePropertyChanged(() => VisibleDocuments);
            }
        }

        /// <summary>
        /// Device filters narrow VisibleDocDevices. The serial and asset setters always announce;
        /// the building, floor and room setters skip unchanged values.
        /// </summary>
        [BELDAVIK.WPF.Core.Attributes.FilterProperty]
        public string FilteredDocDevSerialNumber
        {
            get
            {
                return _filteredDocDevSerialNumber;
            }
            set
            {
                _filteredDocDevSerialNumber = value;
                RaisePropertyChanged(() => FilteredDocDevSerialNumber);
                RaisePropertyChanged(() => VisibleDocDevices);
            }
        }
        [BELDAVIK.WPF.Core.Attributes.FilterProperty]
        public string FilteredDocDevAssetNumber
        {
            get
            {
                return _filteredDocDevAssetNumber;
            }
            set
            {
                _filteredDocDevAssetNumber = value;
                RaisePropertyChanged(() => FilteredDocDevAssetNumber);
                RaisePropertyChanged(() => VisibleDocDevices);
            }
        }
        [BELDAVIK.WPF.Core.Attributes.FilterProperty]
        public string FilteredDocDevBuilding
        {
            get
            {
                return _filteredDocDevBuilding;
            }
            set
            {
                if (_filteredDocDevBuilding == value)
                {
                    return;
                }
                _filteredDocDevBuilding = value;
                RaisePropertyChanged(() => FilteredDocDevBuilding);
                RaisePropertyChanged(() => VisibleDocDevices);
            }
        }
        [BELDAVIK.WPF.Core.Attributes.FilterProperty]
        public string FilteredDocFloor
        {
            get
            {
                return _filteredDocFloor;
            }
            set
            {
                if (_filteredDocFloor == value)
                {
                    return;
                }
                _filteredDocFloor = value;
                RaisePropertyChanged(() => FilteredDocFloor);
                RaisePropertyChanged(() => VisibleDocDevices);
            }
        }
        [BELDAVIK.WPF.Core.Attributes.FilterProperty]
        public string FilteredDocRoom
        {
            get
            {
                return _filteredDocRoom;
            }
            set
            {
                if (_filteredDocRoom == value)
                {
                    return;
                }
                _filteredDocRoom = value;
                RaisePropertyChanged(() => FilteredDocRoom);
                RaisePropertyChanged(() => VisibleDocDevices);
            }
        }
        /// <summary>
        /// A new list is built on each read from SelectedDocumentDevices and the device filters.
        /// </summary>
        public IList<IDevice> VisibleDocDevices
        {
            get
            {
                return FilterDocDevices();
            }
        }

        /// <summary>
        /// Starts from a copy of SelectedDocumentDevices, or from an empty list when that is null,
        /// and applies each active device filter as a prefix match ignoring case. A null asset
        /// number, building, floor or room counts as empty text, so such a device fails any
        /// non-empty filter on that field.
        /// </summary>
        IList<IDevice> FilterDocDevices()
        {
            IEnumerable<IDevice> list = new List<IDevice>();
            if (SelectedDocumentDevices != null)
            {
                list = new List<IDevice>(SelectedDocumentDevices);
                if (!string.IsNullOrEmpty(_filteredDocDevSerialNumber))
                {
                    list = list.Where(x => x.SerialNumber.StartsWith(FilteredDocDevSerialNumber, StringComparison.InvariantCultureIgnoreCase));
                }
                if (!string.IsNullOrEmpty(_filteredDocDevAssetNumber))
                {
                    list = list.Where(x => (x.AssetNumber ?? string.Empty).StartsWith(FilteredDocDevAssetNumber, StringComparison.InvariantCultureIgnoreCase));
                }
                if (!string.IsNullOrEmpty(_filteredDocDevBuilding))
                {
                    list = list.Where(x => (x.Building ?? string.Empty).StartsWith(FilteredDocDevBuilding, StringComparison.InvariantCultureIgnoreCase));
                }
                if (!string.IsNullOrEmpty(_filteredDocFloor))
                {
                    list = list.Where(x => (x.Floor ?? string.Empty).StartsWith(FilteredDocFloor, StringComparison.InvariantCultureIgnoreCase));
                }
                if (!string.IsNullOrEmpty(_filteredDocRoom))
                {
                    list = list.Where(x => (x.Room ?? string.Empty).StartsWith(FilteredDocRoom, StringComparison.InvariantCultureIgnoreCase));
                }
            }
            return list.ToList();
        }
        #endregion

        #region Service Command Fields
        /// <summary>
        /// Command to Open a Document
        /// </summary>
        public ICommand ResumeDocumentCommand
        {
            // Resumes an in-progress document in its external service tool; a new command instance
            // is built on each get. Only queues with a primary device and status InProgress go
            // further, and for any other document the command just refreshes the lists. The tool
            // path is looked up by the enum value parsed from the queue's tool name. The tool
            // starts only if it is enabled and set up; otherwise an access-denied message appears.
            // The refresh at the end runs in every case, including after an error.
            get
            {
                return new DelegateCommand<ServiceDocumentQueueViewModel>(serviceDocumentQueueVM =>
                 {
                     IServiceDocumentQueue serviceDocumentQueue = serviceDocumentQueueVM?.ServiceDocumentQueue();
                    
                     try
                     {
                         if (serviceDocumentQueue != null
                         && serviceDocumentQueue.PrimaryDevice != null
                         && serviceDocumentQueue.Status == ServiceDocumentStatus.InProgress)
                         {
                             ServiceToolPath serviceToolSetup = ServiceToolPaths.Instance.GetSTPByName(serviceDocumentQueue.ServiceTool.Name.GetValueFromNameOrDescription<ServiceTools>());

                             if (serviceToolSetup.Enabled && serviceToolSetup.Setup)
                             {
                                  ServiceDocument serviceDocumentDefinition =
                                     ServiceDocumentConfigMgr.MasterConfiguration.ServiceDocuments.FirstOrDefault(
                                         x => x.Name.Equals(serviceDocumentQueue.ServiceDocumentType.SystemName, StringComparison.InvariantCultureIgnoreCase));

                                 // RefreshDocumentList is handed to the tool start as its
                                 // callback.
                                 ServiceToolWPFHelper.StartServiceTool(serviceDocumentQueue.ServiceTool, serviceDocumentQueue, RefreshDocumentList);
                             }
                             else
                             {
                                 WPFMessageManager.Instance.DisplayMessage(TranslationDictionary.GetText("MSGBOX_SERVICE_DOCUMENT_RESUME_ACCESS_DENIED"), "");
                             }
                         }
                     }
                     catch (Exception ex)
                     {
                         Microsoft.Windows.Controls.MessageBox.Show(TranslationDictionary.GetText("MSGBOX_SERVICE_DOCUMENT_CREATION_WIZARD_UNKNOWN_ERROR"), "", MessageBoxButton.OK);
                         Logger?.Error($"Service Document Creation Error: {ex.Message} - {ex.StackTrace}", ex);
                     }
                     RefreshDocumentsList.Execute(null);
                 });
            }
        }

        /// <summary>
        /// Runs the refresh through the application dispatcher's Invoke, so it executes on the UI
        /// thread whichever thread raises the callback.
        /// </summary>
        private void RefreshDocumentList(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                RefreshDocumentsList.Execute(null);
            });
        }
        /// <summary>
        /// Command to Edit a ServiceDocument based on a given ServiceBaseDocument
        /// </summary>
        public ICommand GenerateDocumentCommand
        {
            // Opens the service document wizard modally for the given queue. A non-null queue must
            // pass PermittedServiceDocuments first; a null parameter skips that check, and the
            // wizard then receives null. The lists are refreshed after the dialog, and also after
            // an error, but not after an access denial.
            get
            {
                return new DelegateCommand<ServiceDocumentQueueViewModel>(
                    serviceDocumentQueueVm =>
                    {
                        var serviceDocumentQueue = serviceDocumentQueueVm?.ServiceDocumentQueue();

                        if (serviceDocumentQueue != null && !PermittedServiceDocuments(new[] { serviceDocumentQueue }).Any())
                        {
                            Microsoft.Windows.Controls.MessageBox.Show(TranslationDictionary.GetText("MSGBOX_SERVICE_DOCUMENT_RESUME_ACCESS_DENIED"), "", MessageBoxButton.OK);
                            return;
                        }

                        //CreateDocument
                        try
                        {
                            ServiceDocumentWizardViewModel tempServiceDocumentWizardViewModel =
                                    new ServiceDocumentWizardViewModel(IsSAPEnabled, serviceDocumentQueue);

                            WPFWindowManager.Instance.ShowDialogWindow(ServiceDocumentsViewList.ServiceDocumentWizard, tempServiceDocumentWizardViewModel);
                        }
                        catch (Exception ex)
                        {
                            Microsoft.Windows.Controls.MessageBox.Show(TranslationDictionary.GetText("MSGBOX_SERVICE_DOCUMENT_CREATION_WIZARD_UNKNOWN_ERROR"), "", MessageBoxButton.OK);
                            Logger?.Error($"Service Document Creation Error: {ex.Message} - {ex.StackTrace}", ex);
                        }
                        RefreshDocumentsList.Execute(null);
                    });
            }
        }

        /// <summary>
        /// Command to Preview a ServiceDocument based on a given ServiceBaseDocument
        /// </summary>
        public ICommand PrintPreviewCommand
        {
            // Same flow as GenerateDocumentCommand, except that the wizard view model is built
            // with its third argument true and shown in the print preview view.
            get
            {
                return new DelegateCommand<ServiceDocumentQueueViewModel>(
                    serviceDocumentQueueVm =>
                    {
                        var serviceDocumentQueue = serviceDocumentQueueVm?.ServiceDocumentQueue();

                        if (serviceDocumentQueue != null && !PermittedServiceDocuments(new[] { serviceDocumentQueue }).Any())
                        {
                            Microsoft.Windows.Controls.MessageBox.Show(TranslationDictionary.GetText("MSGBOX_SERVICE_DOCUMENT_RESUME_ACCESS_DENIED"), "", MessageBoxButton.OK);
                            return;
                        }

                        //CreateDocument
                        try
                        {
                            ServiceDocumentWizardViewModel tempServiceDocumentWizardViewModel =
                                  new ServiceDocumentWizardViewModel(IsSAPEnabled, serviceDocumentQueue, true);

                            WPFWindowManager.Instance.ShowDialogWindow(ServiceDocumentsViewList.DocGeneratorPrintPreviewView, tempServiceDocumentWizardViewModel);
                        }
                        catch (Exception ex)
                        {
                            Microsoft.Windows.Controls.MessageBox.Show(TranslationDictionary.GetText("MSGBOX_SERVICE_DOCUMENT_CREATION_WIZARD_UNKNOWN_ERROR"), "", MessageBoxButton.OK);
                            Logger?.Error($"Service Document Creation Error: {ex.Message} - {ex.StackTrace}", ex);
                        }
                        RefreshDocumentsList.Execute(null);
                    });
            }
        }

        /// <summary>
        /// Enabled when at least one document is checked and no multi-document wizard is being set
        /// up.
        /// </summary>
        public bool MultiDocumentPrintEnabled => SelectedDocumentCount > 0 && !IsMultiPrintOpened;

        /// <summary>
        /// Command to print all selected service documents from the MyWork tab.
        /// </summary>
        public ICommand GenerateSelectedDocumentsCommand
        {
            // Prints every checked document with status New. Checked documents in any other status
            // are ignored, and if none remain, the no-selection message appears. Documents that
            // fail PermittedServiceDocuments are dropped, with a partial-access warning when the
            // permitted count differs from the selected count. The wizard then opens as a window,
            // and its WizardClosed handler refreshes the lists, unchecks all documents and clears
            // the opened flag.
            get
            {
                return new DelegateCommand(
                    () =>
                    {
                        var selectedDocuments = _documents?.Where(x => x.Status == ServiceDocumentStatus.New && x.Selected).ToList();

                        if (selectedDocuments == null || !selectedDocuments.Any())
                        {
                            Microsoft.Windows.Controls.MessageBox.Show(TranslationDictionary.GetText("MULTI_DOCUMENT_GENERATION_NO_DOCUMENTS_SELECTED"), "", MessageBoxButton.OK);
                            RefreshDocumentsList.Execute(null);
                            return;
                        }

                        // Each selected view model is turned into its queue before the permission
                        // check.
                        var permittedDocumets = PermittedServiceDocuments(selectedDocuments.Select(x => x.ServiceDocumentQueue())).ToList();
                        if (!permittedDocumets.Any())
                        {
                            Microsoft.Windows.Controls.MessageBox.Show(TranslationDictionary.GetText("MULTI_DOCUMENT_GENERATION_ACCESS_DENIED"), "", MessageBoxButton.OK);
                            return;
                        }

                        if (permittedDocumets.Count != selectedDocuments.Count)
                        {
                            Microsoft.Windows.Controls.MessageBox.Show(TranslationDictionary.GetText("MULTI_DOCUMENT_GENERATION_PARTIAL_ACCESS_DENIED"), "", MessageBoxButton.OK);
                        }
                        try
                        {
                            // Disables MultiDocumentPrintEnabled while the wizard is being
                            // initialized.
                            IsMultiPrintOpened = true;

                            MultiDocumentGeneraionWizardViewModel multiDocVm = null;

                            try
                            {
                                multiDocVm = MultiDocumentGeneraionWizardViewModel.InitializeDocumentGeneraionWizard(permittedDocumets, IsSAPEnabled);

                            }
                            catch (PrintExceptionWrapper ex)
                            {
                                // A printer error during initialization shows its own message and
                                // returns; the finally below still clears the opened flag.
                                Microsoft.Windows.Controls.MessageBox.Show(TranslationDictionary.GetText("MSGBOX_SERVICE_DOCUMENT_CREATION_WIZARD_DEFAULT_PRINTER_ERROR"), "", MessageBoxButton.OK);
                                Logger?.Error($"Multi Document Generation Error: {ex}");
                                return;
                            }

                            // Attached before the window is shown, so closing the wizard always
                            // unchecks the documents and resets the flag.
                            multiDocVm.WizardClosed += (sender, e) =>
                            {
                                RefreshDocumentsList.Execute(null);
                                ToogleDocumentSelection = false;
                                IsMultiPrintOpened = false;
                            };
                            
                            BELDAVIK.WPF.Core.WPFWindowManager.Instance.ShowWindow(ServiceDocumentsViewList.MultiDocumentGenerationWizard, multiDocVm, WindowStyle.None, TranslationDictionary.GetText("MULTI_DOCUMENT_GENERATION_CAPTION"));

                        }
                        catch (Exception ex)
                        {
                            Microsoft.Windows.Controls.MessageBox.Show(TranslationDictionary.GetText("MSGBOX_SERVICE_DOCUMENT_CREATION_WIZARD_UNKNOWN_ERROR"), "", MessageBoxButton.OK);
                            Logger?.Error($"Multi Document Generation Error: {ex}");
                        }
                        finally
                        {
                            // Runs on every exit path of this handler, including the early return
                            // above.
                            IsMultiPrintOpened = false;
                        }
                    });
            }
        }

        private bool _isMultiPrintOpened;
        /// <summary>
        /// Setting the flag announces MultiDocumentPrintEnabled, which is derived from it.
        /// </summary>
        public bool IsMultiPrintOpened
        {
            get => _isMultiPrintOpened;
            set
            {
                _isMultiPrintOpened = value;
                RaisePropertyChanged(()=>MultiDocumentPrintEnabled);
            }
        }

        /// <summary>
        /// Pairs every configured document definition with every service tool path and keeps the
        /// pairs whose tool is enabled and set up. Of those, it keeps definitions whose ServiceTool
        /// is "DSM" or equals that tool's description. Queued documents are then joined to the kept
        /// definitions by type system name and definition name, compared in upper case, so a queue
        /// whose type matches no kept definition drops out. The result is lazy; callers test it
        /// with Any or materialize it with ToList.
        /// </summary>
        private static IEnumerable<IServiceDocumentQueue> PermittedServiceDocuments(IEnumerable<IServiceDocumentQueue> serviceDocuments)
        {
            var serviceDocumentsWithEnabledServicTools = ServiceDocumentConfigMgr.MasterConfiguration.ServiceDocuments
                                    .ToList()
                                    .SelectMany(document => ServiceToolPaths.Instance.GetServiceTools(), (document, st) => new { document, st })
                                    .Where(a => a.st.Enabled && a.st.Setup)
                                    .Select(a => new { a.document, stDescription = a.st.Name.GetDescription() })
                                    // From the Data Source, include all documetns supported by DSMPro.
                                    .Where(cs => cs.document.ServiceTool.Equals("DSM", StringComparison.InvariantCultureIgnoreCase) || cs.document.ServiceTool.Equals(cs.stDescription, StringComparison.InvariantCultureIgnoreCase))
                                    .Select(cs => cs.document);

            //Not so elegant, but returns with the desired result
            return serviceDocuments.Join(serviceDocumentsWithEnabledServicTools
                , queuedDocument => queuedDocument.ServiceDocumentType.SystemName.ToUpperInvariant()
                , documentDef => documentDef.Name.ToUpperInvariant()
                , (queuedDocument, documentDef) => queuedDocument);
        }

        /// <summary>
        /// Command to Preview a ServiceDocument based on a given ServiceDocument and Generate PDF
        /// </summary>
        public ICommand PreviewDocumentCommand
        {
            get
            {
                return new DelegateCommand(
                    document =>
                    {
                        return;
                    });
            }
        }

        /// <summary>
        /// Command to Print a ServiceDocument based on a given ServiceDocument and original generated Pdf copy
        /// </summary>
        public ICommand PrintDocumentCommand
        {
            // Marks the document as printed on the view model and saves the queue through the
            // proxy. The callback clears busy and announces SelectedDocument so the bound details
            // refresh. The flag is set before the save, so it shows locally even while the save is
            // pending.
            get
            {
                return new DelegateCommand<ServiceDocumentQueueViewModel>(
                    serviceDocumentQueueViewModel =>
                    {
                        if (serviceDocumentQueueViewModel != null)
                        {
                            serviceDocumentQueueViewModel.IsPrinted = true;
                            IProxy<IServiceDocumentQueueProcess> proxy = Factory.CreateProxy<IServiceDocumentQueueProcess>();
                            SetBusy();
                            proxy.BeginCall(x => x.SaveServiceDocumentQueue(serviceDocumentQueueViewModel.ServiceDocumentQueue()),
                                documentQueue =>
                                {
                                   

                                    SetIdle();
                                    RaisePropertyChanged(() => SelectedDocument);//Document Selection
                                });
                        }
                    });
            }
        }


        /// <summary>
        /// Command to Print a ServiceDocument based on a given ServiceDocument and original generated Pdf copy without signature (for SAPPrint function)
        /// </summary>
        public ICommand PrintDocumentNoSignatureCommand
        {
            // Saves the queue first. In the callback it builds a preview generator from the
            // original data file, or from the data file when no original exists, and generates a
            // PDF without signature into a temporary path, which is then printed. Files from the
            // previous print move to the deletion list first. On failure an error message is
            // shown, and all files of this print are moved to the deletion list and deleted at
            // once.
            get
            {
                return new DelegateCommand<ServiceDocumentQueueViewModel>(
                serviceDocumentQueueViewModel =>
                {
                    // A null parameter does nothing. Otherwise busy is set with the localized
                    // generating text.
                    if (serviceDocumentQueueViewModel == null) return;
                    serviceDocumentQueueViewModel.IsPrinted = true;
                    IProxy<IServiceDocumentQueueProcess> proxy = Factory.CreateProxy<IServiceDocumentQueueProcess>();
                    
                    SetBusy(TranslationDictionary.GetText("COMMON_GENERATING"));
                    proxy.BeginCall(x => x.SaveServiceDocumentQueue(serviceDocumentQueueViewModel.ServiceDocumentQueue()),
                                        documentQueue =>
                                        {
                                            var documentGeneratorV2Factory = ServiceLocator.Current.GetInstance<IDocumentPreviewGeneratorFactory>();
                                            IDocumentPreviewGenerator documentPreviewGenerator = documentGeneratorV2Factory.CreateGenerator(documentQueue.OriginalDataFilePath ?? documentQueue.DataFilePath, documentQueue.ServiceDocumentType.SystemName);
                                            // GetTempFileName creates an empty file on disk, so
                                            // its path is tracked for deletion along with the PDF
                                            // built from it. Example: the temp file X.tmp gives
                                            // the PDF path X.tmp.pdf.
                                            var tempXmlPath = System.IO.Path.GetTempFileName();
                                            var pdfTempPath = tempXmlPath + ".pdf";
                                            if (CurrentGeneratedDocuments.Count > 0)
                                            {
                                                CurrentGeneratedDocuments.ForEach(GeneratedDocumentsForDeletion.Add);
                                                CurrentGeneratedDocuments.Clear();
                                            }
                                            CurrentGeneratedDocuments.Add(tempXmlPath);

                                            try
                                            {
                                                documentPreviewGenerator.GeneratePreview(new CreatePreviewRequest()
                                                {
                                                    ServiceDocumentQueue = documentQueue,
                                                    IncludeSignature = false,
                                                    PdfTempPath = pdfTempPath
                                                });

                                                CurrentGeneratedDocuments.Add(pdfTempPath);
                                                // DeleteReportFiles is handed to PrintPDF.Print as
                                                // its callback; see that method for how it treats
                                                // the sender.
                                                PrintPDF.Print(pdfTempPath, DeleteReportFiles);

                                                SetIdle();
                                                RaisePropertyChanged(() => SelectedDocument);//Document Selection
                                            }
                                            catch (Exception ex)
                                            {
                                                var errorDetails = TranslationDictionary.GetText("MSGBOX_DOCUMENT_GENERATION_ERROR");
                                                var errorHeader = TranslationDictionary.GetText("MSGBOX_HEADER_ERROR");

                                                WPFMessageManager.Instance.DisplayMessage(this, errorDetails, errorHeader);
                                                SetIdle();
                                                Logger.Error("Error", ex);
                                                RaisePropertyChanged(() => SelectedDocument);//Document Selection
                                                CurrentGeneratedDocuments.ForEach(GeneratedDocumentsForDeletion.Add);
                                                CurrentGeneratedDocuments.Clear();
                                                // CurrentGeneratedDocuments is emptied first, so
                                                // this call with null arguments skips the block that
                                                // reads the sender's process arguments and only
                                                // deletes the listed files.
                                                DeleteReportFiles(null, null);
                                            }
                                        });
                });
            }
        }

        /// <summary>
        /// Cleans up temporary report files. When nothing is queued yet, current files that do not
        /// appear in the sender process's arguments move to the deletion list, while files still
        /// named in those arguments stay current. The first block expects sender to be a Process
        /// whenever it runs. Every queued file is then deleted, and files that fail to delete stay
        /// queued for a later call.
        /// </summary>
        private void DeleteReportFiles(object sender, EventArgs e)
        {
            //If documents not (yet) registered
            if (GeneratedDocumentsForDeletion.Count == 0 && CurrentGeneratedDocuments.Count > 0)
            {
                CurrentGeneratedDocuments.Where(x => !((Process)sender).StartInfo.Arguments.Contains(x)).ToList().ForEach(GeneratedDocumentsForDeletion.Add);
                // ToList takes a snapshot before removal, so the list is not changed while it is
                // being enumerated.
                CurrentGeneratedDocuments.Where(x => !((Process)sender).StartInfo.Arguments.Contains(x)).ToList().ForEach(x => CurrentGeneratedDocuments.Remove(x));
            }
            //DeleteReportFiles
            foreach (var documentPath in GeneratedDocumentsForDeletion.ToList())
            {
                try
                {
                    File.Delete(documentPath);
                    GeneratedDocumentsForDeletion.Remove(documentPath);
                }
                catch (Exception)
                {
                    //empty; no need to register a message
                }
            }
        }

        /// <summary>
        /// Command to Cancel a ServiceDocument
        /// </summary>
        public ICommand CancelDocumentCommand
        {
            // Marks the document canceled on the view model and saves it. The callback announces
            // VisibleDocuments without reloading from the server, so the hide-canceled filter acts
            // on the local flag.
            get
            {
                return new DelegateCommand<ServiceDocumentQueueViewModel>(
                    serviceDocumentQueueVM =>
                    {
                        if (serviceDocumentQueueVM != null)
                        {
                            serviceDocumentQueueVM.IsCanceled = true;
                            IProxy<IServiceDocumentQueueProcess> proxy = Factory.CreateProxy<IServiceDocumentQueueProcess>();
                            SetBusy();
                            proxy.BeginCall(x => x.SaveServiceDocumentQueue(serviceDocumentQueueVM.ServiceDocumentQueue()),
                                documentQueue =>
                                {
                                    SetIdle();
                                    RaisePropertyChanged(() => VisibleDocuments);
                                });
                        }
                    });
            }
        }

        /// <summary>
        /// Command to Refresh Service Document List
        /// </summary>
        public ICommand RefreshDocumentsList
        {
            // A new command instance on every get, and the parameter is ignored. It sets busy and
            // starts LoadDocuments, which reloads the documents and then the assignments.
            get
            {
                return new DelegateCommand<object>(empty =>
                    {
                        SetBusy();
                        LoadDocuments();
                    });
            }
        }

        /// <summary>
        /// Command to Clear Service Filters
        /// </summary>
        public ICommand ClearDocumentFiltersCommand
        {
            // Clears the attributed filter properties and refreshes them through
            // UpdatePropertiesWithAttribute; both calls take the whole view model. Only
            // VisibleDocuments is announced here, whereas ClearFilters also announces
            // VisibleWorkAssignments. SaveRestoreAssignmentFilter runs this command too when the
            // single-assignment view is entered.
            get
            {
                return new DelegateCommand<object>(empty =>
                {
                    BELDAVIK.WPF.Core.Attributes.FilterPropertyAttribute.ClearAttachedAttributes(this);
                    this.UpdatePropertiesWithAttribute(typeof(BELDAVIK.WPF.Core.Attributes.FilterPropertyAttribute));
                    RaisePropertyChanged(() => VisibleDocuments);
                },
                    obj => IsAssignmentGridFiltered);
            }
        }

        /// <summary>
        /// Opens the label printing dialog modally for the configured user name.
        /// </summary>
        public ICommand OpenPrintLabelDialogue
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    PrintLabelsViewModel tempPrintLabelsViewModel = new PrintLabelsViewModel(Utilities.ConfigurationData.UserName, 1);
                    WPFWindowManager.Instance.ShowDialogWindow(ServiceDocumentsViewList.PrintLabels, tempPrintLabelsViewModel);
                });
            }
        }
        #endregion

        #region Sales Leads
        
        /// <summary>
        /// Null while sales leads are unavailable. EnableSubmittedLeads creates it, refreshes it or
        /// drops it.
        /// </summary>
        public SubmittedLeadsViewModel SubmittedLeadsVm
        {
            get { return _submittedLeadsVm; }

            set
            {
                _submittedLeadsVm = value;
                RaisePropertyChanged(() => SubmittedLeadsVm);
            }
        }

        /// <summary>
        ///  Called when the attribute on the ViewModel changes.
        /// </summary>
        private void EnableSubmittedLeads()
        {
            // Three cases, each reading CanUseSalesLead afresh. If leads are allowed and no view
            // model exists, one is created; if allowed and a view model exists, its leads are
            // reloaded; if not allowed, an existing view model is dropped. A newly created view
            // model falls into the second case at once, so it is loaded right away.
            if (CanUseSalesLead && SubmittedLeadsVm == null)
            {
                SubmittedLeadsVm = new SubmittedLeadsViewModel();
            }

            if (CanUseSalesLead && SubmittedLeadsVm != null)
            {
                RefreshLeadsCommand.Execute(null);
            }

            if (!CanUseSalesLead && SubmittedLeadsVm != null)
            {
                SubmittedLeadsVm = null;
            }
        }

        /// <summary>
        /// Checks if the user can create Sales Leads based on the ManualCreation attribute in the user's DRM.
        /// </summary>
        public bool CanUseSalesLead
        {
            // bool.TryParse accepts only true or false, ignoring case and surrounding white space.
            // Any other value, or null, leaves enabled false. Example: "True" enables sales leads,
            // while "1" or "yes" does not.
            get
            {
                bool enabled = false;
                bool.TryParse(DSMUtilities.Utilities.GetViewAttributeFromDrm((DSMUtilities.Utilities.GetDsmUserName()), ServiceTools.DSMPro, "SAP Settings", "Setting3"), out enabled);
                return enabled;
            }
        }

        /// <summary>
        /// True if a SalesLead can be created. Set to true by default until we get info to what assignments a technician has access to.
        /// </summary>
        public bool CanCreateSalesLead => CanUseSalesLead && SelectedWorkAssignment != null && !SelectedWorkAssignment.IsBlank;

        /// <summary>
        /// Open the Sales Lead wizard with the selected service assignment data.
        /// </summary>
        public ICommand CreateSalesLeadCommand
        {
            // CanCreateSalesLead requires the sales-lead setting and a selected, non-blank
            // assignment. After the modal wizard closes, the submitted leads are reloaded so the
            // new lead is listed.
            get
            {
                return _createSalesLeadCommand ??
                       (_createSalesLeadCommand = new DelegateCommand(() =>
                       {
                           LeadWizardViewModel tempLeadWizardViewModel = new LeadWizardViewModel(SelectedWorkAssignment.Assignment);
                           WPFWindowManager.Instance.ShowDialogWindow(LeadViewList.LeadWizardView, tempLeadWizardViewModel);
                           SubmittedLeadsVm.LoadSubmittedLeads();
                       }, () => CanCreateSalesLead));
            }
        }

        /// <summary>
        /// Opens the spare parts lookup as a modal dialog; the command has no CanExecute condition.
        /// </summary>
        public ICommand DisplaySparePartsCommand
        {
            get
            {
                return _displaySparePartsCommand ??
                       (_displaySparePartsCommand = new DelegateCommand(() =>
                       {
                           SparePartsLookupViewModel tempSparePartsLookupViewModel = new SparePartsLookupViewModel();
                           WPFWindowManager.Instance.ShowDialogWindow(EVNOVIKViewList.SparePartsLookPopup, tempSparePartsLookupViewModel);
                       }));
            }
        }

        /// <summary>
        /// Command for opening the details view of a selected Sales Lead.
        /// </summary>
        public ICommand EditSalesLeadCommand
        {
            // Editing is delegated to SubmittedLeadsVm. CanExecute requires that view model to
            // exist and to report that the selected lead can be edited.
            get
            {
                return _editSalesLeadCommand ??
                       (_editSalesLeadCommand = new DelegateCommand(
                                                    () =>
                                                    {
                                                        SubmittedLeadsVm.EditSalesLead();
                                                    },
                                                    () => SubmittedLeadsVm != null && SubmittedLeadsVm.CanEditSelectedLead));

            }
        }

        /// <summary>
        /// Command for manually refresh the list
        /// </summary>
        public ICommand RefreshLeadsCommand =>
            _refreshLeadsCommand ??
            (_refreshLeadsCommand = new DelegateCommand(
                                            () =>
                                            {
                                                // Reloads the submitted leads. EnableSubmittedLeads
                                                // calls this once the leads view model exists.
                                                SubmittedLeadsVm.LoadSubmittedLeads();
                                            }));


        /// <summary>
        /// Command for Checking user rights in DRM for permision to view the Sales Leads.
        /// </summary>
        public ICommand CheckUserRightsCommand
        {
            // Re-evaluates the sales-lead permission: it announces CanUseSalesLead, then creates,
            // refreshes or drops the leads view model to match.
            get {
                return _checkUserRightsCommand ??
                       (_checkUserRightsCommand = new DelegateCommand<object>(empty =>
                       {
                           RaisePropertyChanged(() => CanUseSalesLead);
                          EnableSubmittedLeads();
                       }));
            }
        }

        #endregion

        #region SpareParts

        /// <summary>
        /// Spare-part order tracking view model. It is created in the constructor and reloaded on
        /// accordion changes when IsSAPEnabled is true.
        /// </summary>
        public TrackingListViewModel TrackingListVm
        {
            get { return _trackingListVm; }

            set
            {
                _trackingListVm = value;
                RaisePropertyChanged(() => TrackingListVm);
            }
        }

        #endregion

        #region Private Fields for Sales Leads
        private SubmittedLeadsViewModel _submittedLeadsVm;

        private ICommand _createSalesLeadCommand;
        private ICommand _displaySparePartsCommand;
        private ICommand _editSalesLeadCommand;
        private ICommand _refreshLeadsCommand;
        private ICommand _checkUserRightsCommand;

        #endregion

        #region spare parts
        private TrackingListViewModel _trackingListVm;
        #endregion

        /// <summary>
        /// Lets the owner update the flag after construction; the setter announces the change.
        /// </summary>
        public void UpdateIsSAPEnabled(bool isSAPEnabled)
        {
            IsSAPEnabled = isSAPEnabled;
        }

        private string UserName => Utilities.ConfigurationData.UserName;

        /// <summary>
        /// Same clearing as ClearDocumentFiltersCommand, but both visible lists are announced
        /// afterwards. Enabled only while IsAssignmentGridFiltered is true.
        /// </summary>
        public ICommand ClearFilters
        {
            get
            {
                return new DelegateCommand<object>(empty =>
                {
                    BELDAVIK.WPF.Core.Attributes.FilterPropertyAttribute.ClearAttachedAttributes(this);
                    this.UpdatePropertiesWithAttribute(typeof(BELDAVIK.WPF.Core.Attributes.FilterPropertyAttribute));
                    RaisePropertyChanged(() => VisibleWorkAssignments);
                    RaisePropertyChanged(() => VisibleDocuments);
                },
                    obj => IsAssignmentGridFiltered);
            }
        }

        #region ChangeViewModeCommand
        /// <summary>
        /// Command to Open the CSA inside or outside of the MyWork Tab
        /// </summary>
        public ICommand ChangeAssignmentViewMode
        {
            // Toggles between the normal layout and a single-assignment view, and does nothing
            // without a selected assignment. Entering saves the splitters and column filters,
            // clears the filters, narrows FilterAssignmentId to the selected id, hides the
            // vertical pane and sets the horizontal one to 85 pixels. Leaving restores the saved
            // splitters and filters. Example: with assignment A100 selected, the id filter becomes
            // A100, which as a prefix also keeps A1001.
            get
            {
                return new DelegateCommand(
                    () =>
                    {
                        if (SelectedWorkAssignment != null)
                        {
                            if (IsAssignmentMode)
                            {
                                SaveRestoreSplitterPosition(true);
                                SaveRestoreAssignmentFilter(true);
                                FilterAssignmentId = SelectedWorkAssignment.AssignmentId;
                                VerticalSplitterPosition = new GridLength(0);
                                HorizontalSplitterPosition = new GridLength(85);
                            }
                            else
                            {
                                SaveRestoreSplitterPosition(false);
                                SaveRestoreAssignmentFilter(false);
                            }
                            IsAssignmentMode = !IsAssignmentMode;
                        }
                    });
            }
        }

        /// <summary>
        /// Performs the same steps as ChangeAssignmentViewMode, so both commands share
        /// IsAssignmentMode and the saved state.
        /// </summary>
        public ICommand ChangeServiceAssignmentViewMode
        {
            get
            {
                return new DelegateCommand(
                    () =>
                    {
                        if (SelectedWorkAssignment != null)
                        {
                            if (IsAssignmentMode)
                            {
                                SaveRestoreSplitterPosition(true);
                                SaveRestoreAssignmentFilter(true);
                                FilterAssignmentId = SelectedWorkAssignment.AssignmentId;
                                VerticalSplitterPosition = new GridLength(0);
                                HorizontalSplitterPosition = new GridLength(85);
                            }
                            else
                            {
                                SaveRestoreSplitterPosition(false);
                                SaveRestoreAssignmentFilter(false);
                            }
                            IsAssignmentMode = !IsAssignmentMode;
                        }
                    });
            }
        }

        /// <summary>
        /// Save / Restore the Splitter Position
        /// </summary>
        void SaveRestoreSplitterPosition(bool savePosition)
        {
            // true copies the current sizes into the Previous properties; false writes them back.
            if (savePosition)
            {
                PreviousHorizontalSplitterPosition = HorizontalSplitterPosition;
                PreviousVerticalSplitterPosition = VerticalSplitterPosition;
            }
            else
            {
                HorizontalSplitterPosition = PreviousHorizontalSplitterPosition;
                VerticalSplitterPosition = PreviousVerticalSplitterPosition;
            }
        }

        /// <summary>
        /// Save / Restore the Filter
        /// </summary>
        void SaveRestoreAssignmentFilter(bool save)
        {
            // Saving copies seven column filters and then clears the attributed filters. The
            // caller sets the id filter only after this returns, so the clearing does not undo it.
            // Restoring writes the seven values back through the setters, each of which announces
            // the visible list when its value changes.
            if (save)
            {
                PreviousFilterAssignmentId = FilterAssignmentId;
                PreviousFilterAssignmentETA = FilterAssignmentETA;
                PreviousFilterAssignmentDuration = FilterAssignmentDuration;
                PreviousFilterAssignmentCustomer = FilterAssignmentCustomer;
                PreviousFilterAssignmentCity = FilterAssignmentCity;
                PreviousFilterAssignmentState = FilterAssignmentState;
                PreviousFilterAssignmentPostalCode = FilterAssignmentPostalCode;
                ClearDocumentFiltersCommand.Execute(null);
            }
            else
            {
                FilterAssignmentId = PreviousFilterAssignmentId;
                FilterAssignmentETA = PreviousFilterAssignmentETA;
                FilterAssignmentDuration = PreviousFilterAssignmentDuration;
                FilterAssignmentCustomer = PreviousFilterAssignmentCustomer;
                FilterAssignmentCity = PreviousFilterAssignmentCity;
                FilterAssignmentState = PreviousFilterAssignmentState;
                FilterAssignmentPostalCode = PreviousFilterAssignmentPostalCode;
            }
        }
        #endregion

        #region Events
        // This method is called when a process operation times out
        protected virtual void AsyncExceptionOccurred(
        object sender, VALTEMEX.Core.EventArgs<System.Exception> e)
        {
            // Attached to the delete proxy. It starts closing the session without waiting for a
            // result and logs the exception under a delete-specific message. Derived classes may
            // override it.
            Factory.CreateProxy<IExtendedSessionProcess>().BeginCall(
            x => x.CloseSession(), null);

            this.Logger.Error("Error deleting assignment", e.Argument);
        }

        #endregion

    }
}

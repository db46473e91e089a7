/*
 * Backs the submitted-leads tab. On construction it fetches sales leads asynchronously through a
 * proxy process, wraps each one in a lead view model and keeps them newest first in a private
 * list. VisibleLeads is rebuilt from that list on every read by applying whichever filter fields
 * are set. Because of that, each filter setter, the clear command, a reload and a successful edit
 * all raise change notification for VisibleLeads so the view reads it again. Editing opens a
 * wizard chosen by lead type; if the wizard reports the lead saved, the refreshed lead replaces
 * the entry with the same entity id.
 */
using BELDAVIK.Core;
using BELDAVIK.Core.Extensions;
using BELDAVIK.Leads.Interface;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.Core.Attributes;
using VALTEMEX.Client.BELDAVIK.Business;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using VALTEMEX.WPF.Core;
using VALTEMEX.WPF.Core.DataModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Input;

namespace BELDAVIK.Leads.ViewModel
{
    /// <summary>
    /// The SubmittedLeadsViewModel represents a view and corresponding view model for BELDAVIK submitted leads tab.
    /// </summary>
    public class SubmittedLeadsViewModel : DSMBaseViewModel
    {
        /// <summary>
        /// Proxy factory taken in the constructor; LoadSubmittedLeads creates the sales lead
        /// process proxy from it.
        /// </summary>
        protected IProxyFactory Factory;

        /// <summary>
        /// constructor
        /// </summary>
        public SubmittedLeadsViewModel()
        {
            // This must be set before LoadSubmittedLeads runs, because the load builds its proxy
            // from the factory.
            Factory = DSMUtilities.Proxy.Current.Factory;

            // The list exists before loading, so the load callback can clear and fill it and
            // VisibleLeads has something to filter before the call returns.
            LeadVms = new List<ILeadViewModel>();
            LoadSubmittedLeads();
        }

        /// <summary>
        /// list of lead view models
        /// </summary>
        private IList<ILeadViewModel> LeadVms { get; set; }

        /// <summary>
        /// list of filtered lead view models
        /// </summary>
        public ObservableCollection<ILeadViewModel> VisibleLeads => FilterLeads();

        private ILeadViewModel _selectedLeadVm;
        /// <summary>
        /// Selecting a lead whose SelectedTabIndex is zero or negative moves it to tab 1. For
        /// example, a lead at index 0 shows tab 1, while a lead at index 2 keeps it. Setting null
        /// only clears the selection.
        /// </summary>
        public ILeadViewModel SelectedLeadVm
        {
            get => _selectedLeadVm;
            set
            {
                _selectedLeadVm = value;

                if (_selectedLeadVm != null)
                {
                    if (_selectedLeadVm.SelectedTabIndex <= 0)
                    {
                        _selectedLeadVm.SelectedTabIndex = 1;
                    }
                }

                RaisePropertyChanged(() => SelectedLeadVm);
            }
        }

        /// <summary>
        /// loads up all submitted leads
        /// </summary>
        public void LoadSubmittedLeads()
        {
            // The selection is cleared first so it does not keep pointing at a view model that the
            // callback is about to discard.
            SelectedLeadVm = null;

            // BeginCall takes the remote call and a callback that receives its result. The call
            // passes the current thread culture's three-letter Windows language name.
            Factory.CreateProxy<ISalesLeadProcess>()
                .BeginCall<IEnumerable<ISalesLead>>
                (
                x => x.GetWithLocalization(Thread.CurrentThread.CurrentCulture.ThreeLetterWindowsLanguageName),
                leads =>
                {
                    // Old entries are cleared even when the result is null, so a null reply leaves
                    // an empty list rather than stale leads.
                    LeadVms.Clear();

                    if (leads != null)
                    {
                        // Leads are ordered by newest CreatedDate first. EditSalesLead re-sorts
                        // the same way after replacing a lead, so the list keeps this order. Every
                        // loaded lead is created with true as the factory's second argument.
                        LeadVms.AddRange(leads.OrderByDescending(l => l.CreatedDate).Select(x => { return LeadViewModelFactory.Create(x, true); }));
                    }

                    // VisibleLeads is computed, so this notification is what makes the view pick
                    // up the reloaded list.
                    RaisePropertyChanged(() => VisibleLeads);
                }
                );
        }

        #region Filter

        private string _filterContactName;
        private string _filterCustomerName;
        private string _filterCustomerCity;
        private string _filterCustomerState;
        private string _filterCustomerPostal;
        private string _filterType;
        private string _filterAssignment;
        private DateTime? _filterCreatedDate;
        private bool _filterSynchronized;

        /// <summary>
        /// returns true is there is a filter
        /// </summary>
        public bool IsFiltered
        {
            get
            {
                // This is true as soon as any single filter is set, including a created date or
                // the synchronized flag alone. ClearSalesLeadFiltersCommand uses it as its
                // can-execute check.
                return
                    (!string.IsNullOrEmpty(_filterAssignment)) ||
                    (!string.IsNullOrEmpty(_filterCustomerCity)) ||
                    _filterCreatedDate.HasValue ||
                    (!string.IsNullOrEmpty(_filterContactName)) ||
                    (!string.IsNullOrEmpty(_filterCustomerName)) ||
                    (!string.IsNullOrEmpty(_filterCustomerPostal)) ||
                    (!string.IsNullOrEmpty(_filterCustomerState)) ||
                    _filterSynchronized ||
                    (_filterType != null);
            }
        }

        /// <summary>
        /// command to clear any filters
        /// </summary>
        private ICommand _clearSalesLeadFiltersCommand;
        public ICommand ClearSalesLeadFiltersCommand
        {
            get
            {
                // The command is created on first read and cached in the field. Executing it calls
                // ClearAttachedAttributes on this instance, then UpdatePropertiesWithAttribute for
                // FilterPropertyAttribute, the attribute placed on every filter property. Finally
                // it raises VisibleLeads so the list is rebuilt. It can run only while IsFiltered
                // is true.
                return _clearSalesLeadFiltersCommand ?? (_clearSalesLeadFiltersCommand = new DelegateCommand(
                    _ =>
                    {
                        FilterPropertyAttribute.ClearAttachedAttributes(this);
                        UpdatePropertiesWithAttribute(typeof(FilterPropertyAttribute));
                        RaisePropertyChanged(() => VisibleLeads);
                    },
                    _ => IsFiltered));
            }
        }

        /// <summary>
        /// Indicates if the lead model can editable
        /// </summary>
        public bool CanEditSelectedLead => (SelectedLeadVm != null) && (!SelectedLeadVm.SalesLead.IsSynchronized);

        /// <summary>
        /// Edits the selected sales lead
        /// </summary>
        public void EditSalesLead()
        {
            // Does nothing when no lead is selected.
            if (SelectedLeadVm != null)
            {
                var leadWizard = LeadViewModelFactory.Create(SelectedLeadVm.SalesLead, true);

                // Leads whose type code is TESTSAMPLE open the test sample wizard; every other
                // type opens the general lead wizard. Either way, leadWizard ends up referring to
                // the wizard that was shown, so IsSaved below is read from that wizard.
                if (SelectedLeadVm.SalesLead.Type.Code == "TESTSAMPLE")
                {
                    var testSampleWizard = new TestSampleLeadWizardViewModel(SelectedLeadVm.SalesLead, true);
                    leadWizard = testSampleWizard;
                    WPFWindowManager.Instance.ShowDialogWindow(LeadViewList.TestSampleLeadWizardView, testSampleWizard);
                }
                else
                {
                    var wizard = new LeadWizardViewModel(SelectedLeadVm.SalesLead, true);
                    leadWizard = wizard;
                    WPFWindowManager.Instance.ShowDialogWindow(LeadViewList.LeadWizardView, wizard);
                }

                // IsSaved is read after ShowDialogWindow returns. When it is false, the list and
                // the selection stay as they were.
                if (leadWizard.IsSaved)
                {
                    // The saved lead gets a fresh view model created with false and becomes the
                    // selection. Through the setter, its tab index moves to 1 if it was 0 or less.
                    SelectedLeadVm = LeadViewModelFactory.Create(leadWizard.SalesLead, false);
                    // The old entry is found by entity id and removed, then the new one is
                    // appended. The re-sort below puts it back in place among the newest-first
                    // entries.
                    var old = LeadVms.FirstOrDefault(x => x.SalesLead.EntityId.Id == SelectedLeadVm.SalesLead.EntityId.Id);
                    LeadVms.Remove(old);
                    LeadVms.Add(SelectedLeadVm);
                    // A new sorted list replaces the stored list rather than sorting the old one
                    // in place.
                    LeadVms = LeadVms.OrderByDescending(l => l.SalesLead.CreatedDate).ToList();

                    RaisePropertyChanged(() => VisibleLeads);
                }
            }
        }

        /// <summary>
        /// applies the entered filters to the lead view models
        /// </summary>
        private ObservableCollection<ILeadViewModel> FilterLeads()
        {
            // Each filter that is set narrows the sequence further, so filters combine with AND.
            // An empty string, a null date or a false synchronized flag leaves that field
            // unfiltered. Nothing runs until ToObservableCollection enumerates, and a new
            // collection is built on every read of VisibleLeads.
            IEnumerable<ILeadViewModel> leads = LeadVms;

            if (!string.IsNullOrEmpty(_filterContactName))
            {
                // Contact name matches anywhere in the name, ignoring case: 'ann' matches
                // 'Joanne'. All other text filters match only at the start.
                leads = leads.Where(x => x.ContactName.Contains(_filterContactName, StringComparison.InvariantCultureIgnoreCase));
            }

            if (!string.IsNullOrEmpty(_filterCustomerName))
            {
                // Once this filter is set, leads with a null customer name drop out. For example,
                // 'ac' matches 'Acorn Farms' but not 'Big Acorn'.
                leads = leads.Where(x => x.SalesLead.CustomerName != null && x.SalesLead.CustomerName.StartsWith(_filterCustomerName, StringComparison.InvariantCultureIgnoreCase));
            }

            if (!string.IsNullOrEmpty(_filterCustomerCity))
            {
                leads = leads.Where(x => x.SalesLead.CustomerCity != null && x.SalesLead.CustomerCity.StartsWith(_filterCustomerCity, StringComparison.InvariantCultureIgnoreCase));
            }

            if (!string.IsNullOrEmpty(_filterCustomerState))
            {
                leads = leads.Where(x => x.SalesLead.CustomerState != null && x.SalesLead.CustomerState.StartsWith(_filterCustomerState, StringComparison.InvariantCultureIgnoreCase));
            }

            if (!string.IsNullOrEmpty(_filterCustomerPostal))
            {
                leads = leads.Where(x => x.SalesLead.CustomerPostalCode != null && x.SalesLead.CustomerPostalCode.StartsWith(_filterCustomerPostal, StringComparison.InvariantCultureIgnoreCase));
            }

            if (_filterCreatedDate.HasValue)
            {
                // Only calendar day, month and year are compared. A lead created at 16:45 on a
                // given day matches a filter date holding midnight of that same day.
                leads = leads.Where(x => x.SalesLead.CreatedDate.Day == _filterCreatedDate.Value.Day &&
                                         x.SalesLead.CreatedDate.Month == _filterCreatedDate.Value.Month &&
                                         x.SalesLead.CreatedDate.Year == _filterCreatedDate.Value.Year);
            }

            if (!string.IsNullOrEmpty(_filterType))
            {
                // The type filter matches the type's Description by prefix, not the Code that
                // EditSalesLead checks.
                leads = leads.Where(x => x.SalesLead.Type.Description != null && x.SalesLead.Type.Description.StartsWith(_filterType, StringComparison.InvariantCultureIgnoreCase));
            }

            if (!string.IsNullOrEmpty(_filterAssignment))
            {
                leads = leads.Where(x => x.SalesLead.AssignmentNumber != null && x.SalesLead.AssignmentNumber.StartsWith(_filterAssignment, StringComparison.InvariantCultureIgnoreCase));
            }

            // When checked, only synchronized leads remain. When unchecked, this filter is
            // skipped; it does not select unsynchronized leads.
            if (_filterSynchronized)
            {
                leads = leads.Where(x => x.SalesLead.IsSynchronized);
            }

            return leads.ToObservableCollection();
        }

        /// <summary>
        /// Every filter setter follows the same pattern. It stores the value, then raises
        /// VisibleLeads so the list re-filters at once, and raises FilterEntered so its bound state
        /// updates.
        /// </summary>
        [FilterProperty]
        public string FilterContactName
        {
            get => _filterContactName;
            set
            {
                _filterContactName = value;
                RaisePropertyChanged(() => VisibleLeads);
                RaisePropertyChanged(() => FilterEntered);
            }
        }

        [FilterProperty]
        public string FilterCustomerName
        {
            get => _filterCustomerName;
            set
            {
                _filterCustomerName = value;
                RaisePropertyChanged(() => VisibleLeads);
                RaisePropertyChanged(() => FilterEntered);
            }
        }

        [FilterProperty]
        public string FilterCustomerCity
        {
            get => _filterCustomerCity;
            set
            {
                _filterCustomerCity = value;
                RaisePropertyChanged(() => VisibleLeads);
                RaisePropertyChanged(() => FilterEntered);
            }
        }

        [FilterProperty]
        public string FilterCustomerState
        {
            get => _filterCustomerState;
            set
            {
                _filterCustomerState = value;
                RaisePropertyChanged(() => VisibleLeads);
                RaisePropertyChanged(() => FilterEntered);
            }
        }

        [FilterProperty]
        public string FilterCustomerPostal
        {
            get => _filterCustomerPostal;
            set
            {
                _filterCustomerPostal = value;
                RaisePropertyChanged(() => VisibleLeads);
                RaisePropertyChanged(() => FilterEntered);
            }
        }

        [FilterProperty]
        public string FilterType
        {
            get => _filterType;
            set
            {
                _filterType = value;
                RaisePropertyChanged(() => VisibleLeads);
                RaisePropertyChanged(() => FilterEntered);
            }
        }

        [FilterProperty]
        public string FilterAssignment
        {
            get => _filterAssignment;
            set
            {
                _filterAssignment = value;
                RaisePropertyChanged(() => VisibleLeads);
                RaisePropertyChanged(() => FilterEntered);
            }
        }

        [FilterProperty]
        public DateTime? FilterCreatedDate
        {
            get => _filterCreatedDate;
            set
            {
                _filterCreatedDate = value;
                RaisePropertyChanged(() => VisibleLeads);
                RaisePropertyChanged(() => FilterEntered);
            }
        }

        [FilterProperty]
        public bool FilterSynchronized
        {
            get => _filterSynchronized;
            set
            {
                _filterSynchronized = value;
                RaisePropertyChanged(() => VisibleLeads);
                RaisePropertyChanged(() => FilterEntered);
            }
        }

        /// <summary>
        /// returns true if any filter text or a created date is entered
        /// </summary>
        public bool FilterEntered
        {
            // Text counts here only if it holds a non-whitespace character, so a filter of ' '
            // reports false here even though FilterLeads applies it as a prefix.
            // FilterSynchronized is not checked here.
            get
            {
                if (string.IsNullOrWhiteSpace(FilterContactName) &&
                    string.IsNullOrWhiteSpace(FilterCustomerName) &&
                    string.IsNullOrWhiteSpace(FilterCustomerCity) &&
                    string.IsNullOrWhiteSpace(FilterCustomerState) &&
                    string.IsNullOrWhiteSpace(FilterCustomerPostal) &&
                    string.IsNullOrWhiteSpace(FilterType) &&
                    string.IsNullOrWhiteSpace(FilterAssignment))
                {
                    return FilterCreatedDate.HasValue;
                }

                return true;
            }
        }

        #endregion
    }
}

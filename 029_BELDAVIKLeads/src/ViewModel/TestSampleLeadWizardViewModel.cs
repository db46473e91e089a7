/*
 * Backs a wizard window that records a test sample sales lead, either started from a field
 * assignment or reopened from a stored lead for editing. Construction fills SalesLead and the
 * bindable contact fields, either from a service-initialized lead plus the assignment's parsed XML
 * or, in edit mode, from the stored lead's details. Every editable setter calls Refresh, which
 * re-raises CanSave and revalidates the sample rows, and CanSave compares the edited values
 * against SalesLead.Details to detect a change. Submitting writes the edited values, fixed
 * defaults and one TestSample per row back into the lead, saves it through the sales lead service
 * and closes the window. The validator at the end holds the contact and row rules.
 */
using BELDAVIK.EVNOVIK.Core.MVVM;
using BELDAVIK.Leads.Interface;
using BELDAVIK.Leads.Model;
using BELDAVIK.Leads.Util;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.Core.Common;
using DSMUtilities;
using FluentValidation;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Service.Proxy;
using VALTEMEX.WPF.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using BELDAVIKUtilitiesTranslation = DSMUtilities.Localization;

namespace BELDAVIK.Leads.ViewModel
{
    public class TestSampleLeadWizardViewModel : ValidatedViewModel, ILeadViewModel
    {
        /// <summary>
        /// Set in the protected constructor from the current proxy; every service call here
        /// (initialize, lead types, products, save) goes through proxies it creates.
        /// </summary>
        protected IProxyFactory Factory;
        private bool _isSaved;

        private bool _editableContact;

        private KeyValuePair<int, string> _selectedCertified;
        /// <summary>
        /// Serves both as the code of the single product option saved on the lead and as the key
        /// used to look up that product's description.
        /// </summary>
        private const string TEST_SAMPLES_CODE = "TESTSAMPLES";
        public string WindowTitle { get; } = TranslationDictionary.GetText("EVNOVIK_LEAD_TESTSAMPLE_TITLE");

        /// <summary>
        /// Built once per instance in the reverse of the order EnumHelper returns; the wizard-level
        /// SelectedCertified bound to it is not written by SubmitLead, which saves each row's own
        /// certified value instead.
        /// </summary>
        public List<KeyValuePair<int, string>> OptionsCertified { get; } =
            EnumHelper.GetDescriptions<YesNoOptions>().Reverse().ToList();

        public bool IsSaved
        {
            get { return _isSaved; }
            set
            {
                _isSaved = value;
                RaisePropertyChanged("IsSaved");
            }
        }

        public bool EditMode { get; }

        public bool EditableContact
        {
            get { return _editableContact; }
            set
            {
                _editableContact = value;
                RaisePropertyChanged("EditableContact");
            }
        }

        public int SelectedTabIndex { get; set; }

        /// <summary>
        /// Reads the loaded names in SalesLead.Details, not the editable ContactFirstName and
        /// ContactLastName, so edits in progress do not show here; two null names give a single
        /// space.
        /// </summary>
        public string ContactName => SalesLead.Details.ContactFirstName + " " + SalesLead.Details.ContactLastName;

        public bool CanSave
        {
            // Both parts must hold: a valid but unchanged lead, or a changed but invalid one,
            // cannot be saved.
            get { return IsChanged() && IsValid; }
        }

        /// <summary>
        /// Mirrors IsSaved, which only becomes true after SubmitLead has called Save.
        /// </summary>
        public bool CanClose => IsSaved;

        /// <summary>
        /// Called from nearly every setter so CanSave is re-evaluated and the rule that all sample
        /// rows be valid is rechecked after any edit.
        /// </summary>
        public void Refresh()
        {
            RaisePropertyChanged("CanSave");
            RaisePropertyChanged("TestSampleLeads");
            ValidateProperty(() => TestSampleLeads);
        }

        public override bool IsValid
        {
            // Adds the base class's validation template to the result, so a template error blocks
            // Submit even when the base reports valid.
            get { return base.IsValid && !validationTemplate.HasErrors; }
            set { base.IsValid = value; }
        }

        public string LocalizedCountry
        {
            get
            {
                // Falls back to the raw country code when no reference country matches it.
                var da = ReferenceData.Instance.Countries.FirstOrDefault(x => x.Code == SalesLead.Details.CustomerCountry);
                return da?.LocalizedDescription ?? SalesLead.Details.CustomerCountry;
            }
        }

        public string LocalizedState
        {
            get
            {
                // A state matches only when both its code and its country's code agree with the
                // lead; otherwise the raw state code is shown.
                var da = ReferenceData.Instance.StateProvinces.FirstOrDefault(x => x.Code == SalesLead.CustomerState && x.Country.Code == SalesLead.Details.CustomerCountry);
                return da?.LocalizedDescription ?? SalesLead.CustomerState;
            }
        }

        public KeyValuePair<int, string> SelectedCertified
        {
            get { return _selectedCertified; }
            set
            {
                _selectedCertified = value;
                RaisePropertyChanged("SelectedCertified");
                Refresh();
            }
        }

        private TestSampleLeadViewModel _selectedTestSampleLead;

        /// <summary>
        /// RemoveSampleRowCommand removes this row when set, or the last row when it is null.
        /// </summary>
        public TestSampleLeadViewModel SelectedTestSampleLead
        {
            get { return _selectedTestSampleLead; }
            set
            {
                _selectedTestSampleLead = value;
                RaisePropertyChanged("SelectedTestSampleLead");
                Refresh();
            }
        }


        private string _customerId;
        private string _contactId;
        private KeyValuePair<int, string> _selectedContactTitle;
        private string _contactFirstName;
        private string _contactLastName;
        private string _contactEmail;
        private string _contactPhone;
        private string _technicianNotes;

        public string CustomerId
        {
            get { return _customerId; }
            set
            {
                _customerId = value;
                RaisePropertyChanged("CustomerId");
                Refresh();
            }
        }

        public string ContactId
        {
            get { return _contactId; }
            set
            {
                _contactId = value;
                RaisePropertyChanged("ContactId");
                Refresh();
            }
        }

        /// <summary>
        /// Filled in InitData from the ContactTitle enum; the selected title is matched against it
        /// by Value.
        /// </summary>
        public IList<KeyValuePair<int, string>> ContactTitles { get; private set; }


        public KeyValuePair<int, string> SelectedContactTitle
        {
            get { return _selectedContactTitle; }
            set
            {
                _selectedContactTitle = value;
                RaisePropertyChanged("SelectedContactTitle");
                Refresh();
            }
        }

        public string ContactFirstName
        {
            get { return _contactFirstName; }
            set
            {
                _contactFirstName = value;
                RaisePropertyChanged("ContactFirstName");
                Refresh();
            }
        }

        public string ContactLastName
        {
            get { return _contactLastName; }
            set
            {
                _contactLastName = value;
                RaisePropertyChanged("ContactLastName");
                Refresh();
            }
        }

        public string ContactEmail
        {
            get { return _contactEmail; }
            set
            {
                _contactEmail = value;
                RaisePropertyChanged("ContactEmail");
                // Also raises ContactPhone because the validator requires a phone only while the
                // email is empty, so the phone field must be rechecked whenever the email changes.
                RaisePropertyChanged("ContactPhone");
                Refresh();
            }
        }

        public string ContactPhone
        {
            get { return _contactPhone; }
            set
            {
                _contactPhone = value;
                RaisePropertyChanged("ContactPhone");
                Refresh();
            }
        }

        public string TechnicianNotes
        {
            get { return _technicianNotes; }
            set
            {
                _technicianNotes = value;
                RaisePropertyChanged("TechnicianNotes");
                Refresh();
            }
        }
        private ISalesLead _salesLead;

        public ISalesLead SalesLead
        {
            get { return _salesLead; }
            set
            {
                _salesLead = value;
                RaisePropertyChanged("SalesLead");
            }
        }

        private ICommand _closeCommand;

        public ICommand CloseWindowCommand
        {
            // Each command is created on first access and cached in its field.
            get { return _closeCommand ?? (_closeCommand = new DelegateCommand(obj => { WPFWindowManager.Instance.CloseWindow(this); })); }
        }

        private ICommand _submitCommand;

        public ICommand SubmitCommand
        {
            get
            {
                // The can-execute check uses IsValid only; SubmitLead also requires CanSave, so
                // executing on a valid but unchanged lead does nothing.
                return _submitCommand ?? (_submitCommand =
                    new DelegateCommand(obj => { SubmitLead(); }, obj => IsValid));
            }
        }

        private ICommand _editContactCommand;

        public ICommand EditContactCommand
        {
            get { return _editContactCommand ?? (_editContactCommand = new DelegateCommand(() => { MakeContactEditable(); })); }
        }

        private ICommand _addSampleRowCommand;

        public ICommand AddSampleRowCommand
        {
            get { return _addSampleRowCommand ?? (_addSampleRowCommand = new DelegateCommand(() => { AddTestSampleRow(); })); }
        }

        private ICommand _removeSampleRowCommand;

        public ICommand RemoveSampleRowCommand
        {
            get { return _removeSampleRowCommand ?? (_removeSampleRowCommand = new DelegateCommand(() => { RemoveTestSampleRow(); })); }
        }

        public ObservableCollection<TestSampleLeadViewModel> TestSampleLeads { get; } = new ObservableCollection<TestSampleLeadViewModel>();

        /// <summary>
        /// Shared by both public constructors, which chain to it before loading any data.
        /// </summary>
        protected TestSampleLeadWizardViewModel()
        {
            Factory = DSMUtilities.Proxy.Current.Factory;
            EditMode = false;
            InitValidation();
        }

        /// <summary>
        /// InitData runs with EditMode false here, so it only resets state and loads the title
        /// list; SalesLead and its details are created afterwards from the assignment.
        /// </summary>
        public TestSampleLeadWizardViewModel(IAssignment assignment) : this()
        {
            InitData();
            InitNewLeadFromAssignment(assignment);
        }

        /// <summary>
        /// EditMode and SalesLead are set before InitData because its edit branch reads
        /// SalesLead.Details.
        /// </summary>
        public TestSampleLeadWizardViewModel(ISalesLead lead, bool editMode = false) : this()
        {
            EditMode = editMode;
            SalesLead = lead;
            InitData();
        }

        /// <summary>
        /// Compares the edited contact and sample rows against SalesLead.Details, which holds the
        /// values as loaded, along with the technician notes. The certified choice is not compared,
        /// so editing only that leaves CanSave false.
        /// </summary>
        private bool IsChanged()
        {
            if (ContactId != SalesLead.Details.ContactId)
            {
                return true;
            }

            if (SelectedContactTitle.Value != SalesLead.Details.ContactTitle)
            {
                return true;
            }

            if (ContactFirstName != SalesLead.Details.ContactFirstName)
            {
                return true;
            }

            if (ContactLastName != SalesLead.Details.ContactLastName)
            {
                return true;
            }

            if (ContactPhone != SalesLead.Details.ContactPhone)
            {
                return true;
            }

            if (ContactEmail != SalesLead.Details.ContactEmail)
            {
                return true;
            }

            // Notes treat null and empty as equal, so null loaded notes against an empty text box
            // is no change; the other fields compare directly, where null against empty counts as
            // a change.
            if ((TechnicianNotes ?? string.Empty) != (SalesLead.Details.Notes ?? string.Empty))
            {
                return true;
            }

            // A null stored list counts as zero rows; for a new lead, adding one row gives 0
            // against 1 and so a change.
            if ((SalesLead.Details.TestSamples?.Count ?? 0) != TestSampleLeads.Count)
            {
                return true;
            }

            // Edits inside a row are judged by that row's own IsChanged.
            if (TestSampleLeads.Any(ts => ts.IsChanged()))
            {
                return true;
            }

            return false;
        }

        private void InitData()
        {
            IsSaved = false;
            // Goes through the property so Refresh runs even before any field is loaded.
            SelectedTestSampleLead = null;

            ContactTitles = EnumHelper.GetDescriptions<ContactTitle>().ToList();

            if (EditMode)
            {
                // Contact Details
                ContactId = SalesLead.Details.ContactId;
                // If the stored title matches no enum description, FirstOrDefault leaves a default
                // pair whose Value is null.
                SelectedContactTitle = ContactTitles.FirstOrDefault(x => x.Value == SalesLead.Details.ContactTitle);

                ContactFirstName = SalesLead.Details.ContactFirstName;
                ContactLastName = SalesLead.Details.ContactLastName;
                ContactPhone = SalesLead.Details.ContactPhone;
                ContactEmail = SalesLead.Details.ContactEmail;

                TechnicianNotes = SalesLead.Details.Notes;

                // A null sample list on the stored lead loads as no rows, as IsChanged treats it.
                SalesLead.Details.TestSamples?.ForEach(l => TestSampleLeads.Add(new TestSampleLeadViewModel(this, l)));
            }
        }

        private void InitNewLeadFromAssignment(IAssignment assignment)
        {
            // The setter raises SalesLead here, before the customer fields below are filled; the
            // raise at the end covers those.
            SalesLead = Factory.CreateProxy<ISalesLeadProcess>().Call(x => x.Initialize());

            CustomerId = assignment.CustomerLocationNumber;

            SalesLead.CustomerName = assignment.CustomerName;
            SalesLead.CustomerCity = assignment.CustomerCity;
            SalesLead.CustomerState = assignment.CustomerStateProvince;
            SalesLead.CustomerPostalCode = assignment.CustomerPostalCode;

            SalesLead.AssignmentNumber = assignment.CSAAssignmentIdentifier;

            SalesLead.Attachments = new List<ISalesLeadAttachment>();

            // Details starts empty and is replaced by the parsed assignment XML only when that XML
            // is present.
            SalesLead.Details = new SalesLeadDetails();
            if (!string.IsNullOrEmpty(assignment.AssignmentXml))
            {
                SalesLead.Details = LeadParser.LoadFromXml(assignment.AssignmentXml, assignment.CSAAssignmentIdentifier, false);
            }

            if (!string.IsNullOrEmpty(assignment.CSAXml))
            {
                // The second XML overlays only its non-empty contact fields, so a blank value
                // there never erases one from the assignment XML; for example, a phone without an
                // email replaces the phone and keeps the earlier email.
                var details = LeadParser.LoadFromXml(assignment.CSAXml, assignment.CSAAssignmentIdentifier, false);
                if (!string.IsNullOrEmpty(details.ContactId))
                {
                    SalesLead.Details.ContactId = details.ContactId;
                }

                if (!string.IsNullOrEmpty(details.ContactFirstName))
                {
                    SalesLead.Details.ContactFirstName = details.ContactFirstName;
                }

                if (!string.IsNullOrEmpty(details.ContactLastName))
                {
                    SalesLead.Details.ContactLastName = details.ContactLastName;
                }

                if (!string.IsNullOrEmpty(details.ContactPhone))
                {
                    SalesLead.Details.ContactPhone = details.ContactPhone;
                }

                if (!string.IsNullOrEmpty(details.ContactEmail))
                {
                    SalesLead.Details.ContactEmail = details.ContactEmail;
                }
            }

            // Set after both parses, so the assignment's country overrides any parsed one.
            SalesLead.Details.CustomerCountry = assignment.CustomerCountry;

            // Copying these into the bindable properties makes them start equal to Details, so
            // IsChanged does not report them as changed; the contact title is not copied and stays
            // at its default pair.
            ContactId = SalesLead.Details.ContactId;
            ContactFirstName = SalesLead.Details.ContactFirstName;
            ContactLastName = SalesLead.Details.ContactLastName;
            ContactPhone = SalesLead.Details.ContactPhone;
            ContactEmail = SalesLead.Details.ContactEmail;

            RaisePropertyChanged("SalesLead");
        }

        private void SubmitLead()
        {
            // Returns silently when nothing changed or validation fails.
            if (CanSave)
            {
                var proxy = Factory.CreateProxy<ISalesLeadProcess>();

                var slTypeProxy = Factory.CreateProxy<ISalesLeadTypeProcess>();

                var slProductProxy = Factory.CreateProxy<ISalesLeadProductProcess>();

                // Stamped on every submit, in edit mode as well, replacing any earlier value.
                SalesLead.CreatedDate = DateTime.Now;

                SalesLead.Details.ContactId = ContactId;
                // A title with no selection has a null Value and is saved as an empty string.
                SalesLead.Details.ContactTitle = SelectedContactTitle.Value ?? string.Empty;
                SalesLead.Details.ContactFirstName = ContactFirstName;
                SalesLead.Details.ContactLastName = ContactLastName;
                SalesLead.Details.ContactPhone = ContactPhone;
                SalesLead.Details.ContactEmail = ContactEmail;

                SalesLead.Details.Notes = TechnicianNotes ?? string.Empty;

                // Not required
                SalesLead.Details.Condition = null;
                SalesLead.Details.Quantity = null;
                SalesLead.Details.EnvironmentalRegulations = null;
                SalesLead.Details.OtherRegulations = null;
                SalesLead.Details.RentalPeriod = null;
                // Unused
                SalesLead.Details.Services = new List<SalesLeadOption>();

                // Default
                SalesLead.Details.DiscussedLeadWithCustomer = false;
                SalesLead.Details.Urgency = TranslationDictionary.GetText("SALESLEAD_URGENCY_IMMEDIATE");
                SalesLead.Details.Division = "PI";

                // Type stays null if the service returns no list or no type has the code
                // TESTSAMPLE.
                SalesLead.Type = slTypeProxy.Call(t => t.GetByLanguage(BELDAVIKUtilitiesTranslation.TranslationFactory.Instance.TranslationSupport.DefaultLanguage.Code, true))?
                    .FirstOrDefault(tp => tp.Code == "TESTSAMPLE");

                // Products are fetched for the same division code set on the lead just above.
                var allProducts = slProductProxy.Call(p => p.GetByDivisionAndLanguage("PI",
                    BELDAVIKUtilitiesTranslation.TranslationFactory.Instance.TranslationSupport.DefaultLanguage.Code));

                SalesLead.Details.Products = new List<SalesLeadOption>
                {
                    new SalesLeadOption
                    {
                        Code = TEST_SAMPLES_CODE,
                        Description = allProducts.FirstOrDefault(p => p.Code == TEST_SAMPLES_CODE)?.Description,
                        Selected = true
                    }
                };

                var testSamples = new List<TestSample>();
                // One TestSample per row in row order; a row with no type saves a null Type, but a
                // row with no material saves an empty Material.
                TestSampleLeads.ToList().ForEach(l =>
                {
                    testSamples.Add(new TestSample
                    {
                        Quantity = Convert.ToInt32(l.Quantity),
                        Type = l.SelectedType?.Description,
                        Material = l.SelectedMaterial != null ? l.SelectedMaterial.Description : string.Empty,
                        Size = l.SelectedMaterialSize.Value,
                        IPAC = l.SelectedIPAC.Value,
                        Certified = l.SelectedCertified.Value
                    });
                });

                SalesLead.Details.TestSamples = testSamples;

                // Save runs only after every field is written; if it throws, IsSaved stays false
                // and the window stays open.
                proxy.Call(x => x.Save(SalesLead));

                IsSaved = true;

                WPFWindowManager.Instance.CloseWindow(this);
            }
        }

        private void MakeContactEditable()
        {
            // An empty id differs from any stored id, null included, so IsChanged reports a change
            // as soon as the contact is made editable.
            ContactId = string.Empty;
            EditableContact = true;
        }

        private void AddTestSampleRow()
        {
            var testSampleRow = new TestSampleLeadViewModel(this);
            TestSampleLeads.Add(testSampleRow);
            testSampleRow.RaisePropertyChanged("AddTestSampleRow");
            RaisePropertyChanged("TestSampleLeads");
        }

        private void RemoveTestSampleRow()
        {
            // Nothing to remove on an empty list, which also keeps RemoveAt from an index of -1.
            if (!TestSampleLeads.Any())
            {
                return;
            }

            // The selected row takes priority; with no selection the last row is removed.
            if (SelectedTestSampleLead != null)
            {
                TestSampleLeads.Remove(SelectedTestSampleLead);
            }
            else
            {
                TestSampleLeads.RemoveAt(TestSampleLeads.Count() - 1);
            }

            RaisePropertyChanged("TestSampleLeads");
        }
    }

    #region Validation

    /// <summary>
    /// Rules read by the wizard's validation: both names are required, at least a phone or an email
    /// must be present, and every sample row must be valid.
    /// </summary>
    public class TestSampleLeadWizardViewModelValidator : AbstractValidator<TestSampleLeadWizardViewModel>
    {
        public TestSampleLeadWizardViewModelValidator()
        {
            RuleFor(x => x.ContactFirstName).NotEmpty();
            RuleFor(x => x.ContactLastName).NotEmpty();

            // Example: email empty and phone empty gives a phone error; a valid email with no
            // phone passes.
            RuleFor(x => x.ContactPhone).NotEmpty().When(x => string.IsNullOrEmpty(x.ContactEmail));
            // The email format is checked only when an email is entered, so an empty email is
            // never a format error.
            RuleFor(x => x.ContactEmail).EmailAddress().When(x => !string.IsNullOrEmpty(x.ContactEmail));
            // An empty row list passes, since All is true for no elements.
            RuleFor(x => x.TestSampleLeads).Must(x => x.All(ts => ts.IsValid));

        }
    }

    #endregion
}

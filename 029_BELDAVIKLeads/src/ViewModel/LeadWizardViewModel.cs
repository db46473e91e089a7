/*
 * A WPF view model behind a tabbed wizard that creates a sales lead from an assignment, edits a
 * stored lead, or shows one read-only. Each constructor sets SalesLead first. InitData then fills
 * lookup lists from service proxies and enum descriptions and copies the lead's details into
 * bindable properties. Setters raise notifications for the dependent validity flags and call
 * TrackNavigationChanges, so navigation and lead-type flags stay current. Navigation only works
 * after InitTabsCommand or SetBrowsableTabsCommand has recorded the enabled tab names, and CanSave
 * needs the last tab. SaveCommand writes the bindable values back into SalesLead, deletes removed
 * attachments and saves through a proxy.
 */
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using VALTEMEX.WPF.Core;
using BELDAVIK.Leads.Interface;
using BELDAVIK.Leads.Model;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.Core.Common;
using DSMUtilities;
using FluentValidation;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using System.Windows.Data;
using System.Windows.Controls;
using BELDAVIK.Leads.Util;
using BELDAVIK.Core.Extensions;
using System.Diagnostics;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;

namespace BELDAVIK.Leads.ViewModel
{
    public class LeadWizardViewModel : DSMBaseViewModel, ILeadViewModel
    {
        //**************************************
        // Variables
        //**************************************
        #region
        private const string OTHER_PRODUCT_CODE = "OTHERPRODUCT";
        /// <summary>
        /// Product code filtered out of both the division catalogue in SetAvailableProductsCommand
        /// and the read-only product list in InitData, so it never appears as a choice.
        /// </summary>
        private const string TESTSAMPLES_PRODUCT_CODE = "TESTSAMPLES";
        /// <summary>
        /// Cap in bytes on the combined size of all attachments, not on each file. With 4,000,000
        /// bytes already attached, a 1,500,000-byte file is refused, because 5,500,000 is above the
        /// cap.
        /// </summary>
        private const long MAX_FILE_SIZE = 5000000;  //5MB

        /// <summary>
        /// Taken from DSMUtilities.Proxy.Current in both constructors before anything else runs,
        /// because InitData, InitNewSalesLeadFromAssignment and the commands create every service
        /// proxy through it.
        /// </summary>
        protected IProxyFactory Factory;

        #region Member Variables

        private string _contactId;
        private KeyValuePair<int, string> _selectedContactTitle;
        private string _contactFirstName;
        private string _contactLastName;
        private string _contactEmail;
        private string _contactPhone;
        private ISalesLeadType _selectedType;
        private KeyValuePair<int, string> _selectedUrgency;
        private KeyValuePair<int, string> _selectedDivision;
        private string _otherProduct;
        private string _notes;
        private string _envRegulations;
        private string _otherRegulations;
        private KeyValuePair<int, string> _selectedCondition;
        private int? _quantity;
        private KeyValuePair<int, string> _selectedRentalPeriod;
        /// <summary>
        /// Services and products as options with a Selected flag. In edit mode these hold full
        /// catalogues with the stored choices ticked; in view mode they hold only the lead's own
        /// entries.
        /// </summary>
        private ObservableCollection<SalesLeadOption> _leadServices;
        private ObservableCollection<SalesLeadOption> _leadProducts;
        private ObservableCollection<ISalesLeadAttachment> _selectedAttachments;
        /// <summary>
        /// Every TabItem of the bound tab control, enabled or not. Navigation uses it to turn a tab
        /// name back into its TabItem.
        /// </summary>
        private List<TabItem> _wizardTabs;
        /// <summary>
        /// Names of the enabled tabs in display order. It stays null until a tab command runs, and
        /// while it is null CanGoBack and CanGoNext are false.
        /// </summary>
        private LinkedList<string> _activeTabNames;
        private int _selectedTabIndex;
        private TabItem _selectedTab;
        /// <summary>
        /// File paths that AddAttachmentCommand reads; the SelectedFiles getter creates it lazily.
        /// </summary>
        private IList<string> _selectedFiles;
        /// <summary>
        /// Running sum of the FileContent lengths in SelectedAttachments, kept in bytes and
        /// compared against MAX_FILE_SIZE.
        /// </summary>
        private long _totalAttachmentSize;
        private bool _discussedLeadWithCustomer;
        #endregion

        #endregion

        //*********************************
        // Contructor(s)
        //**********************************
        #region Constructors

        public LeadWizardViewModel(ISalesLead lead, bool editMode = false)
        {
            // Opens an existing or given lead. With editMode false the lists hold only the lead's
            // own products and services, and IsValid always returns true.
            Factory = DSMUtilities.Proxy.Current.Factory;
            this.WindowTitle = TranslationDictionary.GetText("SALESLEAD_DETAIL");
            this.EditMode = editMode;
            // SalesLead must be assigned before InitData, which reads its EntityId, Details, Type
            // and Attachments.
            this.SalesLead = lead;
            this.InitData();
        }

        /// <summary>
        /// Starts a lead from an assignment, always in edit mode. The lead is built first because
        /// InitData depends on SalesLead.
        /// </summary>
        public LeadWizardViewModel(IAssignment assignment)
        {
            Factory = DSMUtilities.Proxy.Current.Factory;
            this.WindowTitle = TranslationDictionary.GetText("SALESLEAD_WIZARD");
            this.EditMode = true;
            this.InitNewSalesLeadFromAssignment(assignment);
            this.InitData();
        }

        /// <summary>
        /// Loads the lookup lists and then branches on SalesLead.EntityId.Id. An id of zero gets
        /// the full service catalogue with all detail fields reset. Any other id has its stored
        /// details copied into the bindable properties. In edit mode that path also loads full
        /// catalogues with the stored choices ticked; otherwise it shows only the lead's own
        /// products and services.
        /// </summary>
        private void InitData()
        {
            // IsSaved stays false unless SaveCommand runs to its end.
            IsSaved = false;

            var servicesProcess = Factory.CreateProxy<ISalesLeadServiceTypeProcess>();
            var typesProcess = Factory.CreateProxy<ISalesLeadTypeProcess>();

            // Types are fetched for the current culture's three-letter Windows language name, and
            // the type whose code is "TESTSAMPLE" is removed from the choices.
            LeadTypes = typesProcess.Call(x => x.GetByLanguage(Thread.CurrentThread.CurrentCulture.ThreeLetterWindowsLanguageName, false))
                .Where(t => t.Code != "TESTSAMPLE")
                .ToList();
            // The collections are created empty before either branch, so the later AddRange, Where
            // and Sum calls never meet null.
            LeadProducts = new ObservableCollection<SalesLeadOption>();
            LeadServices = new ObservableCollection<SalesLeadOption>();
            SelectedAttachments = new ObservableCollection<ISalesLeadAttachment>();

            //Options
            ContactTitles = EnumHelper.GetDescriptions<ContactTitle>().ToList();
            // Each option list holds key/value pairs built from enum descriptions. An unchosen
            // selection is the default pair (0, null), which the IsSelected...Valid checks treat
            // as missing.
            Urgencies = EnumHelper.GetDescriptions<Urgency>().ToList();
            Conditions = EnumHelper.GetDescriptions<Condition>().ToObservableCollection();
            RentalPeriods = EnumHelper.GetDescriptions<RentalPeriod>().ToObservableCollection();
            Divisions = EnumHelper.GetDescriptions<Division>().ToList();

            // Id zero is handled as a lead that has no stored details to load.
            if (SalesLead.EntityId.Id == 0)
            {
                // The new-lead path offers every service for the current language, with the
                // services added one by one.
                foreach (var leadService in servicesProcess.Call(
                    x => x.GetByLanguage(Thread.CurrentThread.CurrentCulture.ThreeLetterWindowsLanguageName)))
                {
                    LeadServices.Add(new SalesLeadOption(leadService));
                }

                RaisePropertyChanged(() => LeadServices);

                // These steps reset the type-specific details the same way ClearDetailedInfo does,
                // leaving the fresh service list as it was built.
                EnvRegulations = null;
                OtherRegulations = null;

                // The old collection is emptied and then replaced by a new instance; the
                // notification moves bindings onto the new one.
                Conditions.Clear();
                Conditions = EnumHelper.GetDescriptions<Condition>().ToObservableCollection();
                RaisePropertyChanged(() => Conditions);
                this.SelectedCondition = new KeyValuePair<int, string>();

                RentalPeriods.Clear();
                RentalPeriods = EnumHelper.GetDescriptions<RentalPeriod>().ToObservableCollection();
                RaisePropertyChanged(() => RentalPeriods);
                this.SelectedRentalPeriod = new KeyValuePair<int, string>();

                Quantity = null;
            }
            else
            {
                // Contact and general fields are copied from Details. Each lookup selection
                // matches on the pair's Value text, so a stored value that is missing from the
                // list yields the default pair, which validation counts as unchosen.
                ContactId = SalesLead.Details.ContactId;
                SelectedContactTitle = this.ContactTitles.FirstOrDefault(x => x.Value == this.SalesLead.Details.ContactTitle);
                ContactFirstName = SalesLead.Details.ContactFirstName;
                ContactLastName = SalesLead.Details.ContactLastName;
                ContactPhone = SalesLead.Details.ContactPhone;
                ContactEmail = SalesLead.Details.ContactEmail;
                // Matched by Code, so a stored type that is absent from LeadTypes leaves
                // SelectedType null. Here oldType is null and the id is non-zero, so the setter
                // does not run ClearDetailedInfo and the details loaded below survive.
                SelectedType = LeadTypes.FirstOrDefault(x => x.Code == SalesLead.Type.Code);
                SelectedUrgency = this.Urgencies.FirstOrDefault(x => x.Value == SalesLead.Details.Urgency);
                SelectedDivision = this.Divisions.FirstOrDefault(x => x.Value == SalesLead.Details.Division);
                SelectedCondition = this.Conditions.FirstOrDefault(x => x.Value == SalesLead.Details.Condition);
                Notes = SalesLead.Details.Notes;
                // A stored quantity of 0 is shown as empty. For example, 0 becomes null, 3 stays
                // 3, and null stays null.
                Quantity = SalesLead.Details.Quantity == 0 ? null : SalesLead.Details.Quantity;
                EnvRegulations = SalesLead.Details.EnvironmentalRegulations;
                OtherRegulations = SalesLead.Details.OtherRegulations;

                // Edit mode loads the division's full product catalogue, then ticks each option
                // whose Code appears among the stored products.
                if (EditMode)
                {
                    // The command runs synchronously and replaces LeadProducts. A boxed
                    // KeyValuePair is never null, so the command's null check does not skip the
                    // lookup, even for the default division.
                    this.SetAvailableProductsCommand.Execute(this.SelectedDivision);

                    foreach (SalesLeadOption p in LeadProducts.Where(p => SalesLead.Details.Products.Any(p2 => p2.Code == p.Code)))
                    {
                        p.Selected = true;
                    }

                    // The full service catalogue is appended. Stored services are ticked only for
                    // service or competitor-products leads, because those are the only types whose
                    // services SaveCommand writes.
                    LeadServices.AddRange(
                        servicesProcess.Call(x => x.GetByLanguage(Thread.CurrentThread.CurrentCulture.ThreeLetterWindowsLanguageName)
                            ).Select(x => new SalesLeadOption(x)));

                    // In edit mode these flags read SelectedType, which was set above.
                    if (IsServiceLead || IsCompetitorProductsLead)
                    {
                        foreach (SalesLeadOption s in LeadServices.Where(s => SalesLead.Details.Services.Any(s2 => s2.Code == s.Code)))
                        {
                            s.Selected = true;
                        }
                    }
                }
                else
                {
                    // View mode shows the stored product objects as they are, minus test samples,
                    // together with the stored services.
                    LeadProducts.AddRange(SalesLead.Details.Products.Where(p => p.Code != TESTSAMPLES_PRODUCT_CODE));
                    LeadServices.AddRange(SalesLead.Details.Services.Select(t => t));
                }

                // AddRange and item Selected changes do not pass through the property setters, so
                // counts, validity and grid heights are announced here.
                RaisePropertyChanged(() => LeadProducts);
                RaisePropertyChanged(() => SelectedProducts);
                RaisePropertyChanged(() => IsProductValid);
                RaisePropertyChanged(() => ProductsGridHeight);
                RaisePropertyChanged(() => LeadServices);
                RaisePropertyChanged(() => SelectedServices);
                RaisePropertyChanged(() => IsSelectedServicesValid);
                RaisePropertyChanged(() => ServicesGridHeight);

                // Without a stored OTHERPRODUCT entry, OtherProduct becomes an empty string rather
                // than null.
                var otherproduct = this.SalesLead.Details.Products.FirstOrDefault(x => x.Code.Equals(OTHER_PRODUCT_CODE));
                OtherProduct = otherproduct != null ? otherproduct.Description : string.Empty;

                // The rental period is restored only for rental leads, because it is only saved
                // for that type.
                if (IsRentalLead)
                {
                    SelectedRentalPeriod = this.RentalPeriods.FirstOrDefault(x => x.Value == SalesLead.Details.RentalPeriod);
                }

                // TotalAttachmentSize is seeded from the stored file bytes so the cap counts
                // existing files. For example, stored files of 2,000,000 and 1,000,000 bytes leave
                // 2,000,000 bytes for new ones.
                if (SalesLead.Attachments != null)
                {
                    SelectedAttachments.AddRange(SalesLead.Attachments);
                    RaisePropertyChanged(() => SelectedAttachments);
                    TotalAttachmentSize = SelectedAttachments.Sum(x => x.FileContent.Length);

                    RaisePropertyChanged(() => AttachGridHeight);
                }
            }
        }

        /// <summary>
        /// Builds a lead with ISalesLeadProcess.Initialize and copies the customer fields from the
        /// assignment. Details comes from parsing AssignmentXml, or stays an empty SalesLeadDetails
        /// when that XML is empty. After that, only the contact fields are overlaid from CSAXml,
        /// and only when that XML is non-empty and CsaDate has a value.
        /// </summary>
        private void InitNewSalesLeadFromAssignment(IAssignment assignment)
        {
            SalesLead = Factory.CreateProxy<ISalesLeadProcess>().Call(x => x.Initialize());

            SalesLead.CustomerName = assignment.CustomerName;
            SalesLead.CustomerCity = assignment.CustomerCity;
            SalesLead.CustomerState = assignment.CustomerStateProvince;
            SalesLead.CustomerPostalCode = assignment.CustomerPostalCode;
            SalesLead.AssignmentNumber = assignment.CSAAssignmentIdentifier;
            // An empty list lets SaveCommand read Attachments.Count and add to it without a null
            // check.
            SalesLead.Attachments = new List<ISalesLeadAttachment>();
            SalesLead.Details = new SalesLeadDetails();
            if (!string.IsNullOrEmpty(assignment.AssignmentXml))
            {
                SalesLead.Details = LeadParser.LoadFromXml(assignment.AssignmentXml, assignment.CSAAssignmentIdentifier);
            }
            if (!String.IsNullOrEmpty(assignment.CSAXml))
            {
                // CSA contact data needs both a non-empty CSAXml and a CsaDate. Otherwise the
                // contact comes from AssignmentXml or stays empty.
                if (assignment.CsaDate.HasValue)
                {
                    SalesLeadDetails details = LeadParser.LoadFromXml(assignment.CSAXml, assignment.CSAAssignmentIdentifier);
                    SalesLead.Details.ContactId = details.ContactId;
                    SalesLead.Details.ContactFirstName = details.ContactFirstName;
                    SalesLead.Details.ContactLastName = details.ContactLastName;
                    SalesLead.Details.ContactPhone = details.ContactPhone;
                    SalesLead.Details.ContactEmail = details.ContactEmail;
                }
            }

            // Country is set after parsing because LoadFromXml replaces the whole Details object.
            SalesLead.Details.CustomerCountry = assignment.CustomerCountry;

            // The merged contact is copied into the bindable properties that SaveCommand later
            // writes back into Details.
            ContactId = SalesLead.Details.ContactId;
            ContactFirstName = SalesLead.Details.ContactFirstName;
            ContactLastName = SalesLead.Details.ContactLastName;
            ContactPhone = SalesLead.Details.ContactPhone;
            ContactEmail = SalesLead.Details.ContactEmail;

            RaisePropertyChanged(() => SalesLead);
        }

        #endregion

        //***************************
        // Properties
        //*************************
        #region Properties

        public ISalesLead SalesLead { get; set; }
        /// <summary>
        /// ContactTitles, Urgencies and Divisions stay fixed after InitData. Conditions and
        /// RentalPeriods are swapped for new instances by InitData and ClearDetailedInfo.
        /// </summary>
        public IList<KeyValuePair<int, string>> Divisions { get; private set; }
        public IList<KeyValuePair<int, string>> Urgencies { get; private set; }
        public IList<KeyValuePair<int, string>> ContactTitles { get; private set; }
        public ObservableCollection<KeyValuePair<int, string>> Conditions { get; private set; }
        public ObservableCollection<KeyValuePair<int, string>> RentalPeriods { get; private set; }
        /// <summary>
        /// The type choices, without the TESTSAMPLE code.
        /// </summary>
        public IList<ISalesLeadType> LeadTypes { get; private set; }

        public string ContactId
        {
            get
            {
                return _contactId;
            }
            set
            {
                _contactId = value;
                RaisePropertyChanged(() => ContactId);
            }
        }
        public KeyValuePair<int, string> SelectedContactTitle
        {
            get
            {
                return _selectedContactTitle;
            }
            set
            {
                _selectedContactTitle = value;
                RaisePropertyChanged(() => SelectedContactTitle);
            }
        }
        /// <summary>
        /// The first and last name setters also refresh IsContactTabInValid, because both names are
        /// required on the contact tab.
        /// </summary>
        public string ContactFirstName
        {
            get { return _contactFirstName; }
            set
            {
                _contactFirstName = value;
                RaisePropertyChanged(() => ContactFirstName);
                RaisePropertyChanged(() => IsContactTabInValid);
            }
        }
        public string ContactLastName
        {
            get { return _contactLastName; }
            set
            {
                _contactLastName = value;
                RaisePropertyChanged(() => ContactLastName);
                RaisePropertyChanged(() => IsContactTabInValid);
            }
        }
        /// <summary>
        /// Email and phone each notify the other, because IsContactDataValid accepts either one;
        /// bindings on both fields re-read whenever one changes.
        /// </summary>
        public string ContactEmail
        {
            get { return _contactEmail; }
            set
            {
                _contactEmail = value;
                RaisePropertyChanged(() => ContactEmail);
                RaisePropertyChanged(() => ContactPhone);
                RaisePropertyChanged(() => IsContactTabInValid);
            }
        }
        public string ContactPhone
        {
            get { return _contactPhone; }
            set
            {
                _contactPhone = value;
                RaisePropertyChanged(() => ContactPhone);
                RaisePropertyChanged(() => ContactEmail);
                RaisePropertyChanged(() => IsContactTabInValid);
            }
        }
        /// <summary>
        /// InitData does not load this value, so it starts false even for a stored lead.
        /// SaveCommand writes it into Details.
        /// </summary>
        public bool DiscussedLeadWithCustomer
        {
            get
            {
                return _discussedLeadWithCustomer;
            }
            set
            {
                _discussedLeadWithCustomer = value;
                RaisePropertyChanged(() => DiscussedLeadWithCustomer);
            }
        }
        /// <summary>
        /// Whenever the type changes, the type-specific flags, service validity and navigation are
        /// refreshed, and the detailed info may be cleared.
        /// </summary>
        public ISalesLeadType SelectedType
        {
            get
            {
                return _selectedType;
            }
            set
            {
                ISalesLeadType oldType = _selectedType;//used to determine if this is a new lead or being changed after selection

                _selectedType = value;

                RaisePropertyChanged(() => SelectedType);
                RaisePropertyChanged(() => IsGeneralTabInvalid);
                RaisePropertyChanged(() => IsSelectedServicesValid);
                TrackNavigationChanges();

                // Clears the detailed info when replacing an earlier choice, or on every
                // assignment when the id is 0. Equality is not checked, so re-selecting the same
                // type also clears. For example, switching Rental to Service resets condition,
                // rental period, quantity, regulations and service ticks.
                if (oldType != null || SalesLead.EntityId.Id == 0)
                {
                    this.ClearDetailedInfo();
                }
            }
        }
        public KeyValuePair<int, string> SelectedUrgency
        {
            get
            {
                return _selectedUrgency;
            }
            set
            {
                _selectedUrgency = value;
                RaisePropertyChanged(() => SelectedUrgency);
                RaisePropertyChanged(() => IsGeneralTabInvalid);
            }
        }
        public KeyValuePair<int, string> SelectedDivision
        {
            get
            {
                return _selectedDivision;
            }
            set
            {
                _selectedDivision = value;
                RaisePropertyChanged(() => SelectedDivision);
                RaisePropertyChanged(() => IsGeneralTabInvalid);
            }
        }
        /// <summary>
        /// A non-blank free-text product satisfies IsProductValid even with no product ticked, so
        /// the setter validates and refreshes that flag.
        /// </summary>
        public string OtherProduct
        {
            get { return _otherProduct; }
            set
            {
                _otherProduct = value;
                RaisePropertyChanged(() => OtherProduct);
                this.ValidateProperty(() => OtherProduct);
                RaisePropertyChanged(() => IsProductValid);
                RaisePropertyChanged(() => IsGeneralTabInvalid);
                TrackNavigationChanges();
            }
        }
        /// <summary>
        /// Notes are required on the general tab through IsNotesValid.
        /// </summary>
        public string Notes
        {
            get { return _notes; }
            set
            {
                _notes = value;
                RaisePropertyChanged(() => Notes);
                RaisePropertyChanged(() => IsGeneralTabInvalid);
                this.ValidateProperty(() => Notes);
                TrackNavigationChanges();
            }
        }
        /// <summary>
        /// Written to Details only for replacement, upgrade, service and competitor-products leads.
        /// </summary>
        public string EnvRegulations
        {
            get { return _envRegulations; }
            set
            {
                _envRegulations = value;
                RaisePropertyChanged(() => EnvRegulations);
            }
        }
        public string OtherRegulations
        {
            get { return _otherRegulations; }
            set
            {
                _otherRegulations = value;
                RaisePropertyChanged(() => OtherRegulations);
            }
        }
        /// <summary>
        /// A condition is required only when IsReplacementLead holds; the setter refreshes
        /// IsDetailsTabInvalid.
        /// </summary>
        public KeyValuePair<int, string> SelectedCondition
        {
            get
            {
                return _selectedCondition;
            }
            set
            {
                _selectedCondition = value;
                RaisePropertyChanged(() => SelectedCondition);
                RaisePropertyChanged(() => IsDetailsTabInvalid);
            }
        }

        /// <summary>
        /// Saved only for replacement or upgrade leads; null shows as an empty field.
        /// </summary>
        public int? Quantity
        {
            get { return _quantity; }
            set
            {
                _quantity = value;
                RaisePropertyChanged(() => Quantity);
            }
        }
        /// <summary>
        /// Saved only for rental leads and never validated.
        /// </summary>
        public KeyValuePair<int, string> SelectedRentalPeriod
        {
            get
            {
                return _selectedRentalPeriod;
            }
            set
            {
                _selectedRentalPeriod = value;
                RaisePropertyChanged(() => SelectedRentalPeriod);
            }
        }

        /// <summary>
        /// Ticking an item does not pass through this setter; ServicesUpdatedCommand raises the
        /// dependent notifications for that case.
        /// </summary>
        public ObservableCollection<SalesLeadOption> LeadServices
        {
            get
            {
                return _leadServices;
            }
            set
            {
                _leadServices = value;
                RaisePropertyChanged(() => LeadServices);
                RaisePropertyChanged(() => SelectedServices);
                TrackNavigationChanges();
            }
        }

        /// <summary>
        /// As with services, ticking an item only refreshes through ProductsUpdatedCommand; this
        /// setter covers whole-list replacement.
        /// </summary>
        public ObservableCollection<SalesLeadOption> LeadProducts
        {
            get
            {
                return _leadProducts;
            }
            set
            {
                _leadProducts = value;
                RaisePropertyChanged(() => LeadProducts);
                RaisePropertyChanged(() => SelectedProducts);
                RaisePropertyChanged(() => IsProductValid);
                RaisePropertyChanged(() => IsGeneralTabInvalid);
                TrackNavigationChanges();
            }
        }

        /// <summary>
        /// The working set of attachments. SaveCommand compares it by FileName against
        /// SalesLead.Attachments to find the stored files that were removed.
        /// </summary>
        public ObservableCollection<ISalesLeadAttachment> SelectedAttachments
        {
            get
            {
                return _selectedAttachments;
            }
            set
            {
                _selectedAttachments = value;
                RaisePropertyChanged(() => SelectedAttachments);
            }
        }

        public bool IsContactFirstNameValid
        {
            get { return !string.IsNullOrWhiteSpace(ContactFirstName); }
        }
        public bool IsContactLastNameValid
        {
            get { return !string.IsNullOrWhiteSpace(ContactLastName); }
        }
        /// <summary>
        /// At least one of phone or email is required. Phone is checked with IsNullOrWhiteSpace and
        /// email with IsNullOrEmpty.
        /// </summary>
        public bool IsContactDataValid
        {
            get { return !string.IsNullOrWhiteSpace(ContactPhone) || !string.IsNullOrEmpty(ContactEmail); }
        }
        /// <summary>
        /// An empty email passes. Otherwise the email is valid only when ValidateProperty returns a
        /// null or empty message for ContactEmail.
        /// </summary>
        public bool IsContactEmailValid
        {
            get { return string.IsNullOrEmpty(ContactEmail) || string.IsNullOrEmpty(this.ValidateProperty(() => this.ContactEmail)); }
        }
        /// <summary>
        /// True means the contact tab has an error, matching the other "Invalid" flags.
        /// </summary>
        public bool IsContactTabInValid
        {
            get { return !IsContactFirstNameValid || !IsContactLastNameValid || !IsContactDataValid || !IsContactEmailValid; }
        }
        public bool IsSelectedTypeValid
        {
            get { return SelectedType != null; }
        }
        /// <summary>
        /// KeyValuePair equality compares both fields, so only the exact default pair (0, null)
        /// counts as unchosen.
        /// </summary>
        public bool IsSelectedUrgencyValid
        {
            get
            {
                var inValid = this.SelectedUrgency;
                return !inValid.Equals(new KeyValuePair<int, string>());
            }
        }
        public bool IsSelectedDivisionValid
        {
            get
            {
                var inValid = this.SelectedDivision;
                return !inValid.Equals(new KeyValuePair<int, string>());
            }
        }

        public bool IsNotesValid
        {
            get
            {
                return !string.IsNullOrWhiteSpace(Notes);
            }
        }

        /// <summary>
        /// Satisfied by free text, by at least one ticked product, or by a consumables type, for
        /// which SaveCommand writes no products. No ticks and a blank OtherProduct fail for every
        /// other type.
        /// </summary>
        public bool IsProductValid
        {
            get
            {
                return !string.IsNullOrWhiteSpace(OtherProduct) || SelectedProducts > 0 || IsConsumeableLead;
            }
        }

        /// <summary>
        /// The general tab needs a type, urgency, division, notes and a product choice.
        /// </summary>
        public bool IsGeneralTabInvalid
        {
            get
            {
                return !IsSelectedTypeValid
                    || !IsSelectedUrgencyValid
                    || !IsSelectedDivisionValid
                    || !IsNotesValid
                    || !IsProductValid;
            }
        }
        /// <summary>
        /// Services are required only for service and competitor-products leads; every other type
        /// passes with zero ticked.
        /// </summary>
        public bool IsSelectedServicesValid
        {
            get { return SelectedServices > 0 || (!IsServiceLead && !IsCompetitorProductsLead); }
        }

        /// <summary>
        /// IsReplacementLead covers both the replacement and the upgrade codes, so both require a
        /// condition.
        /// </summary>
        public bool IsSelectedConditionValid
        {
            get
            {
                var inValid = this.SelectedCondition;
                return !inValid.Equals(new KeyValuePair<int, string>()) || !IsReplacementLead;
            }
        }
        public bool IsDetailsTabInvalid
        {
            get
            {
                return !IsSelectedServicesValid
                    || !IsSelectedConditionValid;
            }
        }

        /// <summary>
        /// Set true by SaveCommand just before it closes the window.
        /// </summary>
        public bool IsSaved
        {
            get;
            set;
        }

        public string WindowTitle
        {
            get;
            private set;
        }
        /// <summary>
        /// Also decides whether the lead-type flags read SelectedType or the stored SalesLead.Type,
        /// and which grid height formulas apply.
        /// </summary>
        public bool EditMode
        {
            get;
            private set;
        }
        /// <summary>
        /// A plain auto-property, so EditContactCommand raises its change notification by hand.
        /// </summary>
        public bool EditableContact { get; set; }
        public int SelectedTabIndex
        {
            get
            {
                return _selectedTabIndex;
            }
            set
            {
                _selectedTabIndex = value;
                RaisePropertyChanged(() => SelectedTabIndex);
            }
        }
        public TabItem SelectedTab
        {
            get { return _selectedTab; }
            set
            {
                _selectedTab = value;
                RaisePropertyChanged(() => SelectedTab);
            }
        }
        /// <summary>
        /// Reads SalesLead.Details, not the bindable fields, so edits only show here after
        /// SaveCommand copies them back.
        /// </summary>
        public string ContactName
        {
            get { return SalesLead.Details.ContactFirstName + " " + SalesLead.Details.ContactLastName; }
        }
        /// <summary>
        /// Looks the country code up in reference data and falls back to the raw code when nothing
        /// matches.
        /// </summary>
        public string LocalizedCountry
        {
            get
            {
                var country = DSMUtilities.ReferenceData.Instance.Countries.FirstOrDefault(x => x.Code == SalesLead.Details.CustomerCountry);
                return country != null ? country.LocalizedDescription : SalesLead.Details.CustomerCountry;
            }
        }
        /// <summary>
        /// A state matches only when both its code and its country code equal the lead's; otherwise
        /// the raw state code is shown.
        /// </summary>
        public string LocalizedState
        {
            get
            {
                var state = DSMUtilities.ReferenceData.Instance.StateProvinces.FirstOrDefault(x => x.Code == SalesLead.CustomerState && x.Country.Code == SalesLead.Details.CustomerCountry);
                return state != null ? state.LocalizedDescription : SalesLead.CustomerState;
            }
        }

        /// <summary>
        /// 50 plus 20 per product up to five rows, then a fixed 145. For example, 3 products give
        /// 110, 5 give 150, and 6 give 145.
        /// </summary>
        public int ProductsGridHeight
        {
            get
            {
                if (LeadProducts.Count <= 5)
                {
                    return 50 + LeadProducts.Count * 20;
                }
                else
                {
                    return 125 + 20;
                }
            }
        }

        /// <summary>
        /// Edit mode uses 25 per row up to three rows (3 rows give 125), then 120. View mode uses
        /// 20 per row (3 rows give 110), then 110.
        /// </summary>
        public int AttachGridHeight
        {
            get
            {
                if (EditMode)
                {
                    if (SelectedAttachments.Count <= 3)
                        return 50 + SelectedAttachments.Count * 25;
                    else
                        return 120;
                }
                else
                {
                    if (SelectedAttachments.Count <= 3)
                        return 50 + SelectedAttachments.Count * 20;
                    else
                        return 110;
                }

            }
        }
        /// <summary>
        /// Edit mode allows up to 15 rows at 20 each (15 rows give 350) and fixes 335 beyond that.
        /// View mode caps at 5 rows (150) and fixes 145 beyond that.
        /// </summary>
        public int ServicesGridHeight
        {
            get
            {
                if (EditMode)
                {
                    if (LeadServices.Count <= 15)
                    {
                        return 50 + LeadServices.Count * 20;
                    }
                    else
                    {
                        return 315 + 20;
                    }
                }
                else
                {
                    if (LeadServices.Count <= 5)
                    {
                        return 50 + LeadServices.Count * 20;
                    }
                    else
                    {
                        return 125 + 20;
                    }
                }
            }
        }

        /// <summary>
        /// The getter never returns null; assigning null only makes the next read create a new
        /// empty list.
        /// </summary>
        public IList<string> SelectedFiles
        {
            get
            {
                return _selectedFiles ?? (_selectedFiles = new List<string>());
            }
            set
            {
                _selectedFiles = value;
            }
        }

        /// <summary>
        /// A byte count that AddAttachmentCommand raises and RemoveAttachmentCommand lowers.
        /// </summary>
        public long TotalAttachmentSize
        {
            get { return _totalAttachmentSize; }
            set
            {
                _totalAttachmentSize = value;
                RaisePropertyChanged(() => TotalAttachmentSize);
            }
        }

        /// <summary>
        /// Recounted on every read, so it reflects item ticks once a notification prompts bindings
        /// to re-read it.
        /// </summary>
        public int SelectedProducts
        {
            get
            {
                return LeadProducts.Count(p => p.Selected);
            }
        }

        public int SelectedServices
        {
            get
            {
                return LeadServices.Count(p => p.Selected);
            }
        }

        /// <summary>
        /// In edit mode the flag compares SelectedType's Code, and otherwise the stored
        /// SalesLead.Type's Code, with the display value of the LeadType member. A null type makes
        /// the flag false.
        /// </summary>
        public bool IsServiceLead
        {
            get
            {
                return EditMode
                ? SelectedType != null && SelectedType.Code.Equals(EnumHelper.DisplayValue(LeadType.SERVICE))
                : SalesLead.Type != null && SalesLead.Type.Code.Equals(EnumHelper.DisplayValue(LeadType.SERVICE));
            }
        }

        public bool IsCompetitorProductsLead
        {
            get
            {
                return EditMode
                ? SelectedType != null && SelectedType.Code.Equals(EnumHelper.DisplayValue(LeadType.COMPETITORPRODS))
                : SalesLead.Type != null && SalesLead.Type.Code.Equals(EnumHelper.DisplayValue(LeadType.COMPETITORPRODS));
            }
        }

        public bool IsConsumeableLead
        {
            get
            {
                return EditMode
                ? SelectedType != null && SelectedType.Code.Equals(EnumHelper.DisplayValue(LeadType.CONSUMABLES))
                : SalesLead.Type != null && SalesLead.Type.Code.Equals(EnumHelper.DisplayValue(LeadType.CONSUMABLES));
            }
        }

        public bool CanUseServiceLeadTemplate
        {
            get
            {
                return IsServiceLead || IsCompetitorProductsLead;
            }
        }

        /// <summary>
        /// Both the REPLACEMENT and UPGRADE codes count, so upgrades share the condition
        /// requirement and the replacement branch of SaveCommand.
        /// </summary>
        public bool IsReplacementLead
        {
            get
            {
                return EditMode
                ? SelectedType != null && (SelectedType.Code.Equals(EnumHelper.DisplayValue(LeadType.REPLACEMENT)) || SelectedType.Code.Equals(EnumHelper.DisplayValue(LeadType.UPGRADE)))
                : SalesLead.Type != null && (SalesLead.Type.Code.Equals(EnumHelper.DisplayValue(LeadType.REPLACEMENT)) || SalesLead.Type.Code.Equals(EnumHelper.DisplayValue(LeadType.UPGRADE)));
            }
        }

        public bool IsRentalLead
        {
            get
            {
                return EditMode
                ? SelectedType != null && SelectedType.Code.Equals(EnumHelper.DisplayValue(LeadType.RENTAL))
                : SalesLead.Type != null && SalesLead.Type.Code.Equals(EnumHelper.DisplayValue(LeadType.RENTAL));
            }
        }

        /// <summary>
        /// True for the types that have type-specific fields; consumables and any other type give
        /// false.
        /// </summary>
        public bool HasDetailedInfo
        {
            get
            {
                return IsReplacementLead || IsServiceLead || IsRentalLead || IsCompetitorProductsLead;
            }
        }

        /// <summary>
        /// Allowed only when no tab follows the current one and IsValid holds. Before any tab
        /// command runs CanGoNext is false, so CanSave then equals IsValid.
        /// </summary>
        public bool CanSave
        {
            get { return !CanGoNext && IsValid; }
        }
        public bool CanGoBack
        {
            get
            {
                return SelectedTab != null && _activeTabNames != null && SelectedTab.Name != _activeTabNames.First.Value;
            }
        }
        public bool CanGoNext
        {
            get { return SelectedTab != null && _activeTabNames != null && SelectedTab.Name != _activeTabNames.Last.Value; }
        }

        /// <summary>
        /// Outside edit mode validation never blocks; in edit mode the base validation decides.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return !EditMode || base.IsValid;
            }
        }
        #endregion

        //*******************************
        // Methods
        //*******************************
        #region Methods

        private void TrackNavigationChanges()
        {
            // Re-announces navigation and every flag derived from the lead type. Type, tab and
            // selection changes all call this so bindings query the flags again.
            RaisePropertyChanged(() => CanGoNext);
            RaisePropertyChanged(() => CanGoBack);
            RaisePropertyChanged(() => CanSave);
            RaisePropertyChanged(() => IsServiceLead);
            RaisePropertyChanged(() => IsCompetitorProductsLead);
            RaisePropertyChanged(() => IsReplacementLead);
            RaisePropertyChanged(() => IsRentalLead);
            RaisePropertyChanged(() => IsConsumeableLead);
            RaisePropertyChanged(() => CanUseServiceLeadTemplate);
            RaisePropertyChanged(() => IsDetailsTabInvalid);
            RaisePropertyChanged(() => HasDetailedInfo);
        }

        /// <summary>
        /// Resets every type-specific detail: regulations, condition, rental period, quantity and
        /// service ticks. The SelectedType setter runs this when the type changes.
        /// </summary>
        private void ClearDetailedInfo()
        {
            EnvRegulations = null;
            OtherRegulations = null;

            // Uses the same pattern as InitData: the old instance is emptied, a new one is built,
            // and the default pair marks the selection as empty.
            Conditions.Clear();
            Conditions = EnumHelper.GetDescriptions<Condition>().ToObservableCollection();
            RaisePropertyChanged(() => Conditions);
            this.SelectedCondition = new KeyValuePair<int, string>();

            RentalPeriods.Clear();
            RentalPeriods = EnumHelper.GetDescriptions<RentalPeriod>().ToObservableCollection();
            RaisePropertyChanged(() => RentalPeriods);
            this.SelectedRentalPeriod = new KeyValuePair<int, string>();

            // The view refresh makes the bound grid re-read Selected on each service after the
            // ticks are cleared.
            if (LeadServices != null)
            {
                foreach (var ishrs in LeadServices)
                {
                    ishrs.Selected = false;
                    RaisePropertyChanged(() => ishrs.Selected);
                }
                CollectionViewSource.GetDefaultView(LeadServices).Refresh();
            }

            RaisePropertyChanged(() => LeadServices);

            // Clearing the quantity and then announcing service validity lets the details tab
            // state recompute for the new type.
            Quantity = null;

            RaisePropertyChanged(() => IsSelectedServicesValid);
        }
        #endregion

        //*********************************
        // Commands
        //*********************************
        #region Commands
        public ICommand InitTabsCommand
        {
            get
            {
                // Each read of a command property returns a new DelegateCommand. The parameter
                // must be an ItemCollection of TabItems, or the cast throws. The enabled names are
                // recorded in order, and the first tab is selected whether or not it is enabled.
                return new DelegateCommand(
                    delegate(object obj)
                    {
                        _activeTabNames = new LinkedList<string>();
                        _wizardTabs = ((ItemCollection)obj).Cast<TabItem>().ToList();
                        foreach (string name in _wizardTabs.Where(x => x.IsEnabled).Select(x => x.Name))
                        {
                            _activeTabNames.AddLast(name);
                        }

                        SelectedTab = _wizardTabs.FirstOrDefault();
                        TrackNavigationChanges();
                    }
                    );
            }
        }
        /// <summary>
        /// Rebuilds the enabled-name list after tabs are enabled or disabled. The parameter is used
        /// only if no tab command has run yet; after that the stored tabs are scanned again.
        /// </summary>
        public ICommand SetBrowsableTabsCommand
        {
            get
            {
                return new DelegateCommand(
                    delegate(object obj)
                    {
                        if (_activeTabNames == null)
                        {
                            _activeTabNames = new LinkedList<string>();
                            _wizardTabs = ((ItemCollection)obj).Cast<TabItem>().ToList();
                            SelectedTab = _wizardTabs.FirstOrDefault();
                        }
                        _activeTabNames.Clear();
                        foreach (string name in _wizardTabs.Where(x => x.IsEnabled).Select(x => x.Name))
                        {
                            _activeTabNames.AddLast(name);
                        }

                        TrackNavigationChanges();
                    }
                    );
            }
        }
        /// <summary>
        /// Clears ContactId so the contact is saved as a new entry, and opens the contact fields
        /// for editing.
        /// </summary>
        public ICommand EditContactCommand
        {
            get
            {
                return new DelegateCommand(
                    () =>
                    {
                        ContactId = string.Empty;
                        EditableContact = true;
                        RaisePropertyChanged(() => EditableContact);
                    }
                    );
            }
        }

        /// <summary>
        /// The parameter is a boxed division pair. Products for its Value text and the current
        /// language replace LeadProducts, minus test samples, so earlier ticks are lost.
        /// ProductsGridHeight is raised here because the setter does not raise it.
        /// </summary>
        public ICommand SetAvailableProductsCommand
        {
            get
            {
                return new DelegateCommand(
                    delegate(object obj)
                    {
                        if (obj != null)
                        {
                            var division = (KeyValuePair<int, string>)obj;
                            var availableProductsProcess = Factory.CreateProxy<ISalesLeadProductProcess>();

                            LeadProducts = new ObservableCollection<SalesLeadOption>(
                                availableProductsProcess.Call(x => x.GetByDivisionAndLanguage(division.Value, Thread.CurrentThread.CurrentCulture.ThreeLetterWindowsLanguageName))
                                .Where(p => p.Code != TESTSAMPLES_PRODUCT_CODE)
                                .Select(x => new SalesLeadOption(x))
                                );

                            RaisePropertyChanged(() => LeadProducts);
                            RaisePropertyChanged(() => ProductsGridHeight);
                            RaisePropertyChanged(() => SelectedProducts);
                            RaisePropertyChanged(() => IsProductValid);
                        }
                    }
                    );
            }
        }

        /// <summary>
        /// Called after product ticks change. The refresh goes through OtherProduct validation
        /// because the product requirement depends on both the ticks and the free text.
        /// </summary>
        public ICommand ProductsUpdatedCommand
        {
            get
            {
                return new DelegateCommand(
                    delegate(object empty)
                    {
                        this.ValidateProperty(() => OtherProduct);
                        RaisePropertyChanged(() => OtherProduct);
                        RaisePropertyChanged(() => IsGeneralTabInvalid);
                        RaisePropertyChanged(() => IsProductValid);
                        TrackNavigationChanges();
                    }
                    );
            }
        }
        /// <summary>
        /// Called after service ticks change, so service validity and the details tab state are
        /// recomputed.
        /// </summary>
        public ICommand ServicesUpdatedCommand
        {
            get
            {
                return new DelegateCommand(
                    delegate(object empty)
                    {
                        this.ValidateProperty(() => SelectedServices);
                        RaisePropertyChanged(() => IsSelectedServicesValid);
                        RaisePropertyChanged(() => IsDetailsTabInvalid);
                        TrackNavigationChanges();
                    }
                    );
            }
        }

        /// <summary>
        /// Each selected path is checked against the cumulative cap and then read fully into
        /// memory. An oversized file is skipped with a message while the loop goes on. An
        /// IOException, which includes a missing file, also shows a message and moves to the next
        /// path.
        /// </summary>
        public ICommand AddAttachmentCommand
        {
            get
            {
                return new DelegateCommand(
                    () =>
                    {
                        if (SelectedFiles != null && SelectedFiles.Count > 0)
                        {
                            //Add files to the list of attachments
                            foreach (var fileName in SelectedFiles)
                            {
                                try
                                {
                                    var file = new FileInfo(fileName);

                                    // Uses less-than-or-equal, so a file that brings the total to
                                    // exactly 5,000,000 bytes is accepted.
                                    if (TotalAttachmentSize + file.Length <= MAX_FILE_SIZE)
                                    {
                                        TotalAttachmentSize += file.Length;
                                        SalesLeadAttachment attach = new SalesLeadAttachment();
                                        attach.FileName = file.Name;
                                        attach.FileContent = File.ReadAllBytes(file.FullName);

                                        SelectedAttachments.Add(attach);
                                    }
                                    else
                                    {
                                        //Display size error message
                                        string message = TranslationDictionary.GetText("SALESLEAD_ATTACHMENTS_SIZE_ERROR");
                                        WPFMessageManager.Instance.DisplayMessage(this, message);
                                    }
                                }
                                catch (IOException)
                                {
                                    //Unable to read file so display error message
                                    String message = TranslationDictionary.GetText("ASSIGNMENT_SIGNATURES_ATTACHMENTS_ERROR");
                                    WPFMessageManager.Instance.DisplayMessage(this, message);
                                }
                            }
                            RaisePropertyChanged(() => SelectedAttachments);
                            RaisePropertyChanged(() => AttachGridHeight);

                        }
                    }
                    );
            }
        }

        /// <summary>
        /// Removes the attachment only from the working set; a stored file is deleted on the server
        /// during SaveCommand. Subtracting the bytes frees room under the cap.
        /// </summary>
        public ICommand RemoveAttachmentCommand
        {
            get
            {
                return new DelegateCommand(
                    delegate(object obj)
                    {
                        var attachment = (ISalesLeadAttachment)obj;
                        SelectedAttachments.Remove(attachment);
                        TotalAttachmentSize -= attachment.FileContent.Length;

                        RaisePropertyChanged(() => SelectedAttachments);
                        RaisePropertyChanged(() => AttachGridHeight);
                    }
                    );
            }
        }
        /// <summary>
        /// Writes the attachment bytes into the temp folder and launches that file by name. The
        /// file is left behind afterwards.
        /// </summary>
        public ICommand OpenAttachmentCommand
        {
            get
            {
                return new DelegateCommand(
                    delegate(object obj)
                    {
                        if (obj != null)
                        {
                            var attachment = (ISalesLeadAttachment)obj;
                            // GetFileName strips any directory part. An existing temp file with
                            // the same name is overwritten because FileMode.Create is used.
                            var fileName = Path.Combine(Path.GetTempPath(), Path.GetFileName(attachment.FileName));

                            using (var memoryStream = new MemoryStream(
                                attachment.FileContent, true))
                            {
                                using (var fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                                {
                                    memoryStream.WriteTo(fileStream);
                                    fileStream.Flush();
                                    memoryStream.Close();
                                }
                            }

                            ProcessStartInfo startInfo = new ProcessStartInfo(fileName);
                            Process showAttachment = new Process();
                            showAttachment.StartInfo = startInfo;
                            showAttachment.Start();
                        }
                    }
                    );
            }
        }

        /// <summary>
        /// Copies every bindable value into SalesLead, applies only the branch for the current
        /// type, syncs attachments, saves with SaveWithAttachments, and then closes the window.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                return new DelegateCommand(
                    delegate(object obj)
                    {
                        // CanSave is checked again because the command can run without the
                        // button's enabled state being checked.
                        if (CanSave)//Last chance to stop from saving
                        {
                            SetBusy(TranslationDictionary.GetText("COMMON_SAVING"));

                            var saveProcess = Factory.CreateProxy<ISalesLeadProcess>();

                            SalesLead.Details.ContactId = ContactId;
                            SalesLead.Details.ContactTitle = SelectedContactTitle.Value;
                            SalesLead.Details.ContactFirstName = ContactFirstName;
                            SalesLead.Details.ContactLastName = ContactLastName;
                            SalesLead.Details.ContactPhone = ContactPhone;
                            SalesLead.Details.ContactEmail = ContactEmail;
                            SalesLead.Type = SelectedType;
                            SalesLead.Details.Urgency = SelectedUrgency.Value;
                            SalesLead.Details.Division = SelectedDivision.Value;
                            // CreatedDate is set to the local time of this save, including for a
                            // lead that was already stored.
                            SalesLead.CreatedDate = DateTime.Now;
                            // A consumables lead leaves Details.Products as it was.
                            if (!IsConsumeableLead)
                            {

                                SalesLead.Details.Products = LeadProducts.Where(p => p.Selected).ToList();
                                if (!string.IsNullOrEmpty(OtherProduct))
                                {
                                    SalesLead.Details.Products.Add(new SalesLeadOption
                                    {
                                        Code = OTHER_PRODUCT_CODE,
                                        Description = OtherProduct,
                                        Selected = true
                                    });
                                }
                            }
                            SalesLead.Details.Notes = Notes;
                            SalesLead.Details.DiscussedLeadWithCustomer = DiscussedLeadWithCustomer;

                            // Exactly one branch runs, with replacement and upgrade taking
                            // precedence, so fields belonging to other types are not written.
                            if (IsReplacementLead)
                            {
                                SalesLead.Details.Condition = SelectedCondition.Value;
                                SalesLead.Details.Quantity = Quantity;
                                SalesLead.Details.EnvironmentalRegulations = EnvRegulations;
                                SalesLead.Details.OtherRegulations = OtherRegulations;
                            }
                            else if (IsServiceLead || IsCompetitorProductsLead)
                            {
                                SalesLead.Details.Services = LeadServices.Where(p => p.Selected).ToList();
                                SalesLead.Details.EnvironmentalRegulations = EnvRegulations;
                                SalesLead.Details.OtherRegulations = OtherRegulations;
                            }
                            else if (IsRentalLead)
                            {
                                SalesLead.Details.RentalPeriod = SelectedRentalPeriod.Value;
                            }

                            //Save attachments
                            //-delete removed attachments
                            if (SalesLead.Attachments.Count > 0)
                            {
                                // Iterates a snapshot because Remove changes the collection. Each
                                // stored attachment whose FileName is missing from the working set
                                // is deleted through its own proxy call before the lead is saved.
                                foreach (ISalesLeadAttachment attach in SalesLead.Attachments.ToList())
                                {
                                    //current attachments that are not 
                                    //in selected attachments
                                    if (SelectedAttachments.FirstOrDefault(x => x.FileName.Equals(attach.FileName)) == null)
                                    {
                                        SalesLead.Attachments.Remove(attach);
                                        var attProcess = Factory.CreateProxy<ISalesLeadAttachmentProcess>();
                                        attProcess.Call(x => x.Delete(attach));
                                    }
                                }
                            }

                            //-save new attachments
                            if (SelectedAttachments.Count > 0)
                            {
                                // The stored list is replaced by the working set. With no
                                // attachments selected the loop above has already removed every
                                // stored one, so the list ends up empty anyway.
                                SalesLead.Attachments.Clear();
                                SalesLead.Attachments.AddRange(SelectedAttachments);
                            }

                            // IsSaved is set and the window closes only after this call returns.
                            saveProcess.Call(x => x.SaveWithAttachments(SalesLead));

                            IsSaved = true;
                            SetIdle();
                            WPFWindowManager.Instance.CloseWindow(this);
                        }
                    }
                    );
            }
        }
        /// <summary>
        /// Moves to the enabled tab after the current one. Disabled tabs are skipped because only
        /// enabled names are in the list.
        /// </summary>
        public ICommand GoNextCommand
        {
            get
            {
                return new DelegateCommand(
                    () =>
                    {
                        if (CanGoNext)
                        {
                            // Next cannot be null here because CanGoNext has already ruled out the
                            // last name.
                            string nextTabName = _activeTabNames.Find(SelectedTab.Name).Next.Value;
                            SelectedTab = _wizardTabs.SingleOrDefault(n => n.Name == nextTabName);
                            TrackNavigationChanges();
                        }
                    }
                    );
            }
        }
        /// <summary>
        /// The mirror of GoNextCommand: it moves to the previous enabled tab.
        /// </summary>
        public ICommand GoBackCommand
        {
            get
            {
                return new DelegateCommand(
                    () =>
                    {
                        if (CanGoBack)
                        {
                            string prevTabName = _activeTabNames.Find(SelectedTab.Name).Previous.Value;
                            SelectedTab = _wizardTabs.SingleOrDefault(n => n.Name == prevTabName);
                            TrackNavigationChanges();
                        }
                    }
                    );
            }
        }

        /// <summary>
        /// Closes without saving, so IsSaved keeps whatever value it had.
        /// </summary>
        public ICommand CloseWindowCommand
        {
            get
            {
                return new DelegateCommand(
                    delegate(object obj)
                    {
                        WPFWindowManager.Instance.CloseWindow(this);
                    }
                    );
            }
        }
        #endregion
    }
}

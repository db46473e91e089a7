/*
 * Builds a new sales lead from a service assignment and lets the user submit it. The constructor
 * sets the proxy factory, loads the lookup lists (urgencies, divisions, contact titles, and lead
 * types from a service), then asks the lead process for an initialized lead and fills it. The fill
 * uses the assignment's fields, the assignment XML, and the CSA XML, whose non-empty contact
 * values override. Contact values are copied into bindable properties that the user edits.
 * SubmitCommand copies them back into SalesLead.Details, saves the lead through the proxy and
 * closes the window. InitData must run before the lead is filled, because the fill looks values up
 * in the lists InitData loads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Windows.Input;
using BELDAVIK.Leads.Model;
using BELDAVIK.Leads.Util;
using BELDAVIK.EVNOVIK.Core.MVVM;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.Core.Common;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core.ServiceAssignmentSerialization;
using VALTEMEX.Service.Proxy;
using VALTEMEX.WPF.Core;
using DSMUtilities;

namespace BELDAVIK.EVNOVIK.Features.AutomaticLead
{
    public class AutomaticLeadGenerationViewModel : ValidatedViewModel
    {
        /// <summary>
        /// Lead type code assigned as the default Type at the end of initialization; if no loaded
        /// lead type has this code, FirstOrDefault leaves Type null.
        /// </summary>
        private const string SPARE_PART_TYPE = "COPARTSREPLACEMENT";
        /// <summary>
        /// Code of the single product option that every new lead starts with, replacing whatever
        /// products the XML parser produced.
        /// </summary>
        private const string OTHER_PRODUCT_CODE = "OTHERPRODUCT";

        private string _contactId;
        private string _contactEmail = "";
        private string _contactFirstName;
        private string _contactLastName;
        private string _contactPhone = "";
        private KeyValuePair<int,string> _selectedContactTitle;
        private string _shipToCustomerId;
        private string _shipToName;
        private string _shipToAddress1;
        private string _shipToCity;
        private string _shipToStateProvince;
        private string _shipToPostalCode;
        private string _shipToCountry;
        private string _notesServiceOrder;
        private string _notes;

        /// <summary>
        /// Backing field for SalesLead; the setter compares by reference, so changes made inside
        /// the same lead object raise no notification on their own.
        /// </summary>
        private ISalesLead _salesLead;

        /// <summary>
        /// Taken from Proxy.Current in the constructor before any other step, since both
        /// initialization methods and SubmitCommand create their service proxies from it.
        /// </summary>
        protected IProxyFactory Factory;

        private bool _editableContact;
        private IList<KeyValuePair<int, string>> _divisions;
        private IList<KeyValuePair<int, string>> _urgencies;
        private IList<KeyValuePair<int, string>> _contactTitles;
        private IList<ISalesLeadType> _leadTypes;

        public string ContactId
        {
            get { return _contactId; }
            set
            {
                // Each contact setter also notifies SubmitCommand; because that property builds a
                // new DelegateCommand on every read, a binding that re-reads it gets a fresh
                // instance whose CanExecute checks IsValid again.
                if (string.Equals(_contactId, value)) return;

                _contactId = value;

                RaisePropertyChanged(() => SubmitCommand);
                RaisePropertyChanged(() => ContactId);
            }
        }

        public string ContactEmail
        {
            get { return _contactEmail; }
            set
            {
                // Email and phone are judged together by IsContactDataValid (either one suffices),
                // so this setter notifies that property and the phone as well as itself.
                if (_contactEmail == value)
                    return;

                _contactEmail = value;

                this.RaisePropertyChanged(() => SubmitCommand);
                this.RaisePropertyChanged(() => IsContactDataValid);
                this.RaisePropertyChanged(() => ContactEmail);
                RaisePropertyChanged(()=>ContactPhone);
                RaisePropertyChanged(() => ContactEmail);
            }
        }

        public string ContactFirstName
        {
            get { return _contactFirstName; }
            set
            {
                if (string.Equals(_contactFirstName, value)) return;

                _contactFirstName = value;

                RaisePropertyChanged(() => SubmitCommand);
                RaisePropertyChanged(() => ContactFirstName);
            }
        }

        public string ContactLastName
        {
            get { return _contactLastName; }
            set
            {
                if (string.Equals(_contactLastName, value)) return;

                _contactLastName = value;

                RaisePropertyChanged(() => SubmitCommand);
                RaisePropertyChanged(() => ContactLastName);
            }
        }

        public string ContactPhone
        {
            get { return _contactPhone; }
            set
            {
                // Mirror of the email setter: a change here can flip IsContactDataValid, so the
                // paired email property is notified too.
                if (_contactPhone == value)
                    return;

                _contactPhone = value;

                RaisePropertyChanged(() => SubmitCommand);
                RaisePropertyChanged(() => IsContactDataValid);
                RaisePropertyChanged(() => ContactPhone);
                RaisePropertyChanged(() => ContactPhone);
                RaisePropertyChanged(() => ContactEmail);
            }
        }

        public KeyValuePair<int, string> SelectedContactTitle
        {
            get { return _selectedContactTitle; }
            set
            {
                // KeyValuePair is a struct, so Equals compares key and value field by field; the
                // unset value is the default pair with key 0 and a null description.
                if (Equals(_selectedContactTitle, value)) return;

                _selectedContactTitle = value;

                RaisePropertyChanged(() => SubmitCommand);
                RaisePropertyChanged(() => SelectedContactTitle);
                this.RaisePropertyChanged(()=>SelectedContactTitle);
            }
        }

        public string ShipToCustomerID
        {
            get { return _shipToCustomerId; }
            set
            {
                if (string.Equals(_shipToCustomerId, value)) return;

                _shipToCustomerId = value;

                RaisePropertyChanged(() => ShipToCustomerID);
            }
        }

        public string ShipToName
        {
            get { return _shipToName; }
            set
            {
                if (string.Equals(_shipToName, value)) return;

                _shipToName = value;

                RaisePropertyChanged(() => ShipToName);
            }
        }

        public string ShipToAddress1
        {
            get { return _shipToAddress1; }
            set
            {
                if (string.Equals(_shipToAddress1, value)) return;

                _shipToAddress1 = value;

                RaisePropertyChanged(() => ShipToAddress1);
            }
        }

        public string ShipToCity
        {
            get { return _shipToCity; }
            set
            {
                if (string.Equals(_shipToCity, value)) return;

                _shipToCity = value;

                RaisePropertyChanged(() => ShipToCity);
            }
        }

        public string ShipToStateProvince
        {
            get { return _shipToStateProvince; }
            set
            {
                if (string.Equals(_shipToStateProvince, value)) return;

                _shipToStateProvince = value;

                RaisePropertyChanged(() => ShipToStateProvince);
            }
        }

        public string ShipToPostalCode
        {
            get { return _shipToPostalCode; }
            set
            {
                if (string.Equals(_shipToPostalCode, value)) return;

                _shipToPostalCode = value;

                RaisePropertyChanged(() => ShipToPostalCode);
            }
        }

        public string ShipToCountry
        {
            get { return _shipToCountry; }
            set
            {
                if (string.Equals(_shipToCountry, value)) return;

                _shipToCountry = value;

                RaisePropertyChanged(() => ShipToCountry);
            }
        }

        public string LocalizedCountry
        {
            get
            {
                // Finds the reference country whose code matches the lead's country; when none
                // matches, the raw code is shown, so an unknown code "XX" displays as "XX".
                return
                    ReferenceData.Instance.Countries.FirstOrDefault(
                        x => x.Code == SalesLead.Details.CustomerCountry)?.LocalizedDescription ?? SalesLead.Details.CustomerCountry;
            }
        }

        public string LocalizedState
        {
            get
            {
                // Matches on both the state code and its country code, so the same state code
                // under another country is not picked; falls back to the raw state code.
                return
                    ReferenceData.Instance.StateProvinces.FirstOrDefault(
                        x => x.Code == SalesLead.CustomerState && x.Country.Code == SalesLead.Details.CustomerCountry)?.LocalizedDescription ?? SalesLead.CustomerState;
            }
        }

        // Returning the first product selected
        public string BasicInfoProduct
        {
            get
            {
                // The null-conditional chain turns a missing lead or product list into null, and
                // null > 0 is false, so the result is an empty string. After initialization the
                // list holds only the OTHERPRODUCT option, so its translated description is
                // returned.
                if (SalesLead?.Details.Products?.Count > 0)
                    return SalesLead.Details.Products[0].Description;

                return string.Empty;
            }
        }

        public string NotesServiceOrder
        {
            get { return _notesServiceOrder; }
            set
            {
                if (string.Equals(_notesServiceOrder, value)) return;

                _notesServiceOrder = value;

                RaisePropertyChanged(() => NotesServiceOrder);
            }
        }

        public string Notes
        {
            get { return _notes; }
            set
            {
                if (string.Equals(_notes, value)) return;

                _notes = value;

                RaisePropertyChanged(() => SubmitCommand);
                RaisePropertyChanged(() => Notes);
                this.RaisePropertyChanged(()=>Notes);
            }
        }

        /// <summary>
        /// Setting a new lead also notifies the three properties computed from it, since the view
        /// has no other way to learn they changed.
        /// </summary>
        public ISalesLead SalesLead
        {
            get { return _salesLead; }
            set
            {
                if (_salesLead == value) return;

                _salesLead = value;

                RaisePropertyChanged(() => LocalizedCountry);
                RaisePropertyChanged(() => LocalizedState);
                RaisePropertyChanged(() => BasicInfoProduct);
                RaisePropertyChanged(() => SubmitCommand);
                RaisePropertyChanged(() => SalesLead);
            }
        }

        public bool EditableContact
        {
            get { return _editableContact; }
            set
            {
                // Starts false; only EditContactCommand sets it to true.
                if (Equals(_editableContact, value)) return;

                _editableContact = value;

                RaisePropertyChanged(() => EditableContact);
            }
        }

        public IList<KeyValuePair<int, string>> Divisions
        {
            get { return _divisions; }

            // Lookup lists have private setters and are filled once by InitData during
            // construction.
            private set
            {
                if (_divisions == value) return;

                _divisions = value;

                RaisePropertyChanged(() => Divisions);
            }
        }

        public IList<KeyValuePair<int, string>> Urgencies
        {
            get { return _urgencies; }

            private set
            {
                if (_urgencies == value) return;

                _urgencies = value;

                RaisePropertyChanged(() => Urgencies);
            }
        }

        public IList<KeyValuePair<int, string>> ContactTitles
        {
            get { return _contactTitles; }

            private set
            {
                if (_contactTitles == value) return;

                _contactTitles = value;

                RaisePropertyChanged(() => ContactTitles);
            }
        }

        public IList<ISalesLeadType> LeadTypes
        {
            get { return _leadTypes; }

            private set
            {
                if (_leadTypes == value) return;

                _leadTypes = value;

                RaisePropertyChanged(() => LeadTypes);
            }
        }

        /// <summary>
        /// Order matters: Factory is needed by both init methods, and the lead fill reads
        /// Divisions, ContactTitles, Urgencies and LeadTypes, which InitData loads. Validation is
        /// set up only after the contact properties hold their initial values.
        /// </summary>
        public AutomaticLeadGenerationViewModel(IAssignment assignment)
        {
            Factory = Proxy.Current.Factory;

            InitData();
            InitNewSalesLeadFromAssignment(assignment);
            InitValidation();
        }

        private void InitData()
        {
            // Each enum becomes a list of key/value pairs; later lookups match the int key or the
            // description string against these entries.
            Urgencies = EnumHelper.GetDescriptions<Urgency>().ToList();
            Divisions = EnumHelper.GetDescriptions<Division>().ToList();
            ContactTitles = EnumHelper.GetDescriptions<ContactTitle>().ToList();

            var proxy = Factory.CreateProxy<ISalesLeadTypeProcess>();

            // Lead types are requested for the current thread culture's three-letter Windows
            // language name (for example "ENU" for US English), and any type with code
            // "TESTSAMPLE" is dropped from the choices.
            LeadTypes = proxy.Call(x => x.GetByLanguage(Thread.CurrentThread.CurrentCulture.ThreeLetterWindowsLanguageName, true)).Where(t => t.Code != "TESTSAMPLE").ToList();
        }

        private void InitNewSalesLeadFromAssignment(IAssignment assignment)
        {
            // The server-side process supplies the starting lead; assigning it through the
            // property raises the derived notifications.
            SalesLead = Factory.CreateProxy<ISalesLeadProcess>().Call(x => x.Initialize());

            SalesLead.CustomerName = assignment.CustomerName;
            SalesLead.CustomerCity = assignment.CustomerCity;
            SalesLead.CustomerState = assignment.CustomerStateProvince;
            SalesLead.CustomerPostalCode = assignment.CustomerPostalCode;
            SalesLead.AssignmentNumber = assignment.CSAAssignmentIdentifier;
            // Attachments and Details start as fresh objects; Details is replaced again if the
            // assignment XML is present, otherwise this empty one is kept.
            SalesLead.Attachments = new List<ISalesLeadAttachment>();
            SalesLead.Details = new SalesLeadDetails();

            // Stays false unless CSA XML exists, lists at least one spare part, and
            // AnySSTOnWarranty finds a warranty request.
            bool anySSTOnWarranty = false; 

			// Retrieve values from Service Assignment XML
			if (!string.IsNullOrEmpty(assignment.AssignmentXml))
                SalesLead.Details = LeadParser.LoadFromXml(assignment.AssignmentXml, assignment.CSAAssignmentIdentifier, true);
			
			// Retrieve and overwrite values from CSA XML
			if (!string.IsNullOrEmpty(assignment.CSAXml))
            {
                // CSA values are parsed separately and override only when non-empty. For example,
                // if the assignment XML gave a phone and the CSA phone is empty, the assignment
                // phone is kept.
                var csaDetails = LeadParser.LoadFromXml(assignment.CSAXml, assignment.CSAAssignmentIdentifier, true);

                if (!string.IsNullOrEmpty(csaDetails.ContactId))
					SalesLead.Details.ContactId = csaDetails.ContactId;

                if (!string.IsNullOrEmpty(csaDetails.ContactFirstName))
                    SalesLead.Details.ContactFirstName = csaDetails.ContactFirstName;

                if (!string.IsNullOrEmpty(csaDetails.ContactLastName))
                    SalesLead.Details.ContactLastName = csaDetails.ContactLastName;

                if (!string.IsNullOrEmpty(csaDetails.ContactPhone))
                    SalesLead.Details.ContactPhone = csaDetails.ContactPhone;

                if (!string.IsNullOrEmpty(csaDetails.ContactEmail))
                    SalesLead.Details.ContactEmail = csaDetails.ContactEmail;

                if (!string.IsNullOrEmpty(csaDetails.ContactTitle))
                    SalesLead.Details.ContactTitle = csaDetails.ContactTitle;

                if (!string.IsNullOrEmpty(csaDetails.ServiceOrder))
                    SalesLead.Details.ServiceOrder = csaDetails.ServiceOrder;

                if (!string.IsNullOrEmpty(csaDetails.Division))
                    SalesLead.Details.Division = csaDetails.Division;

                // Unlike the contact fields, spare parts are copied unconditionally, so a null CSA
                // list replaces any parts read from the assignment XML.
                SalesLead.Details.CustomerSpareParts = csaDetails.CustomerSpareParts;
                // && short-circuits, so the CSA XML is deserialized a second time only when there
                // is at least one spare part.
                anySSTOnWarranty = (SalesLead.Details.CustomerSpareParts != null && SalesLead.Details.CustomerSpareParts.Any() // If there are spare parts
                                      && AnySSTOnWarranty(assignment.CSAXml, assignment.CSAAssignmentIdentifier)); // If any of these parts are covered by warranty
            }

            // Details.Division arrives as the enum key in text form and is matched against each
            // key's ToString. A value of "3" becomes the description for key 3. With no match,
            // FirstOrDefault returns the default pair, whose Value is null, so Division becomes
            // null.
            var division = Divisions.FirstOrDefault(x => x.Key.ToString() == SalesLead.Details.Division);
            SalesLead.Details.Division = division.Value;

			// EVNOVIK will only notify when SST warranty is activated, as these purchases need approval
	        if (anySSTOnWarranty)
				Notes = TranslationDictionary.GetText("EVNOVIK_LEAD_GENERATION_WARRANTY_MESSAGE");

            // The product list is replaced, not appended to, so the lead always starts with
            // exactly the one default option, marked Selected.
            SalesLead.Details.Products = new List<SalesLeadOption>();

            // Adding "Other Product" as default option
            SalesLead.Details.Products.Add(new SalesLeadOption
            {
                Code = OTHER_PRODUCT_CODE,
                Description = TranslationDictionary.GetText("EVNOVIK_LEAD_GENERATION_CUTOMER_OWNED_PRODUCT"),
                Selected = true
            });

            // Set the default country
            SalesLead.Details.CustomerCountry = assignment.CustomerCountry;

            // The title from the XML is matched against the descriptions, not the keys; no match
            // yields the default pair (0, null). The following assignments go through the property
            // setters, so each raises its notifications.
            SelectedContactTitle = ContactTitles.FirstOrDefault(x => x.Value == SalesLead.Details.ContactTitle);
            ContactId = SalesLead.Details.ContactId;
            ContactFirstName = SalesLead.Details.ContactFirstName;
            ContactLastName = SalesLead.Details.ContactLastName;
            ContactPhone = SalesLead.Details.ContactPhone;
            ContactEmail = SalesLead.Details.ContactEmail;
            // Urgency is stored as the description text of the Immediate member, found by
            // comparing its int value with the list keys.
            SalesLead.Details.Urgency = Urgencies.FirstOrDefault(u => u.Key == (int)BELDAVIK.Leads.Model.Urgency.Immediate).Value;


            SalesLead.Type = LeadTypes.FirstOrDefault(lt => lt.Code == SPARE_PART_TYPE);
            // Needed because the lead's members were changed in place; the SalesLead setter's
            // reference check would skip notification for the same object.
            RaisePropertyChanged(() => SalesLead);
        }

        /// <summary>
        /// Deserializes the CSA XML and returns true when any SST item's
        /// requested_accounting_change equals "Y" exactly, so "y" or "Yes" does not count.
        /// </summary>
        private bool AnySSTOnWarranty(string csaXml, string assignmentId)
        {
            try
            {
                // If any SST item is covered by warranty
                return CSA.Deserialize(csaXml).serviceItem.sst.Any(s => s.csa_detail.requested_accounting_change.Equals("Y"));
            }
            catch (FormatException fe)
            {
                // Format and invalid-operation failures are logged with the assignment ID and the
                // method then returns false; if Logger is null nothing is logged. Other exception
                // types are not caught here.
                Logger?.Error("Service Assignment (ID:" + assignmentId + ") Parse Error: "
                                    + fe.StackTrace + " - " + fe.Message, fe);
            }
            catch (InvalidOperationException ioe)
            {
                Logger?.Error("Service Assignment (ID:" + assignmentId + ") Parse Error: "
                                             + ioe.StackTrace + " - " + ioe.Message, ioe);
            }
            return false;
        }

        /// <summary>
        /// Clearing ContactId means the submitted lead carries no existing contact reference, and
        /// EditableContact unlocks the contact fields for the user to enter a new one.
        /// </summary>
        public ICommand EditContactCommand => new DelegateCommand(() =>
        {
            ContactId = string.Empty;
            EditableContact = true;

            RaisePropertyChanged(() => EditableContact);
        });

        /// <summary>
        /// CanExecute delegates to the inherited IsValid, so submission is offered only while
        /// validation passes.
        /// </summary>
        public ICommand SubmitCommand => new DelegateCommand(obj =>
        {
            var proxy = Factory.CreateProxy<ISalesLeadProcess>();

            // The bound properties hold the user's edits; they are written back into Details here
            // because the setters never touch the lead.
            SalesLead.Details.ContactId = ContactId;
            SalesLead.Details.ContactTitle = SelectedContactTitle.Value;
            SalesLead.Details.ContactFirstName = ContactFirstName;
            SalesLead.Details.ContactLastName = ContactLastName;
            SalesLead.Details.ContactPhone = ContactPhone;
            SalesLead.Details.ContactEmail = ContactEmail;
            // Stamped with local machine time at the moment of submission.
            SalesLead.CreatedDate = DateTime.Now;
            SalesLead.Details.Notes = Notes;

            // Saves the lead together with its attachment list; the window closes only after this
            // call returns, so a thrown exception leaves the window open.
            proxy.Call(x => x.SaveWithAttachments(SalesLead));

            WPFWindowManager.Instance.CloseWindow(this);
        }, obj => IsValid);

        /// <summary>
        /// Validate Contact Phone and email
        /// Use this section to keep validation responsibility inside the viewmodel
        /// </summary>    
        public bool IsContactDataValid => !string.IsNullOrWhiteSpace(ContactPhone) || !string.IsNullOrEmpty(ContactEmail);
    }
}

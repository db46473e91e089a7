/*
 * Holds the editable state of one work confirmation as a bindable object. Each stored property
 * follows the same setter pattern: compare with the current value, return early if nothing
 * changed, otherwise store the value, set IsChanged and raise a notification. Some computed
 * properties (IsPostPaid, AssignmentTypeLabel, HasBreakFixServiced, CurrentServices, Language,
 * TechnicianFullName) have no field of their own. The setters they depend on raise notifications
 * for them too, so bindings refresh when their inputs are replaced. Post-paid detection reads the
 * shared ReferenceData.Instance item categories, and Language reads the CrystalReportUtility
 * language list.
 */
namespace BELDAVIK.EVNOVIK.Model
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using BELDAVIK.Customers.Dto;
    using BELDAVIK.EVNOVIK.Core.MVVM;
    using BELDAVIK.EVNOVIK.CrystalReport;
    using static BELDAVIK.WPF.Core.Common.TranslationDictionary;
    using DSMUtilities;
    using VALTEMEX.Client.BELDAVIK.Business;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Entities;
    using VALTEMEX.Core;

    /// <summary>
    /// Inherits IsChanged and RaisePropertyChanged from ChangingObject; every setter here uses
    /// these two members and nothing else to report edits.
    /// </summary>
    public class WorkConfirmation : ChangingObject
    {
        #region Fields
        /// <summary>
        /// A public field, not a property: adding to or replacing it raises no notification and
        /// leaves IsChanged untouched, and NonSerialized keeps it out of any serializer that honors
        /// that attribute.
        /// </summary>
        [NonSerialized]
        public List<Service> AddedPostPaidServices = new List<Service>();
        /// <summary>
        /// Unlike most fields here, a change to this one is reported through IsChanged by its
        /// property.
        /// </summary>
        private bool isConfirmed;
        /// <summary>
        /// This flag and the two that follow are notified on change but never set IsChanged, so
        /// toggling them alone leaves the object looking unedited.
        /// </summary>
        private bool isBlank;
        private bool isOutOfTerritory;
        private bool hasBreakFix;
        /// <summary>
        /// Holds whatever sequence is assigned; IsPostPaid enumerates it on every read, so a lazy
        /// query assigned here is re-run each time.
        /// </summary>
        private IEnumerable<Service> availableServices;
        private Identifier<IAssignment> assignmentEntityId;
        private string assignmentId;
        private string serviceOrderId;
        private IAssignmentStatus status;
        private IAssignmentType type;
        private DateTime eta;
        private TimeSpan duration;
        private string description;
        /// <summary>
        /// Byte-array fields are compared by reference in their setters, so a new array with
        /// identical bytes still counts as a change.
        /// </summary>
        private byte[] documentSource;
        private bool deleted;
        private DateTime creationDate;
        private DateTime printDate;
        private CustomerDetails shipToCustomer;
        private CustomerDetails soldToCustomer;
        private string contactId;
        private string contactHonorificTitle;
        private string contactTitle;
        private string contactFirstName;
        private string contactLastName;
        private string contactPhone;
        private string contactFax;
        private string contactEmail;
        private string contactGender;
        private string contactLanguage;
        private List<string> contactFunctions;
        private bool contactUpdated;
        private string workAddressId;
        private string problemDescription;
        private string internalNotes;
        private string technicianNotes;
        /// <summary>
        /// Nullable times: null is a separate state from any date, and the setters treat two nulls
        /// as equal.
        /// </summary>
        private DateTime? travelStartTime;
        private DateTime travelEndTime;
        private DateTime serviceStartDate;
        private DateTime? serviceEndDate;
        private TimeSpan waitTime;
        private TimeSpan estimatedReturnTravelDuration;
        private bool heavyDutyTestTruck;
        private string heavyDutyTestTruckId;
        private double travelExpense;
        private int estDuration;
        private string technicianId;
        private string technicianFirstName;
        private string technicianLastName;
        private string externalReference;
        private string externalNotes;
        private string customerLanguage;
        /// <summary>
        /// Three-state flags; the setters use Nullable.Equals, so moving from null to false is a
        /// real change.
        /// </summary>
        private bool? isAssignmentComplete;
        private bool? requestedNewAssignment;
        private bool isTechnicianSignatureRequired;
        private DateTime? technicianSignatureTime;
        private byte[] technicianSignatureImage;
        private bool isCustomerSignatureRequired;
        private ICustomerSignatureReason customerSignatureReason;
        private DateTime? customerSignatureTime;
        private string customerSignatureName;
        private byte[] customerSignatureImage;
        private WorkConfirmationEmail email;
        private CoverLetter coverLetter;
        /// <summary>
        /// Starts as an empty collection from the constructor; HasBreakFixServiced and
        /// CurrentServices read it without a null check.
        /// </summary>
        private ObservableCollection<ServicedDevice> devices;
        private ObservableCollection<Attachment> attachments;
        private string customerReferenceNumber;
        private string bundleNumber;
        private string bundleDescription;
        private string priority;
        private string salesOrg;
        private string distributionChannel;
        private string division;
        private double netValue;
        private string serviceItemsId;
        private string contractReference;
        #endregion

        #region Constructors
        /// <summary>
        /// Seeds the reference-type members that other code reads without null checks;
        /// SoldToCustomer, Email and the strings start as null.
        /// </summary>
        public WorkConfirmation()
        {
            // Assignments go through the property setters, so each one sets IsChanged to true and
            // raises a notification during construction.
            ShipToCustomer = new CustomerDetails();
            ContactFunctions = new List<string>();
            Devices = new ObservableCollection<ServicedDevice>();
            CoverLetter = new CoverLetter();
            CustomerSignatureReason = new CustomerSignatureReason();
            Attachments = new ObservableCollection<Attachment>();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Plain flag property that, unlike IsBlank, IsOutOfTerritory and HasBreakFix, also marks
        /// the object as changed.
        /// </summary>
        public bool IsConfirmed
        {
            get
            {
                return this.isConfirmed;
            }
            set
            {
                // object.Equals on two booleans compares their values after boxing, so only a real
                // true/false flip gets past this check.
                if (object.Equals(this.isConfirmed, value))
                {
                    return;
                }

                this.isConfirmed = value;
                // IsChanged is set before the notification, so a handler reacting to IsConfirmed
                // already sees the object marked changed.
                this.IsChanged = true;
                this.RaisePropertyChanged("IsConfirmed");
            }
        }

        /// <summary>
        /// Recomputed on every read from IsPostPaid and looked up through TranslationSupport, so
        /// the label follows the current language each time.
        /// </summary>
        public string AssignmentTypeLabel
        {
            get
            {
                // Post-paid wins as soon as any available service qualifies; every other case,
                // including no services, gives the pre-paid text.
                if (this.IsPostPaid)
                {
                    return TranslationSupport.GetText("EVNOVIK_PostPaid");
                }

                return TranslationSupport.GetText("EVNOVIK_PrePaid");
            }
        }

        /// <summary>
        /// True when at least one available service has a category whose code matches a reference
        /// item category flagged IsPostPaid. Example: services with category codes A and B, where
        /// the reference list marks B as post-paid, give true; if neither is marked, false.
        /// </summary>
        public bool IsPostPaid
        {
            get
            {
                // A null AvailableServices makes the ?. chain yield null, which ?? turns into
                // false; a service without a Category compares its code as null.
                return this.AvailableServices?.Any(
                           x => ReferenceData.Instance.ItemCategories.FirstOrDefault(
                                    y => y.Code == x.Category?.Code && y.IsPostPaid)
                                != null) ?? false;
            }
        }

        /// <summary>
        /// Notifies bindings but does not set IsChanged, so it can be toggled without the object
        /// counting as edited.
        /// </summary>
        public bool IsBlank
        {
            get
            {
                return this.isBlank;
            }
            set
            {
                // Equal values return early, so re-assigning the same flag raises no event.
                if (object.Equals(this.isBlank, value))
                {
                    return;
                }

                this.isBlank = value;
                // Only this property name is raised; no computed property depends on it.
                this.RaisePropertyChanged("IsBlank");
            }
        }

        /// <summary>
        /// Same notify-only pattern as IsBlank: the value is stored and announced, IsChanged stays
        /// as it was.
        /// </summary>
        public bool IsOutOfTerritory
        {
            get
            {
                return this.isOutOfTerritory;
            }
            set
            {
                if (object.Equals(this.isOutOfTerritory, value))
                {
                    return;
                }

                this.isOutOfTerritory = value;
                this.RaisePropertyChanged("IsOutOfTerritory");
            }
        }

        /// <summary>
        /// Notify-only flag kept apart from HasBreakFixServiced, which is computed from the
        /// devices; nothing here keeps the two in step.
        /// </summary>
        public bool HasBreakFix
        {
            get
            {
                return this.hasBreakFix;
            }
            set
            {
                if (object.Equals(this.hasBreakFix, value))
                {
                    return;
                }

                this.hasBreakFix = value;
                this.RaisePropertyChanged("HasBreakFix");
            }
        }

        /// <summary>
        /// Computed each time from the current devices: true only if some device has a service that
        /// is both serviced and break-fix. Example: one device with a serviced non-break-fix
        /// service and an unserviced break-fix service gives false.
        /// </summary>
        public bool HasBreakFixServiced
        {
            get
            {
                // Reads Devices, each device's Services and each service's Status without null
                // checks, so a null in any of them throws here.
                return this.Devices.Any(
                    d => d.Services.Any(
                        s => s.Status.IsServiced && s.IsBreakFix));
            }
        }

        /// <summary>
        /// Replacing this sequence changes the inputs of IsPostPaid and AssignmentTypeLabel, so the
        /// setter announces them as well.
        /// </summary>
        public IEnumerable<Service> AvailableServices
        {
            get
            {
                return this.availableServices;
            }
            set
            {
                // Reference comparison: assigning the same sequence instance is ignored, while a
                // new instance with the same items still notifies.
                if (this.availableServices == value)
                {
                    return;
                }

                this.availableServices = value;
                // Derived names are raised before the property itself; this setter does not touch
                // IsChanged, so swapping the service list does not mark the confirmation edited.
                this.RaisePropertyChanged("IsPostPaid");
                this.RaisePropertyChanged("AssignmentTypeLabel");
                this.RaisePropertyChanged("AvailableServices");
            }
        }

        /// <summary>
        /// Distinct services across all devices, deduplicated by the pair Code and LineItemId; the
        /// first occurrence in device order is kept.
        /// </summary>
        public IEnumerable<Service> CurrentServices
        {
            get
            {
                return this.Devices.SelectMany(x => x.Services).GroupBy(s => new { s.Code, s.LineItemId }).Select(group => group.First());
            }
        }

        /// <summary>
        /// Compared with Identifier's == operator; an equal identifier is ignored, any other value
        /// marks the object changed.
        /// </summary>
        public Identifier<IAssignment> AssignmentEntityId
        {
            get
            {
                return this.assignmentEntityId;
            }
            set
            {
                // If Identifier is a reference type without its own ==, only the same instance
                // counts as unchanged.
                if (this.assignmentEntityId == value)
                {
                    return;
                }

                this.assignmentEntityId = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("AssignmentEntityId");
            }
        }

        /// <summary>
        /// Assignment text identifier; like every string property below, it uses an ordinal,
        /// case-sensitive comparison.
        /// </summary>
        public string AssignmentId
        {
            get
            {
                return this.assignmentId;
            }
            set
            {
                // Ordinal comparison means "a1" to "A1" counts as a change and sets IsChanged; two
                // nulls compare equal, and null versus empty does not.
                if (string.Equals(this.assignmentId, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.assignmentId = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("AssignmentId");
            }
        }

        public string ServiceOrderId
        {
            get
            {
                return this.serviceOrderId;
            }
            set
            {
                if (string.Equals(this.serviceOrderId, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.serviceOrderId = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("ServiceOrderId");
            }
        }

        /// <summary>
        /// Interface-typed values are compared by reference here, so only assigning the exact same
        /// status object is a no-op.
        /// </summary>
        public IAssignmentStatus Status
        {
            get
            {
                return this.status;
            }
            set
            {
                if (this.status == value)
                {
                    return;
                }

                this.status = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("Status");
            }
        }

        public IAssignmentType Type
        {
            get
            {
                return this.type;
            }
            set
            {
                if (this.type == value)
                {
                    return;
                }

                this.type = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("Type");
            }
        }

        /// <summary>
        /// DateTime comparisons with object.Equals compare Ticks only, so two times that differ
        /// only in Kind count as equal and are not stored.
        /// </summary>
        public DateTime ETA
        {
            get
            {
                return this.eta;
            }
            set
            {
                // Boxed comparison of two DateTime values; equal ticks return early without
                // touching IsChanged.
                if (object.Equals(this.eta, value))
                {
                    return;
                }

                this.eta = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("ETA");
            }
        }

        /// <summary>
        /// TimeSpan values are compared by length, so re-assigning the same duration is ignored.
        /// </summary>
        public TimeSpan Duration
        {
            get
            {
                return this.duration;
            }
            set
            {
                if (object.Equals(this.duration, value))
                {
                    return;
                }

                this.duration = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("Duration");
            }
        }

        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                if (string.Equals(this.description, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.description = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("Description");
            }
        }

        /// <summary>
        /// Raw document bytes; the setter keeps the caller's array reference instead of copying it.
        /// </summary>
        public byte[] DocumentSource
        {
            get
            {
                return this.documentSource;
            }
            set
            {
                // object.Equals on arrays is reference equality, so a new array with identical
                // bytes still triggers IsChanged and a notification.
                if (object.Equals(this.documentSource, value))
                {
                    return;
                }

                this.documentSource = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("DocumentSource");
            }
        }

        /// <summary>
        /// Flag stored like any other field; setting it only records the value and marks the object
        /// changed.
        /// </summary>
        public bool Deleted
        {
            get
            {
                return this.deleted;
            }
            set
            {
                if (object.Equals(this.deleted, value))
                {
                    return;
                }

                this.deleted = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("Deleted");
            }
        }

        /// <summary>
        /// Same DateTime pattern as ETA: tick comparison, then store, mark changed and notify.
        /// </summary>
        public DateTime CreationDate
        {
            get
            {
                return this.creationDate;
            }
            set
            {
                if (object.Equals(this.creationDate, value))
                {
                    return;
                }

                this.creationDate = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("CreationDate");
            }
        }

        public DateTime PrintDate
        {
            get
            {
                return this.printDate;
            }
            set
            {
                if (object.Equals(this.printDate, value))
                {
                    return;
                }

                this.printDate = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("PrintDate");
            }
        }

        /// <summary>
        /// Starts as an empty CustomerDetails from the constructor; replacing it is detected by ==,
        /// while edits inside the existing instance are not seen by this setter.
        /// </summary>
        public CustomerDetails ShipToCustomer
        {
            get
            {
                return this.shipToCustomer;
            }
            set
            {
                if (this.shipToCustomer == value)
                {
                    return;
                }

                this.shipToCustomer = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("ShipToCustomer");
            }
        }

        /// <summary>
        /// Not seeded by the constructor, so it reads null until assigned.
        /// </summary>
        public CustomerDetails SoldToCustomer
        {
            get
            {
                return this.soldToCustomer;
            }
            set
            {
                if (this.soldToCustomer == value)
                {
                    return;
                }

                this.soldToCustomer = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("SoldToCustomer");
            }
        }

        /// <summary>
        /// The contact fields that follow share the ordinal string pattern; each one changed sets
        /// IsChanged independently.
        /// </summary>
        public string ContactId
        {
            get
            {
                return this.contactId;
            }
            set
            {
                if (string.Equals(this.contactId, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.contactId = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("ContactId");
            }
        }

        public string ContactHonorificTitle
        {
            get
            {
                return this.contactHonorificTitle;
            }
            set
            {
                if (string.Equals(this.contactHonorificTitle, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.contactHonorificTitle = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("ContactHonorificTitle");
            }
        }

        public string ContactTitle
        {
            get
            {
                return this.contactTitle;
            }
            set
            {
                if (string.Equals(this.contactTitle, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.contactTitle = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("ContactTitle");
            }
        }

        public string ContactFirstName
        {
            get
            {
                return this.contactFirstName;
            }
            set
            {
                if (string.Equals(this.contactFirstName, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.contactFirstName = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("ContactFirstName");
            }
        }

        public string ContactLastName
        {
            get
            {
                return this.contactLastName;
            }
            set
            {
                if (string.Equals(this.contactLastName, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.contactLastName = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("ContactLastName");
            }
        }

        public string ContactPhone
        {
            get
            {
                return this.contactPhone;
            }
            set
            {
                if (string.Equals(this.contactPhone, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.contactPhone = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("ContactPhone");
            }
        }

        public string ContactFax
        {
            get
            {
                return this.contactFax;
            }
            set
            {
                if (string.Equals(this.contactFax, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.contactFax = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("ContactFax");
            }
        }

        public string ContactEmail
        {
            get
            {
                return this.contactEmail;
            }
            set
            {
                if (string.Equals(this.contactEmail, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.contactEmail = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("ContactEmail");
            }
        }

        public string ContactGender
        {
            get
            {
                return this.contactGender;
            }
            set
            {
                if (string.Equals(this.contactGender, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.contactGender = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("ContactGender");
            }
        }

        public string ContactLanguage
        {
            get
            {
                return this.contactLanguage;
            }
            set
            {
                if (string.Equals(this.contactLanguage, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.contactLanguage = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("ContactLanguage");
            }
        }

        /// <summary>
        /// Only replacing the list is detected; adding or removing strings in the existing list
        /// raises nothing and leaves IsChanged unchanged.
        /// </summary>
        public List<string> ContactFunctions
        {
            get
            {
                return this.contactFunctions;
            }
            set
            {
                // Reference check: assigning the same list instance back is a no-op.
                if (this.contactFunctions == value)
                {
                    return;
                }

                this.contactFunctions = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("ContactFunctions");
            }
        }

        /// <summary>
        /// Marks the object changed like any other property; nothing here sets it automatically
        /// when contact fields change.
        /// </summary>
        public bool ContactUpdated
        {
            get
            {
                return this.contactUpdated;
            }
            set
            {
                if (object.Equals(this.contactUpdated, value))
                {
                    return;
                }

                this.contactUpdated = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("ContactUpdated");
            }
        }

        /// <summary>
        /// Ordinal string property with the standard store, mark changed and notify sequence.
        /// </summary>
        public string WorkAddressId
        {
            get
            {
                return this.workAddressId;
            }
            set
            {
                if (string.Equals(this.workAddressId, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.workAddressId = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("WorkAddressId");
            }
        }

        public string ProblemDescription
        {
            get
            {
                return this.problemDescription;
            }
            set
            {
                if (string.Equals(this.problemDescription, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.problemDescription = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("ProblemDescription");
            }
        }

        public string InternalNotes
        {
            get
            {
                return this.internalNotes;
            }
            set
            {
                if (string.Equals(this.internalNotes, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.internalNotes = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("InternalNotes");
            }
        }

        public string TechnicianNotes
        {
            get
            {
                return this.technicianNotes;
            }
            set
            {
                if (string.Equals(this.technicianNotes, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.technicianNotes = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("TechnicianNotes");
            }
        }

        /// <summary>
        /// Nullable start time, while TravelEndTime is non-nullable, so the end time defaults to
        /// DateTime.MinValue when never set.
        /// </summary>
        public DateTime? TravelStartTime
        {
            get
            {
                return this.travelStartTime;
            }
            set
            {
                // DateTime? arguments do not fit the static DateTime.Equals(DateTime, DateTime),
                // so this resolves to object.Equals: two nulls are equal, null versus a time is a
                // change.
                if (DateTime.Equals(this.travelStartTime, value))
                {
                    return;
                }

                this.travelStartTime = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("TravelStartTime");
            }
        }

        /// <summary>
        /// Non-nullable and compared by ticks through object.Equals.
        /// </summary>
        public DateTime TravelEndTime
        {
            get
            {
                return this.travelEndTime;
            }
            set
            {
                if (object.Equals(this.travelEndTime, value))
                {
                    return;
                }

                this.travelEndTime = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("TravelEndTime");
            }
        }

        public DateTime ServiceStartDate
        {
            get
            {
                return this.serviceStartDate;
            }
            set
            {
                if (object.Equals(this.serviceStartDate, value))
                {
                    return;
                }

                this.serviceStartDate = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("ServiceStartDate");
            }
        }

        /// <summary>
        /// Nullable end date paired with the non-nullable ServiceStartDate; the same boxed
        /// comparison treats null to null as unchanged.
        /// </summary>
        public DateTime? ServiceEndDate
        {
            get
            {
                return this.serviceEndDate;
            }
            set
            {
                if (DateTime.Equals(this.serviceEndDate, value))
                {
                    return;
                }

                this.serviceEndDate = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("ServiceEndDate");
            }
        }

        /// <summary>
        /// TimeSpan compared by value, so only a different length counts as a change.
        /// </summary>
        public TimeSpan WaitTime
        {
            get
            {
                return this.waitTime;
            }
            set
            {
                if (object.Equals(this.waitTime, value))
                {
                    return;
                }

                this.waitTime = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("WaitTime");
            }
        }

        /// <summary>
        /// Same TimeSpan pattern as WaitTime; the value is stored without range checks, so negative
        /// spans are accepted.
        /// </summary>
        public TimeSpan EstimatedReturnTravelDuration
        {
            get
            {
                return this.estimatedReturnTravelDuration;
            }
            set
            {
                if (object.Equals(this.estimatedReturnTravelDuration, value))
                {
                    return;
                }

                this.estimatedReturnTravelDuration = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("EstimatedReturnTravelDuration");
            }
        }

        /// <summary>
        /// The flag and HeavyDutyTestTruckId are independent; setting one does not clear or
        /// validate the other.
        /// </summary>
        public bool HeavyDutyTestTruck
        {
            get
            {
                return this.heavyDutyTestTruck;
            }
            set
            {
                if (object.Equals(this.heavyDutyTestTruck, value))
                {
                    return;
                }

                this.heavyDutyTestTruck = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("HeavyDutyTestTruck");
            }
        }

        /// <summary>
        /// Ordinal string comparison, so an id differing only in case counts as new.
        /// </summary>
        public string HeavyDutyTestTruckId
        {
            get
            {
                return this.heavyDutyTestTruckId;
            }
            set
            {
                if (string.Equals(this.heavyDutyTestTruckId, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.heavyDutyTestTruckId = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("HeavyDutyTestTruckId");
            }
        }

        /// <summary>
        /// A double stored without validation or rounding.
        /// </summary>
        public double TravelExpense
        {
            get
            {
                return this.travelExpense;
            }
            set
            {
                // Boxed Double.Equals compares exact values, so 0.1 + 0.2 and 0.3 count as
                // different and trigger a change.
                if (object.Equals(this.travelExpense, value))
                {
                    return;
                }

                this.travelExpense = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("TravelExpense");
            }
        }

        /// <summary>
        /// Integer stored as given with no unit conversion or range check; the TimeSpan Duration
        /// property is separate and not synchronized with it.
        /// </summary>
        public int EstDuration
        {
            get
            {
                return this.estDuration;
            }
            set
            {
                if (object.Equals(this.estDuration, value))
                {
                    return;
                }

                this.estDuration = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("EstDuration");
            }
        }

        /// <summary>
        /// Technician id is independent of the name fields; changing it does not update them.
        /// </summary>
        public string TechnicianId
        {
            get
            {
                return this.technicianId;
            }
            set
            {
                if (string.Equals(this.technicianId, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.technicianId = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("TechnicianId");
            }
        }

        /// <summary>
        /// Changing either name part also raises TechnicianFullName, because that property has no
        /// field or setter of its own.
        /// </summary>
        public string TechnicianFirstName
        {
            get
            {
                return this.technicianFirstName;
            }
            set
            {
                if (string.Equals(this.technicianFirstName, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.technicianFirstName = value;
                this.IsChanged = true;
                // The computed name is announced before the field's own name.
                this.RaisePropertyChanged("TechnicianFullName");
                this.RaisePropertyChanged("TechnicianFirstName");
            }
        }

        public string TechnicianLastName
        {
            get
            {
                return this.technicianLastName;
            }
            set
            {
                if (string.Equals(this.technicianLastName, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.technicianLastName = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("TechnicianFullName");
                this.RaisePropertyChanged("TechnicianLastName");
            }
        }

        /// <summary>
        /// Built on each read by plain concatenation: a null part becomes empty, so only a last
        /// name gives a result starting with a space, and neither gives a single space.
        /// </summary>
        public string TechnicianFullName => this.TechnicianFirstName + " " + this.TechnicianLastName;

        public string ExternalReference
        {
            get
            {
                return this.externalReference;
            }
            set
            {
                if (string.Equals(this.externalReference, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.externalReference = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("ExternalReference");
            }
        }

        public string ExternalNotes
        {
            get
            {
                return this.externalNotes;
            }
            set
            {
                if (string.Equals(this.externalNotes, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.externalNotes = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("ExternalNotes");
            }
        }

        /// <summary>
        /// Resolves CustomerLanguage to a TranslationLanguage: null or empty falls back to the
        /// current language, otherwise the first available language whose Code matches ignoring
        /// case.
        /// </summary>
        public TranslationLanguage Language
        {
            get
            {
                // IsNullOrEmpty covers both null and "", so an empty customer language also falls
                // back.
                if (string.IsNullOrEmpty(this.CustomerLanguage))
                {
                    return CrystalReportUtility.CSALanguages.CurrentLanguage;
                }

                // Example: CustomerLanguage "DE" matches an available language with code "de"; a
                // code with no match gives null rather than the current language.
                return CrystalReportUtility.CSALanguages.AvailableLanguages.FirstOrDefault(
                    l => l.Code.Equals(this.CustomerLanguage, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// Changing the code changes the Language lookup, so its setter raises Language as well.
        /// </summary>
        public string CustomerLanguage
        {
            get
            {
                return this.customerLanguage;
            }
            set
            {
                if (string.Equals(this.customerLanguage, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.customerLanguage = value;
                this.IsChanged = true;
                // Language is raised before CustomerLanguage, so both bindings refresh after one
                // assignment.
                this.RaisePropertyChanged("Language");
                this.RaisePropertyChanged("CustomerLanguage");
            }
        }

        /// <summary>
        /// Nullable.Equals compares HasValue and then the value, so null, false and true are three
        /// different states.
        /// </summary>
        public bool? IsAssignmentComplete
        {
            get
            {
                return this.isAssignmentComplete;
            }
            set
            {
                // Moving between null and false counts as a change here and sets IsChanged.
                if (Nullable.Equals(this.isAssignmentComplete, value))
                {
                    return;
                }

                this.isAssignmentComplete = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("IsAssignmentComplete");
            }
        }

        /// <summary>
        /// Same three-state pattern as IsAssignmentComplete; the two flags are stored
        /// independently.
        /// </summary>
        public bool? RequestedNewAssignment
        {
            get
            {
                return this.requestedNewAssignment;
            }
            set
            {
                if (Nullable.Equals(this.requestedNewAssignment, value))
                {
                    return;
                }

                this.requestedNewAssignment = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("RequestedNewAssignment");
            }
        }

        /// <summary>
        /// The requirement flag is separate from the signature data; nothing here checks that a
        /// time or image is present when it is true.
        /// </summary>
        public bool IsTechnicianSignatureRequired
        {
            get
            {
                return this.isTechnicianSignatureRequired;
            }
            set
            {
                if (object.Equals(this.isTechnicianSignatureRequired, value))
                {
                    return;
                }

                this.isTechnicianSignatureRequired = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("IsTechnicianSignatureRequired");
            }
        }

        /// <summary>
        /// Boxed comparison as with the travel times: null to null is unchanged.
        /// </summary>
        public DateTime? TechnicianSignatureTime
        {
            get
            {
                return this.technicianSignatureTime;
            }
            set
            {
                if (DateTime.Equals(this.technicianSignatureTime, value))
                {
                    return;
                }

                this.technicianSignatureTime = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("TechnicianSignatureTime");
            }
        }

        /// <summary>
        /// The signature image keeps the caller's array; changing its bytes afterwards changes the
        /// stored image without a notification.
        /// </summary>
        public byte[] TechnicianSignatureImage
        {
            get
            {
                return this.technicianSignatureImage;
            }
            set
            {
                // Reference comparison on arrays: only the same array instance returns early.
                if (object.Equals(this.technicianSignatureImage, value))
                {
                    return;
                }

                this.technicianSignatureImage = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("TechnicianSignatureImage");
            }
        }

        /// <summary>
        /// Independent of CustomerSignatureReason and the customer signature fields; no consistency
        /// is enforced between them.
        /// </summary>
        public bool IsCustomerSignatureRequired
        {
            get
            {
                return this.isCustomerSignatureRequired;
            }
            set
            {
                if (object.Equals(this.isCustomerSignatureRequired, value))
                {
                    return;
                }

                this.isCustomerSignatureRequired = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("IsCustomerSignatureRequired");
            }
        }

        /// <summary>
        /// Seeded by the constructor with a new CustomerSignatureReason, so it is non-null unless
        /// set to null later.
        /// </summary>
        public ICustomerSignatureReason CustomerSignatureReason
        {
            get
            {
                return this.customerSignatureReason;
            }
            set
            {
                if (this.customerSignatureReason == value)
                {
                    return;
                }

                this.customerSignatureReason = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("CustomerSignatureReason");
            }
        }

        /// <summary>
        /// Nullable time using the same boxed comparison as the technician signature time.
        /// </summary>
        public DateTime? CustomerSignatureTime
        {
            get
            {
                return this.customerSignatureTime;
            }
            set
            {
                if (DateTime.Equals(this.customerSignatureTime, value))
                {
                    return;
                }

                this.customerSignatureTime = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("CustomerSignatureTime");
            }
        }

        /// <summary>
        /// Ordinal string: a name re-typed with different case is stored as a change.
        /// </summary>
        public string CustomerSignatureName
        {
            get
            {
                return this.customerSignatureName;
            }
            set
            {
                if (string.Equals(this.customerSignatureName, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.customerSignatureName = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("CustomerSignatureName");
            }
        }

        /// <summary>
        /// Same array-by-reference rules as TechnicianSignatureImage.
        /// </summary>
        public byte[] CustomerSignatureImage
        {
            get
            {
                return this.customerSignatureImage;
            }
            set
            {
                if (object.Equals(this.customerSignatureImage, value))
                {
                    return;
                }

                this.customerSignatureImage = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("CustomerSignatureImage");
            }
        }

        /// <summary>
        /// Not seeded by the constructor, so it is null until assigned; only replacing the instance
        /// marks the object changed.
        /// </summary>
        public WorkConfirmationEmail Email
        {
            get
            {
                return this.email;
            }
            set
            {
                if (this.email == value)
                {
                    return;
                }

                this.email = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("Email");
            }
        }

        /// <summary>
        /// Seeded with an empty CoverLetter by the constructor; edits inside that instance are not
        /// observed by this class.
        /// </summary>
        public CoverLetter CoverLetter
        {
            get
            {
                return this.coverLetter;
            }
            set
            {
                if (this.coverLetter == value)
                {
                    return;
                }

                this.coverLetter = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("CoverLetter");
            }
        }

        /// <summary>
        /// Replacing the collection also raises HasBreakFixServiced and CurrentServices, whose
        /// values are computed from it.
        /// </summary>
        public ObservableCollection<ServicedDevice> Devices
        {
            get
            {
                return this.devices;
            }
            set
            {
                if (this.devices == value)
                {
                    return;
                }

                this.devices = value;
                this.IsChanged = true;
                // These derived notifications fire only when the whole collection is replaced;
                // adding or removing devices relies on ObservableCollection's own events and does
                // not set IsChanged here.
                this.RaisePropertyChanged("HasBreakFixServiced");
                this.RaisePropertyChanged("CurrentServices");
                this.RaisePropertyChanged("Devices");
            }
        }

        /// <summary>
        /// Like Devices, only replacing the collection marks the object changed; item changes go
        /// through the collection's own events.
        /// </summary>
        public ObservableCollection<Attachment> Attachments
        {
            get
            {
                return this.attachments;
            }
            set
            {
                if (this.attachments == value)
                {
                    return;
                }

                this.attachments = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("Attachments");
            }
        }

        /// <summary>
        /// The remaining string properties share the ordinal store, mark changed and notify
        /// pattern.
        /// </summary>
        public string CustomerReferenceNumber
        {
            get
            {
                return this.customerReferenceNumber;
            }
            set
            {
                if (string.Equals(this.customerReferenceNumber, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.customerReferenceNumber = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("CustomerReferenceNumber");
            }
        }

        /// <summary>
        /// Stored independently of BundleDescription; neither setter updates the other.
        /// </summary>
        public string BundleNumber
        {
            get
            {
                return this.bundleNumber;
            }
            set
            {
                if (string.Equals(this.bundleNumber, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.bundleNumber = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("BundleNumber");
            }
        }

        public string BundleDescription
        {
            get
            {
                return this.bundleDescription;
            }
            set
            {
                if (string.Equals(this.bundleDescription, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.bundleDescription = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("BundleDescription");
            }
        }

        /// <summary>
        /// Kept as free text, with no parsing or range check.
        /// </summary>
        public string Priority
        {
            get
            {
                return this.priority;
            }
            set
            {
                if (string.Equals(this.priority, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.priority = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("Priority");
            }
        }

        /// <summary>
        /// This and the two properties after it are independent strings with no cross-validation.
        /// </summary>
        public string SalesOrg
        {
            get
            {
                return this.salesOrg;
            }
            set
            {
                if (string.Equals(this.salesOrg, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.salesOrg = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("SalesOrg");
            }
        }

        public string DistributionChannel
        {
            get
            {
                return this.distributionChannel;
            }
            set
            {
                if (string.Equals(this.distributionChannel, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.distributionChannel = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("DistributionChannel");
            }
        }

        public string Division
        {
            get
            {
                return this.division;
            }
            set
            {
                if (string.Equals(this.division, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.division = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("Division");
            }
        }

        /// <summary>
        /// A double stored without validation, compared with boxed Double.Equals like
        /// TravelExpense.
        /// </summary>
        public double NetValue
        {
            get
            {
                return this.netValue;
            }
            set
            {
                // Exact comparison: any difference, however small, counts as a change.
                if (object.Equals(this.netValue, value))
                {
                    return;
                }

                this.netValue = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("NetValue");
            }
        }

        /// <summary>
        /// Ordinal string, stored as given.
        /// </summary>
        public string ServiceItemsId
        {
            get
            {
                return this.serviceItemsId;
            }
            set
            {
                if (string.Equals(this.serviceItemsId, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.serviceItemsId = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("ServiceItemsId");
            }
        }

        /// <summary>
        /// The last stored property, following the same pattern as the others.
        /// </summary>
        public string ContractReference
        {
            get
            {
                return this.contractReference;
            }

            set
            {
                // Ordinal, case-sensitive comparison; equal strings, or two nulls, return early
                // without setting IsChanged.
                if (string.Equals(this.contractReference, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.contractReference = value;
                this.IsChanged = true;
                this.RaisePropertyChanged("ContractReference");
            }
        }
        #endregion
    }
}

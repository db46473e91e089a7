/*
 * Converts field service assignments between CSA XML documents and WorkConfirmation objects, in
 * both directions. Loading starts in GetStatefulConfirmation. LoadFromXml decides from the
 * assignment's XML, origin and status whether to build from the initial assignment, from the saved
 * CSA, or from the CSA with the initial assignment laid over it. The result is then enriched with
 * the stored customer, cover letter, attachments and email through service proxies. Both builders
 * turn each service sub type (sst) into per-device ServicedDevice entries merged by serial number.
 * Saving goes through GetCsaXml, which flattens devices back into one sst per current service. All
 * code lookups go through the shared ReferenceData.Instance tables.
 */
using VALTEMEX.Data.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

using AutoMapper;
using Castle.Core.Logging;
using Microsoft.Practices.ServiceLocation;

using VALTEMEX.Client.BELDAVIK.Business;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;
using VALTEMEX.Core.ServiceAssignmentSerialization;

using BELDAVIK.Customers.Dto;
using BELDAVIK.Core.Extensions;
using BELDAVIK.Devices.Extensions;

using DSMUtilities;
using DSMUtilities.Localization;

using BELDAVIK.EVNOVIK.CrystalReport;
using BELDAVIK.EVNOVIK.Features.LegalVerification;
using BELDAVIK.EVNOVIK.Features.SpareParts;
using BELDAVIK.EVNOVIK.Mapping;
using BELDAVIK.EVNOVIK.Model;
using static BELDAVIK.EVNOVIK.CrystalReport.CrystalReportUtility;

namespace BELDAVIK.EVNOVIK.Parsing
{
    /// <summary>
    /// Static class whose only fields are the two static readonly values below, so nothing carries
    /// over between calls apart from the shared ReferenceData and Mapper singletons it reads.
    /// </summary>
    public static class CsaParser
    {
        #region Private Constructors, Fields, Constants and Enums

        /// <summary>
        /// Resolved once, at type initialization, through the service locator. Every use goes
        /// through ?., so a null logger only turns logging off and never stops parsing.
        /// </summary>
        private static readonly ILogger Logger = ServiceLocator.Current.GetInstance<ILogger>();
        /// <summary>
        /// Looked up once, when the class is first used, by the code "DS0012". GetDevices and
        /// CreateTempDevice fall back to the same code when a device has no status. ReferenceData
        /// must already hold its sub status table at that moment, because the field is never
        /// refreshed; if the code is missing, it stays null for the life of the process.
        /// </summary>
        private static readonly IServiceSubStatus ServiceNotStartedStatus = ReferenceData.Instance.ServiceSubStatuses.FirstOrDefault(s2 => s2.SAPZCode == "DS0012");

        /// <summary>
        /// The standard sortable pattern yyyy-MM-ddTHH:mm:ss, with no fraction and no offset. Every
        /// date written here uses it, and it matches what the ToDateTime readers parse back.
        /// </summary>
        private const string DateTimeFomat = "s";
        /// <summary>
        /// Used only for BreakFixDetail labor time, so a LaborTime of 1 h 30 min is written as
        /// "01:30" and its seconds are dropped.
        /// </summary>
        private const string TimeFomat = "HH:mm";
        /// <summary>
        /// Y and N are the only boolean values written to the XML. Readers compare with Equals,
        /// which is case sensitive, so a lowercase "y" reads as false. The exception is hdtt, which
        /// is tested only against N.
        /// </summary>
        private const string TrueFlag = "Y";
        private const string FalseFlag = "N";
        /// <summary>
        /// Customer type values written on save. On read, the XML type is lowercased before it is
        /// compared, so "Ship" or "SHIP" also match.
        /// </summary>
        private const string ShipCustomer = "ship";
        private const string SoldCustomer = "sold";
        private const string NewStatusString = "N";

        #endregion

        #region Public Methods

        /// <summary>
        /// Writes the assignment id, stack trace and message, and passes the exception too. Every
        /// caller rethrows afterwards, so logging never swallows the error.
        /// </summary>
        private static void WriteError(string assignmentId, Exception ex)
        {
            Logger?.Error($"Assignment (ID:{assignmentId}) Parse Error: {ex.StackTrace} - {ex.Message}", ex);
        }

        /// <summary>
        /// Runs the synchronous load on a thread pool thread, so the blocking proxy calls inside it
        /// do not tie up the caller. Exceptions surface when the task is awaited.
        /// </summary>
        public static Task<WorkConfirmation> GetStatefulConfirmationAsync(IAssignment assignment) 
        {
            return Task.Run(() =>
            {
                return GetStatefulConfirmation(assignment);
            });
        }

        /// <summary>
        /// Returns null when the assignment has no CSAXml and no AssignmentXml, and then skips all
        /// enrichment. Otherwise the confirmation built by LoadFromXml is stamped with the entity
        /// id and then enriched in order: ship-to customer, cover letter, attachments, and lastly
        /// the email, which needs the attachments.
        /// </summary>
        public static WorkConfirmation GetStatefulConfirmation(IAssignment assignment)
        {
            // All three proxies are created before it is known whether a confirmation will be
            // built; only the enrichment block below uses them.
            var assignmentProxy = Proxy.Current.Factory.CreateProxy<IAssignmentProcess>();
            var customerProxy = Proxy.Current.Factory.CreateProxy<ICustomerProcess>();
            var proposeCustomerProcess = Proxy.Current.Factory.CreateProxy<IProposedCustomerChangeProcess>();

            WorkConfirmation confirmation = null;

            // Assignment is initial assignment
            if (assignment.CSAXml == null && assignment.AssignmentXml != null)
            {
                // Case with no saved CSA yet: both signatures are forced to required on the cover
                // letter. A stored cover page assigned further down replaces that whole
                // CoverLetter, flags included.
                confirmation = LoadFromXml(assignment);
                confirmation.CoverLetter.IsTechnicianSignatureRequired = true;
                confirmation.CoverLetter.IsCustomerSignatureRequired = true;

                // The builder already falls back to estArrival when the XML time is empty. These
                // lines overwrite both times with ETA even when the XML carries its own values, so
                // a first load always starts at the estimated arrival.
                confirmation.TravelEndTime = confirmation.ETA;
                confirmation.ServiceStartDate = confirmation.ETA;
            }
            else if(assignment.CSAXml != null)
            {
                // A saved CSA exists. LoadFromXml reads it, and unless the assignment was created
                // locally, it lays the initial assignment over it.
                confirmation = LoadFromXml(assignment);
            }

            if (confirmation != null)
            {
                confirmation.AssignmentEntityId = assignment.EntityId;
                // IsBlank is true exactly when there is no initial assignment XML, such as an
                // assignment that exists only as a locally created CSA.
                confirmation.IsBlank = assignment.AssignmentXml == null;

                // The ship-to customer is looked up by the location number taken from the XML.
                // When a record is found, the XML details are replaced entirely by that customer
                // combined with its pending proposed changes.
                var customer = customerProxy.Call(x => x.GetCustomerByLocationNumber(confirmation.ShipToCustomer.CustomerLocationNumber));
                if (customer != null)
                {
                    var proposedChanges = proposeCustomerProcess.Call(x => x.GetProposedCustomerChangeByCustomer(customer.EntityId));
                    confirmation.ShipToCustomer = ((Customer)customer).ToCustomerDetails(proposedChanges);
                }
                else
                {
                    // No stored customer has this location number. The XML ship-to details are
                    // kept and the confirmation is flagged out of territory.
                    confirmation.IsOutOfTerritory = true;
                }

                // Set Cover Page
                if (assignment.CoverPage != null)
                {
                    // The stored cover page replaces the whole cover letter, including the
                    // signature flags set for an initial load above.
                    confirmation.CoverLetter = assignment.CoverPage.ToCoverLetter();
                }
                else
                {
                    confirmation.CoverLetter.IsTechnicianSignatureRequired = true;
                    confirmation.CoverLetter.IsCustomerSignatureRequired = true;
                }

                // Attachments are fetched fresh on every load and each record is wrapped in an
                // Attachment. The collection must exist before the email parsing below, which
                // receives it.
                confirmation.Attachments = new ObservableCollection<Attachment>(assignmentProxy.Call(x => x.GetAssignmentAttachmentsByAssignment(assignment.EntityId).Select(y => new Attachment(y))));

                if (!string.IsNullOrEmpty(assignment.EmailXml))
                {
                    var emailParser = new EmailParser();
                    // Email XML is parsed only when present. It receives the attachment collection
                    // built just above, so reordering these two steps would hand it a stale or
                    // empty list.
                    confirmation.Email = emailParser.GetWorkConfirmationEmail(assignment.EmailXml, confirmation.Attachments);
                }
            }

            return confirmation;
        }

        /// <summary>
        /// Returns assignment data from CSA XML.
        /// </summary>
        public static Task<WorkConfirmation> GetAssignmentDataFromXml(string assignmentXml)
        {
            // Builds from raw initial assignment XML only: no saved CSA, customer lookup, cover
            // page or attachments are involved. Deserialization errors propagate unlogged, while
            // errors inside the builder are logged there.
            return Task.Run(() =>
            {
                var csa = CSA.Deserialize(assignmentXml);
                return GetWorkConfirmationFromInitialAssignment(csa);
            });
        }

        #endregion

        #region Load Confirmation (Private)

        /// <summary>
        /// Picks the builder. A locally created assignment with a CSA is read from the CSA alone.
        /// Otherwise the initial XML is deserialized: status code "N" with no CSA yields a pure
        /// initial-assignment confirmation, and any other case reads the CSA and lays the initial
        /// assignment over it. Any exception is logged with the assignment identifier and rethrown.
        /// </summary>
        private static WorkConfirmation LoadFromXml(IAssignment assignment)
        {
            WorkConfirmation confirmation;

            try
            { 
                if (assignment.CreatedLocally && assignment.CSAXml != null)
                {
                    // A locally created assignment has no initial order to overlay, so the CSA is
                    // read alone.
                    confirmation = GetWorkConfirmationFromCsa(CSA.Deserialize(assignment.CSAXml));
                }
                else
                {
                    // Deserialized up front because both branches below need it, either as the
                    // only source or as the overlay.
                    var initialAssignment = CSA.Deserialize(assignment.AssignmentXml);

                    if (assignment.AssignmentStatus.Code == "N" && assignment.CSAXml == null)
                    {
                        confirmation = GetWorkConfirmationFromInitialAssignment(initialAssignment);
                    }
                    else
                    {
                        // The CSA carries the technician's recorded work. The overlay then marks
                        // services from the original order as not removable and copies their
                        // previous status and notes from the initial XML.
                        confirmation = GetWorkConfirmationFromCsa(CSA.Deserialize(assignment.CSAXml));
                        confirmation = UpdateWorkConfirmationFromInitialAssignment(initialAssignment, confirmation);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteError(assignment.CSAAssignmentIdentifier, ex);
                // A bare throw keeps the original stack trace for the caller after logging.
                throw;
            }

            return confirmation;
        }

        /// <summary>
        /// Builds a confirmation for work not yet started, in two guarded stages: the header
        /// mapping, then the collections. Each stage logs reference table counts and the serialized
        /// CSA before rethrowing. Unlike GetWorkConfirmationFromCsa, it fills missing technician
        /// data from the current user, starts every service as not started, and builds
        /// AvailableServices without addedAsPostPaid.
        /// </summary>
        private static WorkConfirmation GetWorkConfirmationFromInitialAssignment(CSA csa)
        {
            WorkConfirmation confirmation = null;
            UserInformation currentTechnician = null;

            try
            {
                // Fallback rules: an empty travel end or work start becomes estArrival, while an
                // empty travel start or work end becomes null. A signature is required when its
                // attribute is empty or Y. hdtt is true unless it is empty or N. Durations are
                // whole seconds, so 5400 becomes 1:30:00. complete and requestedNewAssignment map
                // Y to true, N to false and anything else to null. Without a contact language, the
                // current CSA language code is used.
                confirmation = new WorkConfirmation
                {
                    PrintDate = default(DateTime),
                    BundleDescription = string.Empty,
                    AssignmentId = csa.assignmentId,
                    ServiceOrderId = csa.orderId,
                    CreationDate = csa.created.ToDateTime(),
                    Deleted = csa.assignment_header.deleted.Equals(TrueFlag),
                    ContactId = csa.assignment_header.contact.contactId,
                    ContactFirstName = csa.assignment_header.contact.firstName,
                    ContactHonorificTitle = csa.assignment_header.contact.contactTitle,
                    ContactLastName = csa.assignment_header.contact.lastName,
                    ContactTitle = csa.assignment_header.contact.title,
                    ContactPhone = csa.assignment_header.contact.phone,
                    ContactFax = csa.assignment_header.contact.fax,
                    ContactEmail = csa.assignment_header.contact.email,
                    ContactGender = csa.assignment_header.contact.gender.ToString(),
                    ContactLanguage = csa.assignment_header.contact.contactLanguage,
                    WorkAddressId = csa.assignment_header.contact.workAddressId,
                    ContactUpdated = csa.assignment_header.contact.updated.Equals(TrueFlag),
                    CustomerLanguage = csa.assignment_header.contact.language ?? CSALanguages.CurrentLanguage.Code,
                    ShipToCustomer = Mapper.Map<CSAAssignment_headerCustomer, CustomerDetails>(csa.assignment_header.customers.FirstOrDefault(x => x.type.ToLowerInvariant().Equals(ShipCustomer))),
                    SoldToCustomer = Mapper.Map<CSAAssignment_headerCustomer, CustomerDetails>(csa.assignment_header.customers.FirstOrDefault(x => x.type.ToLowerInvariant().Equals(SoldCustomer))),
                    Status = ReferenceData.Instance.AssignmentStatuses.FirstOrDefault(x => x.Code == csa.assignment_header.status),
                    Type = ReferenceData.Instance.AssignmentTypes.FirstOrDefault(x => x.Code == csa.assignment_header.type),
                    ETA = csa.assignment_header.estArrival.ToDateTime(),
                    EstDuration = csa.assignment_header.estDuration,
                    Priority = csa.assignment_header.priority,
                    InternalNotes = csa.assignment_header.internalNotes,
                    ExternalNotes = csa.assignment_header.externalNotes,
                    ExternalReference = csa.assignment_header.externalReference,
                    ContractReference = csa.assignment_header.contractReference,
                    ProblemDescription = csa.assignment_header.problemDescription,
                    SalesOrg = csa.assignment_header.salesOrg,
                    DistributionChannel = csa.assignment_header.distributionChannel,
                    Division = csa.assignment_header.division,
                    ServiceItemsId = csa.serviceItem.itemId,
                    BundleNumber = csa.serviceItem.bundleCode,
                    TravelStartTime = string.IsNullOrEmpty(csa.csa_header.travelStart) ? null : csa.csa_header.travelStart.ToDateTime(),
                    TravelEndTime = string.IsNullOrEmpty(csa.csa_header.travelEnd) ? csa.assignment_header.estArrival.ToDateTime() : csa.csa_header.travelEnd.ToDateTime(),
                    ServiceStartDate = string.IsNullOrEmpty(csa.csa_header.workStart) ? csa.assignment_header.estArrival.ToDateTime() : csa.csa_header.workStart.ToDateTime(),
                    ServiceEndDate = string.IsNullOrEmpty(csa.csa_header.workEnd) ? null : csa.csa_header.workEnd.ToDateTime(),
                    HeavyDutyTestTruck = !string.IsNullOrEmpty(csa.csa_header.hdtt) && !csa.csa_header.hdtt.Equals(FalseFlag),
                    HeavyDutyTestTruckId = string.IsNullOrEmpty(csa.csa_header.hdttId) ? string.Empty : csa.csa_header.hdttId,
                    IsTechnicianSignatureRequired = string.IsNullOrEmpty(csa.csa_header.techsignature.required) || csa.csa_header.techsignature.required.Equals(TrueFlag),
                    TechnicianSignatureTime = csa.csa_header.techsignature.timestamp.ToNullableDateTime(),
                    IsCustomerSignatureRequired = string.IsNullOrEmpty(csa.csa_header.signature.required) || csa.csa_header.signature.required.Equals(TrueFlag),
                    CustomerSignatureReason = ReferenceData.Instance.CustomerSignatureReasons.FirstOrDefault(x => x.Code == csa.csa_header.signature_reason),
                    CustomerSignatureName = csa.csa_header.signature.fullname,
                    CustomerSignatureTime = csa.csa_header.signature.timestamp.ToNullableDateTime(),
                    TravelExpense = csa.csa_header.travel_expense,
                    Duration = new TimeSpan(0, 0, csa.csa_header.duration),
                    WaitTime = new TimeSpan(0, 0, csa.csa_header.waitTime),
                    EstimatedReturnTravelDuration = new TimeSpan(0, 0, csa.csa_header.estimatedReturnTravel),
                    IsAssignmentComplete = (csa.assignment_header.complete == TrueFlag) ? true : (csa.assignment_header.complete == FalseFlag ? false : null),
                    RequestedNewAssignment = (csa.csa_header.requestedNewAssignment == TrueFlag) ? true : (csa.csa_header.requestedNewAssignment == FalseFlag ? false : null),
                    TechnicianId = csa.assignment_header.technician.id,
                    TechnicianFirstName = csa.assignment_header.technician.firstName,
                    TechnicianLastName = csa.assignment_header.technician.lastName,
                };

            }
            catch (Exception ex)
            {
                // The lookups above use FirstOrDefault on ReferenceData tables, so the log
                // includes their counts and the current language to show whether reference data
                // was loaded when parsing failed.
                Logger?.Error($"Failed to parse assignment from csa: \nCSA Current Language: {CSALanguages?.CurrentLanguage} \n AssignmentStatuses: {ReferenceData.Instance.AssignmentStatuses?.Count()} \n AssignmentTypes: {ReferenceData.Instance.AssignmentTypes?.Count()} \n SignatureReasons: {ReferenceData.Instance.CustomerSignatureReasons?.Count()} \nCSA:{csa?.Serialize()} ", ex);
                throw;
            }

            try
            {
                // Only assigned functions are kept, and each enum name loses its "Item" prefix:
                // Item3 becomes "3" and Item becomes "". GetCsaXml reverses this by putting "Item"
                // back in front.
                if (csa.assignment_header.contact.functions != null && csa.assignment_header.contact.functions.Count > 0)
                {
                    confirmation.ContactFunctions = csa.assignment_header.contact.functions.Where(x => x.assigned).Select(x => x.Value.ToString().Replace("Item", string.Empty)).ToList();
                }

                // If any one of id, first name or last name is empty, all three are replaced
                // together from the signed-in user, so the names never mix two people.
                if (string.IsNullOrEmpty(confirmation.TechnicianId) || string.IsNullOrEmpty(confirmation.TechnicianFirstName) || string.IsNullOrEmpty(confirmation.TechnicianLastName))
                {
                    currentTechnician = Utilities.GetUserInformation();
                    confirmation.TechnicianId = currentTechnician.SapUserId;
                    confirmation.TechnicianFirstName = currentTechnician.FirstName;
                    confirmation.TechnicianLastName = currentTechnician.LastName;
                }

                // Receives the ship-to details mapped from the XML, before GetStatefulConfirmation
                // swaps in the stored customer. New devices take their location number from those
                // details.
                confirmation.Devices = GetServicedDevicesFromInitialAssignment(csa, csa.verification_details, confirmation.ShipToCustomer).ToObservableCollection();

                // Each code is kept once, with its smallest lineItemId in string order. For
                // example, A/"20", A/"10", B/"5" gives A/"10", B/"5". Because the comparison is by
                // string, "100" sorts before "20".
                var deduplicatedServices = csa.serviceItem.sst.AsEnumerable()
                    .OrderBy(s => s.code).ThenBy(s => s.lineItemId)
                    .GroupBy(s => s.code)
                    .Select(g => g.First());

                // Join keeps only codes that exist in ServiceSubTypes, so an sst with an unknown
                // code gives no available service. csa_detail?. lets an sst without detail pass a
                // null accounting value.
                confirmation.AvailableServices = ReferenceData.Instance.ServiceSubTypes.Join(deduplicatedServices, serviceSubType => serviceSubType.Code, serviceItem => serviceItem.code, (serviceSubType, serviceItem) => serviceSubType.ToService(serviceItem.lineItemId, serviceItem.csa_detail?.accounting, serviceItem.category));

                return confirmation;
            }
            catch (Exception ex)
            {
                // Logs the technician data fetched so far and the sub type count, so a failure in
                // the fallback or the device build can be told apart from a missing table.
                Logger?.Error($"Failed to parse assignment from csa: \nTechnicianInfo: {currentTechnician} \n ServiceSubTypes: {ReferenceData.Instance.ServiceSubTypes?.Count()} \nCSA:{csa?.Serialize()} ", ex);
                throw;
            }
        }

        /// <summary>
        /// Goes through the ssts in document order. Each sst builds one Service template, and each
        /// of its iObjects becomes a candidate device with Serviced forced false. The first device
        /// with a given serial (case-insensitive) is kept; later ones only add a copy of their
        /// service to it. A second pass attaches legal verification data to matching devices.
        /// </summary>
        private static IEnumerable<ServicedDevice> GetServicedDevicesFromInitialAssignment(CSA csa, IEnumerable<CSADevice_verification> verifications, CustomerDetails shipToCustomer)
        {
            var servicedDevices = new List<ServicedDevice>();

            csa.serviceItem.sst.ForEach(s =>
            {
                // A code missing from ServiceSubTypes leaves the description empty and IsBreakFix
                // and Hourly false, instead of failing.
                var currentSubType = ReferenceData.Instance.ServiceSubTypes.FirstOrDefault(type => type.Code == s.code);
                var devices = GetDevices(s, true);
                // Every service from the initial order is marked IsNotRemovable. OrderLineNumber
                // is the sst's zero-based position in the list.
                var currentService = new Service()
                {
                    IsNotRemovable = true,
                    Description = currentSubType != null ? currentSubType.Description : string.Empty,
                    LineItemId = s.lineItemId ?? string.Empty,
                    AddedAsPostPaid = s.addedAsPostPaid,
                    OrderLineNumber = csa.serviceItem.sst.IndexOf(s),
                    NetValue = Convert.ToDouble(s.netValue),
                    Code = s.code,
                    IsBreakFix = currentSubType != null && currentSubType.BreakFixEnabled,
                    Hourly = currentSubType != null && currentSubType.Hourly,
                    Category = ReferenceData.Instance.ItemCategories.FirstOrDefault(y => y.Code == s.category),
                    Quantity = Convert.ToInt32(s.quantity),
                    AccountingIndicator = s.csa_detail.accounting,
                    RequestedAccountingChange = (!string.IsNullOrEmpty(s.csa_detail.requested_accounting_change) && s.csa_detail.requested_accounting_change.Equals(TrueFlag))
                };

                devices.ForEach(d =>
                {
                    d.ServiceCode = currentService.Code;
                    d.ServiceLineItem = currentService.LineItemId;

                    // StatusCode defaults to "DS0012" in GetDevices when the XML has none, so this
                    // lookup only misses for codes absent from the table.
                    var serviceStatus = ReferenceData.Instance.ServiceSubStatuses.FirstOrDefault(sss => sss.SAPZCode == d.StatusCode);
                    // A known XML status and its notes become the previous state. An unknown code
                    // records not started as previous and drops the notes.
                    if (serviceStatus == null)
                    {
                        currentService.PreviousStatus = ServiceNotStartedStatus;
                    }
                    else
                    {
                        currentService.PreviousExternalNotes = d.StatusNotes;
                        currentService.PreviousStatus = serviceStatus;
                    }
                    // The current state always restarts as not started with empty notes, whatever
                    // the XML held, so the technician records this visit from a clean slate.
                    currentService.Status = ServiceNotStartedStatus;
                    currentService.ExternalNotes = string.Empty;

                    // Equals is called on the stored device's serial number, so every device added
                    // to the list needs a non-null serial.
                    var serviceDevice = servicedDevices.FirstOrDefault(sd => sd.Details.SerialNumber.Equals(d.Details.SerialNumber, StringComparison.InvariantCultureIgnoreCase));
                    if (serviceDevice != null)
                    {
                        // Device already exists it also contains service mix. Just add current service to existing device.
                        serviceDevice.Services.Add(Mapper.Map<Service, Service>(currentService));
                    }
                    else
                    {
                        // First occurrence of this serial: the ship-to location is stamped and the
                        // serial is set on the template before copying, so this device's own
                        // service carries it.
                        d.Details.CustomerLocationNumber = shipToCustomer.CustomerLocationNumber;
                        currentService.DeviceSerialNumber = d.Details.SerialNumber;
                        d.Services.Add(Mapper.Map<Service, Service>(currentService));
                        servicedDevices.Add(d);
                    }
                });
            });

            // Every verification entry is compared with every device. A later entry for the same
            // serial overwrites an earlier one, since both write the same two properties.
            verifications.ForEach(c =>
            {
                servicedDevices.ForEach(d =>
                {
                    if (c.serialNumber.Equals(d.Details.SerialNumber, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Enum.IsDefined with a string matches member names exactly, case
                        // included. A missing or unknown sales org, such as "us01", falls back to
                        // "US01".
                        var salesOrgCode = ((csa.assignment_header.salesOrg != null) && Enum.IsDefined(typeof(SalesOrgCodes), csa.assignment_header.salesOrg))
                            ? csa.assignment_header.salesOrg
                            : SalesOrgCodes.US01.ToString();

                        var actionOptionsBusinessObj = new List<LegalVerificationActionOptionBaseType>();
                        // Options are selected by action Name and sales org. If the options table
                        // is null, nothing is added, and the device still gets the action name
                        // with an empty option list.
                        ReferenceData.Instance
                            .LegalVerificationOptions?
                            .Where(o => o.LegalVerificationAction.Name == c.actionName && o.LegalVerificationAction.SalesOrg.Code == salesOrgCode)
                            .ForEach(o =>
                            {
                                // A null name or type on an XML option acts as a wildcard. The
                                // first option matching both supplies the value, and none gives a
                                // null value to MapOptionType.
                                var value = c.actionOptions?.FirstOrDefault(opt => (opt.name == null || opt.name == o.Name) && (opt.type == null || opt.type == o.DataType))?.value;
                                actionOptionsBusinessObj.Add(LegalVerificationActionOptionBaseType.MapOptionType(o, value));
                            });

                        d.LegalVerification.LegalVerificationActionName = c.actionName;
                        d.LegalVerification.LegalVerificationActionOptions = actionOptionsBusinessObj;
                    }
                });
            });

            return servicedDevices;
        }

        /// <summary>
        /// Reads a CSA that already holds recorded work. Unlike the initial-assignment builder,
        /// devices keep their current status and notes and also get spare parts, BreakFixDetail and
        /// contract data. AvailableServices also carry addedAsPostPaid. Missing technician fields
        /// are left empty here.
        /// </summary>
        private static WorkConfirmation GetWorkConfirmationFromCsa(CSA csa)
        {
            WorkConfirmation confirmation = null;
            try
            {
                // Same field rules as the initial-assignment builder: estArrival fallbacks for
                // travel end and work start, Y or empty means a signature is required, durations
                // are in seconds, and the complete flags are tri-state.
                confirmation = new WorkConfirmation
                {
                    PrintDate = default(DateTime),
                    BundleDescription = string.Empty,
                    AssignmentId = csa.assignmentId,
                    ServiceOrderId = csa.orderId,
                    CreationDate = csa.created.ToDateTime(),
                    Deleted = csa.assignment_header.deleted.Equals(TrueFlag),
                    ContactId = csa.assignment_header.contact.contactId,
                    ContactHonorificTitle = csa.assignment_header.contact.contactTitle,
                    ContactFirstName = csa.assignment_header.contact.firstName,
                    ContactLastName = csa.assignment_header.contact.lastName,
                    ContactTitle = csa.assignment_header.contact.title,
                    ContactPhone = csa.assignment_header.contact.phone,
                    ContactFax = csa.assignment_header.contact.fax,
                    ContactEmail = csa.assignment_header.contact.email,
                    ContactUpdated = csa.assignment_header.contact.updated.Equals(TrueFlag),
                    CustomerLanguage = csa.assignment_header.contact.language ?? CSALanguages.CurrentLanguage.Code,
                    ContactGender = csa.assignment_header.contact.gender.ToString(),
                    ContactLanguage = csa.assignment_header.contact.contactLanguage,
                    WorkAddressId = csa.assignment_header.contact.workAddressId,
                    ShipToCustomer = Mapper.Map<CSAAssignment_headerCustomer, CustomerDetails>(csa.assignment_header.customers.FirstOrDefault(x => x.type.ToLowerInvariant().Equals(ShipCustomer))),
                    SoldToCustomer = Mapper.Map<CSAAssignment_headerCustomer, CustomerDetails>(csa.assignment_header.customers.FirstOrDefault(x => x.type.ToLowerInvariant().Equals(SoldCustomer))),
                    Status = ReferenceData.Instance.AssignmentStatuses.FirstOrDefault(x => x.Code == csa.assignment_header.status),
                    Type = ReferenceData.Instance.AssignmentTypes.FirstOrDefault(x => x.Code == csa.assignment_header.type),
                    ETA = csa.assignment_header.estArrival.ToDateTime(),
                    EstDuration = csa.assignment_header.estDuration,
                    Priority = csa.assignment_header.priority,
                    InternalNotes = csa.assignment_header.internalNotes,
                    ExternalNotes = csa.assignment_header.externalNotes,
                    ExternalReference = csa.assignment_header.externalReference,
                    ContractReference = csa.assignment_header.contractReference,
                    ProblemDescription = csa.assignment_header.problemDescription,
                    SalesOrg = csa.assignment_header.salesOrg,
                    DistributionChannel = csa.assignment_header.distributionChannel,
                    Division = csa.assignment_header.division,
                    ServiceItemsId = csa.serviceItem.itemId,
                    BundleNumber = csa.serviceItem.bundleCode,
                    TravelStartTime = string.IsNullOrEmpty(csa.csa_header.travelStart) ? null : csa.csa_header.travelStart.ToDateTime(),
                    TravelEndTime = string.IsNullOrEmpty(csa.csa_header.travelEnd) ? csa.assignment_header.estArrival.ToDateTime() : csa.csa_header.travelEnd.ToDateTime(),
                    ServiceStartDate = string.IsNullOrEmpty(csa.csa_header.workStart) ? csa.assignment_header.estArrival.ToDateTime() : csa.csa_header.workStart.ToDateTime(),
                    ServiceEndDate = string.IsNullOrEmpty(csa.csa_header.workEnd) ? null : csa.csa_header.workEnd.ToDateTime(),
                    HeavyDutyTestTruck = !string.IsNullOrEmpty(csa.csa_header.hdtt) && !csa.csa_header.hdtt.Equals(FalseFlag),
                    HeavyDutyTestTruckId = string.IsNullOrEmpty(csa.csa_header.hdttId) ? string.Empty : csa.csa_header.hdttId,
                    IsTechnicianSignatureRequired = string.IsNullOrEmpty(csa.csa_header.techsignature.required) || csa.csa_header.techsignature.required.Equals(TrueFlag),
                    TechnicianSignatureTime = csa.csa_header.techsignature.timestamp.ToNullableDateTime(),
                    IsCustomerSignatureRequired = string.IsNullOrEmpty(csa.csa_header.signature.required) || csa.csa_header.signature.required.Equals(TrueFlag),
                    CustomerSignatureReason = ReferenceData.Instance.CustomerSignatureReasons.FirstOrDefault(x => x.Code == csa.csa_header.signature_reason),
                    CustomerSignatureName = csa.csa_header.signature.fullname,
                    CustomerSignatureTime = csa.csa_header.signature.timestamp.ToNullableDateTime(),
                    TravelExpense = csa.csa_header.travel_expense,
                    Duration = new TimeSpan(0, 0, csa.csa_header.duration),
                    WaitTime = new TimeSpan(0, 0, csa.csa_header.waitTime),
                    EstimatedReturnTravelDuration = new TimeSpan(0, 0, csa.csa_header.estimatedReturnTravel),
                    IsAssignmentComplete = (csa.assignment_header.complete == TrueFlag) ? true : (csa.assignment_header.complete == FalseFlag ? false : null),
                    RequestedNewAssignment = (csa.csa_header.requestedNewAssignment == TrueFlag) ? true : (csa.csa_header.requestedNewAssignment == FalseFlag ? false : null),
                    TechnicianId = csa.assignment_header.technician.id,
                    TechnicianFirstName = csa.assignment_header.technician.firstName,
                    TechnicianLastName = csa.assignment_header.technician.lastName
                };
            }
            catch (Exception ex)
            {
                // Logs the same reference table counts and serialized CSA as the
                // initial-assignment builder, then rethrows.
                Logger?.Error($"Failed to parse assignment from csa: \nCSA Current Language: {CSALanguages?.CurrentLanguage} \n AssignmentStatuses: {ReferenceData.Instance.AssignmentStatuses?.Count()} \n AssignmentTypes: {ReferenceData.Instance.AssignmentTypes?.Count()} \n SignatureReasons: {ReferenceData.Instance.CustomerSignatureReasons?.Count()} \nCSA:{csa?.Serialize()} ", ex);
                throw;
            }

            try
            {
                if (csa.assignment_header.contact.functions != null && csa.assignment_header.contact.functions.Count > 0)
                {
                    confirmation.ContactFunctions = csa.assignment_header.contact.functions.Where(x => x.assigned).Select(x => x.Value.ToString().Replace("Item", string.Empty)).ToList();
                }

                // Devices take their location number from the XML ship-to details, before
                // GetStatefulConfirmation replaces them with the stored customer.
                confirmation.Devices = GetServicedDevicesFromCsa(csa, csa.verification_details, confirmation.ShipToCustomer).ToObservableCollection();

                // Same dedupe: one entry per code, keeping the smallest lineItemId in string
                // order.
                var deduplicatedServices = csa.serviceItem.sst.AsEnumerable()
                    .OrderBy(s => s.code).ThenBy(s => s.lineItemId)
                    .GroupBy(s => s.code)
                    .Select(g => g.First());

                // Unlike the other two places that build AvailableServices, this one passes
                // addedAsPostPaid, so post-paid services read from a CSA keep that flag.
                confirmation.AvailableServices = ReferenceData.Instance.ServiceSubTypes.Join(deduplicatedServices, serviceSubType => serviceSubType.Code, serviceItem => serviceItem.code, (serviceSubType, serviceItem) => serviceSubType.ToService(serviceItem.lineItemId, serviceItem.csa_detail?.accounting, serviceItem.category, serviceItem.addedAsPostPaid));

                return confirmation;
            }
            catch (Exception ex)
            {
                Logger?.Error($"Failed to parse assignment from csa: \n ServiceSubTypes: {ReferenceData.Instance.ServiceSubTypes?.Count()} \nCSA:{csa?.Serialize()} ", ex);
                throw;
            }
        }

        /// <summary>
        /// Same merge by serial as the initial-assignment builder, but each device keeps its
        /// recorded status. Each device also collects the spare parts, BreakFixDetail and contract
        /// data tied to its serial. The verification pass can also rename XML action and option
        /// names through service lookups before matching options.
        /// </summary>
        private static IEnumerable<ServicedDevice> GetServicedDevicesFromCsa(CSA csa, IEnumerable<CSADevice_verification> verifications, CustomerDetails shipToCustomer)
        {
            var servicedDevices = new List<ServicedDevice>();

            csa.serviceItem.sst.ForEach(s =>
            {
                var subType = ReferenceData.Instance.ServiceSubTypes.FirstOrDefault(type => type.Code == s.code);
                // Here csa_detail is read without a null check, so every sst must carry one. Parts
                // and BreakFixDetail entries are built once per sst, tagged with its code, and
                // listed so they can be filtered per device.
                var devices = GetDevices(s);
                var spareParts = GetSpareParts(s.csa_detail.spareParts, s.code).ToList();
                var breakFixDetails = GetBreakFixDetails(s.csa_detail.break_fix_details, s.code).ToList();
                // IsNotRemovable is left false here. UpdateWorkConfirmationFromInitialAssignment
                // sets it later for services that belong to the original order.
                var currentService = new Service
                {
                    Description = subType != null ? subType.Description : string.Empty,
                    LineItemId = s.lineItemId ?? string.Empty,
                    OrderLineNumber = csa.serviceItem.sst.IndexOf(s),
                    NetValue = Convert.ToDouble(s.netValue),
                    Code = s.code,
                    IsBreakFix = subType != null && subType.BreakFixEnabled,
                    Hourly = subType != null && subType.Hourly,
                    Category = ReferenceData.Instance.ItemCategories.FirstOrDefault(y => y.Code == s.category),
                    Quantity = Convert.ToInt32(s.quantity),
                    AccountingIndicator = s.csa_detail.accounting,
                    AddedAsPostPaid = s.addedAsPostPaid,
                    RequestedAccountingChange = (!string.IsNullOrEmpty(s.csa_detail.requested_accounting_change) && s.csa_detail.requested_accounting_change.Equals(TrueFlag))
                };

                devices.ForEach(d =>
                {
                    d.ServiceCode = currentService.Code;
                    d.ServiceLineItem = currentService.LineItemId;

                    // An unknown status code leaves Status null and Serviced false. GetSstsXml
                    // reads Status.IsServiced and SAPZCode on save, so such a service needs a
                    // status before it is saved.
                    var serviceStatus = ReferenceData.Instance.ServiceSubStatuses.FirstOrDefault(sss => sss.SAPZCode == d.StatusCode);
                    currentService.Serviced = serviceStatus != null && serviceStatus.IsServiced;
                    currentService.Status = serviceStatus;
                    currentService.ExternalNotes = d.StatusNotes;
                    // The previous state defaults to not started; the overlay from the initial
                    // assignment replaces it when one exists.
                    currentService.PreviousStatus = ServiceNotStartedStatus;

                    var serviceDevice = servicedDevices.FirstOrDefault(sd => sd.Details.SerialNumber.Equals(d.Details.SerialNumber, StringComparison.InvariantCultureIgnoreCase));
                    if (serviceDevice != null)
                    {
                        // Device already exists it also contains service mix. Just add current service to existing device.
                        serviceDevice.Services.Add(Mapper.Map<Service, Service>(currentService));
                        // The merged device also gets this sst's contract update for the serial,
                        // so a device carries one contract per sst that lists one.
                        AddContractData(serviceDevice, s.iObjects, d.Details.SerialNumber, s.code, s.lineItemId);

                        // Spare parts are always added to the first device listed
                        if (spareParts.Any())
                        {
                            // Parts are matched to the device through their reference serial,
                            // case-insensitively. A part whose reference matches no device of this
                            // sst is attached nowhere.
                            serviceDevice.SpareParts.AddRange(spareParts.Where(p => p.DeviceSerialNumber.Equals(d.Details.SerialNumber, StringComparison.InvariantCultureIgnoreCase)));
                        }

                        // Break fix details are always added to the first device listed
                        if (breakFixDetails.Any())
                        {
                            // A device holds a single BreakFixDetail. Any sst that has entries
                            // overwrites it with the entry for this serial, or with null when none
                            // of its entries match.
                            serviceDevice.BreakFixDetail = breakFixDetails.FirstOrDefault(b => b.DeviceSerialNumber.Equals(d.Details.SerialNumber, StringComparison.InvariantCultureIgnoreCase));
                        }
                    }
                    else
                    {
                        // First occurrence: the location and service serial are set the same way
                        // as in the initial-assignment builder.
                        d.Details.CustomerLocationNumber = shipToCustomer.CustomerLocationNumber;
                        currentService.DeviceSerialNumber = d.Details.SerialNumber;
                        d.Services.Add(Mapper.Map<Service, Service>(currentService));

                        if (spareParts.Any())
                        {
                            d.SpareParts.AddRange(spareParts.Where(p => p.DeviceSerialNumber.Equals(d.Details.SerialNumber, StringComparison.InvariantCultureIgnoreCase)));
                        }

                        if (breakFixDetails.Any())
                        {
                            // This branch skips entries with an empty reference before comparing;
                            // the merged branch above does not.
                            d.BreakFixDetail = breakFixDetails.FirstOrDefault(b => !string.IsNullOrEmpty(b.DeviceSerialNumber) && b.DeviceSerialNumber.Equals(d.Details.SerialNumber, StringComparison.InvariantCultureIgnoreCase));
                        }

                        AddContractData(d, s.iObjects, d.Details.SerialNumber, s.code, s.lineItemId);
                        servicedDevices.Add(d);
                    }
                });
            });

            // Options are matched by action Key here, not by Name. When nothing matches, the XML
            // action and option names are looked up by description in the current UI language,
            // then the options are queried again.
            verifications.ForEach(c =>
            {
                servicedDevices.ForEach(d =>
                {
                    if (c.serialNumber.Equals(d.Details.SerialNumber, StringComparison.InvariantCultureIgnoreCase))
                    {
                        var salesOrgCode = ((csa.assignment_header.salesOrg != null) && Enum.IsDefined(typeof(SalesOrgCodes), csa.assignment_header.salesOrg))
                            ? csa.assignment_header.salesOrg
                            : SalesOrgCodes.US01.ToString();

                        var actionOptionsBusinessObj = new List<LegalVerificationActionOptionBaseType>();
                        // The Where query is deferred and reads c.actionName only when enumerated.
                        // The ForEach below therefore sees any name rewritten in between, not the
                        // original one.
                        var selectedOptions = ReferenceData.Instance
                            .LegalVerificationOptions?
                            .Where(o => o.LegalVerificationAction.Key == c.actionName && o.LegalVerificationAction.SalesOrg.Code == salesOrgCode);

                        // Handle legal verification custom actions
                        if (selectedOptions.Count() == 0)
                        {
                            // A proxy is created, and both lists are fetched, for each device and
                            // entry pair that has no matching options.
                            var legalVerificationActionProcess = Proxy.Current.Factory.CreateProxy<ILegalVerificationActionProcess>();

                            // Compatibility Fix: Legal Verification action names changed
                            var currentLegalVerificationAction = legalVerificationActionProcess.Call(x => x.GetAllLegalVerificationActions(TranslationFactory.Instance.TranslationSupport.CurrentLanguage.Code)).FirstOrDefault(x => x.Description == c.actionName);
                            if (currentLegalVerificationAction != null)
                            {
                                c.actionName = currentLegalVerificationAction.Name;
                            }

                            // Compatibility Fix: Legal Verification sub actions renamed
                            var legalVerificationActionOptions = legalVerificationActionProcess.Call(x => x.GetAllLegalVerificationActionOptions(TranslationFactory.Instance.TranslationSupport.CurrentLanguage.Code));
                            // Option names are rewritten on the deserialized CSA object itself, so
                            // the new names stay on c for any later device it matches.
                            c.actionOptions.ForEach(x =>
                            {
                                var currentLegalVerificationActionOption = legalVerificationActionOptions.FirstOrDefault(y => y.Description == x.name);
                                if (currentLegalVerificationActionOption != null)
                                {
                                    x.name = currentLegalVerificationActionOption.Name;
                                }
                            });
                        }

                        // Enumerating re-runs the Where with the possibly rewritten action name.
                        // Each selected option takes its value from the first XML option whose
                        // name and type match or are null.
                        selectedOptions.ForEach(o =>
                        {
                            var value = c.actionOptions?.FirstOrDefault(opt => (opt.name == null || opt.name == o.Name) && (opt.type == null || opt.type == o.DataType))?.value;
                            actionOptionsBusinessObj.Add(LegalVerificationActionOptionBaseType.MapOptionType(o, value));
                        });

                        d.LegalVerification.LegalVerificationActionName = c.actionName;
                        d.LegalVerification.LegalVerificationActionOptions = actionOptionsBusinessObj;
                    }
                });
            });
            
            return servicedDevices;
        }

        /// <summary>
        /// Only the first iObject whose serial equals serialNumber is used, with an ordinal,
        /// case-sensitive comparison, unlike the device merge. It does nothing without a
        /// contractUpdate. frequency goes through int.Parse, so a non-numeric or missing value
        /// throws. Each call appends one contract; GetSstsXml later matches it by service code and
        /// line item.
        /// </summary>
        private static void AddContractData(ServicedDevice device, List<CSAServiceItemSstIObject> iObjects, string serialNumber, string sstCode, string lineItemId)
        {
            var deviceContract = iObjects.FirstOrDefault(x => x.serialNumber == serialNumber);
            if (deviceContract?.contractUpdate != null)
            {
                var contractData = new ContractData
                {
                    SerialNumber = deviceContract.serialNumber,
                    Frequency = int.Parse(deviceContract.contractUpdate.frequency),
                    Notes = deviceContract.contractUpdate.notes,
                    ContractId = deviceContract.contractUpdate.id,
                    Service = ReferenceData.Instance.ServiceSubTypes.FirstOrDefault(b => b.Code == sstCode).ToService("1"),
                    Month = ReferenceData.Instance.Months.FirstOrDefault(b => b.Code == deviceContract.contractUpdate.nextServiceMonth),
                    PriorityOfChange = ReferenceData.Instance.ContractChangePriorities.FirstOrDefault(b => b.Code == deviceContract.contractUpdate.priorityOfChange),
                    ChangeType = ReferenceData.Instance.ContractChangeTypes.FirstOrDefault(b => b.Code == deviceContract.contractUpdate.contractChangeType)
                };

                contractData.Service.LineItemId = lineItemId;
                device.Contracts.Add(contractData);
            }
        }

        /// <summary>
        /// Runs after a CSA load when an initial assignment exists. If the CSA gave no known
        /// services, AvailableServices is rebuilt from the initial XML, without category or
        /// post-paid data. For each initial device whose SAPIObjectId matches a CSA device, every
        /// service on it with the same code is marked not removable and takes the initial status
        /// and notes as its previous state.
        /// </summary>
        private static WorkConfirmation UpdateWorkConfirmationFromInitialAssignment(CSA initialAssignment, WorkConfirmation confirmation)
        {
            // Handle Available Services
            if (!confirmation.AvailableServices.Any())
            {
                // Same dedupe rule as the builders: one entry per code, smallest lineItemId by
                // string order.
                var deduplicatedServices = initialAssignment.serviceItem.sst.AsEnumerable()
                    .OrderBy(s => s.code).ThenBy(s => s.lineItemId)
                    .GroupBy(s => s.code)
                    .Select(g => g.First());

                confirmation.AvailableServices = ReferenceData.Instance.ServiceSubTypes.Join(deduplicatedServices, serviceSubType => serviceSubType.Code, serviceItem => serviceItem.code, (serviceSubType, serviceItem) => serviceSubType.ToService(serviceItem.lineItemId, serviceItem.csa_detail.accounting));
            }

            initialAssignment.serviceItem.sst.ForEach(sst =>
            {
                // initialData true only sets Serviced to false; the status code and notes still
                // come from the initial XML.
                var initialDevices = GetDevices(sst, true);

                initialDevices.ForEach(initialDevice =>
                {
                    // Devices are matched by SAPIObjectId with Equals, which is case sensitive,
                    // not by serial. A device added only in the CSA has no match and keeps its
                    // defaults.
                    var csaDevice = confirmation.Devices.FirstOrDefault(d2 => d2.Details.SAPIObjectId.Equals(initialDevice.Details.SAPIObjectId));
                    if (csaDevice != null)
                    {
                        foreach(var csaService in csaDevice.Services)
                        {
                            // Matched by code only, so every service with this code on the device
                            // is updated, whatever its line item.
                            if (csaService.Code.Equals(sst.code))
                            {
                                csaService.IsNotRemovable = true;
                                // An unknown initial status code sets PreviousStatus to null, not
                                // to not started as in the builders.
                                var serviceStatus = ReferenceData.Instance.ServiceSubStatuses.FirstOrDefault(s3 => s3.SAPZCode.Equals(initialDevice.StatusCode));
                                csaService.PreviousExternalNotes = initialDevice.StatusNotes;
                                csaService.PreviousStatus = serviceStatus;
                            }
                        }

                    }
                });
            });

            return confirmation;
        }

        /// <summary>
        /// Builds one ServicedDevice per iObject of the sst. The Select is lazy, so every
        /// enumeration creates new objects; all callers enumerate the result exactly once. The
        /// nested initializer Details = { ... } sets properties on the Details object the
        /// ServicedDevice constructor creates, and department, system, isSealBroken and
        /// environmentalFactors are read without null checks.
        /// </summary>
        private static IEnumerable<ServicedDevice> GetDevices(CSAServiceItemSst sst, bool initialData = false)
        {
            return sst.iObjects.Select(x => new ServicedDevice
            {
                Details =
                {
                    SAPIObjectId = x.id,
                    SerialNumber = x.serialNumber,
                    DepartmentId = x.department.id,
                    DepartmentName = x.department.description,
                    SystemId = x.system.id,
                    SystemName = x.system.description,
                    Building = x.building,
                    Floor = x.floor,
                    Room = x.room,
                    LocationNotes = x.locationNotes,
                    CustomerCostCenter = x.costCenter,
                    IpAddress = x.ipAddress,
                    StickerId = x.stickerId,
                    AddedNewlyToContract = x.addedNewlyToContract,
                    ModelName = x.modelName,
                    VerifiedUntilDate = x.verifiedUntilDate.ToNullableDateTime(),
                    AssetNumber = x.assetNumber,
                    AlternateAssetId = x.altAssetNumber,
                    LastMaintenanceDate = x.lastMaintenance.ToNullableDateTime(),
                    LastMaintenanceTechnician = x.lastMaintenanceTech,
                    PurchaseDate = x.purchaseDate.ToNullableDateTime(),
                    InstallDate = x.installDate.ToNullableDateTime(),
                    WarrantyStartDate = x.warrantyStart.ToNullableDateTime(),
                    WarrantyEndDate = x.warrantyEnd.ToNullableDateTime(),
                    OutOfServiceDate = x.outOfService.ToNullableDateTime(),
                    LegalForTrade = !string.IsNullOrEmpty(x.legalForTrade) && x.legalForTrade.Equals(TrueFlag),
                    LegalForTradeNumber = x.legalForTradeCodes,
                    SoftwareVersion = x.softwareVersion,
                    IsSealBroken = x.isSealBroken.Equals(TrueFlag),
                    ReferenceProductId = x.refProductId,
                    ReferenceProductDescription = x.refProductDescription,
                    SpecialEnvironmentFactor = x.environmentalFactors.Equals(TrueFlag),
                    EnvironmentalCode = x.environmentalFactorCodes,
                    ManufacturerName = x.manufacturer,
                    ServiceNote1 = x.serviceNote1,
                    ServiceNote2 = x.serviceNote2,
                    ServiceNote3 = x.serviceNote3,
                    IBaseNote1 = x.baseNote1,
                    IBaseNote2 = x.baseNote2,
                    IBaseNote3 = x.baseNote3,
                    ContractCoverage = ReferenceData.Instance.ContractCoverages.FirstOrDefault(y => y.Code.Equals(x.contractCoverage, StringComparison.CurrentCultureIgnoreCase)),
                    ConfigurationNotes = x.configurationNotes,
                    ServiceHierarchyId = x.serviceHierarchyId,
                    ServiceHierarchy = ReferenceData.Instance.ServiceHierarchies.FirstOrDefault(y => y.SapId == x.serviceHierarchyId),
                    ServiceHistory = x.serviceHistory,
                    SystemNote1 = x.system.note1,
                    SystemNote2 = x.system.note2,
                    SystemNote3 = x.system.note3,
                    DepartmentNote1 = x.department.note1,
                    DepartmentNote2 = x.department.note2,
                    DepartmentNote3 = x.department.note3,
                    ApplySystemChanges = !string.IsNullOrEmpty(x.applySystemChanges) && x.applySystemChanges.Equals(TrueFlag),
                    HazardFound = x.hazardFound

                },
                StatusNotes = x.deviceRepairNote,
                StatusCode = string.IsNullOrEmpty(x.serviceStatus) ? "DS0012" : x.serviceStatus,
                Serviced = new Func<bool>(() =>
                {
                    // Devices from an initial assignment never count as serviced.
                    if (initialData) return false;

                    // A serviced attribute on the iObject itself takes priority over the
                    // servicedObjects references below.
                    if (!string.IsNullOrEmpty(x.serviced)) // Device exists on CSA and serviced attribute is present
                    {
                        return x.serviced.Equals(TrueFlag);
                    }

                    // Otherwise the device is serviced only when the first reference with its
                    // serial says Y. With references {A, ""} and {A, "Y"}, Exists finds the
                    // second, but FirstOrDefault returns the first, so the result is false. The
                    // lambda is invoked immediately, so the value is computed once, when the
                    // device is created.
                    return sst.csa_detail.servicedObjects.iObjectReference.Exists(y => y.@ref == x.serialNumber && !string.IsNullOrEmpty(y.serviced)) // Added after creating CSA xml
                        && sst.csa_detail.servicedObjects.iObjectReference.FirstOrDefault(y => y.@ref == x.serialNumber).serviced.Equals(TrueFlag);
                })(),
                Updated = (x.updated != null && x.updated.Equals(TrueFlag)),
                AddedNewlyToCSA = (x.addedNewlyToCSA != null && x.addedNewlyToCSA.Equals(TrueFlag)),
                Contracts = new ObservableCollection<ContractData>()
            });
        }

        /// <summary>
        /// DateTime.Parse uses the current culture. A time-only value such as "01:30" gives today's
        /// date at 01:30, and only the time part is written back on save. "n/a" notes become empty,
        /// the reverse of GetBreakFixDetailXml.
        /// </summary>
        private static IEnumerable<BreakFixDetail> GetBreakFixDetails(IEnumerable<CSAServiceItemSstCsa_detailBreak_fix> breakFixDetails, string sstCode)
        {
            return breakFixDetails.Select(x => new BreakFixDetail
            {
                DeviceSerialNumber = x.@ref,
                CauseCode = x.cause,
                ComponentCode = x.component,
                RepairCode = x.repair,
                LaborTime = !string.IsNullOrEmpty(x.labor_time)
                    ? DateTime.Parse(x.labor_time)
                    : null,
                Notes = x.notes == "n/a" ? string.Empty : x.notes,
                SstNumber = sstCode
            });
        }

        /// <summary>
        /// Every serial number read in starts with AddToAssignment true, so GetSparePartsXml writes
        /// it back unless it is later turned off. serialNumbers must not be null here.
        /// </summary>
        private static IEnumerable<SparePart> GetSpareParts(IEnumerable<CSAServiceItemSstCsa_detailPart> spareParts, string sstCode)
        {
            return spareParts.Select(x => new SparePart
            {
                PartNumber = x.id,
                Quantity = Convert.ToInt32(x.quantity),
                Description = x.description,
                DescriptionUpdated = x.descriptionUpdated != null && x.descriptionUpdated.Equals(TrueFlag),
                Location = x.location,
                DeviceSerialNumber = x.reference,
                NeedsReplenished = x.replenish != null && x.replenish.Equals(TrueFlag),
                SstNumber = sstCode,
                CustomerOwned = x.customerOwned,
                IsNLag = x.isNLag,
                SerialNumbers = x.serialNumbers.Select(ConvertToSerializedPart).ToList()
            });
        }

        private static SparePartSerialNumber ConvertToSerializedPart(string s)
        {
            // Read-in serials are editable and included on the next save by default.
            return new SparePartSerialNumber() { SerialNumber = s, AddToAssignment = true, IsReadOnly = false };
        }

        #endregion

        #region Save Confirmation (Public)

        /// <summary>
        /// Always saves with assignAvailableServices false, so no placeholder devices are added and
        /// the confirmation is not changed.
        /// </summary>
        public static Task<string> SaveToXmlAsync(WorkConfirmation confirmation)
        {
            return Task.Run(() => SaveToXml(confirmation));
        }

        /// <summary>
        /// Saves the assignment to xml.
        /// </summary>
        /// <returns>The assignment xml.</returns>
        public static string SaveToXml(WorkConfirmation confirmation, bool assignAvailableServices = false)
        {
            // With assignAvailableServices true, GetSstsXml may add placeholder devices to
            // confirmation.Devices, so the caller's object changes during the save. Errors are
            // logged with the assignment id and rethrown.
            try
            {
                return GetCsaXml(confirmation, assignAvailableServices).Serialize();
            }
            catch(Exception ex)
            {
                WriteError(confirmation.AssignmentId, ex);
                throw;
            }
        }

        #endregion Public Methods

        #region Save Confirmation Functions (Private)

        /// <summary>
        /// Builds a fresh CSA and writes straight into its nested header, contact, signature and
        /// service item objects, so it relies on the CSA constructor creating them. Every flag goes
        /// through TrueFlag or FalseFlag, and every date uses DateTimeFomat, so the builders can
        /// read the result back.
        /// </summary>
        private static CSA GetCsaXml(WorkConfirmation confirmation, bool assignAvailableServices)
        {
            var csa = new CSA();
            csa.assignmentId = confirmation.AssignmentId;
            csa.orderId = confirmation.ServiceOrderId;
            csa.created = confirmation.CreationDate.ToString(DateTimeFomat);
            csa.assignment_header.technician.firstName = confirmation.TechnicianFirstName;
            csa.assignment_header.technician.lastName = confirmation.TechnicianLastName;
            csa.assignment_header.technician.id = confirmation.TechnicianId;
            // A null Type or Status is written as an empty string, which the builders'
            // FirstOrDefault lookups turn back into null.
            csa.assignment_header.type = confirmation.Type != null ? confirmation.Type.Code : string.Empty;
            csa.assignment_header.estArrival = confirmation.ETA.ToString(DateTimeFomat);
            csa.assignment_header.estDuration = confirmation.EstDuration;
            csa.assignment_header.priority = confirmation.Priority;
            csa.assignment_header.internalNotes = confirmation.InternalNotes;
            csa.assignment_header.externalNotes = confirmation.ExternalNotes;
            csa.assignment_header.externalReference = confirmation.ExternalReference;
            csa.assignment_header.contractReference = confirmation.ContractReference;
            csa.assignment_header.problemDescription = confirmation.ProblemDescription;
            csa.assignment_header.salesOrg = confirmation.SalesOrg;
            csa.assignment_header.distributionChannel = confirmation.DistributionChannel;
            csa.assignment_header.division = confirmation.Division;
            csa.assignment_header.status = confirmation.Status != null ? confirmation.Status.Code : string.Empty;
            csa.assignment_header.deleted = confirmation.Deleted ? TrueFlag : FalseFlag;
            // Tri-state: true gives Y, false gives N and null gives an empty string, mirroring the
            // read side.
            csa.assignment_header.complete = confirmation.IsAssignmentComplete.HasValue ? (confirmation.IsAssignmentComplete.Value ? TrueFlag : FalseFlag) : string.Empty;
            csa.assignment_header.contact.contactTitle = confirmation.ContactHonorificTitle;
            csa.assignment_header.contact.contactId = confirmation.ContactId;
            csa.assignment_header.contact.firstName = confirmation.ContactFirstName;
            csa.assignment_header.contact.lastName = confirmation.ContactLastName;
            csa.assignment_header.contact.title = confirmation.ContactTitle;
            // Empty phone and email become null, while fax is written as it stands.
            csa.assignment_header.contact.phone = string.IsNullOrEmpty(confirmation.ContactPhone) ? null : confirmation.ContactPhone;
            csa.assignment_header.contact.fax = confirmation.ContactFax;
            csa.assignment_header.contact.email = string.IsNullOrEmpty(confirmation.ContactEmail) ? null : confirmation.ContactEmail;
            csa.assignment_header.contact.updated = confirmation.ContactUpdated ? TrueFlag : FalseFlag;
            csa.assignment_header.contact.language = confirmation.CustomerLanguage;
            csa.assignment_header.contact.contactLanguage = confirmation.ContactLanguage;

            CSAAssignment_headerContactGender contactGenderValue;
            if (!string.IsNullOrWhiteSpace(confirmation.ContactGender))
            {
                // Enum.TryParse is case sensitive by default and leaves the enum's default value
                // on failure; that value is still assigned. A non-empty text that is not a member
                // therefore does not come back as null.
                Enum.TryParse(confirmation.ContactGender, out contactGenderValue);
                csa.assignment_header.contact.gender = contactGenderValue;
            }
            else
            {
                csa.assignment_header.contact.gender = null;
            }
            // When the confirmation has no functions, the list is left as the new CSA created it.
            if (confirmation.ContactFunctions != null && confirmation.ContactFunctions.Any())
            {
                csa.assignment_header.contact.functions = new List<CSAAssignment_headerContactFunction>();
                csa.assignment_header.contact.functions.Clear();

                var contactFuncValue = contactFunctionType.Item;
                // Always writes all five functions, Item to Item4, each assigned if "Item" plus a
                // stored value equals its name. For example, ContactFunctions "" and "2" mark Item
                // and Item2 as assigned.
                csa.assignment_header.contact.functions.Add(new CSAAssignment_headerContactFunction { Value = contactFuncValue, assigned = confirmation.ContactFunctions.FirstOrDefault(x => "Item" + x == contactFuncValue.ToString()) != null });
                contactFuncValue = contactFunctionType.Item1;
                csa.assignment_header.contact.functions.Add(new CSAAssignment_headerContactFunction { Value = contactFuncValue, assigned = confirmation.ContactFunctions.FirstOrDefault(x => "Item" + x == contactFuncValue.ToString()) != null });
                contactFuncValue = contactFunctionType.Item2;
                csa.assignment_header.contact.functions.Add(new CSAAssignment_headerContactFunction { Value = contactFuncValue, assigned = confirmation.ContactFunctions.FirstOrDefault(x => "Item" + x == contactFuncValue.ToString()) != null });
                contactFuncValue = contactFunctionType.Item3;
                csa.assignment_header.contact.functions.Add(new CSAAssignment_headerContactFunction { Value = contactFuncValue, assigned = confirmation.ContactFunctions.FirstOrDefault(x => "Item" + x == contactFuncValue.ToString()) != null });
                contactFuncValue = contactFunctionType.Item4;
                csa.assignment_header.contact.functions.Add(new CSAAssignment_headerContactFunction { Value = contactFuncValue, assigned = confirmation.ContactFunctions.FirstOrDefault(x => "Item" + x == contactFuncValue.ToString()) != null });
            }
            csa.assignment_header.contact.workAddressId = confirmation.WorkAddressId;

            // Add Customers
            csa.assignment_header.customers.Add(GetCustomerXml(confirmation.ShipToCustomer, ShipCustomer));
            csa.assignment_header.customers.Add(GetCustomerXml(confirmation.SoldToCustomer, SoldCustomer));

            // The four work times are written with the same pattern that the builders read back
            // with ToDateTime.
            csa.csa_header.travelStart = confirmation.TravelStartTime.ToString(DateTimeFomat);
            csa.csa_header.travelEnd = confirmation.TravelEndTime.ToString(DateTimeFomat);
            csa.csa_header.workStart = confirmation.ServiceStartDate.ToString(DateTimeFomat);
            csa.csa_header.workEnd = confirmation.ServiceEndDate.ToString(DateTimeFomat); ;
            // Whole seconds, the reverse of new TimeSpan(0, 0, n): 1 h 30 min gives 5400.
            // Convert.ToInt32 rounds to the nearest value and throws OverflowException beyond
            // int.MaxValue seconds.
            csa.csa_header.duration = Convert.ToInt32(confirmation.Duration.TotalSeconds);
            csa.csa_header.waitTime = Convert.ToInt32(confirmation.WaitTime.TotalSeconds);
            csa.csa_header.estimatedReturnTravel = Convert.ToInt32(confirmation.EstimatedReturnTravelDuration.TotalSeconds);
            csa.csa_header.hdtt = confirmation.HeavyDutyTestTruck ? TrueFlag : FalseFlag;
            csa.csa_header.hdttId = confirmation.HeavyDutyTestTruckId;

            // Serials of devices with a hazard, joined with ", ", for example "A1, B2"; the result
            // is empty when there are none.
            var hazardousDevices = confirmation.Devices.Where(x => x.Details.HazardFound).Select(x => x.Details.SerialNumber);
            csa.csa_header.hazardousDevices = String.Join(", ", hazardousDevices);

            // Rounds to two decimals by formatting and parsing in the current culture. In en-US,
            // 1234.567 becomes "1,234.57", and double.Parse accepts the group separator by
            // default, so the result is 1234.57.
            csa.csa_header.travel_expense = double.Parse(confirmation.TravelExpense.ToString("N2"));
            csa.csa_header.requestedNewAssignment = (confirmation.RequestedNewAssignment != null) ? ((bool)confirmation.RequestedNewAssignment ? TrueFlag : FalseFlag) : string.Empty;
            csa.csa_header.techsignature.required = confirmation.IsTechnicianSignatureRequired ? TrueFlag : FalseFlag;
            csa.csa_header.techsignature.timestamp = confirmation.TechnicianSignatureTime.ToString(DateTimeFomat);
            csa.csa_header.signature.required = confirmation.IsCustomerSignatureRequired ? TrueFlag : FalseFlag;
            csa.csa_header.signature_reason = confirmation.CustomerSignatureReason != null ? confirmation.CustomerSignatureReason.Code : string.Empty;
            csa.csa_header.signature.fullname = string.IsNullOrEmpty(confirmation.CustomerSignatureName) ? string.Empty : confirmation.CustomerSignatureName;
            // An empty timestamp is written when there is no signature time, so the reader's
            // ToNullableDateTime gives null again.
            csa.csa_header.signature.timestamp = confirmation.CustomerSignatureTime.HasValue ? confirmation.CustomerSignatureTime.ToString(DateTimeFomat) : string.Empty;
            csa.serviceItem.itemId = confirmation.ServiceItemsId;
            csa.serviceItem.bundleCode = confirmation.BundleNumber;
            csa.serviceItem.sst.AddRange(GetSstsXml(confirmation, assignAvailableServices));
            // The item's net value is the sum of its sst net values, so it must be computed after
            // the ssts are added.
            csa.serviceItem.netValue = csa.serviceItem.sst.Sum(x => x.netValue);

            // Y when any sst of an hourly sub type has at least one iObject marked serviced.
            // GetIObjectsXml always writes Y or N there, so Equals never sees null.
            csa.csa_header.hourlySSTServiced = csa.serviceItem.sst.Any(sst =>
            {
                var subtype = ReferenceData.Instance.ServiceSubTypes.FirstOrDefault(type => type.Code == sst.code);
                return subtype != null && subtype.Hourly && sst.iObjects.Any(o => o.serviced.Equals(TrueFlag));
            }) ? TrueFlag : FalseFlag;

            var verificationDataObj = new CSADevice_verification();
            // Only devices with an action name other than "No Action Taken" get a verification
            // entry. Date options come first, then string options; option types of any other kind
            // are not written.
            confirmation.Devices
                .Where(d =>!string.IsNullOrEmpty(d.LegalVerification.LegalVerificationActionName) && d.LegalVerification.LegalVerificationActionName != "No Action Taken")
                .ForEach(d =>
                {
                    verificationDataObj = new CSADevice_verification();
                    verificationDataObj.actionOptions = new List<CSADevice_verificationActionOption>();

                    d.LegalVerification.LegalVerificationActionOptions?
                        .OfType<LegalVerificationActionOptionTypeDateViewModel>()
                        .ForEach(o => verificationDataObj.actionOptions.Add(new CSADevice_verificationActionOption { name = o.Name, type = o.DataType, value = o.Value?.ToString(DateTimeFomat) }));

                    d.LegalVerification.LegalVerificationActionOptions?
                        .OfType<LegalVerificationActionOptionTypeStringViewModel>()
                        .ForEach(o => verificationDataObj.actionOptions.Add(new CSADevice_verificationActionOption { name = o.Name, type = o.DataType, value = o.Value }));

                    csa.verification_details.Add(new CSADevice_verification { serialNumber = d.Details.SerialNumber, actionName = d.LegalVerification.LegalVerificationActionName, actionOptions = verificationDataObj.actionOptions });
                });

            return csa;
        }

        private static CSAAssignment_headerCustomer GetCustomerXml(CustomerDetails customerDetails, string customerType)
        {
            // A null customer gives null rather than an element with only a type.
            if (customerDetails != null)
            {
                var customerXml = customerDetails.ToCsaCustomer();
                customerXml.type = customerType;
                return customerXml;
            }
            return null;
        }

        /// <summary>
        /// First flattens each device into one copy per service, carrying that service's code, line
        /// item, status and notes. Then it emits one sst per current service, holding the copies
        /// whose code and line item both match. With assignAvailableServices, services without
        /// devices get placeholder devices so every sst has an iObject.
        /// </summary>
        private static IEnumerable<CSAServiceItemSst> GetSstsXml(WorkConfirmation confirmation, bool assignAvailableServices)
        {
            var devices = confirmation.Devices;
            var updatedDevices = new List<ServicedDevice>();
            devices.ForEach(d =>
            {
                d.Services.ForEach(s =>
                {
                    // Spare parts and BreakFixDetail are assigned by reference, so all copies of
                    // one device share the same parts list.
                    var device = d.ToNewServicedDevice();
                    device.Updated = d.Updated;
                    device.SpareParts = d.SpareParts;
                    device.BreakFixDetail = d.BreakFixDetail;
                    // Status is read without a null check, so every service must have one when
                    // saving.
                    device.Serviced = s.Status.IsServiced;
                    device.ServiceCode = s.Code;
                    device.ServiceLineItem = s.LineItemId;
                    device.StatusCode = s.Status.SAPZCode;
                    device.StatusNotes = s.ExternalNotes;
                    device.AddedNewlyToCSA = d.AddedNewlyToCSA;
                    // Only a contract for this exact code and line item is carried over, so each
                    // copy holds at most one contract.
                    var availableContractData = d.Contracts.FirstOrDefault(t => t.Service.Code == s.Code && t.Service.LineItemId == s.LineItemId);

                    if (availableContractData != null)
                    {
                        device.Contracts.Add(availableContractData);
                    }

                    updatedDevices.Add(device);
                });
            });

            var currentServices = confirmation.CurrentServices;
            // With no current services and assignAvailableServices set, every available service is
            // saved instead.
            if (!currentServices.Any() && assignAvailableServices)
            {
                currentServices = confirmation.AvailableServices;
            }

            // Each available service missing from currentServices gets a placeholder device in
            // confirmation.Devices, which changes the caller's object. updatedDevices was built
            // above, so these placeholders are not part of it.
            if (assignAvailableServices && confirmation.CurrentServices.Count() != confirmation.AvailableServices.Count())
            {
                confirmation.AvailableServices.ForEach(x =>
                {
                    if (currentServices.FirstOrDefault(g => x.Code == g.Code) == null)
                    {
                        var tempDevice = CreateTempDevice();
                        tempDevice.Services.Add(x);
                        confirmation.Devices.Add(tempDevice);
                    }
                });
            }

            var currentSsts = new List<CSAServiceItemSst>();
            var sstSN = new List<Tuple<string, string>>();
            // One sst per current service. Devices are selected by both code and line item, so two
            // services sharing a code stay separate.
            currentServices.ForEach(s =>
            {
                var currentDevices = updatedDevices.Where(d => d.ServiceCode == s.Code && d.ServiceLineItem == s.LineItemId).ToList();
                // A service without devices gets a placeholder only when assigning available
                // services; otherwise its sst is written with no iObjects.
                if (assignAvailableServices && currentDevices.Count == 0)
                {
                    currentDevices.Add(CreateTempDevice());
                }

                // Fallbacks: line item "0", category "0000", and quantity "1" when it is 0.
                // noDevicesServiced is true when the list is empty. netValueSpecified must be true
                // for the XmlSerializer Specified pattern to emit netValue.
                var sst = new CSAServiceItemSst
                {
                    noDevicesServiced = !currentDevices.Any(device => device.Serviced),
                    lineItemId = !string.IsNullOrEmpty(s.LineItemId) ? s.LineItemId : "0",
                    addedAsPostPaid = s.AddedAsPostPaid,
                    netValue = (decimal)s.NetValue,
                    netValueSpecified = true,
                    code = s.Code,
                    category = s.Category != null ? s.Category.Code : "0000",
                    quantity = s.Quantity != 0 ? s.Quantity.ToString(CultureInfo.InvariantCulture) : "1"
                };

                // An empty accounting indicator becomes null rather than an empty value.
                sst.csa_detail.requested_accounting_change = s.RequestedAccountingChange ? TrueFlag : FalseFlag;
                sst.csa_detail.accounting = string.IsNullOrEmpty(s.AccountingIndicator) ? null : s.AccountingIndicator;

                currentDevices.ForEach(d =>
                {
                    var spareParts = d.SpareParts.Where(p => p.SstNumber == s.Code).ToList();
                    // sstSN is shared across all services, so a device's parts for a given code
                    // are written only once. If two line items share code A, only the first sst
                    // for A gets that device's parts.
                    if (spareParts.Any() && sstSN.FirstOrDefault(x => x.Item1 == s.Code && x.Item2 == d.Details?.SerialNumber) == null)
                    {
                        sst.csa_detail.spareParts.AddRange(GetSparePartsXml(spareParts));
                        sstSN.Add(new Tuple<string, string>(s.Code, d.Details?.SerialNumber));
                    }

                    // Written only for break-fix services and only when the device's detail
                    // carries this code; the list is created on first use.
                    if (s.IsBreakFix && d.BreakFixDetail != null && d.BreakFixDetail.SstNumber == s.Code)
                    {
                        if(sst.csa_detail.break_fix_details == null) {
                            sst.csa_detail.break_fix_details = new List<CSAServiceItemSstCsa_detailBreak_fix>();
                        }
                        sst.csa_detail.break_fix_details.Add(GetBreakFixDetailXml(d.BreakFixDetail));
                    }
                });

                sst.iObjects.AddRange(GetIObjectsXml(currentDevices, sst.code));
                // Counts devices whose status is "DS0001", ignoring case, and writes the count as
                // an invariant-culture string.
                sst.csa_detail.servicedObjects.numCompleted = currentDevices.Count(o => o.StatusCode.Equals("DS0001", StringComparison.OrdinalIgnoreCase)).ToString(CultureInfo.InvariantCulture);
                // One reference per device, with serviced as Y or N and a null status written as
                // "DS0001".
                sst.csa_detail.servicedObjects.iObjectReference.AddRange(currentDevices.Select(y => new CSAServiceItemSstCsa_detailServicedObjectsIObjectReference()
                {
                    @ref = y.Details.SerialNumber,
                    serviced = y.Serviced ? TrueFlag : FalseFlag,
                    serviceStatus = y.StatusCode ?? "DS0001"
                }));

                currentSsts.Add(sst);
            });

            return currentSsts;
        }

        /// <summary>
        /// The placeholder has a single-space serial, hierarchy "Z" and status "DS0012", the code
        /// behind ServiceNotStartedStatus. Its empty SAPIObjectId is later written as "0" by
        /// GetIObjectsXml.
        /// </summary>
        private static ServicedDevice CreateTempDevice()
        {
            return new ServicedDevice
            {
                Details = new DeviceDetails
                {
                    SerialNumber = " ",
                    ServiceHierarchyId = "Z"
                },
                StatusCode = "DS0012"
            };
        }

        private static CSAServiceItemSstCsa_detailBreak_fix GetBreakFixDetailXml(BreakFixDetail breakFixDetail)
        {
            // Empty codes are written as "0", a missing labor time as "00:00" and empty notes as
            // "n/a", which GetBreakFixDetails turns back into empty. A LaborTime of 2 h 15 min
            // gives "02:15".
            return new CSAServiceItemSstCsa_detailBreak_fix
            {
                @ref = breakFixDetail.DeviceSerialNumber,
                cause = string.IsNullOrEmpty(breakFixDetail.CauseCode) ? "0" : breakFixDetail.CauseCode,
                component = string.IsNullOrEmpty(breakFixDetail.ComponentCode) ? "0" : breakFixDetail.ComponentCode,
                repair = string.IsNullOrEmpty(breakFixDetail.RepairCode) ? "0" : breakFixDetail.RepairCode,
                labor_time = breakFixDetail.LaborTime == null
                    ? "00:00"
                    : breakFixDetail.LaborTime.Value.ToString(TimeFomat),
                notes = string.IsNullOrEmpty(breakFixDetail.Notes) ? "n/a" : breakFixDetail.Notes
            };
        }

        private static IEnumerable<CSAServiceItemSstCsa_detailPart> GetSparePartsXml(IEnumerable<SparePart> spareParts)
        {
            // A null quantity is written as 0. Only serials with AddToAssignment go out, and a
            // null list gives an empty one. ToList runs the mapping immediately.
            return spareParts.Select(x => new CSAServiceItemSstCsa_detailPart
            {
                id = x.PartNumber,
                quantity = x.Quantity ?? 0,
                description = x.Description,
                descriptionUpdated = x.DescriptionUpdated ? TrueFlag : FalseFlag,
                location = x.Location,
                reference = x.DeviceSerialNumber,
                customerOwned = x.CustomerOwned,
                isNLag = x.IsNLag,
                replenish = x.NeedsReplenished ? TrueFlag : FalseFlag,
                serialNumbers = x.SerialNumbers?.Where(y => y.AddToAssignment).Select(y => y.SerialNumber).ToList() ?? new List<string>()
            }).ToList();
        }

        /// <summary>
        /// The Select is lazy; sst.iObjects.AddRange enumerates it once. Empty ids and reference
        /// product fields become "0", and null notes become empty strings. Dates use the sortable
        /// pattern, and flags are Y or N.
        /// </summary>
        private static IEnumerable<CSAServiceItemSstIObject> GetIObjectsXml(IEnumerable<ServicedDevice> servicedDevices, string sst)
        {
            return servicedDevices.Select(x =>
            {
                var iObject = new CSAServiceItemSstIObject
                {
                    serialNumber = x.Details.SerialNumber,
                    id = string.IsNullOrEmpty(x.Details.SAPIObjectId) ? "0" : x.Details.SAPIObjectId,
                    building = x.Details.Building,
                    floor = x.Details.Floor,
                    room = x.Details.Room,
                    locationNotes = x.Details.LocationNotes,
                    costCenter = x.Details.CustomerCostCenter,
                    ipAddress = x.Details.IpAddress,
                    stickerId = x.Details.StickerId,
                    addedNewlyToContract = x.Details.AddedNewlyToContract,
                    modelName = x.Details.ModelName,
                    verifiedUntilDate = x.Details.VerifiedUntilDate.ToString(DateTimeFomat),
                    assetNumber = x.Details.AssetNumber,
                    altAssetNumber = x.Details.AlternateAssetId,
                    lastMaintenance = x.Details.LastMaintenanceDate.ToString(DateTimeFomat),
                    lastMaintenanceTech = x.Details.LastMaintenanceTechnician,
                    purchaseDate = x.Details.PurchaseDate.ToString(DateTimeFomat),
                    installDate = x.Details.InstallDate.ToString(DateTimeFomat),
                    warrantyStart = x.Details.WarrantyStartDate.ToString(DateTimeFomat),
                    warrantyEnd = x.Details.WarrantyEndDate.ToString(DateTimeFomat),
                    outOfService = x.Details.OutOfServiceDate.ToString(DateTimeFomat),
                    softwareVersion = x.Details.SoftwareVersion,
                    isSealBroken = x.Details.IsSealBroken ? TrueFlag : FalseFlag,
                    refProductId = string.IsNullOrEmpty(x.Details.ReferenceProductId) ? "0" : x.Details.ReferenceProductId,
                    refProductDescription = string.IsNullOrEmpty(x.Details.ReferenceProductDescription) ? "0" : x.Details.ReferenceProductDescription,
                    environmentalFactors = x.Details.SpecialEnvironmentFactor ? TrueFlag : FalseFlag,
                    environmentalFactorCodes = x.Details.EnvironmentalCode,
                    manufacturer = x.Details.ManufacturerName,
                    serviceNote1 = x.Details.ServiceNote1 ?? string.Empty,
                    serviceNote2 = x.Details.ServiceNote2 ?? string.Empty,
                    serviceNote3 = x.Details.ServiceNote3 ?? string.Empty,
                    baseNote1 = x.Details.IBaseNote1 ?? string.Empty,
                    baseNote2 = x.Details.IBaseNote2 ?? string.Empty,
                    baseNote3 = x.Details.IBaseNote3 ?? string.Empty,
                    department =
                    {
                        id = x.Details.DepartmentId,
                        description = x.Details.DepartmentName ?? string.Empty,
                        note1 = x.Details.DepartmentNote1 ?? string.Empty,
                        note2 = x.Details.DepartmentNote2 ?? string.Empty,
                        note3 = x.Details.DepartmentNote3 ?? string.Empty
                    },
                    system =
                    {
                        id = x.Details.SystemId,
                        description = x.Details.SystemName ?? string.Empty,
                        note1 = x.Details.SystemNote1 ?? string.Empty,
                        note2 = x.Details.SystemNote2 ?? string.Empty,
                        note3 = x.Details.SystemNote3 ?? string.Empty,
                    },
                    applySystemChanges = x.Details.ApplySystemChanges ? TrueFlag : FalseFlag,
                    legalForTrade = x.Details.LegalForTrade ? TrueFlag : FalseFlag,
                    legalForTradeCodes = x.Details.LegalForTradeNumber,
                    configurationNotes = x.Details.ConfigurationNotes,
                    deviceRepairNote = x.StatusNotes ?? string.Empty,
                    serviceHierarchyId = x.Details.ServiceHierarchyId,
                    serviceHistory = x.Details.ServiceHistory ?? string.Empty,
                    updated = x.Updated ? TrueFlag : FalseFlag,
                    serviced = x.Serviced ? TrueFlag : FalseFlag,
                    serviceStatus = x.StatusCode,
                    contractCoverage = x.Details.ContractCoverage != null ? x.Details.ContractCoverage.Code : string.Empty,
                    hazardFound = x.Details.HazardFound,
                    addedNewlyToCSA = x.AddedNewlyToCSA ? TrueFlag : FalseFlag
                };

                // Weighing values are written with the invariant culture, so 0.01 never appears as
                // "0,01". A missing readability stays null, while resolution and capacity are
                // always written.
                if (x.Details.WeighingConfiguration != null)
                {
                    var weighingConfiguration = x.Details.WeighingConfiguration;

                    iObject.@class = weighingConfiguration.Class?.Name;
                    iObject.unitofMeasurement = weighingConfiguration.UnitOfMeasure?.Name;

                    var readability = weighingConfiguration.GetFinestReadabilityForCRM();
                    var capacity = weighingConfiguration.GetMaxCapacity();
                    var resolution = weighingConfiguration.GetFinestVerificationForCRM();

                    iObject.readability = !readability.HasValue ? null : readability.Value.ToString(CultureInfo.InvariantCulture.NumberFormat);
                    iObject.resolution = resolution.ToString(CultureInfo.InvariantCulture.NumberFormat);
                    iObject.capacity = capacity.ToString(CultureInfo.InvariantCulture.NumberFormat);
                }

                // Matched by serial with == and by sst code. ChangeType, Month and
                // PriorityOfChange are read without null checks, so a contract needs all three to
                // be saved.
                var contractData = x.Contracts.FirstOrDefault(u => u.SerialNumber == x.Details.SerialNumber && u.Service.Code == sst);
                if (contractData != null)
                {
                    iObject.contractUpdate = new CSAServiceItemSstIObjectContractUpdate
                    {
                        contractChangeType = contractData.ChangeType.Code,
                        frequency = contractData.Frequency.ToString(),
                        nextServiceMonth = contractData.Month.Code,
                        notes = contractData.Notes,
                        priorityOfChange = contractData.PriorityOfChange.Code,
                        id = contractData.ContractId
                    };
                }

                return iObject;
            });
        }

        #endregion
    }
}

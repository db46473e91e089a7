/*
 * Reads a service assignment's CSA XML to build SalesLeadDetails for a lead and to decide whether
 * a customer-owned parts lead should be raised. Both public entry points deserialize the XML, log
 * a FormatException or InvalidOperationException with the assignment id, and then return null or
 * false instead of throwing; other exceptions propagate. GetCustomerOwnedParts serves both paths
 * and calls the spare-part service once per customer-owned part, and the lead check also queries
 * existing sales leads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Logging;
using BELDAVIK.Leads.ViewModel;
using DSMUtilities;
using DSMUtilities.Localization;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;
using ServiceAssignmentSerialization = VALTEMEX.Core.ServiceAssignmentSerialization;
using Microsoft.Practices.ServiceLocation;

namespace BELDAVIK.Leads.Util
{
    public static class LeadParser
    {
        //Get an instance of the logger via ServiceLocator
        private static readonly ILogger Logger = ServiceLocator.Current.GetInstance<ILogger>();

        private const string ShipCustomer = "ship";

        public static SalesLeadDetails LoadFromXml(string assignmentXml, string assignmentId,
            bool loadAdditionalFields = false)
        {
            try
            {
                return ParseDocument(ServiceAssignmentSerialization.CSA.Deserialize(assignmentXml), loadAdditionalFields);
            }
            catch (FormatException e)
            {
                WriteError(assignmentId, e);
            }
            catch (InvalidOperationException e)
            {
                WriteError(assignmentId, e);
            }
            return null;
        }

        private static void WriteError(string assignmentId, Exception ex)
        {
            // The null-conditional call skips logging if Logger is null; the message carries the
            // assignment id, stack trace and exception message.
            Logger?.Error(string.Concat("Service Assignment (ID:", assignmentId, ") Parse Error: ", ex.StackTrace, " - ", ex.Message), ex);
        }

        private static SalesLeadDetails ParseDocument(ServiceAssignmentSerialization.CSA csa,
            bool loadAdditionalFields)
        {
            // The customer whose type is "ship" in any letter case supplies the customer id and
            // address; without one both become empty strings.
            var shipCustomer = csa.assignment_header.customers.FirstOrDefault(x =>
                x.type.ToLowerInvariant().Equals(ShipCustomer));

            // A contact id of "0" is stored as an empty string.
            var details = new SalesLeadDetails
            {
                ContactId = csa.assignment_header.contact.contactId.Equals("0") ? string.Empty : csa.assignment_header.contact.contactId,
                ContactFirstName = csa.assignment_header.contact.firstName,
                ContactLastName = csa.assignment_header.contact.lastName,
                ContactTitle = csa.assignment_header.contact.title,
                ContactEmail = csa.assignment_header.contact.email,
                ContactPhone = csa.assignment_header.contact.phone,
                CustomerId = shipCustomer != null ? shipCustomer.customerId : string.Empty,
                CustomerAddress = shipCustomer != null ? shipCustomer.address : string.Empty
            };
            // Division, order id and spare parts are filled only on request, since the spare parts
            // cost one service call per part.
            if (loadAdditionalFields)
            {
                details.Division = csa.assignment_header.division;
                details.ServiceOrder = csa.orderId;
                details.CustomerSpareParts =
                    GetCustomerOwnedParts(csa).Select(x => new SalesLeadSpareParts
                    {
                        PartNumber = x.id,
                        Description = x.description,
                        Quantity = x.quantity
                    }).ToList();
            }
            return details;
        }

        private static IList<ServiceAssignmentSerialization.CSAServiceItemSstCsa_detailPart> GetCustomerOwnedParts(ServiceAssignmentSerialization.CSA csa)
        {
            // Flattens the spare parts of every sst entry and keeps only those marked
            // customer-owned.
            var parts = csa
                .serviceItem
                .sst
                .SelectMany(s => s.csa_detail.spareParts)
                .Where(sp => sp.customerOwned).ToList();
            var sparePartProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<ISparePartProcess>();
            // Loops over a copy so that removing from parts inside the loop does not break the
            // enumeration. A part is dropped when the service, queried with the current language's
            // two-letter code, returns details with IsNLag set; a null result keeps the part.
            foreach (var sparePart in parts.ToList())
            {
                var spareDetails = sparePartProcess.Call(z => z.GetSparePartByPartNumber(sparePart.id, TranslationFactory.Instance.TranslationSupport.CurrentLanguage.TwoLetterCode));
                if (spareDetails != null && spareDetails.IsNLag)
                {
                    parts.Remove(sparePart);
                }
            }
            return parts;
        }

        /// <summary>
        /// Determines whether a new customer owned parts lead should be generated for the assignment
        /// </summary>
        /// <param name="assignmentId">The assignment identifier.</param>
        /// <param name="csaXml">The CSA XML.</param>
        /// <returns>
        ///   <c>true</c> if new customer owned part lead should be generated; otherwise, <c>false</c>.
        /// </returns>
        public static bool ShouldGenerateCustomerOwnedPartsLead(string assignmentId,
            string csaXml)
        {
            try
            {
                var csa = ServiceAssignmentSerialization.CSA.Deserialize(csaXml);
                var hasCustomerPartsMaterials = GetCustomerOwnedParts(csa).Any();
                // Existing leads are fetched only when parts were found; any lead of type code
                // "COPARTSREPLACEMENT" on this assignment suppresses a new one. Example: two
                // qualifying parts and no such lead give true; the same parts with such a lead
                // give false.
                if (hasCustomerPartsMaterials)
                {
                    var salesLeads = DSMUtilities.Proxy.Current.Factory.CreateProxy<ISalesLeadProcess>()
                         .Call(x => x.GetByAssignmentNumber(assignmentId));
                    if (salesLeads != null && salesLeads.Any(l => l.Type.Code.Equals("COPARTSREPLACEMENT")))
                    {
                        return false;
                    }
                }
                return hasCustomerPartsMaterials;
            }
            catch (FormatException e)
            {
                WriteError(assignmentId, e);
            }
            catch (InvalidOperationException e)
            {
                WriteError(assignmentId, e);
            }
            // Reached only after a logged failure, so a parse or call error never asks for a new
            // lead.
            return false;
        }
    }
}

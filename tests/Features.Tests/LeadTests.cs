/*
 * Tests the sales-lead code against in-memory data fakes. LeadParser reads a serialized assignment
 * into lead details and decides whether a customer-owned-parts lead is still due for an
 * assignment, and a test-sample lead wizard tracks whether an edited lead can be saved. The
 * constructor runs the shared process set-up, resets the fakes and makes the spare-part lookup
 * answer for P-2 only. The Assignment helper builds the one assignment XML used throughout: a
 * sold-to and a ship-to customer, a contact, and three spare parts.
 */
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.Leads.Util;
using BELDAVIK.Leads.ViewModel;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Core.ServiceAssignmentSerialization;
using Xunit;
using DataSalesLead = VALTEMEX.Client.BELDAVIK.Data.Entities.SalesLead;
using DataSalesLeadType = VALTEMEX.Client.BELDAVIK.Data.Entities.SalesLeadType;
using DataSparePart = VALTEMEX.Client.BELDAVIK.Data.Entities.SparePart;
using SalesLeadDetails = VALTEMEX.Client.BELDAVIK.Business.Entities.SalesLeadDetails;
using Tests.Shared;

namespace Features.Tests
{
    public class LeadTests
    {
        public LeadTests()
        {
            TestEnvironment.Ensure();
            // Reset runs before each test registers its own answers, so a lookup set up in one
            // test, such as the sales-lead lookup below, does not carry into the next. The fakes
            // are shared state, and the assembly turns off parallel test runs.
            DataFakes.Reset();
            // P-2 is flagged IsNLag in the spare part catalogue.
            DataFakes.On<ISparePartService>("GetSparePartByPartNumber", args =>
                (string)args[0] == "P-2" ? new DataSparePart { PartNumber = "P-2", IsNLag = true } : null);
        }

        [Fact]
        public void LoadFromXml_reads_the_ship_to_customer_contact_and_customer_owned_parts()
        {
            var details = LeadParser.LoadFromXml(Assignment(), "A-1", loadAdditionalFields: true);

            // The customer whose type is written "Ship" is the one read as ship-to, ahead of the
            // sold-to entry that is listed first.
            Assert.Equal("SHIP-1", details.CustomerId);
            Assert.Equal("1 Dock Road", details.CustomerAddress);
            // The contact id "0" comes back as an empty string.
            Assert.Equal(string.Empty, details.ContactId);
            Assert.Equal("Ana", details.ContactFirstName);
            Assert.Equal("D1", details.Division);
            Assert.Equal("ORDER-7", details.ServiceOrder);
            // P-3 is not customer owned, P-2 is NLag: only P-1 stays.
            Assert.Equal(new[] { "P-1" }, details.CustomerSpareParts.Select(p => p.PartNumber));
            // The quantity is carried over from the part entry.
            Assert.Equal(2, details.CustomerSpareParts.Single().Quantity);
        }

        [Fact]
        public void LoadFromXml_returns_null_for_xml_that_is_no_assignment()
        {
            // XML that is not a CSA gives null rather than an exception, so callers have to check
            // the result.
            Assert.Null(LeadParser.LoadFromXml("<NotACsa />", "A-1"));
        }

        [Fact]
        public void A_parts_lead_is_generated_once_per_assignment()
        {
            // With no sales leads stored for the assignment, a parts lead is due.
            Assert.True(LeadParser.ShouldGenerateCustomerOwnedPartsLead("A-1", Assignment()));

            // From here on, the lead lookup returns one stored COPARTSREPLACEMENT lead for the
            // assignment number asked for, and that must stop a second parts lead.
            DataFakes.On<ISalesLeadService>("GetByAssignmentNumber", args => new List<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ISalesLead>
            {
                new DataSalesLead
                {
                    AssignmentNumber = (string)args[0],
                    Type = new DataSalesLeadType { Code = "COPARTSREPLACEMENT" },
                    SalesLeadXml = new SalesLeadDetails().SerializeToXml()
                }
            });
            Assert.False(LeadParser.ShouldGenerateCustomerOwnedPartsLead("A-1", Assignment()));
        }

        [Fact]
        public void A_stored_test_sample_lead_without_sample_list_opens_for_editing_and_saves_edited_notes()
        {
            // The lead comes from the process proxy registered by the shared set-up. Initialize
            // gives a new lead, whose Details are then replaced.
            var lead = DSMUtilities.Proxy.Current.Factory.CreateProxy<ISalesLeadProcess>().Call(x => x.Initialize());
            lead.Details = new SalesLeadDetails { ContactFirstName = "Ana", ContactLastName = "Field", ContactPhone = "555 0100", Notes = "Two pallets" };

            var wizard = new TestSampleLeadWizardViewModel(lead, editMode: true);
            // The lead is opened for editing without a sample list, and nothing has changed yet,
            // so saving is not allowed.
            Assert.False(wizard.CanSave);

            // Changing the notes alone is enough to allow saving, even without a sample list.
            wizard.TechnicianNotes = "Two pallets, one of them damaged";
            Assert.True(wizard.CanSave);
        }

        private static string Assignment()
        {
            var csa = new CSA { orderId = "ORDER-7" };
            csa.assignment_header.division = "D1";
            csa.assignment_header.contact.contactId = "0";
            csa.assignment_header.contact.firstName = "Ana";
            csa.assignment_header.customers = new List<CSAAssignment_headerCustomer>
            {
                new CSAAssignment_headerCustomer { type = "sold", customerId = "SOLD-1", address = "9 Main Street" },
                new CSAAssignment_headerCustomer { type = "Ship", customerId = "SHIP-1", address = "1 Dock Road" }
            };
            var sst = new CSAServiceItemSst();
            sst.csa_detail.spareParts.Add(new CSAServiceItemSstCsa_detailPart { id = "P-1", quantity = 2, description = "Load cell", customerOwned = true });
            sst.csa_detail.spareParts.Add(new CSAServiceItemSstCsa_detailPart { id = "P-2", quantity = 1, description = "Cable", customerOwned = true });
            sst.csa_detail.spareParts.Add(new CSAServiceItemSstCsa_detailPart { id = "P-3", quantity = 1, description = "Foot", customerOwned = false });
            csa.serviceItem.sst.Add(sst);

            // Returned as a string because LoadFromXml and ShouldGenerateCustomerOwnedPartsLead
            // both take assignment XML.
            return csa.Serialize();
        }
    }
}

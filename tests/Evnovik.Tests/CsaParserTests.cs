/*
 * Round-trips a service assignment through CsaParser. A CSA object is built and serialized,
 * GetAssignmentDataFromXml reads it into a work confirmation, two fields are edited, and SaveToXml
 * writes the confirmation back to XML that CSA.Deserialize reads again. The test checks that the
 * edited fields change while untouched ones survive, such as the technician and the customer list
 * with its order. The constructor runs the shared set-up first.
 */
using System.Linq;
using BELDAVIK.EVNOVIK.Parsing;
using VALTEMEX.Core.ServiceAssignmentSerialization;
using Xunit;

namespace Evnovik.Tests
{
    public class CsaParserTests
    {
        public CsaParserTests()
        {
            TestEnvironment.Ensure();
        }

        [Fact]
        public void AssignmentXml_IsReadIntoAConfirmationAndSavedBackWithTheTechniciansChanges()
        {
            // The header, technician, contact and customer list are used without being created
            // here, so the CSA constructor has to supply them.
            var csa = new CSA { assignmentId = "4711", orderId = "SO-9", created = "2026-12-01T08:00:00" };
            var header = csa.assignment_header;
            header.type = "Z530";
            header.status = "N";
            header.deleted = "N";
            header.estArrival = "2026-12-14T09:00:00";
            header.estDuration = 90;
            header.salesOrg = "1000";
            header.distributionChannel = "10";
            header.externalNotes = "Check the floor scale";
            header.technician.id = "T01";
            header.technician.firstName = "Ana";
            header.technician.lastName = "Field";
            header.contact.firstName = "Bo";
            header.contact.lastName = "Buyer";
            header.contact.email = "bo@acme.example";
            header.contact.language = "ENU";
            header.contact.updated = "N";
            // The two customers are told apart by type: the ship entry must land in ShipToCustomer
            // and the sold entry in SoldToCustomer.
            header.customers.Add(new CSAAssignment_headerCustomer { type = "ship", customerId = "0004711", name = "Acme Foods", address = "1 Main St", city = "Columbus", updated = "N" });
            header.customers.Add(new CSAAssignment_headerCustomer { type = "sold", customerId = "0000042", name = "Acme Holding", address = "2 Side St", city = "Dayton", updated = "N" });
            csa.serviceItem.itemId = "10";

            // GetAssignmentDataFromXml returns a task, and the test waits on it through Result.
            var confirmation = CsaParser.GetAssignmentDataFromXml(csa.Serialize()).Result;

            Assert.Equal("4711", confirmation.AssignmentId);
            Assert.Equal("Bo", confirmation.ContactFirstName);
            Assert.Equal("0004711", confirmation.ShipToCustomer.CustomerLocationNumber);
            Assert.Equal("0000042", confirmation.SoldToCustomer.CustomerLocationNumber);

            // The technician's changes.
            confirmation.ContactFirstName = "Bob";
            confirmation.ExternalNotes = "Floor scale calibrated";

            // The saved XML is deserialized rather than compared as text, so differences in
            // formatting or attribute order don't matter.
            var saved = CSA.Deserialize(CsaParser.SaveToXml(confirmation));

            Assert.Equal("4711", saved.assignmentId);
            Assert.Equal("Bob", saved.assignment_header.contact.firstName);
            Assert.Equal("Floor scale calibrated", saved.assignment_header.externalNotes);
            Assert.Equal("T01", saved.assignment_header.technician.id);
            // The customers come back in the order they were added, ship-to first and then
            // sold-to.
            Assert.Equal(new[] { "0004711", "0000042" }, saved.assignment_header.customers.Select(c => c.customerId).ToArray());
        }
    }
}

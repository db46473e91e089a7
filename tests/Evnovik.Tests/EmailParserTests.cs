/*
 * Round-trips a work-confirmation email through EmailParser. GetEmailString turns the recipients,
 * subject, body, assignment identifiers and chosen attachments into an XML string.
 * GetWorkConfirmationEmail then reads that string back against the assignment's full attachment
 * list. Attachments wrap in-memory fakes of the stored attachment interface, each with a system
 * name, a display name and a path. The assertions show that only the attachments named in the
 * string come back, even though a third candidate is offered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.EVNOVIK.Model;
using BELDAVIK.EVNOVIK.Parsing;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using Xunit;
using Tests.Shared;

namespace Evnovik.Tests
{
    public class EmailParserTests
    {
        public EmailParserTests()
        {
            TestEnvironment.Ensure();
        }

        [Fact]
        public void WorkConfirmationEmail_RoundTripsWithRecipientsAndAttachments()
        {
            // A user-added attachment: its display name differs from the name it is stored under.
            var report = NewAttachment("SCSA_4711_T01_01.pdf", "SCSA_4711_T01_01.pdf", "/tmp/a.pdf");
            var photo = NewAttachment("NATT_4711_T01_02.jpg", "scale.jpg", "/tmp/b.jpg");
            var other = NewAttachment("NATT_4711_T01_03.jpg", "other.jpg", "/tmp/c.jpg");
            var parser = new EmailParser();

            // As CompletionStepViewModel.PrepareEmail calls it: the technician's own address (Bcc) goes as "from".
            var xml = parser.GetEmailString("id-1", "customer@example.com", "Service report", "See attached.", "ana.field@example.com",
                "4711", "SO-9", "1000", "10", new List<Attachment> { report, photo });

            // The third attachment is offered here but was never put in the email string, so it
            // must be left out of the result.
            var email = parser.GetWorkConfirmationEmail(xml, new[] { report, photo, other });

            Assert.Equal("customer@example.com", email.To);
            Assert.Equal("ana.field@example.com", email.Bcc);
            Assert.Equal("Service report", email.Subject);
            Assert.Equal("See attached.", email.Body);
            // The arrays are compared element by element, so the order of the attachments counts
            // too.
            Assert.Equal(new[] { report, photo }, email.Attachments.ToArray());
        }

        /// <summary>An attachment as the assignment's stored attachment gives it.</summary>
        private static Attachment NewAttachment(string systemName, string name, string path)
        {
            // The dictionary keys are the getter method names of the properties, and only these
            // three getters are given answers.
            return new Attachment(DataFakes.Fake<IAssignmentAttachment>(new Dictionary<string, Func<object[], object>>
            {
                { "get_SystemName", a => systemName },
                { "get_Name", a => name },
                { "get_FilePath", a => path }
            }));
        }
    }
}

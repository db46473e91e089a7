/*
 * Exercises the DSM server services, each resolved from a TestContainer. The tests seed rows in
 * the container's Settings and EventLogs tables and read back what the services wrote or how often
 * they were called. Tests that go through WCF wrap the container in Hosting, which hosts the named
 * contract on loopback and calls it with a validation token. The other tests resolve the service,
 * or a mapper, directly. Token lifetimes are shortened by registering ShortLivedTokens as the
 * default IValidationTokenConfiguration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Castle.MicroKernel.Registration;
using DSMApplication.Service.Mappings;
using DSMApplication.Service.V1;
using DSMApplication.Service.V1.Contract;
using DSMApplication.Service.V1.DataAccess;
using DSMApplication.Service.V1.DataAccess.Entities;
using Device = DSMApplication.Service.V1.Models.Device;
using ServiceTools = DSMApplication.Service.V1.Models.ServiceTools;
using PRIRONOR.TD.Contracts.Counters;
using PRIRONOR.TD.Contracts.Counters.Faults;
using PRIRONOR.TD.Contracts.Documents;
using PRIRONOR.TD.Contracts.EventLog;
using PRIRONOR.TD.Contracts.Tokens;
using VALTEMEX.Core;
using ServerContracts = VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using Xunit;

namespace DsmService.Tests
{
    public class DsmServiceTests
    {
        /// <summary>
        /// A counter row as the counter service finds it: the DocGenerator application, Key1
        /// "Counter", the counter name in Key2, and the current value as text.
        /// </summary>
        private static ApplicationSetting Counter(string name, string value) => new ApplicationSetting
        {
            Application = "DocGenerator", Key1 = "Counter", Key2 = name, Value = value, LastUpdateTimeUtc = DateTime.UtcNow
        };

        [Fact]
        public void Counter_service_leases_by_the_default_and_the_flv_algorithm()
        {
            using (var c = new TestContainer())
            {
                // Report holds 41, so its next lease gives 42.
                c.Settings.Rows.Add(Counter("Report", "41"));
                // Kept in a local so its Value can be read after the lease is accepted.
                var flvRow = Counter("FLV-Conform", "999");
                c.Settings.Rows.Add(flvRow);
                var service = c.Resolve<ICounterService>();

                // DEFAULT counts up to 999 and wraps; FLV counts up to 9999.
                Assert.Equal(42, service.LeaseCounterValue("DocGenerator", "Report", true).CounterValue);
                // At 999 the two algorithms part ways; FLV must lease 1000 rather than wrap.
                var flv = service.LeaseCounterValue("DocGenerator", "FLV-Conform", true);
                Assert.Equal(1000, flv.CounterValue);

                // Accepting by lease id writes the leased value back into the same row, as the
                // string "1000".
                service.AcceptLease(flv.LeaseId);
                Assert.Equal("1000", flvRow.Value);
            }
        }

        [Fact]
        public void Accepting_an_unknown_lease_gives_the_lease_not_found_fault()
        {
            using (var c = new TestContainer())
            {
                var leaseId = Guid.NewGuid();

                // A new Guid was never leased, so AcceptLease has nothing to find.
                var fault = Assert.Throws<FaultException<LeaseNotFoundFault>>(() => c.Resolve<ICounterService>().AcceptLease(leaseId));
                Assert.Equal(leaseId, fault.Detail.LeaseId);
            }
        }

        [Fact]
        public void Spare_parts_in_location_come_through_the_server_message_with_their_quantity()
        {
            // 5 unrestricted and 2 reserved; the message must report 3 as the quantity, the first
            // less the second.
            var part = new ServerContracts.SparePartInLocation { PartNumber = "000123", UnrestrictedQty = 5, ReservedQty = 2 };

            // CompressedMessage followed by DecompressData round-trips the list through its
            // compressed form.
            var received = new ServerContracts.CompressedMessage<IEnumerable<ServerContracts.SparePartInLocation>>(new[] { part }).DecompressData().Single();

            Assert.Equal("000123", received.PartNumber);
            Assert.Equal(3, received.Quantity);
        }

        [Fact]
        public void A_contact_change_comes_through_the_server_message_with_its_functions()
        {
            // The nested Functions list checks that collections inside a contact survive
            // compression too.
            var change = new ServerContracts.ContactChange { ContactID = "C1", Functions = new List<ServerContracts.ContactFunction> { new ServerContracts.ContactFunction { Code = "BUY" } } };

            var received = new ServerContracts.CompressedMessage<IList<ServerContracts.ContactChange>>(new[] { change }).DecompressData().Single();

            Assert.Equal("C1", received.ContactID);
            Assert.Equal("BUY", Assert.Single(received.Functions).Code);
        }

        [Fact]
        public void Counter_service_refuses_an_invalid_token_before_any_work()
        {
            using (var c = new TestContainer())
            using (var host = new Hosting(c, typeof(ICounterService)))
            {
                c.Settings.Rows.Add(Counter("Report", "41"));

                // "forged" was never issued. ThrowsAny accepts any FaultException subtype, since
                // only the refusal matters.
                Assert.ThrowsAny<FaultException>(() =>
                    host.Call<ICounterService, CounterLeaseResult>("forged", s => s.LeaseCounterValue("DocGenerator", "Report", true)));
                // Zero calls to Settings shows the token check happens before the counter service
                // does any work.
                Assert.Equal(0, c.Settings.Calls);
            }
        }

        [Fact]
        public void A_service_to_start_is_hosted_on_loopback_and_a_client_call_reaches_it()
        {
            using (var c = new TestContainer())
            using (var host = new Hosting(c, typeof(ICounterService)))
            {
                c.Settings.Rows.Add(Counter("Report", "41"));
                // Issued for TECH01 and passed with the call below, so the call gets past the
                // token check.
                var token = c.Resolve<IValidationTokenStore>().IssueToken("TECH01").Value;

                var lease = host.Call<ICounterService, CounterLeaseResult>(token, s => s.LeaseCounterValue("DocGenerator", "Report", true));

                Assert.Equal(42, lease.CounterValue);
                // Only the scheme and the loopback host are checked, not the port.
                Assert.StartsWith("http://127.0.0.1:", host.Address.ToString());
            }
        }

        [Fact]
        public void A_logged_event_reaches_the_event_log_insert()
        {
            using (var c = new TestContainer())
            using (var host = new Hosting(c, typeof(IEventLogService)))
            {
                var token = c.Resolve<IValidationTokenStore>().IssueToken("TECH01").Value;

                // Call needs a result type, so the delegate returns null after logging.
                host.Call<IEventLogService, object>(token, s =>
                {
                    s.Log(new PRIRONOR.TD.Contracts.EventLog.EventLogRequest { Type = "Login", EventData = "{}" });
                    return null;
                });

                var row = c.EventLogs.Rows.Single();
                // The request names no source, so TECH01 here comes from the token the call
                // carried.
                Assert.Equal("TECH01", row.Source);
                Assert.Equal("Login", row.Type);
                Assert.NotEqual(default(DateTime), row.UtcDateStamp);
            }
        }

        [Fact]
        public void An_issued_token_validates_and_an_expired_one_reports_expired()
        {
            // One second of lifetime with a zero threshold: a fresh token is Valid, not Expiring,
            // and runs out during the test.
            var shortLived = new ShortLivedTokens(TimeSpan.FromSeconds(1), TimeSpan.Zero);
            // IsDefault makes this instance win over any other IValidationTokenConfiguration
            // registered in the container.
            using (var c = new TestContainer(Component.For<IValidationTokenConfiguration>().Instance(shortLived).IsDefault()))
            {
                var service = c.Resolve<IValidationTokenService>();
                var token = c.Resolve<IValidationTokenStore>().IssueToken("TECH01").Value;

                Assert.Equal(TokenValidationResult.Valid, service.Validate(token));
                // Waits the full period plus a 200 ms margin, 1.2 seconds here, before validating
                // again.
                Thread.Sleep(shortLived.TokenExpirationPeriod + TimeSpan.FromMilliseconds(200));
                Assert.Equal(TokenValidationResult.Expired, service.Validate(token));
            }
        }

        [Fact]
        public void A_tools_launch_token_is_accepted_by_IsTokenValid_and_a_wrong_or_old_one_refused()
        {
            using (var c = new TestContainer())
            {
                var service = c.Resolve<IUtilitiesService>();
                // As ServiceToolUtilities.StartServiceTool computes it for the DocGenerator it starts.
                var token = LaunchToken.ComputeToken(DateTime.Now, DSMUtilities.ServiceTools.DocGenerator);

                Assert.True(service.IsTokenValid(ServiceTools.DocGenerator, token));
                // Same moment but computed for MiraCal, so the tool must match.
                Assert.False(service.IsTokenValid(ServiceTools.DocGenerator, LaunchToken.ComputeToken(DateTime.Now, DSMUtilities.ServiceTools.MiraCal)));
                // The right tool ten minutes ago, so only a recent launch time is accepted.
                Assert.False(service.IsTokenValid(ServiceTools.DocGenerator, LaunchToken.ComputeToken(DateTime.Now.AddMinutes(-10), DSMUtilities.ServiceTools.DocGenerator)));
            }
        }

        [Fact]
        public void A_token_in_its_last_hour_is_expiring_and_is_extended()
        {
            // A 30-minute lifetime under a one-hour threshold puts a fresh token inside its last
            // hour at once.
            var halfHour = new ShortLivedTokens(TimeSpan.FromMinutes(30), TimeSpan.FromHours(1));
            using (var c = new TestContainer(Component.For<IValidationTokenConfiguration>().Instance(halfHour).IsDefault()))
            using (var host = new Hosting(c, typeof(IValidationTokenService)))
            {
                var store = c.Resolve<IValidationTokenStore>();
                var token = store.IssueToken("DocGenerator");
                var expires = store.CheckTokenValidTime(token);
                Assert.Equal(TokenValidationResult.Expiring, store.Validate(token));

                // The token is both the call's credential and the one extended. ShortLivedTokens
                // extends by one day, so the new expiry passes the old one.
                var extendedTo = host.Call<IValidationTokenService, DateTime>(token.Value, s => s.ExtendToken(token.Value));

                Assert.True(extendedTo > expires);
            }
        }

        [NotOnMonoFact("Mono's System.ServiceModel.Web has no WebFaultException<T>, which every EasyGenService operation throws")]
        public void An_easygen_session_receives_its_data_keeps_alive_and_completes()
        {
            // The Instance is shared, so the finally block removes both handlers and disposes R1
            // to leave no state for other tests.
            var service = EasyGenService.Instance;
            ReportCompletedEventArgs completed = null;
            // Confirms each created report at once with its own session, so NewReport completes
            // and the data can be fetched.
            EventHandler<ReportCreatedEventArgs> created = (s, e) => e.OnSucces(e.Session);
            EventHandler<ReportCompletedEventArgs> done = (s, e) => completed = e;
            service.ReportCreated += created;
            service.ReportCompleted += done;
            try
            {
                service.NewReport(new EasyGenReportSession
                {
                    ReportId = "R1",
                    ReportType = "Calibration",
                    ReportTitle = "Calibration report",
                    ExcelData = new byte[] { 1, 2, 3 },
                    ReportData = new Dictionary<string, string> { { "Customer", "ACME" } },
                    Devices = new List<Device> { new Device { Id = 7, SerialNumber = "SN7", CustomerId = "C1" } },
                    PrimaryDeviceId = 7
                });

                var data = service.GetReportData("R1");
                // The Excel bytes come back Base64-encoded as the template, and the report data
                // comes back as placeholders.
                Assert.Equal(Convert.ToBase64String(new byte[] { 1, 2, 3 }), data.Template);
                Assert.Equal("ACME", data.Placeholders["Customer"]);

                // Takes a Unix time in milliseconds as text; completion reports it as
                // KeepAliveReceived.
                service.ReceiveKeepAlive("R1", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString());
                // PDF and Excel arrive as Base64 text; the completion event must carry the PDF
                // decoded back to the single byte 9.
                service.CompleteReport("R1", new CompletionData { PdfData = Convert.ToBase64String(new byte[] { 9 }), ExcelData = Convert.ToBase64String(new byte[] { 8 }), Language = "en" });

                Assert.NotNull(completed);
                Assert.Equal("R1", completed.EasyGenReportResponse.ReportId);
                // The serial comes from the device whose Id matches PrimaryDeviceId, 7 here.
                Assert.Equal("SN7", completed.EasyGenReportResponse.PrimaryDeviceSerialnumber);
                Assert.True(completed.EasyGenReportResponse.KeepAliveReceived);
                Assert.Equal(new byte[] { 9 }, completed.EasyGenReportResponse.PdfData);
            }
            finally
            {
                service.ReportCreated -= created;
                service.ReportCompleted -= done;
                service.DisposeReport("R1");
            }
        }

        [Fact]
        public void A_sealed_unprinted_document_is_reported_not_printed_as_the_not_printed_filter_finds_it()
        {
            // The row takes the one status that the NotPrinted filter queries for, so it is
            // exactly what that filter would find.
            var filter = DocumentRepositoryMapper.Map(new QueryCertificateDocumentsRequest { CertficateCodes = new string[0], Status = ServiceDocumentStatuses.NotPrinted });
            var row = new ServiceDocumentQueue
            {
                DocumentStatus = filter.Statuses.Single(), Device = new ServiceDocumentDevice(), Customer = new ServiceDocumentCustomer(), DocumentPaths = new ServiceDocumentPaths()
            };

            // An empty device dictionary is enough, since only the mapped status is checked.
            Assert.Equal(ServiceDocumentStatus.NotPrinted, DocumentRepositoryMapper.Map(row, new Dictionary<int, IReadOnlyCollection<ServiceDocumentDevice>>()).Status);
        }

        [Fact]
        public void A_document_query_for_untransferred_documents_filters_on_transferred()
        {
            // A Transferred of false in the request must come through as false in the repository
            // filter.
            var filter = DocumentRepositoryMapper.Map(new QueryCertificateDocumentsRequest { CertficateCodes = new string[0], Transferred = false });

            Assert.False(filter.Transferred);
        }

        /// <summary>A fact that runs on the .NET Framework and is skipped, with the reason, under Mono.</summary>
        private sealed class NotOnMonoFactAttribute : FactAttribute
        {
            public NotOnMonoFactAttribute(string reason)
            {
                // Mono.Runtime is a type only the Mono runtime defines, so finding it by name
                // detects Mono.
                if (Type.GetType("Mono.Runtime") != null)
                {
                    Skip = reason;
                }
            }
        }

        /// <summary>
        /// Lets each test pick the token lifetime and expiring threshold; extensions always last
        /// one day.
        /// </summary>
        private sealed class ShortLivedTokens : IValidationTokenConfiguration
        {
            public ShortLivedTokens(TimeSpan expiration, TimeSpan threshold)
            {
                TokenExpirationPeriod = expiration;
                TokenExpirationThreshold = threshold;
            }

            public TimeSpan TokenExtensionPeriod => TimeSpan.FromDays(1);

            public TimeSpan TokenExpirationPeriod { get; }

            public TimeSpan TokenExpirationThreshold { get; }
        }
    }
}

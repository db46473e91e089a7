/*
 * Tests ServiceDocumentUploader. The first test writes a master configuration and a PDF, and
 * queues one entry through TestEnvironment.QueueToTransfer. It captures one request with an
 * HttpListener on the gateway port while UploadCompletedDocuments runs. It then checks the
 * request's method, path, headers and zip body, and that the entry was marked transferred and
 * saved. The second test builds an EasyGen manifest for an entry with a device and checks the
 * IObjectID that comes from the fake device data access service. ReadZip unpacks a captured body
 * into name-to-text pairs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using DSMApplication.Service.Utilities;
using DSMServiceDocuments.Configuration;
using DSMServiceDocuments.DocumentTransfer;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using Xunit;

namespace ServiceDocuments.Tests
{
    public class UploadTests
    {
        [Fact]
        public void CompletedDocumentIsZippedWithItsManifestAndPutToTheGateway()
        {
            Directory.CreateDirectory(TestEnvironment.ServiceDocumentsFolder);
            // UPLOADDOC matches the SystemName of the queued entry's document type.
            File.WriteAllText(ServiceDocumentsCommonConstants.CurrentMasterconfigFilePath,
                "<masterconfiguration><servicedocuments><servicedocument id=\"20\" name=\"UPLOADDOC\" title=\"Upload\" servicetool=\"DSM\" version=\"1\" dsmminversion=\"0.0\">" +
                "<configuration><masterfile>m.xml</masterfile><sync>true</sync></configuration></servicedocument></servicedocuments></masterconfiguration>");

            var reportFolder = Path.Combine(TestEnvironment.InstallDirectory, "reports");
            Directory.CreateDirectory(reportFolder);
            var pdfPath = Path.Combine(reportFolder, "DOC-0001.pdf");
            File.WriteAllText(pdfPath, "%PDF-1.4 report");

            // These seeded properties are what the uploader reads. IsCanceled true is expected
            // back as the header text "True".
            var entry = Fake.Of<IServiceDocumentQueue>(null,
                ("DocumentId", "DOC-0001"),
                ("IsCanceled", true),
                ("PdfPath", pdfPath),
                ("DateCreated", new DateTime(2026, 12, 1)),
                ("ServiceProviderNumber", "SP01"),
                ("ServiceDocumentType", Fake.Of<IServiceDocumentType>(null, ("SystemName", "UPLOADDOC"))),
                ("ServiceTool", Fake.Of<IServiceTool>(null, ("Name", "DSM"))));
            // The fake queue process returns this list for GetServiceDocumentQueuesToTransfer.
            TestEnvironment.QueueToTransfer = new List<IServiceDocumentQueue> { entry };

            using (var listener = new HttpListener())
            {
                // The prefix is the root of the gateway's host and port, so requests to any path
                // under it are caught; HttpListener prefixes must end with a slash.
                listener.Prefixes.Add($"http://127.0.0.1:{TestEnvironment.GatewayAddress.Port}/");
                listener.Start();
                // GetContext blocks until a request arrives, so it runs on its own task while the
                // upload runs on the test thread. Only the first request is captured.
                var received = Task.Run(() =>
                {
                    var context = listener.GetContext();
                    var body = new MemoryStream();
                    context.Request.InputStream.CopyTo(body);
                    // The body is copied before the response is closed.
                    var request = (context.Request.HttpMethod, context.Request.Url.AbsolutePath, context.Request.Headers, context.Request.ContentType, Body: body.ToArray());
                    context.Response.StatusCode = 200;
                    context.Response.Close();
                    return request;
                });

                new ServiceDocumentUploader(new ServiceLifeManager(ServiceLifeStyle.Reuse)).UploadCompletedDocuments();

                // The wait is bounded at 30 seconds, so a missing request fails the test instead
                // of hanging it.
                Assert.True(received.Wait(TimeSpan.FromSeconds(30)));
                var (method, path, headers, contentType, body) = received.Result;
                Assert.Equal("PUT", method);
                // The path is the gateway's /gateway/ base followed by "document".
                Assert.Equal("/gateway/document", path);
                Assert.Equal("application/zip", contentType);
                Assert.Equal("DOC-0001", headers["X-DocumentId"]);
                Assert.Equal(TestEnvironment.TechnicianId, headers["X-TechnicianId"]);
                Assert.Equal("True", headers["X-Canceled"]);
                Assert.False(string.IsNullOrEmpty(headers["X-Request-ID"]));
                Assert.False(string.IsNullOrEmpty(headers["X-Correlation-Id"]));

                var entries = ReadZip(body);
                Assert.Equal("%PDF-1.4 report", entries["DOC-0001.pdf"]);
                var manifest = JObject.Parse(entries["DocumentManifest.json"]);
                Assert.Equal("DOC-0001", (string)manifest["DocumentID"]);
                // The first file listed in the manifest has the role "report".
                Assert.Equal("report", (string)manifest["Files"][0]["Role"]);
            }

            // IsTransferred comes from the fake's stored values, so it is true only if the
            // uploader set it through the property setter.
            Assert.True(entry.IsTransferred);
            // The entry was saved through the fake queue process, which appends to
            // SavedQueueEntries.
            Assert.Contains(entry, TestEnvironment.SavedQueueEntries);
        }

        [Fact]
        public void EasyGenManifestCarriesTheIObjectIdsUnderTheKeyOtherDocumentsUse()
        {
            TestEnvironment.Ensure();
            var reportFolder = Path.Combine(TestEnvironment.InstallDirectory, "easygen");
            Directory.CreateDirectory(reportFolder);
            var pdfPath = Path.Combine(reportFolder, "EG-0001.pdf");
            File.WriteAllText(pdfPath, "%PDF-1.4 easygen");
            var device = Fake.Of<IDevice>(null,
                ("SerialNumber", "SN7"),
                ("Customer", Fake.Of<ICustomer>(null, ("CustomerLocationNumber", "C1"), ("Name", "Acme"))),
                ("Model", Fake.Of<IModel>(null, ("Name", "XS205"), ("Manufacturer", Fake.Of<IManufacturer>(null, ("Name", "Maker"))))));
            var entry = Fake.Of<IServiceDocumentQueue>(null,
                ("DocumentId", "EG-0001"),
                ("PdfPath", pdfPath),
                ("PrimaryDevice", device),
                ("ServiceDocumentType", Fake.Of<IServiceDocumentType>(null, ("SystemName", "EG-CHECK"))),
                ("ServiceTool", Fake.Of<IServiceTool>(null, ("Name", "EasyGen"))));

            var manifest = new ServiceDocumentUploader(new ServiceLifeManager(ServiceLifeStyle.Reuse))
                .GenerateEasyGenDocumentManifest(entry, TestEnvironment.TechnicianId);

            // "IO-1" is the single element the fake IDeviceDataAccessService returns for any call.
            Assert.Contains(new KeyValuePair<string, string>("IObjectID", "IO-1"), manifest.Meta.Map);
        }

        /// <summary>
        /// Reads every entry as text into a dictionary, where a repeated entry name keeps its last
        /// content.
        /// </summary>
        private static Dictionary<string, string> ReadZip(byte[] zip)
        {
            var entries = new Dictionary<string, string>();
            using (var stream = new ZipInputStream(new MemoryStream(zip)))
            {
                ZipEntry zipEntry;
                while ((zipEntry = stream.GetNextEntry()) != null)
                {
                    // The StreamReader is left undisposed, because disposing it would close the
                    // ZipInputStream before the next entry is read. ReadToEnd stops at the end of
                    // the current entry.
                    entries[zipEntry.Name] = new StreamReader(stream).ReadToEnd();
                }
            }

            return entries;
        }
    }
}

/*
 * Loads printout definitions from a temp folder that holds five kinds of manifest: V1, V2 and V3
 * manifests under Sti, a legacy configuration under DocGen, and a JSON manifest with its xlsx
 * under EasyGen. It then looks up definition info for queue files by certificate type and by the
 * model version read from each file. The first test checks which package version is chosen, which
 * languages are supported and which certificate store is used. The second checks that a manifest
 * refused by its schema throws on loading. With ignoreFailures, refused manifests are skipped
 * instead of throwing.
 */
using System.IO;
using System.Linq;
using System.Xml.Schema;
using Castle.Windsor;
using PRIRONOR.CertificatePrintouts.MetaInfo;
using PRIRONOR.CertificatePrintouts.MetaInfo.Windsor;
using PRIRONOR.Certificates.Metadata;
using Xunit;

namespace Printouts.Tests
{
    /// <summary>
    /// Job "Printout definitions": manifests are read from a definitions folder and the definition
    /// info for a queue file is found (053 through its installer, 054).
    /// </summary>
    public class PrintoutDefinitionsTests
    {
        [Fact]
        public void Definitions_from_xml_and_json_manifests_are_found_for_queue_files()
        {
            using (var folder = new TestFolder())
            using (var container = new WindsorContainer().InstallPrintoutsMetaData())
            {
                folder.Write("Sti/Cal-Pkg/1.0.3/Manifest.xml", TestData.V2Manifest("Cal-Pkg", "CAL", "2.2.0", "1.2.0", "1.0.3"));
                // Two versions of Cal-Pkg support model 1.2.0, and the lookup below expects the
                // higher one, 1.1.0.
                folder.Write("Sti/Cal-Pkg/1.1.0/Manifest.xml", TestData.V2Manifest("Cal-Pkg", "CAL", "2.2.0", "1.2.0", "1.1.0"));
                folder.Write("Sti/Scan-Pkg/2.0.0/Manifest.xml", TestData.V3Manifest("Scan-Pkg", "SCAN", "3.1.0", "2.0.0"));
                folder.Write("Sti/Old-Pkg/1.0.0/Manifest.xml", TestData.V1Manifest("Old-Pkg", "OLD", "1.0.0", "1.0.0"));
                // The legacy definition is found under the type name 'SR-' plus its name, as the
                // lookup for SR-Balance shows.
                folder.Write("DocGen/Balance/ServiceDocumentConfiguration.xml", TestData.LegacyManifest("Balance", "3.0.0"));
                // An EasyGen definition is found under 'EG-' plus its ShortName, as the lookup for
                // EG-Pump shows.
                folder.Write("EasyGen/Pump/Pump.json", "{ \"FullName\": \"Pump test\", \"ShortName\": \"Pump\", \"FileName\": \"Pump.xlsx\", \"Version\": \"2.0.0\", \"Language\": [ \"ENU\", \"DEU\" ] }");
                // An empty workbook file is enough for the definitions to load here.
                folder.Write("EasyGen/Pump/Pump.xlsx", string.Empty);
                var xmlQueueFile = folder.Write("queue/cal.xml", TestData.XmlCertificate("1.2.0"));
                var jsonQueueFile = folder.Write("queue/pump.json", TestData.JsonCertificate("2.0.0"));
                var v3QueueFile = folder.Write("queue/scan.xml", TestData.XmlCertificate("3.1.0"));

                container.Resolve<ICertPrintoutDefinitionsReader>().LoadDefinitions(folder.Path, true, false);
                var infoProvider = container.Resolve<IPrintoutInfoProvider>();

                // The model version comes from the queue file's content (1.2.0), not from its
                // name.
                var cal = infoProvider.TryFindDefinitionInfo("CAL", xmlQueueFile);
                Assert.NotNull(cal);
                Assert.Equal("1.1.0", cal.Value.PrintoutVersion.ToString());
                Assert.Equal(new[] { CertificateLanguage.ENU, CertificateLanguage.DEU }, cal.Value.SupportedLanguages.ToArray());

                var pump = infoProvider.TryFindDefinitionInfo("EG-Pump", jsonQueueFile);
                Assert.NotNull(pump);
                Assert.Equal("2.0.0", pump.Value.PrintoutVersion.ToString());

                var scan = infoProvider.TryFindDefinitionInfo("SCAN", v3QueueFile);
                Assert.Equal(new[] { CertificateLanguage.FRA }, scan.Value.SupportedLanguages.ToArray());
                // TryFindPrintoutByModel takes the type and model version directly, without a
                // queue file, and the V3 package's manifest is expected to report the Json store.
                Assert.Equal(CertificateStore.Json, container.Resolve<ICertPrintoutDefinitionProvider>().TryFindPrintoutByModel("SCAN", "3.1.0").Manifest.CertificateStore);

                Assert.Equal(new[] { CertificateLanguage.ITA }, infoProvider.TryFindDefinitionInfo("OLD", folder.Write("queue/old.xml", TestData.XmlCertificate("1.0.0"))).Value.SupportedLanguages.ToArray());
                // The legacy definition's languages come out as ENU and PLK, in that order.
                var balance = infoProvider.TryFindDefinitionInfo("SR-Balance", folder.Write("queue/balance.xml", TestData.XmlCertificate("3.0.0")));
                Assert.Equal(new[] { CertificateLanguage.ENU, CertificateLanguage.PLK }, balance.Value.SupportedLanguages.ToArray());

                // No package supports model 5.0.0 of CAL.
                Assert.Null(infoProvider.TryFindDefinitionInfo("CAL", folder.Write("queue/cal5.xml", TestData.XmlCertificate("5.0.0"))));
            }
        }

        [Fact]
        public void A_manifest_its_schema_refuses_is_reported()
        {
            using (var folder = new TestFolder())
            using (var container = new WindsorContainer().InstallPrintoutsMetaData())
            {
                // No EntryAssemblyName: the V2 schema refuses it.
                folder.Write("Bad/1.0.0/Manifest.xml", TestData.V2Manifest("Bad", "BAD", "2.2.0", "1.0.0", "1.0.0", entryAssembly: null));
                var reader = container.Resolve<ICertPrintoutDefinitionsReader>();

                // Without ignoreFailures, the XSD refusal surfaces as the schema exception itself.
                Assert.Throws<XmlSchemaValidationException>(() => reader.LoadDefinitions(folder.Path, true, false));

                // An EasyGen manifest without its version is refused by the JSON schema.
                File.Delete(Path.Combine(folder.Path, "Bad/1.0.0/Manifest.xml"));
                folder.Write("EasyGen/Mix/Mix.json", "{ \"ShortName\": \"Mix\", \"FileName\": \"Mix.xlsx\" }");
                folder.Write("EasyGen/Mix/Mix.xlsx", string.Empty);
                // The JSON schema refusal surfaces as an InvalidOperationException whose message
                // names the missing Version.
                var error = Assert.Throws<System.InvalidOperationException>(() => reader.LoadDefinitions(folder.Path, true, false));
                Assert.Contains("Version", error.Message);

                // With ignoreFailures the broken manifests are skipped, and nothing is loaded.
                reader.LoadDefinitions(folder.Path, true, true);
                // With the manifest skipped, EG-Mix has no definition for any model, here 1.0.0.
                Assert.Null(container.Resolve<ICertPrintoutDefinitionProvider>().TryFindPrintoutByModel("EG-Mix", "1.0.0"));
            }
        }
    }
}

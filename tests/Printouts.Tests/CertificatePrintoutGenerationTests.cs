/*
 * Runs a whole printout generation through a container built the way the program builds it. Two
 * test packages are laid out in a definitions folder, each with a manifest and a copy of the test
 * package assembly, and the definitions are loaded. The process manager then creates and runs a
 * printout process for a queue file, and the package writes its output into the caller's
 * MemoryStream. A request for the package whose contract has no broker is refused when the process
 * is created. The settings file is written before the container is built, because its path is
 * given at creation.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using Castle.Facilities.TypedFactory;
using Castle.Windsor;
using PRIRONOR.CertificatePrintouts;
using PRIRONOR.CertificatePrintouts.MetaInfo;
using PRIRONOR.CertificatePrintouts.WindsorInstallers;
using PRIRONOR.CertificatePrintouts.XmlSettings;
using PRIRONOR.Certificates.Metadata;
using Xunit;

namespace Printouts.Tests
{
    /// <summary>
    /// Job "Certificate printout generation": 050's process manager hands the request to the V2
    /// bridge broker, which loads the package in its own app domain (034 facade, 051 bridge), where
    /// the package's generator writes the printout to the caller's stream.
    /// </summary>
    public class CertificatePrintoutGenerationTests
    {
        private static WindsorContainer CreateContainer(string settingsFile)
        {
            // As the program builds its container: typed factories, a printout settings context,
            // then 050's installers (which install 054 and 065).
            var container = new WindsorContainer();
            container.AddFacility<TypedFactoryFacility>();
            container.EnableXmlSettingsPrintoutContext(settingsFile, EncryptionMode.Plain, TimeSpan.Zero);
            container.Install(new MainInstaller(), new BridgeInstaller());
            return container;
        }

        private static void LayOutPackage(TestFolder folder, string packageFolder, string manifest)
        {
            var manifestPath = folder.Write(Path.Combine(packageFolder, "Manifest.xml"), manifest);
            // The package assembly is copied from the base directory and placed beside
            // Manifest.xml in each package folder.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Printouts.TestPackage.dll"),
                Path.Combine(Path.GetDirectoryName(manifestPath), "Printouts.TestPackage.dll"));
        }

        [Fact]
        public async System.Threading.Tasks.Task A_package_generates_its_printout_in_its_own_app_domain_and_an_unknown_contract_is_refused()
        {
            using (var folder = new TestFolder())
            using (var container = CreateContainer(folder.Write("settings/T-17.xml", TechnicianXmlSettingsTests.SettingsXml)))
            {
                LayOutPackage(folder, "defs/Cal-Pkg/1.0.3", TestData.V2Manifest("Cal-Pkg", "CAL", "2.2.0", "1.2.0", "1.0.3"));
                // Future-Pkg declares contract 9.9.9, where Cal-Pkg declares 2.2.0. Both support
                // model 1.2.0, the model version of the queue file below.
                LayOutPackage(folder, "defs/Future-Pkg/1.0.0", TestData.V2Manifest("Future-Pkg", "FUT", "9.9.9", "1.2.0", "1.0.0"));
                container.Resolve<ICertPrintoutDefinitionsReader>().LoadDefinitions(Path.Combine(folder.Path, "defs"), true, false);
                var data = folder.Write("queue/cal.xml", TestData.XmlCertificate("1.2.0"));
                var manager = container.Resolve<ICertPrintoutProcessManager>();

                var output = new MemoryStream();
                using (var process = manager.CreateCertPrintoutProcess(new CreateCertPrintoutProcessRequest
                {
                    CertificateType = "CAL", DataPath = data, Language = CertificateLanguage.DEU, OutputStream = output,
                }))
                {
                    var result = await process.Generate(new TestUser("T-17"), CancellationToken.None);

                    // The expected text holds the type, language, package name and version, and
                    // then the data file's length in bytes.
                    Assert.Equal($"PDF CAL DEU Cal-Pkg v.1.0.3 {new FileInfo(data).Length}", Encoding.UTF8.GetString(output.ToArray()));
                    // The result's AdditionalData carries the application name under APP-NAME.
                    Assert.Equal(PRIRONOR.CertificatePrintouts.XmlSettings.AppNameFormatter.AppName, result.AdditionalData["APP-NAME"]);
                }

                // The refusal comes at creation, before any generation, so no process object
                // exists to dispose.
                var refused = Assert.ThrowsAny<Exception>(() => manager.CreateCertPrintoutProcess(new CreateCertPrintoutProcessRequest
                {
                    CertificateType = "FUT", DataPath = data, Language = CertificateLanguage.DEU, OutputStream = new MemoryStream(),
                }));
                // No broker is registered for contract 9.9.9: the bridge resolver refuses the package.
                Assert.Contains("9.9.9", refused.Message);
            }
        }
    }
}

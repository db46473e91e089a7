/*
 * Runs PrintlyService with a config that points at the executable beside the tests and a paths
 * provider rooted at a temp folder. A valid request yields a PDF whose text holds the request's
 * type, language, input file name and preview flag. The same request with a missing input must
 * throw PrintlyExecutionException with return code 3 and the input data error kind.
 */
using System;
using System.IO;
using System.Text;
using BELDAVIK.Printout;
using BELDAVIK.Printout.Printly;
using PRIRONOR.Certificates.Metadata;
using Printly.Client;
using Xunit;

namespace Printouts.Tests
{
    /// <summary>
    /// Job "Printly" (030 + 066): PrintlyService hands the request to PrintlyClient, which starts
    /// the Printly executable (here the stand-in of stubs/Printly) with the arguments built from the
    /// request, and throws when it exits with a nonzero code.
    /// </summary>
    public class PrintlyTests
    {
        private sealed class Config : IPrintlyConfig
        {
            /// <summary>
            /// The executable is looked up beside the test assembly, not in any installed location.
            /// </summary>
            public string PrintlyPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Printly.exe");
        }

        private sealed class Paths : IStiPathsProvider
        {
            public Paths(string folder) => StiPrintoutDefintionFolder = folder;

            public string StiPrintoutDefintionFolder { get; }

            /// <summary>
            /// A package folder is the definition folder, then the package name, then the version.
            /// </summary>
            public string GetPackageFolder(string packageName, string packageVersion) => Path.Combine(StiPrintoutDefintionFolder, packageName, packageVersion);
        }

        [Fact]
        public void GeneratePrintout_runs_printly_with_the_request_and_throws_on_a_failed_run()
        {
            using (var folder = new TestFolder())
            {
                var service = new PrintlyService(new Paths(folder.Path), new Config());
                var args = new PrintlyArguments
                {
                    CertificateType = "CAL",
                    TechnicianId = "T-17",
                    Language = CertificateLanguage.DEU,
                    InputPath = folder.Write("in put/cert.xml", TestData.XmlCertificate("1.2.0")),
                    OutputPath = Path.Combine(folder.Path, "out.pdf"),
                    Preview = true,
                };

                service.GeneratePrintout(args);

                // The file is read as ASCII, since the PDF header and the checked text are plain
                // ASCII.
                var pdf = File.ReadAllText(args.OutputPath, Encoding.ASCII);
                Assert.StartsWith("%PDF-", pdf);
                Assert.Contains("CAL DEU cert.xml PREVIEW", pdf);

                // Only the input changes from the successful run, so the failure comes from the
                // missing file alone.
                args.InputPath = Path.Combine(folder.Path, "missing.xml");
                var error = Assert.Throws<PrintlyExecutionException>(() => service.GeneratePrintout(args));
                Assert.Equal(3, error.ReturnCode);
                Assert.Equal(PrintlyExecutionErrorKind.InputDataError, error.ExecutionErrorKind);
            }
        }
    }
}

using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.CertificatePrintouts.Contract;

namespace Printouts.TestPackage
{
    /// <summary>
    /// The generator of the printout package the tests lay out: it writes the certificate code,
    /// the language, the app domain it runs in and the data it got to the output stream.
    /// </summary>
    public class TestPrintoutGenerator : ICertificatePrintoutGenerator
    {
        public PrintoutGenerateResult GeneratePrintout(PrintoutGenerateRequest request)
        {
            string data;
            using (var reader = new StreamReader(request.CertificateDataStream, Encoding.UTF8, true, 1024, true))
                data = reader.ReadToEnd();

            var text = $"PDF {request.CertificateCode} {request.PrintoutLanguageIso} {AppDomain.CurrentDomain.FriendlyName} {data.Length}";
            var bytes = Encoding.UTF8.GetBytes(text);
            request.OutputStream.Write(bytes, 0, bytes.Length);

            var result = new PrintoutGenerateResult();
            result.AdditionalData["APP-NAME"] = request.AdditionalData["APP-NAME"];
            return result;
        }

        public Task<PrintoutGenerateResult> GeneratePrintoutAsync(PrintoutGenerateRequest request, CancellationToken cancellationToken) =>
            Task.FromResult(GeneratePrintout(request));
    }

    public class TestPackageInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store) =>
            container.Register(Component.For<ICertificatePrintoutGenerator>().ImplementedBy<TestPrintoutGenerator>().LifestyleTransient());
    }
}

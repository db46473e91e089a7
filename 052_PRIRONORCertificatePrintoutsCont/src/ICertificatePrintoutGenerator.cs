/*
 * Contract for producing a certificate printout from a request, as either a blocking call or a
 * cancellable asynchronous call.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.CertificatePrintouts.Contract
{
    public interface ICertificatePrintoutGenerator
    {
        PrintoutGenerateResult GeneratePrintout(PrintoutGenerateRequest request);
        Task<PrintoutGenerateResult> GeneratePrintoutAsync(PrintoutGenerateRequest request, CancellationToken cancellationToken);
    }
}

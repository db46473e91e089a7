namespace PRIRONOR.CertificatePrintouts
{
  using System;
  using System.Threading;
  using System.Threading.Tasks;

  using PRIRONOR.CertificatePrintouts.Common.Facade;

  /// <summary>
  /// Object representing a single printout process.
  /// </summary>
  public interface ICertPrintoutProcess : IDisposable
  {
    /// <summary>
    /// Generates printout on asynchronous way.
    /// </summary>
    /// <param name="userIdentity">User identity for service invocation.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>
    /// Task with the result.
    /// </returns>
    Task<CertificatePrintoutGenerationResult> Generate(IContractPrintoutUserIdentity userIdentity, CancellationToken cancellationToken);
  }
}

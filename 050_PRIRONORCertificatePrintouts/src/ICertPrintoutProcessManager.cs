namespace PRIRONOR.CertificatePrintouts
{
  using PRIRONOR.CertificatePrintouts.MetaInfo;

  /// <summary>
  /// Factory to create print outs.
  /// </summary>
  public interface ICertPrintoutProcessManager
  {
    /// <inheritdoc cref="CreateCertPrintoutProcess(PRIRONOR.CertificatePrintouts.MetaInfo.PrintoutPackageId,PRIRONOR.CertificatePrintouts.CreateCertPrintoutProcessRequest)" />
    ICertPrintoutProcess CreateCertPrintoutProcess(CreateCertPrintoutProcessRequest request);

    /// <inheritdoc cref="CreateCertPrintoutProcess(PRIRONOR.CertificatePrintouts.MetaInfo.PrintoutPackageId,PRIRONOR.CertificatePrintouts.CreateCertPrintoutProcessRequest)" />
    ICertPrintoutProcess CreateCertPrintoutProcess(CreateCertPrintoutProcessForInfoRequest request);

    /// <summary>
    ///  Creates a new instance of printout generation process.
    /// </summary>
    /// <param name="packageId">Package identity. Specifies which printout to use.</param>
    /// <param name="request">Creation detailed information.</param>
    /// <returns>
    /// New instance of printout generation process.
    /// </returns>
    ICertPrintoutProcess CreateCertPrintoutProcess(PrintoutPackageId packageId, CreateCertPrintoutProcessRequest request);
  }
}

namespace PRIRONOR.CertificatePrintouts.Impl
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Threading;
  using System.Threading.Tasks;

  using PRIRONOR.CertificatePrintouts.Common.Facade;
  using PRIRONOR.CertificatePrintouts.MetaInfo;

  /// <summary>
  /// The caching handlers can hand one instance to several callers, and each caller disposes the
  /// reference it received.
  /// </summary>
  public interface IBridgeBroker : IDisposable
  {
    /// <summary>
    /// Generates printout on asynchronous way.
    /// </summary>
    /// <param name="storageType">Type of data storage.</param>
    /// <param name="dataPath">Certificate data.</param>
    /// <param name="pdfStream">Stream for generated printout.</param>
    /// <param name="certificate">Type of certificate.</param>
    /// <param name="language">Language. Can be null.</param>
    /// <param name="additionalData">Additional implementation dependent data.</param>
    /// <param name="userIdentity">The user</param>
    /// <param name="culture">Culture information.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>
    /// Task with the result.
    /// </returns>
    Task<CertificatePrintoutGenerationResult> GeneratePrintout(CertificateStore storageType, string dataPath, Stream pdfStream, string certificate, string language, IDictionary<string, object> additionalData, IContractPrintoutUserIdentity userIdentity,
      string culture, CancellationToken cancellationToken);

    /// <summary>
    /// Initializes current instance with the specified logging properties. 
    /// Used, when instance is being created to set up itself.
    /// </summary>
    /// <param name="loggingProps">The logging properties.</param>
    void Initialize(IDictionary<string, object> loggingProps);

    /// <summary>
    /// Used when instance of bridge is reused for other package.
    /// </summary>
    /// <param name="loggingProps">Logging properties.</param>
    void Reinstall(IDictionary<string, object> loggingProps);

    /// <summary>
    /// The LowMem cache rebuilds its removal key from this, so its manifest full name must not
    /// change while the broker is cached.
    /// </summary>
    PrintoutPackageInfo PrintoutPackageInfo { get; }
  }

  /// <summary>
  /// Both caching implementations wrap another handler, key by manifest full name and throw
  /// ArgumentNullException for null package info.
  /// </summary>
  public interface IPrintoutBridgeHandler
  {
    /// <summary>
    /// Returns reference to the broker for proper printout package.
    /// The broker stays until referenced is not disposed.
    /// </summary>
    /// <param name="printoutDefinitionInfo">Filled printout package information.</param>
    /// <param name="loggingProps">Logging properties</param>
    /// <returns>Instance of the broker.</returns>
    IBridgeBroker GetBroker(PrintoutPackageInfo printoutDefinitionInfo, IDictionary<string, object> loggingProps);
  }

  public interface IPrintoutBridgeResolver
  {
    /// <summary>
    /// Creates an appropriate instance of the bridge broker.
    /// </summary>
    /// <param name="name">Name of the instance (bridge)</param>
    /// <param name="printoutDefinitionInfo">Printout package information.</param>
    /// <returns>An instance of the broker.</returns>
    IBridgeBroker CreateBroker(string name, PrintoutPackageInfo printoutDefinitionInfo);
  } 
}

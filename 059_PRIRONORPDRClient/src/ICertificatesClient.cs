using System.Threading.Tasks;

namespace PRIRONOR.PDR.Client
{
  /// <summary>
  /// Sync and async methods share the same rules. In the implementation, an empty certificate name
  /// or model version is rejected like null, with ArgumentNullException. An unknown certificate
  /// (NotFound) gives an empty array or null. Any other non-OK status throws
  /// PdrConnectionException. The single-package lookups return the first package the service sends
  /// back, so the service decides which one is "latest" or "best".
  /// </summary>
  public interface ICertificatesClient
  {
    /// <summary>
    /// Gets a list of all certificates in PDR!
    /// </summary>
    Task<string[]> GetAllCertificatesAsync();

    /// <summary>
    /// Gets a list of all certificates in PDR!
    /// </summary>
    string[] GetAllCertificates();

    /// <summary>
    /// Gets all PackageIds for all the packages available for reversal with the supplied certificateName.
    /// An empty array will be returned if there are none.
    /// </summary>
    /// <param name="certificateName">Name of the certificate for which packages are to be retrieved. Must not be null.</param>
    IPackageId[] TryGetCertificatePackages(string certificateName);

    /// <summary>
    /// Gets all PackageIds for all the packages available for reversal with the supplied certificateName.
    /// An empty array will be returned if there are none.
    /// </summary>
    /// <param name="certificateName">Name of the certificate for which packages are to be retrieved. Must not be null.</param>
    Task<IPackageId[]> TryGetCertificatePackagesAsync(string certificateName);

    /// <summary>
    /// Gets the package for the supplied certificateName deemed to be the 'latest' in the PDR.
    /// Null will be returned if there is no certificate or package for certificateName.
    /// </summary>
    /// <param name="certificateName">Name of the certificate for which packages are to be retrieved. Must not be null.</param>
    /// <returns></returns>
    IPackageId TryGetCertificateLatestPackage(string certificateName);

    /// <summary>
    /// Gets the package for the supplied certificateName deemed to be the 'latest' in the PDR.
    /// Null will be returned if there is no certificate or package for certificateName.
    /// </summary>
    /// <param name="certificateName">Name of the certificate for which packages are to be retrieved. Must not be null.</param>
    Task<IPackageId> TryGetCertificateLatestPackageAsync(string certificateName);

    /// <summary>
    /// Gets the package for the supplied certificateName deemed to be the best for the supplied modelVersion.
    /// Null will be returned if there is no certificate or no package for certificateName and modelVersion.
    /// </summary>
    /// <param name="certificateName">Name of the certificate for which packages are to be retrieved. Must not be null.</param>
    /// <param name="modelVersion">Model version for which the best available package is to be found. Must not be null. Must match a regex for format: \d+.\d.\d.\d+</param>
    /// <returns></returns>
    IPackageId TryGetBestForModel(string certificateName, string modelVersion);

    /// <summary>
    /// Gets the package for the supplied certificateName deemed to be the best for the supplied modelVersion.
    /// Null will be returned if there is no certificate or no package for certificateName and modelVersion.
    /// </summary>
    /// <param name="certificateName">Name of the certificate for which packages are to be retrieved. Must not be null.</param>
    /// <param name="modelVersion">Model version for which the best available package is to be found. Must not be null. Must match a regex for format: \d+.\d.\d.\d+</param>
    Task<IPackageId> TryGetBestForModelAsync(string certificateName, string modelVersion);
  }
}

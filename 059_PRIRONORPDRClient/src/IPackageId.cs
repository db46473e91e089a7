using System;
using System.Threading.Tasks;

namespace PRIRONOR.PDR.Client
{
  /// <summary>
  /// Interface to be inherited by PackageId implementations.
  /// </summary>
  public interface IPackageId : IEquatable<IPackageId>
  {
    /// <summary>
    /// The name of the package, e.g. 'raven'. This is likely to be the same across different versions of the same package.
    /// </summary>
    string PackageName { get; }

    /// <summary>
    /// The version of the package, e.g. 'be682'. This aligns with the HG revision of the package
    /// </summary>
    string PackageVersion { get; }

    /// <summary>
    /// Gets the package metadata for the package. This is retreived dynamically by querying the PDR.
    /// </summary>
    PackageInfo GetPackageInfo();

    /// <summary>
    /// Gets the package metadata for the package. This is retreived dynamically by querying the PDR.
    /// </summary>
    Task<PackageInfo> GetPackageInfoAsync();

    /// <summary>
    /// Gets the package header file from the package. This is retreived dynamically by querying the PDR.
    /// </summary>
    PackageHeader GetPackageHeader();

    /// <summary>
    /// Gets the package header file from the package. This is retreived dynamically by querying the PDR.
    /// </summary>
    Task<PackageHeader> GetPackageHeaderAsync();

    /// <summary>
    /// Writes the package contents (as a zip) to the specified filePath. Use an Async method to report progress as the file is downloaded.
    /// </summary>
    /// <param name="filePath">Path to which package should be written</param>
    /// <param name="onBytesWritten">(optional) Action to be used as a call-back to see progress as the file is downloaded</param>
    Task WritePackageContentToFileAsync(string filePath, Action<long, long> onBytesWritten);

    /// <summary>
    /// Writes the package contents (as a zip) to the specified filePath. Use an Async method to report progress as the file is downloaded.
    /// </summary>
    /// <param name="filePath">Path to which package should be written</param>
    /// <param name="onBytesWritten">(optional) Action to be used as a call-back to see progress as the file is downloaded</param>
    void WritePackageContentToFile(string filePath, Action<long, long> onBytesWritten);

    /// <summary>
    /// Deletes the package from the server.
    /// </summary>
    void DeletePackage();

    /// <summary>
    /// Deletes the package from the server.
    /// </summary>
    Task DeletePackageAsync();

    /// <summary>
    /// This is the synchronous form of CheckExistsAsync and asks the PDR whether this name and
    /// version exist. Each call goes to the network, so the answer can change between calls and
    /// should be re-checked rather than stored.
    /// </summary>
    bool CheckExists(); // not a property because it depends on the network

    /// <summary>
    /// Checks if the package we are trying to reference actually exists in the PDR.
    /// </summary>
    Task<bool> CheckExistsAsync();
  }
}

using System;

namespace PRIRONOR.PDR.Client
{
  /// <summary>
  /// Factory interface that produces PackageId for package and version.
  /// </summary>
  public interface IPackageIdFactory
  {
    /// <summary>
    /// Creates a PackageId to represent a package with the supplied name and version.
    /// </summary>
    /// <returns>A PackageId representing the supplied name and version.</returns>
    IPackageId CreatePackageId(string name, string version, Uri serviceUri);
  }
}

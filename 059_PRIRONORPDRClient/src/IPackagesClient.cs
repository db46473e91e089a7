namespace PRIRONOR.PDR.Client
{
  /// <summary>
  /// In the implementation, GetAllPackages throws PdrConnectionException on any non-OK status.
  /// </summary>
  public interface IPackagesClient
  {
    /// <summary>
    /// Used to retrieve information about all packages stored in the PDR.
    /// </summary>
    PackageInfo[] GetAllPackages();
  }
}

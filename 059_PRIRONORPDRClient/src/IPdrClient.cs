/*
 * Gives one entry point to the certificate and package query clients.
 */
namespace PRIRONOR.PDR.Client
{
  public interface IPdrClient
  {
    ICertificatesClient Certificates { get; }

    IPackagesClient Packages { get; }
  }
}

using System;
using Newtonsoft.Json;

namespace PRIRONOR.PDR.Client.Impl
{
  public class PdrClient : IPdrClient
  {
    private readonly Lazy<CertificatesClient> _certificatesLazy;
    private readonly Lazy<PackagesClient> _packagesLazy;

    /// <summary>
    /// Constructor for PdrClient.
    /// </summary>
    /// <param name="serviceAddress">The address for the PDR service.</param>
    public PdrClient(Uri serviceAddress)
    {
      if (!serviceAddress.AbsoluteUri.EndsWith("/"))
      {
        // add the trailing slash ourselves, otherwise RestClient cannot combine our address with the API path
        serviceAddress = new Uri(serviceAddress.AbsoluteUri + "/");
      }

      // Each sub-client is built on first use of its property, and both get the normalized
      // address.
      _certificatesLazy = new Lazy<CertificatesClient>(() => new CertificatesClient(serviceAddress));
      _packagesLazy = new Lazy<PackagesClient>(() => new PackagesClient(serviceAddress));
    }

    public ICertificatesClient Certificates => _certificatesLazy.Value;

    public IPackagesClient Packages => _packagesLazy.Value;

    public static string JsonHeaderContentType = "application/pdr.header+json";
  }
}

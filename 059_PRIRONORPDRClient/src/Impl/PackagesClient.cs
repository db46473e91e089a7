/*
 * Fetches metadata for every package from the PDR packages resource and deserializes the JSON
 * reply into PackageInfo objects. Any status other than OK throws PdrConnectionException.
 */
using System;
using System.Net;
using PRIRONOR.PDR.Client.Exceptions;
using Newtonsoft.Json;
using RestSharp;

namespace PRIRONOR.PDR.Client.Impl
{
  public class PackagesClient : IPackagesClient
  {
    private readonly RestClient _client;

    internal PackagesClient(Uri serviceUri)
    {
      // No trailing slash is added, so requests go to the packages path itself rather than below
      // it.
      _client = new RestClient(new Uri(serviceUri, "packages"));
    }

    public PackageInfo[] GetAllPackages()
    {
      var req = new RestRequest(Method.GET);
      var response = _client.ExecuteWithErrorHandling(req);

      if (response.StatusCode != HttpStatusCode.OK)
        throw new PdrConnectionException($"Invalid result from {_client.BaseUrl} : {response.StatusCode}");

      return JsonConvert.DeserializeObject<PackageInfo[]>(response.Content);
    }
  }
}

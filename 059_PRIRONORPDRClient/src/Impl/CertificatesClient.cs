/*
 * Queries the PDR certificates REST resource with RestSharp and turns the JSON replies into
 * package identifiers. Each query comes in a blocking and an async form. Both forms build the same
 * request against the certificates/ base address and send it through the error-handling execute
 * extensions. They then map the status code: NotFound gives an empty array or null, OK is parsed,
 * and any other code throws PdrConnectionException. Convert turns a reply into HttpPackageId
 * objects bound to the same service URI, and the single-package queries keep only the first of
 * these.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using PRIRONOR.PDR.Client.Exceptions;
using Newtonsoft.Json;
using RestSharp;

namespace PRIRONOR.PDR.Client.Impl
{
  public class CertificatesClient : ICertificatesClient
  {
    private readonly RestClient _client;
    /// <summary>
    /// Kept so that every HttpPackageId made from a reply points at the service root, while _client
    /// is based on the certificates/ sub-path.
    /// </summary>
    private readonly Uri _serviceUri;

    internal CertificatesClient(Uri serviceUri)
    {
      _serviceUri = serviceUri;
      _client = new RestClient(new Uri(serviceUri, "certificates/"));
    }

    /// <summary>
    /// Any status other than OK, NotFound included, throws here instead of giving an empty result.
    /// </summary>
    public async Task<string[]> GetAllCertificatesAsync()
    {
      var request = new RestRequest(Method.GET);
      var response = await _client.ExecuteAsyncWithErrorHandling(request);
      if (response.StatusCode != HttpStatusCode.OK)
      {
        throw new PdrConnectionException($"Invalid result from {_client.BaseUrl} : {response.StatusCode}");
      }

      return JsonConvert.DeserializeObject<string[]>(response.Content);
    }

    public string[] GetAllCertificates()
    {
      var req = new RestRequest(Method.GET);
      var response = _client.ExecuteWithErrorHandling(req);
      if (response.StatusCode != HttpStatusCode.OK)
      {
        throw new PdrConnectionException($"Invalid result from {_client.BaseUrl} : {response.StatusCode}");
      }

      return JsonConvert.DeserializeObject<string[]>(response.Content);
    }

    /// <summary>
    /// Empty names are rejected as well as null ones, so no request for a bare ".json" resource is
    /// ever sent.
    /// </summary>
    public IPackageId[] TryGetCertificatePackages(string certificateName)
    {
        if (string.IsNullOrEmpty(certificateName))
        {
            throw new ArgumentNullException(nameof(certificateName));
        }

        // The certificate name becomes the relative resource, e.g. "Unframed-Level-v3" requests
        // certificates/Unframed-Level-v3.json.
        var req = new RestRequest($"{certificateName}.json", Method.GET);
        var response = _client.ExecuteWithErrorHandling(req);

        switch (response.StatusCode)
        {
            // NotFound probably means the certificate is not in the PDR
            case HttpStatusCode.NotFound:
                // A certificate that is not found is reported as having no packages instead of as
                // an error.
                return new IPackageId[0];
            case HttpStatusCode.OK:
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    return new IPackageId[0];
                }

                dynamic data = JsonConvert.DeserializeObject(response.Content); // deserializes the JSON to a dynamic object

                // Convert is called with a dynamic argument, so its result is dynamic and needs
                // this cast; ToArray then runs the lazy iterator at once.
                return ((IEnumerable<IPackageId>)Convert(data)).ToArray();
            default:
                throw new PdrConnectionException($"Invalid result from {_client.BaseUrl}/{certificateName}.json : {response.StatusCode}");
        }
    }

    /// <summary>
    /// Async form of TryGetCertificatePackages, with the same checks, request and status mapping.
    /// </summary>
    public async Task<IPackageId[]> TryGetCertificatePackagesAsync(string certificateName)
    {
        if (string.IsNullOrEmpty(certificateName))
        {
            throw new ArgumentNullException(nameof(certificateName));
        }

        var req = new RestRequest($"{certificateName}.json", Method.GET);
        var response = await _client.ExecuteAsyncWithErrorHandling(req); 

        switch (response.StatusCode)
        {
            // NotFound probably means the certificate is not in the PDR
            case HttpStatusCode.NotFound:
                return new IPackageId[0];
            case HttpStatusCode.OK:
                dynamic data = JsonConvert.DeserializeObject(response.Content); // deserializes the JSON to a dynamic object

                return ((IEnumerable<IPackageId>)Convert(data)).ToArray();
            default:
                throw new PdrConnectionException($"Invalid result from {_client.BaseUrl}/{certificateName}.json : {response.StatusCode}");
        }
    }

    /// <summary>
    /// Reads packageName and packageVersion from each element of the JSON array and yields one
    /// HttpPackageId per element, lazily, only as the caller enumerates.
    /// </summary>
    private IEnumerable<IPackageId> Convert(dynamic data)
    {
      foreach (var cert in data)
      {
        string packageName = cert.packageName;
        string packageVersion = cert.packageVersion;

        yield return new HttpPackageId(packageName, packageVersion, _serviceUri);
      }
    }

    public IPackageId TryGetCertificateLatestPackage(string certificateName)
    {
        if (string.IsNullOrEmpty(certificateName))
        {
            throw new ArgumentNullException(nameof(certificateName));
        }

        var req = new RestRequest($"{certificateName}.json", Method.GET);
        // This parameter is the only difference from the package list request; the reply is still
        // an array, of which GetPackageFromDynamicArray keeps the first element.
        req.AddParameter("latest", null);
        var response = _client.ExecuteWithErrorHandling(req);

        switch (response.StatusCode)
        {
            case HttpStatusCode.NotFound:
                // Unlike the list query, NotFound maps to null here.
                return null;
            case HttpStatusCode.OK:
                return GetPackageFromDynamicArray(response.Content);
            default:
                // The message carries the numeric code, its name and the response body, to help
                // diagnose server errors.
                throw new PdrConnectionException($"Invalid response code from {_client.BaseUrl}/{certificateName}/latest.json: {(int)response.StatusCode} {response.StatusCode}. {response.Content}");
        }
    }

    public async Task<IPackageId> TryGetCertificateLatestPackageAsync(string certificateName)
    {
        if (string.IsNullOrEmpty(certificateName))
        {
            throw new ArgumentNullException(nameof(certificateName));
        }

        var req = new RestRequest($"{certificateName}.json", Method.GET);
        req.AddParameter("latest", null);
        var response = await _client.ExecuteAsyncWithErrorHandling(req);

        switch (response.StatusCode)
        {
            case HttpStatusCode.NotFound:
                return null;
            case HttpStatusCode.OK:
                return GetPackageFromDynamicArray(response.Content);
            default:
                throw new PdrConnectionException($"Invalid response code from {_client.BaseUrl}/{certificateName}/latest.json: {(int)response.StatusCode} {response.StatusCode}. {response.Content}");
        }
    }

    public IPackageId TryGetBestForModel(string certificateName, string modelVersion)
    {
        if (string.IsNullOrEmpty(certificateName))
        {
            throw new ArgumentNullException(nameof(certificateName));
        }

        if (string.IsNullOrEmpty(modelVersion))
        {
            throw new ArgumentNullException(nameof(modelVersion));
        }

        var req = new RestRequest($"{certificateName}.json", Method.GET);
        req.AddParameter("modelVer", modelVersion);
        var response = _client.ExecuteWithErrorHandling(req);

        switch (response.StatusCode)
        {
            case HttpStatusCode.NotFound:
                return null;
            case HttpStatusCode.OK:
                return GetPackageFromDynamicArray(response.Content);
            default:
                throw new PdrConnectionException($"Invalid response code from {_client.BaseUrl}/{certificateName}/latest.json: {(int)response.StatusCode} {response.StatusCode}. {response.Content}");
        }
    }

    /// <summary>
    /// Async form of TryGetBestForModel, with the same checks and status mapping.
    /// </summary>
    public async Task<IPackageId> TryGetBestForModelAsync(string certificateName, string modelVersion)
    {
        if (string.IsNullOrEmpty(certificateName))
        {
            throw new ArgumentNullException(nameof(certificateName));
        }

        if (string.IsNullOrEmpty(modelVersion))
        {
            throw new ArgumentNullException(nameof(modelVersion));
        }

        var req = new RestRequest($"{certificateName}.json", Method.GET);
        req.AddParameter("modelVer", modelVersion);
        var response = await _client.ExecuteAsyncWithErrorHandling(req);

        switch (response.StatusCode)
        {
            case HttpStatusCode.NotFound:
                return null;
            case HttpStatusCode.OK:
                return GetPackageFromDynamicArray(response.Content);
            default:
                throw new PdrConnectionException($"Invalid response code from {_client.BaseUrl}/{certificateName}/latest.json: {(int)response.StatusCode} {response.StatusCode}. {response.Content}");
        }
    }

    /// <summary>
    /// Returns null for an empty array. Otherwise it builds a fresh HttpPackageId from the first
    /// element, so [{packageName:"raven",packageVersion:"be682"}, …] yields raven/be682.
    /// </summary>
    private HttpPackageId GetPackageFromDynamicArray(string responseContent)
    {
        dynamic data = JsonConvert.DeserializeObject(responseContent);

        IPackageId[] packages = ((IEnumerable<IPackageId>)Convert(data)).ToArray();

        return !packages.Any()
          ? null
          : new HttpPackageId(packages[0].PackageName, packages[0].PackageVersion, _serviceUri);
    }
  }
}

using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Castle.Core.Logging;
using BELDAVIK.EVNOVIK.Features.TechSurvey.SyncEntitiies;
using DSMSync.Utilities;
using Microsoft.Practices.ServiceLocation;
using Newtonsoft.Json;

namespace DSMSync.Processes.TechSurvey
{
    /// <summary>
    /// Calls the gateway's survey endpoint, using GET for downloads and PUT for uploads, with JSON
    /// bodies.
    /// </summary>
    public class SurveyService : ISurveyService
    {
        private readonly IGatewayAddressProvider _gatewayAddressProvider;
        private Uri _gatewayUri;
        private readonly string _surveyPathPart = "survey";
        private readonly ILogger _logger = ServiceLocator.Current.GetInstance<ILogger>();

        public SurveyService(IGatewayAddressProvider gatewayAddressProvider)
        {
            _gatewayAddressProvider = gatewayAddressProvider;
            // The Uri is read once here, so it does not follow later changes to the gateway
            // address.
            _gatewayUri = _gatewayAddressProvider.GetGatewayServiceUri();
        }

        /// <summary>
        /// Logs and throws if the gateway Uri is null, before any request is built.
        /// </summary>
        private void CheckGateWayUri()
        {
            if(_gatewayUri == null)
            {
                var error = new ArgumentNullException(nameof(_gatewayUri), "GatewayUrl cannot be null");
                _logger.Error("GatewayUrl cannot be null", error);
                throw error;  
            }
        }

        /// <summary>
        /// Builds the address from the gateway Uri, then "survey/", then request.ToString(), and
        /// deserialises a success response into T.
        /// </summary>
        public async Task<T> Download<T>(BasicRequest request)
        {
            try
            {
                CheckGateWayUri();
                using (var httpClient = new HttpClient())
                {
                    // Plain string joining, so the gateway Uri must end with a slash or "survey"
                    // is joined straight onto its last segment.
                    httpClient.BaseAddress = new Uri($"{_gatewayUri}{_surveyPathPart}/{request}");

                    // An empty relative Uri makes the GET go to BaseAddress itself.
                    HttpResponseMessage response = await httpClient.GetAsync(string.Empty);
                    if (!response.IsSuccessStatusCode)
                    {
                        // Reads the error body so it can be logged with the request before the
                        // call throws.
                        var errorDetails = response.Content.ReadAsStringAsync().Result;
                        var error = new InvalidDataException();
                        _logger.Error($"Error when retrieving data from Gateway: {errorDetails} for request: {request}", error);
                        throw error;                        
                    }
                    else
                    {
                        return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
                    }
                   
                }
            }
            catch (Exception ex)
            {
                // Every failure is logged here and then rethrown with its original stack trace.
                _logger.Error("Exception occured when retrieving data from Gateway", ex);
                throw;
            }
        }

        /// <summary>
        /// PUTs the entity as JSON to the survey endpoint and returns whether the status code means
        /// success.
        /// </summary>
        public async Task<bool> Upload<T>(T entity)
        {
            try
            {
                CheckGateWayUri();
                using (var httpClient = new HttpClient())
                {
                    httpClient.BaseAddress = new Uri($"{_gatewayUri}{_surveyPathPart}");

                    // StringContent without an encoding or media type is sent as text/plain in
                    // UTF-8.
                    var content = new StringContent(JsonConvert.SerializeObject(entity));
                    HttpResponseMessage response = await httpClient.PutAsync(string.Empty, content);
                    if (!response.IsSuccessStatusCode)
                    {
                        var errorDetails = response.Content.ReadAsStringAsync().Result;
                        var error = new InvalidDataException();
                        _logger.Error($"Error when posting data to Gateway: {errorDetails} for entity: {entity}", error);
                    }
                    // A failed status is logged and returned as false; only exceptions are thrown.
                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception ex)
            {
                _logger.Error("Exception occured when retrieving data from Gateway", ex);
                throw;
            }
        }
    }
}

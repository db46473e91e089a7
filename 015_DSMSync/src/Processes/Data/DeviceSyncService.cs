/*
 * Implements IDeviceSyncService by forwarding each call to the ClientExtensions methods over one
 * injected HttpClient. Each call logs its start and its success, prefixed with the correlation id.
 * Single-shot calls catch RpcException and bulk calls catch HttpRequestException; in both cases
 * the error is logged and rethrown, so callers still see the failure. Exceptions of any other type
 * pass through without being logged here.
 */
using VALTEMEX.Device.SyncService.Models;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Castle.Core.Logging;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

namespace DSMSync.Processes.Data
{
    /// <summary>
    /// Keeps no state beyond the logger and the client, so concurrent calls share only the
    /// HttpClient.
    /// </summary>
    internal class DeviceSyncService : IDeviceSyncService, IServiceContractBase
    {
        private readonly ILogger _logger;
        private readonly HttpClient _httpClient;

        /// <summary>
        /// Both dependencies are required; a null for either fails construction immediately rather
        /// than at the first call.
        /// </summary>
        public DeviceSyncService(ILogger logger, HttpClient httpClient)
        {
            this._logger = logger ?? throw new ArgumentNullException(nameof(logger));
            this._httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
        }

        /// <summary>
        /// Completes once the server returns a success status; the response body is ignored.
        /// </summary>
        public async Task UploadAWIDeviceConfigurationAsync(SendAWIDeviceConfigurationsSendRequest deviceAutomaticWeighingConfigurationRequest, string correlationId)
        {
            _logger.Info($"{correlationId}: Sending device automatic weighing configurations");
            try
            {   
                await this._httpClient.SendDeviceAutomaticWeighingConfigurations(deviceAutomaticWeighingConfigurationRequest, correlationId).ConfigureAwait(continueOnCapturedContext: false);
                this._logger.Info($"{correlationId}: device automatic weighing configurations sent");
            }
            catch (Exceptions.RpcException ex)
            {
                this._logger.Error($"{correlationId}: Failed to send device automatic weighing configurations", ex);
                // A bare throw rethrows the original RpcException with its stack trace intact
                // after logging.
                throw;
            }
        }

        public async Task UploadAWIModelConfigurationAsync(SendAWIModelConfigurationsSendRequest modelAutomaticWeighingConfigurationRequest, string correlationId)
        {
            _logger.Info($"{correlationId}: Sending model automatic weighing configurations");
            try
            {
                await this._httpClient.SendModelAutomaticWeighingConfigurations(modelAutomaticWeighingConfigurationRequest, correlationId).ConfigureAwait(continueOnCapturedContext: false);
                this._logger.Info($"{correlationId}: model automatic weighing configurations sent");
            }
            catch (Exceptions.RpcException ex)
            {
                this._logger.Error($"{correlationId}: Failed to send model automatic weighing configurations", ex);
                throw;
            }
        }

        /// <summary>
        /// Returns the decoded response exactly as the extension produced it, with no checks on its
        /// contents.
        /// </summary>
        public async Task<GetAWIModelConfigurationsForDownloadResponse> GetAWIModelConfigurationForDownloadAsync(GetAWIModelConfigurationsForDownloadRequest request, string correlationId)
        {
            _logger.Info($"{correlationId}: Downloading model automatic weighing configurations");
            try
            {
                var response = await this._httpClient.GetModelAutomaticWeighingConfigurationsForDownload(request, correlationId).ConfigureAwait(continueOnCapturedContext: false);
                this._logger.Info($"{correlationId}: model automatic weighing configurations downloaded");
                return response;
            }
            catch (Exceptions.RpcException ex)
            {
                this._logger.Error($"{correlationId}: Failed to download model automatic weighing configurations", ex);
                throw;
            }
        }

        /// <summary>
        /// Mirrors the model download but uses the device endpoint and response type.
        /// </summary>
        public async Task<GetAWIDeviceConfigurationsForDownloadResponse> GetAWIDeviceConfigurationForDownloadAsync(GetAWIDeviceConfigurationsForDownloadRequest request, string correlationId)
        {
            _logger.Info($"{correlationId}: Downloading device automatic weighing configurations");
            try
            {
                var response = await this._httpClient.GetDeviceAutomaticWeighingConfigurationsForDownload(request, correlationId).ConfigureAwait(continueOnCapturedContext: false);
                this._logger.Info($"{correlationId}: device automatic weighing configurations downloaded");
                return response;
            }
            catch (Exceptions.RpcException ex)
            {
                this._logger.Error($"{correlationId}: Failed to download device automatic weighing configurations", ex);
                throw;
            }
        }

        /// <summary>
        /// Follows the same log, call and rethrow pattern against its own endpoint and response
        /// type.
        /// </summary>
        public async Task<GetEvnovikAWIDeviceConfigurationsForDownloadResponse> GetEvnovikAWIDeviceConfigurationForDownloadAsync(GetEvnovikAWIDeviceConfigurationsForDownloadRequest request, string correlationId)
        {
            _logger.Info($"{correlationId}: Downloading Evnovik device automatic weighing configurations");
            try
            {
                var response = await this._httpClient.GetEvnovikDeviceAutomaticWeighingConfigurationsForDownload(request, correlationId).ConfigureAwait(continueOnCapturedContext: false);
                this._logger.Info($"{correlationId}: Evnovik device automatic weighing configurations downloaded");
                return response;
            }
            catch (Exceptions.RpcException ex)
            {
                // The error text does not mention Evnovik, so this failure logs the same message as
                // the plain device download.
                this._logger.Error($"{correlationId}: Failed to download device automatic weighing configurations", ex);
                throw;
            }
        }

        /// <summary>
        /// The tuple of bytes, sequence number and downloaded count is passed through unchanged.
        /// Missing-header or parse exceptions from the extension are not HttpRequestException, so
        /// they escape without an error log.
        /// </summary>
        public async Task<(byte[] bytes, int sequenceNumber, int downloadedCount)> GetAWIDeviceConfigurationsForBulkDownloadAsync(GetAWIDeviceConfigurationsForBulkDownloadRequest request, string correlationId)
        {
            this._logger.Info($"{correlationId}: Bulk downloading device automatic weighing configurations");
            try
            {
                var response = await this._httpClient.GetDeviceAutomaticWeighingConfigurationsForBulkDownload(request, correlationId).ConfigureAwait(continueOnCapturedContext: false);
                this._logger.Info($"{correlationId}: Device automatic weighing configurations bulk downloaded");
                return response;
            }
            catch (HttpRequestException ex)
            {
                this._logger.Error($"{correlationId}: Failed to bulk download device automatic weighing configurations", ex);
                throw;
            }
        }
        /// <summary>
        /// Identical to the device bulk download apart from the extension method called and the log
        /// wording.
        /// </summary>
        public async Task<(byte[] bytes, int sequenceNumber, int downloadedCount)> GetAWIModelConfigurationsForBulkDownloadAsync(GetAWIModelConfigurationsForBulkDownloadRequest request, string correlationId)
        {
            this._logger.Info($"{correlationId}: Bulk downloading model automatic weighing configurations");
            try
            {
                var response = await this._httpClient.GetModelAutomaticWeighingConfigurationsForBulkDownload(request, correlationId).ConfigureAwait(continueOnCapturedContext: false);
                this._logger.Info($"{correlationId}: Model automatic weighing configurations bulk downloaded");
                return response;
            }
            catch (HttpRequestException ex)
            {
                this._logger.Error($"{correlationId}: Failed to bulk download model automatic weighing configurations", ex);
                throw;
            }
        }
    }
}

/*
 * Wraps the environmental factor sync endpoints with logging. Each method logs a start line with
 * the correlation ID, awaits the matching call on the HttpClient, logs receipt and returns the
 * result unchanged. An RpcException is logged as an error and rethrown with its stack intact; any
 * other exception passes through without being logged here. Factor queries take only a sequence
 * number, while localization and device queries also send a batch size.
 */
using Castle.Core.Logging;
using DSMSync.Processes.Exceptions;
using VALTEMEX.InFieldAutomation.SyncService.Models;
using static VALTEMEX.InFieldAutomation.SyncService.Models.EnvironmentalFactorAssignment;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Request = VALTEMEX.InFieldAutomation.SyncService.Models.EnvironmentalFactorAssignment.Request;

namespace DSMSync.Processes.EnvironmentalFactors
{
    /// <summary>
    /// The download processes resolve this class through the service locator as
    /// IEnvironmentalFactorSyncService.
    /// </summary>
    internal class EnvironmentalFactorSyncService : IEnvironmentalFactorSyncService
    {
        private readonly ILogger _logger;
        private readonly HttpClient _httpClient;

        /// <summary>
        /// Null arguments fail at construction, so the methods below never check them.
        /// </summary>
        public EnvironmentalFactorSyncService(
            ILogger logger,
            HttpClient httpClient)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
        }

        /// <summary>
        /// Success is only logged; a failure reaches the caller as the rethrown exception.
        /// </summary>
        public async Task AssignEnvironmentalFactorsToDevice(Request request, string correlationId)
        {
            _logger.Info($"{correlationId}: Assigning environmental factors to device {request.DeviceId}");
            try
            {
                // ConfigureAwait(false) lets the continuation run without the caller's context,
                // which matters because the download processes block on these tasks with .Result.
                await _httpClient.AssignEnvironmentalFactorsToDevice(request, correlationId).ConfigureAwait(false);
                _logger.Info($"{correlationId}: Environmental factors assigned to device {request.DeviceId}");
            }
            catch (RpcException e)
            {
                _logger.Error($"{correlationId}: Failed to assign environmental factors to device {request.DeviceId}", e);
                throw;
            }
        }

        /// <summary>
        /// Sends no batch size; the amount returned for one sequence number is left to the server.
        /// </summary>
        public async Task<IEnumerable<EnvironmentalFactor>> GetAllEnvironmentalFactors(int sequenceNumber, string correlationId)
        {
            _logger.Info($"{correlationId}:Getting all environmental factors");

            try
            {
                var result = await _httpClient.GetAllEnvironmentalFactors(sequenceNumber, correlationId).ConfigureAwait(false);
                _logger.Info($"{correlationId}: Received all environmental factors");

                // Returned as received, and callers such as Get enumerate it more than once.
                return result;
            }
            catch (RpcException e)
            {
                _logger.Error($"{correlationId}: Failed to get all environmental factors", e);
                throw;
            }
        }

        /// <summary>
        /// Unlike the factor query, this one passes batchSize, which the localization process uses
        /// to detect its last page.
        /// </summary>
        public async Task<IEnumerable<EnvironmentalFactorLocalization>> GetAllEnvironmentalFactorLocalizations(int sequenceNumber, int batchSize, string correlationId)
        {
            _logger.Info($"{correlationId}:Getting all environmental factor localizations");

            try
            {
                var result = await _httpClient.GetAllEnvironmentalFactorLocalizations(sequenceNumber, batchSize, correlationId).ConfigureAwait(false);
                _logger.Info($"{correlationId}: Received all environmental factor localizations");

                return result;
            }
            catch (RpcException e)
            {
                _logger.Error($"{correlationId}: Failed to get all environmental factor localizations", e);
                throw;
            }

        }

        /// <summary>
        /// Follows the same pattern of logging, awaiting and rethrowing, this time for device to
        /// environmental factor assignments after sequenceNumber.
        /// </summary>
        public async Task<IEnumerable<DeviceEnvironmentalFactor>> GetAllDeviceEnvironmentalFactors(int sequenceNumber, int batchSize, string correlationId)
        {
            _logger.Info($"{correlationId}:Getting all device - environmental factors");

            try
            {
                var result = await _httpClient.GetAllDeviceEnvironmentalFactors(sequenceNumber, batchSize, correlationId).ConfigureAwait(false);
                _logger.Info($"{correlationId}: Received all device - environmental factors");

                return result;
            }
            catch (RpcException e)
            {
                _logger.Error($"{correlationId}: Failed to get all device - environmental factors", e);
                throw;
            }
        }
    }
}

using System.Threading.Tasks;
using VALTEMEX.Device.SyncService.Models;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

namespace DSMSync.Processes.Data
{
    /// <summary> 
    /// Provides functionality to the Synchronization Process.
    /// </summary> 
    public interface IDeviceSyncService : IServiceContractBase
    {
        /// <summary>
        /// Gets AWIDeviceConfigurations for bulk download.
        /// </summary>
        /// <param name="request">Download request.</param>
        /// <param name="correlationId">Correlation id.</param>
        /// <returns>Response data, the highest sequence number and the count of items downloaded.</returns>

        Task<(byte[] bytes, int sequenceNumber, int downloadedCount)> GetAWIDeviceConfigurationsForBulkDownloadAsync(GetAWIDeviceConfigurationsForBulkDownloadRequest request, string correlationId);

        /// <summary>
        /// Gets AWIModelConfigurations for bulk download.
        /// </summary>
        /// <param name="request">Download request.</param>
        /// <param name="correlationId">Correlation id.</param>
        /// <returns>Response data, the highest sequence number and the count of items downloaded.</returns>

        Task<(byte[] bytes, int sequenceNumber, int downloadedCount)> GetAWIModelConfigurationsForBulkDownloadAsync(GetAWIModelConfigurationsForBulkDownloadRequest request, string correlationId);

        /// <summary>
        /// The request type is written with its full namespace, so it resolves to the
        /// SyncService.Models type and not to one from the other imported namespace.
        /// </summary>
        Task<GetEvnovikAWIDeviceConfigurationsForDownloadResponse> GetEvnovikAWIDeviceConfigurationForDownloadAsync(VALTEMEX.Device.SyncService.Models.GetEvnovikAWIDeviceConfigurationsForDownloadRequest request, string correlationId);

        /// <summary>
        /// Returns a typed response, while the bulk methods above return raw bytes with the highest
        /// sequence number and the downloaded count.
        /// </summary>
        Task<GetAWIModelConfigurationsForDownloadResponse> GetAWIModelConfigurationForDownloadAsync(VALTEMEX.Device.SyncService.Models.GetAWIModelConfigurationsForDownloadRequest request, string correlationId);

        /// <summary>
        /// The task carries no result, so a failed upload can only show up as a faulted task.
        /// </summary>
        Task UploadAWIDeviceConfigurationAsync(SendAWIDeviceConfigurationsSendRequest deviceAutomaticWeighingConfigurationRequest, string correlationId);

        Task UploadAWIModelConfigurationAsync(SendAWIModelConfigurationsSendRequest modelAutomaticWeighingConfigurationRequest, string correlationId);
        /// <summary>
        /// Device download without the Evnovik prefix; its response type differs from the Evnovik
        /// variant's.
        /// </summary>
        Task<GetAWIDeviceConfigurationsForDownloadResponse> GetAWIDeviceConfigurationForDownloadAsync(VALTEMEX.Device.SyncService.Models.GetAWIDeviceConfigurationsForDownloadRequest request, string correlationId);
    }
}

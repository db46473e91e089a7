/*
 * Reads environmental factors, their device assignments and their localizations from a sync
 * service starting at a sequence number, and assigns factors to a device; each call passes a
 * correlation id.
 */
using VALTEMEX.InFieldAutomation.SyncService.Models;

using System.Collections.Generic;

using System.Threading.Tasks;

namespace DSMSync.Processes.EnvironmentalFactors
{
    interface IEnvironmentalFactorSyncService
    {
        Task<IEnumerable<DeviceEnvironmentalFactor>> GetAllDeviceEnvironmentalFactors(int sequenceNumber, int batchSize, string correlationId);

        /// <summary>
        /// Unlike the other two reads, this one takes no batch size.
        /// </summary>
        Task<IEnumerable<EnvironmentalFactor>> GetAllEnvironmentalFactors(int sequenceNumber, string correlationId);

        Task AssignEnvironmentalFactorsToDevice(EnvironmentalFactorAssignment.Request request, string correlationId);

        Task<IEnumerable<EnvironmentalFactorLocalization>> GetAllEnvironmentalFactorLocalizations(int sequenceNumber, int batchSize, string correlationId);
    }
}

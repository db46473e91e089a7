namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Contracts;

    /// <summary>
    /// CMCs travel as CalibrationAndMeasurementCapabilityContract both when read and when saved,
    /// not as entity interfaces; a read needs both the customer location number and a default
    /// service provider.
    /// </summary>
    public interface ICalibrationAndMeasurementCapabilitiesProcess
    {
        /// <summary>
        /// Gets all CMCs for the specified customer id.
        /// </summary>
        /// <param name="customerLocationNumber">The Customer Location Number of the Customer Location.</param>
        /// <param name="defaultServiceProvider">The default service provider for the CMC queues.</param>
        /// <returns>All CMCs for this customer location.</returns>
        IList<CalibrationAndMeasurementCapabilityContract> GetCmcsForCustomerLocationNumber(
            string customerLocationNumber,
            string defaultServiceProvider);

        /// <summary>
        /// Saves or updates CMCs.
        /// </summary>
        /// <param name="cmcs">The list of CMCs to save.</param>
        void SaveUpdateCmcs(IEnumerable<CalibrationAndMeasurementCapabilityContract> cmcs);
    }
}

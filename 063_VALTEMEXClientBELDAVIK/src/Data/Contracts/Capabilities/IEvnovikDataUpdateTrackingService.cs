/*
 * Tracking records are saved as a batch and read by type, by type plus customer location number,
 * or as all timestamped records.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Storage contract for EVNOVIK data update tracking.
    /// </summary>
    internal interface IEvnovikDataUpdateTrackingService
    {
        /// <summary>
        /// Takes a list and returns nothing, whereas IDataUpdateTrackingService saves one record
        /// and returns it.
        /// </summary>
        void SaveDataUpdateTracking(IList<IEvnovikDataUpdateTracking> data);

        IList<IEvnovikDataUpdateTracking> GetByType(string type);

        IList<IEvnovikDataUpdateTracking> GetByTypeAndCustomerLocationNumber(string type, string customerLocationNumber);

        IList<IEvnovikDataUpdateTracking> GetAllTrackingsWithTimeStamp();
    }
}

using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Data update tracking service interface contract. Entries are grouped by a type string and
    /// can be narrowed further by customer location number. The search by type and location number
    /// returns an empty list, not null, when nothing matches or the lookup fails, so callers can
    /// enumerate its result without a null check. Saving takes the whole list of entries at once.
    /// </summary>
    public interface IEvnovikDataUpdateTrackingService
    {

        /// <summary>
        /// Saves all the data update history and tracking.
        /// </summary>
        /// <param name="data">The data update tracking entries to save.</param>
        void SaveDataUpdateTracking(IList<IEvnovikDataUpdateTracking> data);

        /// <summary>
        /// Retrieves the EvnoVikDataUpdateTracking by type.
        /// </summary>
        /// <param name="type"> Type of data being stored</param>
        /// <returns>An EvnovikDataUpdateTracking list of entities</returns>
        IList<IEvnovikDataUpdateTracking> GetByType(string type);

        /// <summary>
        /// Searches the EvnoVikDataUpdateTracking by type and customerLocationNumber.
        /// </summary>
        /// <param name="type"> Type of data being stored</param>
        /// <param name="customerLocationNumber"> Number of the customer that returned this record.</param>
        /// <returns>An EvnovikDataUpdateTracking list of entities, empty if there aren't any records or something goes wrong.</returns>
        IList<IEvnovikDataUpdateTracking> GetByTypeAndCustomerLocationNumber(string type, string customerLocationNumber);

        /// <summary>
        /// Retrieves all the EvnoVikDataUpdateTracking entries with a time stamp.
        /// </summary>
        /// <returns>An EvnovikDataUpdateTracking list of entities</returns>
        IList<IEvnovikDataUpdateTracking> GetAllTrackingsWithTimeStamp();
    }
}

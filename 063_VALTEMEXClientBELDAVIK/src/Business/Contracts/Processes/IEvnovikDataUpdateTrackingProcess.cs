using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    /// Interface for ifadataupdatetracking processes
    /// </summary>
    public interface IEvnovikDataUpdateTrackingProcess
    {
        /// <summary>
        /// Initializes the ifadataupdatetracking for new creation.
        /// </summary>
        /// <returns>An ifadataupdatetracking class initialized with default properties</returns>
        IEvnovikDataUpdateTracking InitializeEvnovikDataUpdateTracking();

        /// <summary>
        /// Saves a list of ifadataupdatetracking.
        /// </summary>
        /// <param name="data">The list of ifadataupdatetracking to save.</param>
        void SaveDataUpdateTracking(IList<IEvnovikDataUpdateTracking> data);

        /// <summary>
        /// Gets a list of EvnovikDataUpdateTracking marked by the given type
        /// </summary>
        /// <param name="type">Type to be filter by, if the type is equipmentassociationfile the association file master can also be returned</param>
        /// <returns>A list of EvnovikDataUpdateTracking of the given type</returns>
        IList<IEvnovikDataUpdateTracking> GetByType(string type);

        /// <summary>
        /// Gets the EvnovikDataUpdateTracking marked by typr and location number
        /// </summary>
        /// <param name="type">The type to filter on</param>
        /// <param name="customerLocationNumber">The location to filter on</param>
        /// <returns>A list of EvnovikDataUpdateTracking of the filtered type and location number</returns>
        IList<IEvnovikDataUpdateTracking> GetByTypeAndCustomerLocationNumber(string type, string customerLocationNumber);

        /// <summary>
        /// Gets all the trackings with a time stamp
        /// </summary>
        /// <returns>A list of EvnovikDataUpdateTracking with a time stamp</returns>
        IList<IEvnovikDataUpdateTracking> GetAllTrackingsWithTimeStamp();
    }
}

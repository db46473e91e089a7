namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using System.Collections.Generic;
    using System;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

    /// <summary>
    /// Interface for dataupdatetracking processes
    /// </summary>
    public interface IDataUpdateTrackingProcess
    {
        /// <summary>
        /// Will initialize a dataupdatetracking for new creation.
        /// </summary>
        /// <returns>A dataupdatetracking class initialized with default properties.</returns>
        IDataUpdateTracking InitializeDataUpdateTracking();

        /// <summary>
        /// Gets a list of data updates by type and serviceTool
        /// </summary>
        /// <param name="type">The type to query on.</param>
        /// <returns></returns>
        IList<IDataUpdateTracking> GetByTypeAndServiceTool(string type, string serviceTool);

        /// <summary>
        /// Gets a list of data updates by type
        /// </summary>
        /// <param name="type">The type to query on.</param>
        /// <returns></returns>
        IList<IDataUpdateTracking> GetByType(string type);

        /// <summary>
        /// Saves a dataupdatetracking.
        /// </summary>
        /// <param name="data">The dataupdatetracking to save.</param>
        /// <param name="loadAll">A flag that indicates whether or not to load all depend data.</param>
        /// <returns></returns>
        IDataUpdateTracking SaveDataUpdateTracking(IDataUpdateTracking data, bool loadAll = true);

        /// <summary>
        /// Gets all the entity types with data updates
        /// and start message sequencenumbers.
        /// </summary>
        /// <returns>A IList of tuples with the entitytype and starting sequencenumber.</returns>
        IList<Tuple<EntityType, int>> GetChangedEntities();

        /// <summary>
        /// Determines whether or not a certain type of bulk load can be run at this time.
        /// </summary>
        /// <param name="type">The desired type of bulk load.</param>
        /// <param name="dependencyTypes">The types the desired bulk load type relies upon.</param>
        /// <returns>True or false.</returns>
        bool GetCanBulkLoad(string type, IList<string> dependencyTypes);

        /// <summary>
        /// Saves a DataUpdateTracking object from a bulk load.
        /// </summary>
        /// <param name="entityName">The entity name to save.</param>
        /// <param name="sequenceNumber">The sequence number to save.</param>
        /// <param name="territories">Territories associated with the given entity type name.</param>
        void SaveDataUpdateTrackingFromBulkLoad(string entityName, int sequenceNumber, IEnumerable<ITerritory> territories);
    }
}

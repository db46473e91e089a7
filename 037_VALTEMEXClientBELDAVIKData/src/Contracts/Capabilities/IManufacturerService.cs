namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Core;
    using System.Data;

    /// <summary>
    /// Manufacturer service interface contract.
    /// </summary>
    public interface IManufacturerService
    {
        /// <summary>
        /// Bulk loads the manufacturers from a file.
        /// </summary>
        /// <param name="path">The file path.</param>
        /// <param name="sequenceNumber">The sequence number.</param>
        void BulkLoadManufacturersFromFile(string path, int sequenceNumber);

        /// <summary>
        /// Gets a manufacturer by its name.
        /// </summary>
        /// <param name="manufacturerName">The manufacturer name.</param>
        /// <returns>Returns a manufacturer.</returns>
        IManufacturer GetManufacturerByName(string manufacturerName);

        /// <summary>
        /// Gets a list of manufacturers by model type identifier.
        /// </summary>
        /// <param name="modelTypeId">The model type identifier.</param>
        /// <returns>Returns a list of manufacturers.</returns>
        IEnumerable<IManufacturer> GetManufacturersByModelTypeId(long modelTypeId);

        /// <summary>
        /// Gets a list of manufacturers by model type name.
        /// </summary>
        /// <param name="modelTypeName">The model type name.</param>
        /// <returns>Returns a list of manufacturers.</returns>
        IList<IManufacturer> GetManufacturersByModelTypeName(string modelTypeName);

        /// <summary>
        /// Loads a List of changed and ready to sync manufacturers
        /// </summary>
        /// <returns>▲ A list of manufacturer</returns>
        IList<IManufacturer> GetChangedManufacturers();

        /// <summary>
        /// Returns true where there are changed manufacturers
        /// </summary>
        /// <returns>▲ A bool </returns>
        bool ChangedManufacturersExist();

        /// <summary>
        /// Deletes the manufacturer.
        /// </summary>
        /// <param name="manufacturer">▶ The manufacturer that will be deleted.</param>
        void DeleteManufacturer(IManufacturer manufacturer);

        /// <summary>
        /// Deletes the manufacturer by server identifier.
        /// </summary>
        /// <param name="serverId">▶ The manufacturer server identifier.</param>
        void DeleteManufacturerByServerId(long serverId);

        /// <summary>
        /// Persists a manufacturer to the database
        /// </summary>
        /// <param name="manufacturer">▶ The manufacturer contract that will be persisted</param>
        /// <returns>▲ The persisted manufacturer.</returns>
        IManufacturer AddUpdateManufacturer(IManufacturer manufacturer);

        /// <summary>
        /// Gets the manufacturers based on input parameters in a fast way.
        /// </summary>
        /// <param name="modelTypeId">▶ The model type id.</param>
        /// <param name="query">▶ The search query.</param>
        /// <param name="count">▶ The maximum count of the results.</param>
        /// <returns>▲ A list of the manufacturers.</returns>
        /// <remarks>
        /// This method uses custom SQL to get the required data in a faster way.
        /// </remarks>
        DataTable GetFastManufacturerListByModelTypeAndSearchQuery(Identifier<IModelType> modelTypeId, string query, int count);

        /// <summary>
        /// Gets Approved Manufacturers
        /// </summary>
        /// <returns>Returns an IList of Approved Manufacturers</returns>
        IList<IManufacturer> GetApprovedManufacturers();
    }
}

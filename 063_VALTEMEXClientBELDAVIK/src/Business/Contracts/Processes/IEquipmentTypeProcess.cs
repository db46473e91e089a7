namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Core;

    /// <summary>
    /// Interface for equipmenttypes processes
    /// </summary>
    public interface IEquipmentTypeProcess
    {
        /// <summary>
        /// Gathers all the items from the DB.
        /// </summary>
        /// <returns>A List of all equipment types.</returns>
        IList<IEquipmentType> GetAllEquipmentTypes();

        /// <summary>
        /// Gets a EquipmentType that has the given id.
        /// </summary>
        /// <param name="id">The id to filter on.</param>
        /// <returns>The database item with the given id.</returns>
        IEquipmentType GetEquipmentType(Identifier<IEquipmentType> id);

        /// <summary>
        /// Add or update a equipment type download.
        /// </summary>
        /// <param name="name">The name of the equipment type.</param>
        /// <returns></returns>
        long AddUpdateEquipmentTypeDownload(string name);
    }
}

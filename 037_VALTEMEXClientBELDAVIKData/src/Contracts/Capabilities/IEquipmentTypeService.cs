namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Core;
    using System.Collections.Generic;

    /// <summary>
    /// Equipment type service interface contract.
    /// </summary>
    public interface IEquipmentTypeService
    {
        /// <summary>
        /// Gets the list of equipment types.
        /// </summary>
        /// <returns>A list of equipment types.</returns>
        IList<IEquipmentType> GetAllEquipmentTypes();

        /// <summary>
        /// Gets a equipment type by a specified identifier.
        /// </summary>
        /// <param name="id">▶ The equipment type identifier.</param>
        /// <returns>▲ The equipment type.</returns>
        IEquipmentType GetEquipmentType(Identifier<IEquipmentType> id);

        /// <summary>
        /// Adds or updates a equipment type from a sync download.
        /// </summary>
        /// <param name="name">▶ The equipment type name.</param>
        /// <returns>▲ The equipment type identifier.</returns>
        long AddUpdateEquipmentTypeDownload(string name);
    }
}

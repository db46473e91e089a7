namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using Client.BELDAVIK.Contracts;
    using VALTEMEX.Core;

    /// <summary>
    /// Equipment service interface contract.
    /// </summary>
    public interface IEquipmentService
    {
        /// <summary>
        /// Gets the list of equipments.
        /// </summary>
        /// <returns>A list of equipments.</returns>
        IList<IEquipment> GetAllEquipments();

        /// <summary>
        /// Gets the changed equipment list.
        /// </summary>
        /// <returns>A list of changed equipment.</returns>
        IList<IEquipment> GetChangedEquipment();

        /// <summary>
        /// Gets the equipment.
        /// </summary>
        /// <param name="id">▶ The equipment identifier.</param>
        /// <returns>▲ The equipment.</returns>
        IEquipment GetEquipment(VALTEMEX.Core.Identifier<IEquipment> id);

        /// <summary>
        /// Adds or updates the equipment from a download.
        /// </summary>
        /// <param name="download">▶ The equipment contract download.</param>
        /// <returns>▲ The equipment identifier.</returns>
        long AddUpdateEquipmentDownload(EquipmentContract download);

        /// <summary>
        /// Adds or updates the equipment.
        /// </summary>
        /// <param name="equipment">▶ The equipment.</param>
        /// <returns>▲ The equipment identifier.</returns>
        long AddUpdateEquipment(IEquipment equipment);

        /// <summary>
        /// Deletes the equipment by server identifier.
        /// </summary>
        /// <param name="serverid">▶ The equipment server identifier.</param>
        void DeleteEquipmentByServerId(long serverid);

        /// <summary>
        /// Updates the equipment favorite status
        /// </summary>
        /// <param name="equipmentId">▶ The equipment id.</param>
        /// <param name="isFavorite">▶ The new favorite status.</param>
        bool UpdateEquipmentIsFavorite(long equipmentId, bool isFavorite);
    }
}

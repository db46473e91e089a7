namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Contracts;
    using VALTEMEX.Core;

    /// <summary>
    /// Interface for equipment representation processes
    /// </summary>
    public interface IEquipmentProcess
    {
        /// <summary>
        /// Will initialize a equipment for new creation.
        /// </summary>
        /// <returns>An equipment class initialized with default properties.</returns>
        IEquipment InitializeEquipment();

       /// <summary>
        /// Gathers all the equipments from the DB.
        /// </summary>
        /// <returns>A List of all equipments.</returns>
        IList<IEquipment> GetAllEquipments();

        /// <summary>
        /// Gets all equipment marked with HasChange = "1"
        /// </summary>
        /// <returns>The list of all equipment with HasChange = "1"</returns>
        IList<IEquipment> GetChangedEquipment();

        /// <summary>
        /// Gets a certain equipment by its id.
         /// </summary>
        /// <param name="id">The id of the equipment to get.</param>
        /// <returns>The database item with the given id.</returns>
        IEquipment GetEquipment(Identifier<IEquipment> id);

        /// <summary>
        /// Add or update an equipment from the server.
        /// </summary>
        /// <param name="download"></param>
        /// <returns></returns>
        long AddUpdateEquipmentDownload(EquipmentContract download);

        /// <summary>
        /// Allow users to toggle (set to false if it is true or set to true if it is false) an equipment as favorite
        /// </summary>
        /// <param name="equipmentId"></param>
        /// <param name="isFavorite">Value saying if an equipment should be set as favorite</param>
        /// <returns>
        /// True or False, depending if the flag was updated or not.
        /// </returns>
        bool UpdateEquipmentIsFavorite(long equipmentId, bool isFavorite);

        /// <summary>
        /// Adds or Updates an equipment.
        /// </summary>
        /// <param name="equipment">The equipment to save.</param>
        /// <returns></returns>
        IEquipment AddUpdateEquipment(IEquipment equipment);

        /// <summary>
        /// Deletes an equipment by Server Id.
        /// </summary>
        /// <param name="serverId">The Server Id</param>
        void DeleteEquipmentByServerId(long serverId);
    }
}

using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Storage contract for equipment and its local change and favorite state.
    /// </summary>
    internal interface IEquipmentService
    {
        IList<IEquipment> GetAllEquipments();

        /// <summary>
        /// Returns only equipment changed locally.
        /// </summary>
        IList<IEquipment> GetChangedEquipment();

        IEquipment GetEquipment(Identifier<IEquipment> id);

        /// <summary>
        /// Stores equipment received from the server and returns its local id.
        /// </summary>
        long AddUpdateEquipmentDownload(EquipmentContract download);

        long AddUpdateEquipment(IEquipment equipment);

        /// <summary>
        /// Deletes by server id, not local identifier.
        /// </summary>
        void DeleteEquipmentByServerId(long serverid);

        /// <summary>
        /// Updates the favorite state of an equipment
        /// </summary>
        /// <param name="equipmentId">The equipment id</param>
        /// <param name="isFavorite">true to set the equipment to 'FAVORITE', otherwise 'NOT FAVORITE'</param>
        /// <returns>true if the favorite state was updated, otherwise false</returns>
        bool UpdateEquipmentIsFavorite(long equipmentId, bool isFavorite);
    }
}

using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   /// <summary>
   /// Business contract for equipment, which can be edited locally, changed by download, and
   /// deleted by server id.
   /// </summary>
   public interface IEquipmentProcess
   {
      #region GET methods

      IEquipment InitializeEquipment();

      IList<IEquipment> GetAllEquipments();

      /// <summary>
      /// Returns equipment whose local changes still need to be sent to HQ.
      /// </summary>
      IList<IEquipment> GetChangedEquipment();

      IEquipment GetEquipment(Identifier<IEquipment> id);

      #endregion GET methods

      #region Download

      /// <summary>
      /// Adds or updates an Equipment downloaded from HQ.
      /// </summary>
      /// <param name="download">Equipment to download.</param>
      /// <returns>
      /// Equipment downloaded.
      /// </returns>
      long AddUpdateEquipmentDownload(EquipmentContract download);

      #endregion Download

      #region AddUpdate local or downloaded

      /// <summary>
      /// Adds or updates an Equipment.
      /// </summary>
      /// <param name="equipment">Equipment to add or update.</param>
      /// <returns>
      /// Equipment added.
      /// </returns>
      IEquipment AddUpdateEquipment(IEquipment equipment);

      #endregion AddUpdate local or downloaded

      #region Delete Method

      /// <summary>
      /// Deletes an Equipment by using id.
      /// </summary>
      /// <param name="serverId">The id.</param>
      void DeleteEquipmentByServerId(long serverId);

      #endregion Delete Method

      /// <summary>
      /// Updates IsFavorite of Equipment
      /// </summary>
      /// <param name="equipmentId">Id of the equipment to update IsFavorite</param>
      /// <param name="isFavorite">IsFavorite to update</param>
      /// <returns>True if transaction success, false otherwise</returns>
      bool UpdateEquipmentIsFavorite(long equipmentId, bool isFavorite);
   }
}

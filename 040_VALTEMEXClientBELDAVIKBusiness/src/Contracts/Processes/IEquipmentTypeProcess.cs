using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   /// <summary>
   /// Business contract for equipment types, keyed by name when downloaded.
   /// </summary>
   public interface IEquipmentTypeProcess
   {
      #region GET methods

      IList<IEquipmentType> GetAllEquipmentTypes();

      IEquipmentType GetEquipmentType(Identifier<IEquipmentType> id);

      #endregion GET methods

      #region Download

      /// <summary>
      /// Adds or updates an EquipmentType downloaded from HQ.
      /// </summary>
      /// <param name="name">EquipmentType name to download.</param>
      /// <returns>
      /// EquipmentType downloaded.
      /// </returns>
      long AddUpdateEquipmentTypeDownload(string name);

      #endregion Download
   }
}

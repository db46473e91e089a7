using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   /// <summary>
   /// Business contract for equipment classes, read locally and kept up to date from downloads.
   /// </summary>
   public interface IEquipmentClassProcess
   {
      #region GET methods

      IList<IEquipmentClass> GetAllEquipmentClasss();

      IEquipmentClass GetEquipmentClass(Identifier<IEquipmentClass> id);

      #endregion GET methods

      #region Download

      /// <summary>
      /// Adds or updates an EquipmentClass downloaded from HQ.
      /// </summary>
      /// <param name="download">EquipmentClass to download.</param>
      /// <returns>
      /// EquipmentClass downloaded.
      /// </returns>
      long AddUpdateEquipmentClassDownload(Tuple<string, string> download);

      #endregion Download
   }
}

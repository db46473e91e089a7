using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   /// <summary>
   /// Business contract for product files, keyed by device serial number and tracked for sync.
   /// </summary>
   public interface IProductFileProcess
   {

      /// <summary>
      /// Gets the product files.
      /// </summary>
      /// <param name="serialNumber">The serial number.</param>
      IList<IProductFile> GetProductFiles(string serialNumber);

      /// <summary>
      /// Saves the product file.
      /// </summary>
      /// <param name="inputProductFile">The input product file.</param>
      IProductFile SaveProductFile(IProductFile inputProductFile);

      /// <summary>
      /// Gets the product files by content.
      /// </summary>
      /// <param name="serialNumber">The serial number.</param>
      /// <param name="content">The content.</param>
      IList<IProductFile> GetProductFilesByContent(string serialNumber, string content);

      /// <summary>
      /// Gets the not synced product files.
      /// </summary>
      IList<IProductFile> GetNotSyncedProductFiles();
   }
}

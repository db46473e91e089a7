/*
 * Declares product file operations keyed by a serial number: listing, filtering by content,
 * saving, and listing files not yet synced.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface IProductFileProcess
    {
        IList<IProductFile> GetProductFiles(string serialNumber);
        IProductFile SaveProductFile(IProductFile inputProductFile);
        IList<IProductFile> GetProductFilesByContent(string serialNumber, string content);
        IList<IProductFile> GetNotSyncedProductFiles();
    }
}

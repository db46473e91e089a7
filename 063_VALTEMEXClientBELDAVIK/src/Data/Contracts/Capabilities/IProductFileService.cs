/*
 * Declares product file access keyed by serial number: list all, or list those matching a content
 * string. It also supports saving a file and listing files not yet synced.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IProductFileService
    {
        IList<IProductFile> GetProductFiles(string serialNumber);

        IProductFile SaveProductFile(IProductFile inputProductFile);

        IList<IProductFile> GetProductFilesByContent(string serialNumber, string content);

        IList<IProductFile> GetNotSyncedProductFiles();
    }
}

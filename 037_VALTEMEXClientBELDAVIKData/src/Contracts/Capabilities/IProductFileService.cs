namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

    /// <summary>
    /// ProductFile service interface.
    /// </summary>
    public interface IProductFileService
    {
        /// <summary>
        /// Gets the list of product files.
        /// </summary>
        /// <param name="serialNumber">The product file serial number.</param>
        /// <returns>A list with the product files found by serial number.</returns>
        IList<IProductFile> GetProductFiles(string serialNumber);

        /// <summary>
        /// Saves a product file to the local database.
        /// </summary>
        /// <param name="inputProductFile">▶ The product file data to save.</param>
        /// <returns>▲ The saved product file.</returns>
        IProductFile SaveProductFile(IProductFile inputProductFile);

        /// <summary>
        /// Gets the list of ProductFiles filtered by Content.
        /// </summary>
        /// <param name="serialNumber">▶ The serial number filter.</param>
        /// <param name="content">▶ The content filter.</param>
        /// <returns>▲ A list of ProductFiles.</returns>
        IList<IProductFile> GetProductFilesByContent(string serialNumber, string content);

        /// <summary>
        /// Gets the product files not yet synchronised with the server. SaveProductFile stores
        /// records in the local database, and this list holds the saved ones still waiting to be
        /// sent. Unlike GetProductFiles and GetProductFilesByContent, it takes no serial number or
        /// content filter, so it covers product files for every serial number.
        /// </summary>
        IList<IProductFile> GetNotSyncedProductFiles();
    }
}

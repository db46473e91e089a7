using System.Collections.Generic;
using VALTEMEX.Data.Core;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    /// <summary>
    /// ProductFileService managing all ProductFile entities
    /// </summary>
    internal class ProductFileService : IProductFileService
    {
        //Will get the value when creating the object
        private readonly IDataAccessComponent _dac;

        /// <summary>
        /// Constructor : Getting the DataAccessComponent at creation
        /// </summary>
        /// <param name="dac"></param>
        public ProductFileService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        /// <summary>
        /// Get a List of all existing ProductFiles based on their serialNumber
        /// </summary>
        /// <returns>List<ProductFile></returns>
        public IList<IProductFile> GetProductFiles(string serialNumber)
        {
            // Rows with a null SerialNumber are filtered out before Equals, so a null serialNumber
            // returns an empty list.
            using (var dataAccess = _dac.Open())
                return dataAccess.Query<ProductFile>().Where(x => x.SerialNumber != null && x.SerialNumber.Equals(serialNumber)).Cast<IProductFile>().ToList();
        }

        /// <summary>
        /// Checking is the product file exists, and update in case of positive or insert on negative
        /// </summary>
        /// <param name="inputProductFile"></param>
        /// <returns>The ProductFile if saved correctly</returns>
        public IProductFile SaveProductFile(IProductFile inputProductFile)
        {
            using (var dataAccess = _dac.Open())
            {
                //Checking if the file exists already
                var existingProductFile = dataAccess.Query<ProductFile>().FirstOrDefault(x => x.FileName == inputProductFile.FileName);

                if (existingProductFile == null)
                {
                    //New Productfile => Set the given ID to the entity and save it's 
                    inputProductFile.EntityId.Id = ((ProductFile)inputProductFile).Save(dataAccess);
                }
                else
                {
                    //Updating values
                    existingProductFile.SerialNumber = inputProductFile.SerialNumber;
                    // Every field except FileName is copied, and a null on the input overwrites
                    // the stored value.
                    existingProductFile.Content = inputProductFile.Content;
                    existingProductFile.Date = inputProductFile.Date;
                    existingProductFile.IsDownloaded = inputProductFile.IsDownloaded;
                    existingProductFile.Generator = inputProductFile.Generator;
                    existingProductFile.KeyType = inputProductFile.KeyType;
                    existingProductFile.KeyValue = inputProductFile.KeyValue;
                    existingProductFile.Model = inputProductFile.Model;
                    existingProductFile.Validation = inputProductFile.Validation;
                    existingProductFile.Version = inputProductFile.Version;
                    existingProductFile.FilePath = inputProductFile.FilePath;
                    existingProductFile.Save(dataAccess);

                    // For an update the stored entity is returned, not the caller's object, so
                    // callers should use the returned instance.
                    return existingProductFile;
                }
            }

            return inputProductFile;
        }

        /// <summary>
        /// Gets the list of ProductFiles matching serialNumber and content
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="content"></param>
        /// <returns>A list of all ProductFiles matching SerialNumber and Content</returns>
        public IList<IProductFile> GetProductFilesByContent(string serialNumber, string content)
        {
            // Both SerialNumber and Content must be non-null and match exactly, so a null argument
            // for either returns an empty list.
            using (var dataAccess = _dac.Open())
                return dataAccess.Query<ProductFile>().Where(x => x.SerialNumber != null && x.SerialNumber.Equals(serialNumber) && x.Content != null && x.Content.Equals(content)).Cast<IProductFile>().ToList();
        }

        /// <summary>
        /// Gets a list of all ProductFile that are not sync. Contrary to is the file that has been downloaded.
        /// </summary>
        /// <returns>List of not sync files</returns>
        public IList<IProductFile> GetNotSyncedProductFiles()
        {
            // Here "not synced" means IsDownloaded is false, and a null IsDownloaded is not
            // matched.
            using (var dataAccess = _dac.Open())
                return dataAccess.Query<ProductFile>().Where(x => x.IsDownloaded == false).Cast<IProductFile>().ToList();
        }
    }
}

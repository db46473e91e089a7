/*
 * Persists product files and looks them up by serial number, by content or by download state, with
 * each call in its own data access scope. Saving uses FileName as the key. An input whose file
 * name is not yet stored is inserted as is, and a match has its other fields overwritten from the
 * input and is saved in place.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    class ProductFileService : IProductFileService
    {
        /// <summary>
        /// Source of data access scopes; each method opens and disposes its own.
        /// </summary>
        private readonly IDataAccessComponent _dac;

        public ProductFileService(IDataAccessComponent dac)
        {
            _dac = dac;
        }
        public IList<IProductFile> GetProductFiles(string serialNumber)
        {
            using (var dataAccess = _dac.Open())
            {
                // Rows with a null SerialNumber are excluded before the equality test.
                return dataAccess.Query<ProductFile>().Where(x => x.SerialNumber != null && x.SerialNumber.Equals(serialNumber)).Cast<IProductFile>().ToList();
            }
        }

        public IProductFile SaveProductFile(IProductFile inputProductFile)
        {
            using (var dataAccess = _dac.Open())
            {
                var productFile = dataAccess.Query<ProductFile>().FirstOrDefault(x => x.FileName == inputProductFile.FileName);

                if (productFile == null)
                {
                    // The input must be a ProductFile instance for this cast to succeed. The new
                    // id from Save is written back to it, and the same object is returned.
                    inputProductFile.EntityId.Id = ((ProductFile)inputProductFile).Save(dataAccess);
                    return inputProductFile;
                }

                // Eleven fields are copied, while FileName and the stored id stay as they are; the
                // stored entity, not the input, is returned.
                productFile.SerialNumber = inputProductFile.SerialNumber;
                productFile.Content = inputProductFile.Content;
                productFile.Date = inputProductFile.Date;
                productFile.IsDownloaded = inputProductFile.IsDownloaded;
                productFile.Generator = inputProductFile.Generator;
                productFile.KeyType = inputProductFile.KeyType;
                productFile.KeyValue = inputProductFile.KeyValue;
                productFile.Model = inputProductFile.Model;
                productFile.Validation = inputProductFile.Validation;
                productFile.Version = inputProductFile.Version;
                productFile.FilePath = inputProductFile.FilePath;
                productFile.Save(dataAccess);
                return productFile;
            }
        }

        public IList<IProductFile> GetProductFilesByContent(string serialNumber, string content)
        {
            using (var dataAccess = _dac.Open())
            {
                // Both SerialNumber and Content must be non-null and equal to the arguments for a
                // row to match.
                return dataAccess.Query<ProductFile>().Where(x => x.SerialNumber != null && x.Content!=null && x.SerialNumber.Equals(serialNumber) && x.Content.Equals(content)).Cast<IProductFile>().ToList();
            }
        }

        public IList<IProductFile> GetNotSyncedProductFiles()
        {
            using (var dataAccess = _dac.Open())
            {
                // A file counts as not synced while its IsDownloaded is false.
                return dataAccess.Query<ProductFile>().Where(x => x.IsDownloaded == false).Cast<IProductFile>().ToList();
            }
        }
    }
}

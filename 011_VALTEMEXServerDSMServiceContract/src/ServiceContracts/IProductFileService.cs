using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    /// <summary>
    /// Defines operations for Product File data
    /// </summary>
    [ServiceContract]
    [PreserveObjectReferenceBehavior]
    public interface IProductFileService : IServiceContractBase
    {
        /// <summary>
        /// Gets serialized productFiles for a serial number
        /// </summary>
        /// <param name="serialNumber">serial number</param>
        /// <returns>list of ProductFile objects if there are any, empty collection if there are none</returns>
        [OperationContract]
        IList<ProductFile> GetProductFiles(string serialNumber);

        /// <summary>
        /// Saves product file to DSM
        /// </summary>
        /// <param name="productFile">ProductFile object to save</param>
        /// <returns>ProductFile object with new Id and timestamp info</returns>
        [OperationContract]
        ProductFile SaveProductFile(ProductFile productFile);

        /// <summary>
        /// Gets serialized productFiles for a serial number and content
        /// </summary>
        /// <param name="serialNumber">serial number</param>
        /// <param name="content">content link</param>
        /// <returns>list of ProductFile objects found.</returns>
        [OperationContract]
        IList<ProductFile> GetProductFilesByContent(string serialNumber, string content);
    }
}

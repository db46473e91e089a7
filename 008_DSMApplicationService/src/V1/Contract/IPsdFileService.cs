using System.Collections.Generic;
using System.ServiceModel;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace DSMApplication.Service.V1.Contract
{
    /// <summary>
    /// Service Contract for data synchronization service for files
    /// to/from server and local DSM service repository.
    /// </summary>
    [ServiceContract]
    public interface IPsdFileService
    {
        /// <summary>
        /// Retrieves the latest PSD file.
        /// </summary>
        /// <param name="deviceKey">The device key</param>
        /// <param name="dataTypeId">The data type Id</param>
        /// <param name="contextId">The context ID</param>
        /// <returns>The latest PSD file.</returns>
        [OperationContract]
        Psd_File GetLatestPsdFile(string deviceKey, byte dataTypeId, byte contextId);

        /// <summary>
        /// Gets all digits of data type Ids along with respective description
        /// </summary>
        [OperationContract]
        Dictionary<byte, string> GetDataTypeIds();

        /// <summary>
        /// Gets all digits of context Ids along with respective description
        /// </summary>
        [OperationContract]
        Dictionary<byte, string> GetContextIds();
    }
}

/*
 * WCF service contract that lets a client check the connection status, ask for one file download,
 * or start transfers.
 */
using System.ServiceModel;
using DSMApplication.Service.V1.Models;

namespace DSMApplication.Service.V1.Contract
{
    [ServiceContract]
    public interface IMessageService
    {
        /// <summary>
        /// Returns the connection status.
        /// </summary>
        [OperationContract]
        bool GetConnectionStatus();

        /// <summary>
        /// The method returns void, so the caller gets no success or failure result back.
        /// </summary>
        [OperationContract]
        void DownloadSpecificFile(FileData fileData);

        [OperationContract]
        void StartTransfers();
    }
}

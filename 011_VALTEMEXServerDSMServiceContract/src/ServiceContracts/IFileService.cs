/*
 * WCF contract for service tool files: a download by sequence number, three listings of available
 * files that share one parameter set, a count of available downloads, and two calls that take
 * upload data for a technician, file name and service tool.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    [PreserveObjectReferenceBehavior(int.MaxValue, false)]
    [ServiceContract]
    public interface IFileService: IServiceContractBase
    {
        [OperationContract]
        FileDownload GetFileBySequenceNumber(int sequenceNumber);
        
        /// <summary>
        /// The general, service and patch listings each take a service tool, a general sequence
        /// number, a list of sequence number entries and an optional technician number.
        /// </summary>
        [OperationContract]
        IList<FileDownload> GetFilesAvailableForDownload(string serviceTool, int generalSequenceNumber, IList<SequenceNumberData> sequenceNumberData, string techNumber = null);

        [OperationContract]
        IList<FileDownload> GetServiceFilesAvailableForDownload(string serviceTool, int generalSequenceNumber, IList<SequenceNumberData> sequenceNumberData, string techNumber = null);

        [OperationContract]
        IList<FileDownload> GetPatchFilesAvailableForDownload(string serviceTool, int generalSequenceNumber, IList<SequenceNumberData> sequenceNumberData, string techNumber = null);

        [OperationContract]
        int GetNumberOfDownloadsAvailable(string serviceToolName, int currentSequenceNumber, string technicianId);
        
        /// <summary>
        /// Takes a file path and a product-file flag in addition to what SetFileUploadData takes.
        /// </summary>
        [OperationContract]
        void MakeUploadDataAvailableForDownload(string technicianId, string fileName, string serviceTool, string filePath, bool isProductFile);
        
        [OperationContract]
        void SetFileUploadData(string technicianId, string fileName, string serviceTool);
    }
}

/*
 * WCF contract for distributing files to technicians: a client can send file comparisons and get
 * back the IDs of changed files, then pass those IDs to the compressed multi-file download, since
 * both use compressed lists of long IDs. Single-file checks and downloads, light file listings,
 * and uploads of access and search records are also exposed.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    [PreserveObjectReferenceBehavior(int.MaxValue, false)]
    [ServiceContract]
    public interface IFileDistributionService: IServiceContractBase
    {
        [OperationContract]
        bool CompareChecksums(long serverId, string checksumToCompare);

        [OperationContract]
        CompressedMessage<IEnumerable<long>> GetChangedFileIds(CompressedMessage<IEnumerable<FD_FileToCompare>> request);

        [OperationContract]
        FD_File DownloadFileToTechnician(long serverId);

        [OperationContract]
        CompressedMessage<IEnumerable<FD_File>> DownloadFilesToTechnician(CompressedMessage<IEnumerable<long>> fileServerIds);
        
        [OperationContract]
        int GetAllFDFilesCount(string techNumber, int sequenceNumber);

        [OperationContract]
        IList<FD_LightFile> GetAllLightFilesAllowedForUser(string techNumber);

        /// <summary>
        /// Returns light files for the technician as a compressed sequence, while the previous call
        /// returns a plain list of allowed light files.
        /// </summary>
        [OperationContract]
        CompressedMessage<IEnumerable<FD_LightFile>> GetAllLightFilesForUser(string techNumber);

        [OperationContract]
        IList<FD_File> GetFileDistributionFilesForTechnician(string techNumber, int sequenceNumber, int batchSize);

        [OperationContract]
        string GetFileDistributionWebURL(long serverId);

        [OperationContract]
        void SendFileAccessed(IEnumerable<FD_FilesAccessed> filesAccessed);

        [OperationContract]
        void SendSearchConditions(IEnumerable<FD_SearchConditions> searchConditions);
    }
}

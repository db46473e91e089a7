/*
 * File download data is kept per service tool and read by tool or by name. It is saved, deleted by
 * file name plus tool, marked deployed by sequence number, and its software version and patch
 * notification date are handled per tool.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IFileDownloadDataService
    {
        IList<IFileDownloadData> GetFileDownloadDataByServiceTool(string serviceToolName);

        string GetSoftwareVersion(string serviceToolName);

        void SetPatchNotificationDate(string serviceToolName);

        /// <summary>
        /// Takes a long sequence number, whereas the bulk load calls use int.
        /// </summary>
        void MarkAsDeployed(long sequenceNumber);

        void DeleteFileDownloadData(string fileName, string serviceTool);

        IFileDownloadData SaveFileDownloadData(IFileDownloadData data);

        IFileDownloadData GetFileDownloadData(string name);
    }
}

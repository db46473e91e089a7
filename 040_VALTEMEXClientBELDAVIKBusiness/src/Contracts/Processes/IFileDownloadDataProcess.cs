/*
 * Declares storage and lookup of file download data, grouped by service tool name and found by
 * file name. It also declares per-id updates for the patch notification date and the deployed
 * state.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   public interface IFileDownloadDataProcess
   {
      IList<IFileDownloadData> GetFileDownloadDataByServiceTool(string serviceToolName);
      string GetSoftwareVersion(string serviceToolName);
      void SetPatchNotificationDate(long id);
      void MarkAsDeployed(long id);
      void DeleteFileDownloadData(string fileName, string serviceTool);
      IFileDownloadData SaveFileDownloadData(IFileDownloadData data, bool loadAll = true);
      IFileDownloadData InitializeFileDownloadData();
      IFileDownloadData GetFileDownloadData(string fileName);
   }
}

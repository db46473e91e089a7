/*
 * Turns the download-file records for a service tool into serializable ServiceFileData items. Get
 * looks the records up by the tool's description string and copies the fields of each one into a
 * new item.
 */
namespace DSMApplication.Service.V1.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using DSMUtilities;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
    using VALTEMEX.Core;

    [DataContract]
    public class ServiceFileData
    {
        [DataMember]
        public string FileName { get; set; }
        [DataMember]
        public string FilePath { get; set; }
        [DataMember]
        public string Version { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public string Description2 { get; set; }
        [DataMember]
        public DateTime? Date { get; set; }

        /// <summary>
        /// Only the name and path default to empty strings; Version, the descriptions and Date stay
        /// null when unset.
        /// </summary>
        public ServiceFileData()
        {
            FileName = string.Empty;
            FilePath = string.Empty;
        }

        internal static List<ServiceFileData> Get(ServiceTools serviceTool)
        {
            List<ServiceFileData> result = new List<ServiceFileData>();
            
            // The process is queried with the string returned by GetDescription on the tool, not
            // with the enum value itself.
            var fileDownloadData = DSMUtilities.Proxy.Current.Factory.CreateProxy<IFileDownloadDataProcess>().Call(x => x.GetFileDownloadDataByServiceTool(serviceTool.GetDescription()));
            
            // Replaces the empty list set above. Description1 maps to Description, and Date is
            // copied as is, so it may be null.
            result = fileDownloadData.Select(y => new ServiceFileData()
            {
                Date = y.Date,
                FileName = y.FileName,
                FilePath = y.FilePath,
                Version = y.Version,
                Description = y.Description1,
                Description2 = y.Description2
            }).ToList();
            
            return result;
        }
    }
}

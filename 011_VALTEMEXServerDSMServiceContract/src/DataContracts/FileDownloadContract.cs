/*
 * A download entry that shares with FileDownload its file name, local path, descriptions, tool and
 * version, and the DownloadFile, OnDemand and Removed flags. It adds an admin id and a relative
 * path, and it has no sequence number and none of the other switches.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class FileDownloadContract
    {
        [DataMember]
        public string AdminID
        {
            get;
            set;
        }

        [DataMember]
        public string Description
        {
            get;
            set;
        }

        [DataMember]
        public string Description2
        {
            get;
            set;
        }

        [DataMember]
        public bool DownloadFile
        {
            get;
            set;
        }

        /// <summary>
        /// Non-nullable, unlike FileDownload.Date, so a missing date arrives as DateTime.MinValue
        /// rather than null.
        /// </summary>
        [DataMember]
        public DateTime FileDate
        {
            get;
            set;
        }

        [DataMember]
        public string FileName
        {
            get;
            set;
        }

        [DataMember]
        public string LocalPath
        {
            get;
            set;
        }

        [DataMember]
        public bool OnDemand
        {
            get;
            set;
        }

        /// <summary>
        /// A relative path beside LocalPath; this type carries no full service path or storage
        /// path.
        /// </summary>
        [DataMember]
        public string RelativePath
        {
            get;
            set;
        }

        [DataMember]
        public bool Removed
        {
            get;
            set;
        }

        [DataMember]
        public string ServiceTool
        {
            get;
            set;
        }

        [DataMember]
        public string Version
        {
            get;
            set;
        }
    }
}

/*
 * Describes one file offered for download to a client tool: names and paths at several levels
 * (file, local, storage, full service path), descriptions, version strings, and a set of boolean
 * switches for auto-apply, on-demand, required, patch, product, deployed and removed states. Only
 * the two dates are nullable; every flag is false unless set.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class FileDownload
    {
        [DataMember]
        public bool AutoApply
        {
            get;
            set;
        }

        /// <summary>
        /// Null when no date applies; in FileDownloadContract, FileDate cannot be null.
        /// </summary>
        [DataMember]
        public DateTime? Date
        {
            get;
            set;
        }

        [DataMember]
        public bool Deployed
        {
            get;
            set;
        }

        [DataMember]
        public string Description1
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
        /// Script text carried as a plain string; the contract neither runs nor checks it.
        /// </summary>
        [DataMember]
        public string ExecutionScript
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
        public string FilePath
        {
            get;
            set;
        }

        [DataMember]
        public string FullServicePath
        {
            get;
            set;
        }

        [DataMember]
        public bool IsPatchFile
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

        /// <summary>
        /// Nullable like Date, so a file can have no notification date.
        /// </summary>
        [DataMember]
        public DateTime? NotificationDate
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

        [DataMember]
        public bool Removed
        {
            get;
            set;
        }

        [DataMember]
        public bool RequiredFile
        {
            get;
            set;
        }

        [DataMember]
        public long SequenceNumber
        {
            get;
            set;
        }

        [DataMember]
        public string ServiceProviderId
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

        /// <summary>
        /// Both this and Version are strings, so any reader comparing them as text would sort "10"
        /// before "9".
        /// </summary>
        [DataMember]
        public string SoftwareVersionNumber
        {
            get;
            set;
        }

        [DataMember]
        public string StoragePath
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

        /// <summary>
        /// Defaults to false like the other flags, so a sender that never sets it reports the file
        /// as not a product file.
        /// </summary>
        [DataMember]
        public bool IsProductFile
        {
            get;
            set;
        }
    }
}

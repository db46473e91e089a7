/*
 * Metadata for one file held in a repository: where it lives (URLs, relative path, repository
 * name), what it is (type, model, language, tags, version), and how it is handled (access level,
 * auto-download, online-only, deleted). FD_FileToCompare and FD_LightFile each carry a small
 * subset of these values, namely the checksum or the file name, always together with ServerId.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts {
    [DataContract, Serializable]
    public class FD_File {

        [DataMember]
        public string AccessLevel {
            get;
            set;
        }

        [DataMember]
        public bool AutoDownload {
            get;
            set;
        }

        [DataMember]
        public string CheckSum {
            get;
            set;
        }

        [DataMember]
        public string Description {
            get;
            set;
        }

        [DataMember]
        public string DivName {
            get;
            set;
        }

        [DataMember]
        public string FileDSMUrl {
            get;
            set;
        }

        [DataMember]
        public string FileName {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so an unknown size is null rather than 0.
        /// </summary>
        [DataMember]
        public long? FileSize {
            get;
            set;
        }

        [DataMember]
        public string FileType {
            get;
            set;
        }

        [DataMember]
        public string FileUrl {
            get;
            set;
        }

        [DataMember]
        public bool IsDeleted {
            get;
            set;
        }

        [DataMember]
        public bool IsOnlineOnly {
            get;
            set;
        }

        [DataMember]
        public string Language {
            get;
            set;
        }

        [DataMember]
        public string ModelName {
            get;
            set;
        }

        /// <summary>
        /// The only virtual member in this class; as a DateTime, it arrives as DateTime.MinValue
        /// when never set.
        /// </summary>
        [DataMember]
        public virtual DateTime ModifiedOnDate {
            get;
            set;
        }

        [DataMember]
        public string MOName {
            get;
            set;
        }

        [DataMember]
        public string RelativePath {
            get;
            set;
        }

        [DataMember]
        public string RepositoryName {
            get;
            set;
        }

        [DataMember]
        public string SBUName {
            get;
            set;
        }

        [DataMember]
        public long SequenceNumber {
            get;
            set;
        }

        [DataMember]
        public long ServerId {
            get;
            set;
        }

        [DataMember]
        public string ServiceType {
            get;
            set;
        }

        [DataMember]
        public string Tags {
            get;
            set;
        }

        /// <summary>
        /// Stored as a double, unlike the string Version in FileDownload, so values such as 1.10
        /// and 1.1 are the same number here.
        /// </summary>
        [DataMember]
        public double Version {
            get;
            set;
        }
    }
}

/*
 * Catalogue entry for a downloadable document. It records the kind of file and its MOName,
 * DivName, SBUName and ModelName, plus version, service type, access level, tags and language. It
 * also keeps local state: local path, size, an auto-download flag and two checksums. CheckSum and
 * DownloadedFileCheckSum are separate strings, and comparing them is left to callers.
 */
using System;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class FD_File : DataEntityBase<IFD_File>, IFD_File
    {
        #region Properties
        public virtual string FileType
        {
            get;
            set;
        }

        public virtual string FileName
        {
            get;
            set;
        }

        public virtual string MOName
        {
            get;
            set;
        }

        public virtual string DivName
        {
            get;
            set;
        }

        public virtual string SBUName
        {
            get;
            set;
        }

        public virtual string ModelName
        {
            get;
            set;
        }

        /// <summary>
        /// A double, so versions compare numerically and not as text; for example 1.1 and 1.10 are
        /// the same value, and 1.9 is greater than 1.10.
        /// </summary>
        public virtual double Version
        {
            get;
            set;
        }

        public virtual string ServiceType
        {
            get;
            set;
        }

        public virtual string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Stored as given; this class does not enforce online-only access.
        /// </summary>
        public virtual bool IsOnlineOnly
        {
            get;
            set;
        }

        public virtual string AccessLevel
        {
            get;
            set;
        }

        public virtual string Tags
        {
            get;
            set;
        }

        /// <summary>
        /// Non-nullable, so an unset date reads as DateTime.MinValue.
        /// </summary>
        public virtual DateTime ModifiedOnDate
        {
            get;
            set;
        }

        /// <summary>
        /// A plain string here, not an ILanguage reference as in the localization entities.
        /// </summary>
        public virtual string Language
        {
            get;
            set;
        }

        #region Hide Not implemented properties or parts of the Complex Property (not possible to hide it with Fluent NHibernate)
        public virtual bool AutoDownload
        {
            get;
            set;
        }

        public virtual string CheckSum
        {
            get;
            set;
        }

        /// <summary>
        /// Non-nullable long, so an unset id reads as 0, whereas ApplicationSetting.ServerId is
        /// nullable.
        /// </summary>
        public virtual long ServerId
        {
            get;
            set;
        }

        public virtual string FileLocalPath
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable; null means no size is recorded, which is distinct from a size of 0.
        /// </summary>
        public virtual Nullable<long> FileSize
        {
            get;
            set;
        }
        #endregion

        public virtual string RepositoryName
        {
            get;
            set;
        }

        public virtual string RelativePath
        {
            get;
            set;
        }

        /// <summary>
        /// Kept apart from CheckSum above so both values can be held at once.
        /// </summary>
        public virtual string DownloadedFileCheckSum { get; set; }

        #endregion

    }
}

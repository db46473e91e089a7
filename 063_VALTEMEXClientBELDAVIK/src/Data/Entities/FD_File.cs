/*
 * Stores metadata for one downloadable file: classification strings, a double version, access and
 * tag text, a modified date, language, a local path, size, repository location and two checksums.
 * It is a plain record with no logic.
 */
using System;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class FD_File : DataEntityBase<IFD_File>, IFD_File
    {
        #region IFD_File 成員

        public virtual string FileType { get; set; }
        public virtual string FileName { get; set; }
        public virtual string MOName { get; set; }
        public virtual string DivName { get; set; }
        public virtual string SBUName { get; set; }
        public virtual string ModelName { get; set; }
        public virtual double Version { get; set; }
        public virtual string ServiceType { get; set; }
        public virtual string Description { get; set; }
        public virtual bool IsOnlineOnly { get; set; }
        public virtual string AccessLevel { get; set; }
        public virtual string Tags { get; set; }
        public virtual DateTime ModifiedOnDate { get; set; }
        public virtual string Language { get; set; }
        public virtual bool AutoDownload { get; set; }
        public virtual string CheckSum { get; set; }
        /// <summary>
        /// Non-nullable, unlike the nullable ServerId on the configuration entities, so a file
        /// always carries a number here.
        /// </summary>
        public virtual long ServerId { get; set; }
        public virtual string FileLocalPath { get; set; }
        /// <summary>
        /// Nullable, so the size can be left unknown.
        /// </summary>
        public virtual long? FileSize { get; set; }
        public virtual string RepositoryName { get; set; }
        public virtual string RelativePath { get; set; }
        /// <summary>
        /// Kept apart from CheckSum; this class never compares the two.
        /// </summary>
        public virtual string DownloadedFileCheckSum { get; set; }

        #endregion
    }
}

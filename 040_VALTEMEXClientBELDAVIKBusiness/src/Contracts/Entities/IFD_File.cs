namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using System;
    using VALTEMEX.Core;

    /// <summary>
    /// Interface for File related to FileDownload module
    /// </summary>
    public interface IFD_File : IEntity<IFD_File>
    {
        /// <summary>
        /// Gets or sets File Type.
        /// </summary>
        string FileType { get; set; }

        /// <summary>
        /// Gets or sets File Name.
        /// </summary>
        string FileName { get; set; }
        
        /// <summary>
        /// Gets or sets MO Name
        /// </summary>
        string MOName { get; set; }

        /// <summary>
        /// Gets or sets division Name
        /// </summary>
        string DivName { get; set; }

        /// <summary>
        /// Gets or sets SBU Name
        /// </summary>
        string SBUName { get; set; }

        /// <summary>
        /// Gets or sets model Name
        /// </summary>
        string ModelName { get; set; }

        /// <summary>
        /// Gets or sets version.
        /// </summary>
        double Version { get; set; }

        /// <summary>
        /// Gets or sets Service Type
        /// </summary>
        string ServiceType { get; set; }

        /// <summary>
        /// Gets or sets description
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsOnlineOnly
        /// </summary>
        bool IsOnlineOnly { get; set; }

        /// <summary>
        /// Gets or sets Access level
        /// </summary>
        string AccessLevel { get; set; }

        /// <summary>
        /// Gets or sets Tags
        /// </summary>
        string Tags { get; set; }

        /// <summary>
        /// Gets or sets Modified on date
        /// </summary>
        DateTime ModifiedOnDate { get; set; }

        /// <summary>
        /// Gets or sets Language
        /// </summary>
        string Language { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether file can be downloaded automaically
        /// </summary>
        bool AutoDownload { get; set; }

        /// <summary>
        /// Gets or sets checksum value
        /// </summary>
        string CheckSum { get; set; }

        /// <summary>
        /// Gets or sets Server ID
        /// </summary>
        long ServerId { get; set; }

        /// <summary>
        /// Gets or sets file&apos;s path on the local machine
        /// </summary>
        string FileLocalPath { get; set; }

        /// <summary>
        /// Gets or sets file size
        /// </summary>
        long? FileSize { get; set; }

        /// <summary>
        /// Gets or sets repository name.
        /// </summary>
        string RepositoryName { get; set; }

        /// <summary>
        /// Gets or sets relative file path.
        /// </summary>
        string RelativePath { get; set; }

        /// <summary>
        /// Gets or sets checksum of just downloaded file.
        /// </summary>
        string DownloadedFileCheckSum { get; set; }
    }
}

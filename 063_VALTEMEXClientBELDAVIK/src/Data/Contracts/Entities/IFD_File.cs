using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Metadata of a file available for download. The server assigns ServerId, so unlike most
    /// entities it is not nullable.
    /// </summary>
    public interface IFD_File : IEntity, IEntity<IFD_File>
    {
        string FileType { get; set; }
        string FileName { get; set; }
        string MOName { get; set; }
        string DivName { get; set; }
        string SBUName { get; set; }
        string ModelName { get; set; }
        double Version { get; set; }
        string ServiceType { get; set; }
        string Description { get; set; }
        bool IsOnlineOnly { get; set; }
        string AccessLevel { get; set; }
        string Tags { get; set; }
        DateTime ModifiedOnDate { get; set; }
        string Language { get; set; }
        bool AutoDownload { get; set; }

        /// <summary>
        /// Checksum of the basic file information
        /// </summary>
        string CheckSum { get; set; }

        long ServerId { get; set; }

        /// <summary>
        /// Holds the local path of the document, after it has been downloaded
        /// </summary>
        string FileLocalPath { get; set; }

        long? FileSize { get; set; }
        string RepositoryName { get; set; }
        string RelativePath { get; set; }

        /// <summary>
        /// Checksum of the actual file (including its content in the case of a petra file)
        /// </summary>
        string DownloadedFileCheckSum { get; set; }
    }
}

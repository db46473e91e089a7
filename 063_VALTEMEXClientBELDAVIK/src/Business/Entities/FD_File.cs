/*
 * Describes one file: its type, name, organisation and model names, a numeric Version, service
 * type, access level, tags, language and modification date, plus server and local storage details.
 * CheckSum and DownloadedFileCheckSum are separate strings, and nothing here compares them.
 * Validate always succeeds.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class FD_File : EntityBase<IFD_File>, IFD_File
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult
            {
                IsValid = true,
            };
        }

        public string FileType { get; set; }
        public string FileName { get; set; }
        public string MOName { get; set; }
        public string DivName { get; set; }
        public string SBUName { get; set; }
        public string ModelName { get; set; }
        /// <summary>
        /// Stored as a double, so a version written as 1.10 is held as 1.1.
        /// </summary>
        public double Version { get; set; }
        public string ServiceType { get; set; }
        public string Description { get; set; }
        public bool IsOnlineOnly { get; set; }
        public string AccessLevel { get; set; }
        public string Tags { get; set; }
        public DateTime ModifiedOnDate { get; set; }
        public string Language { get; set; }
        public bool AutoDownload { get; set; }
        public string CheckSum { get; set; }
        public long ServerId { get; set; }
        public string FileLocalPath { get; set; }
        public long? FileSize { get; set; }
        public string RepositoryName { get; set; }
        public string RelativePath { get; set; }
        public virtual string DownloadedFileCheckSum { get; set; }
    }
}

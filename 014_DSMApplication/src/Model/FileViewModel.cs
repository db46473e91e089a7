using System;
using System.IO;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace DSMApplication.Model
{
    /// <summary>
    /// One file of the service library as the library lists it: the file distribution entry's values,
    /// and whether a copy is on this machine.
    /// </summary>
    public class FileViewModel
    {
        private readonly IFD_File _file;

        public FileViewModel(IFD_File file)
        {
            _file = file ?? throw new ArgumentNullException(nameof(file));
        }

        public string FileType => _file.FileType;
        public string FileName => _file.FileName;
        public string DivName => _file.DivName;
        public string SBUName => _file.SBUName;
        public string ModelName => _file.ModelName;
        public string ServiceType => _file.ServiceType;
        public string Description => _file.Description;
        public string Tags => _file.Tags;
        public string Language => _file.Language;
        public DateTime ModifiedOnDate => _file.ModifiedOnDate;
        public double Version => _file.Version;
        public long? FileSize => _file.FileSize;
        public bool IsOnlineOnly => _file.IsOnlineOnly;
        public long ServerId => _file.ServerId;
        public string FileLocalPath => _file.FileLocalPath;

        /// <summary>True when the file has been downloaded to its local path.</summary>
        public bool IsLocallyAvailable => !string.IsNullOrEmpty(FileLocalPath) && File.Exists(FileLocalPath);
    }
}

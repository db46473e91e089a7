using System.Collections.Generic;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using DSMUtilities;

namespace DSMSync.Processes.File
{
    /// <summary>
    /// Class for holding service tool file information
    /// </summary>
    public class FileTransferInfo
    {
        /// <summary>
        /// List of FileDownload objects containing file information obtained from the service
        /// </summary>
        private readonly List<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.FileDownload> lstServiceToolFileInfo;
        /// <summary>
        /// List of files retrieved from the service being saved as at risk, because earlier files were not received
        /// </summary>
        private readonly List<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.FileDownload> lstAtRiskFiles;

        /// <summary>
        /// Adds a list of new file infomation received from the service
        /// </summary>
        /// <param name="arrFileInformation">IEnumberable<FileDownload> container of files meta data to be added</param>
        public void AddFileInformation(IEnumerable<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.FileDownload> arrFileInformation)
        {
            // A null entry in the batch is skipped, while the single-item overload below has no
            // null check.
            foreach (var fileInformation in arrFileInformation)
            {
                if (fileInformation != null)
                {
                    // A required file is inserted ahead of the first non-required entry here. The
                    // duplicate check on the next line then finds it by path, so it is not added a
                    // second time.
                    if (fileInformation.RequiredFile) AddRequiredFile(fileInformation);

                    // Duplicates are detected by FullServicePath only. Entries whose path is null
                    // never count as duplicates and are always appended.
                    if (!DoesListContainInfo(lstServiceToolFileInfo, fileInformation)) lstServiceToolFileInfo.Add(fileInformation);
                }
            }
        }
        /// <summary>
        /// Adds new file infomation received from the service
        /// </summary>
        /// <param name="fileInformation">FileDownload object containing files meta data to be added</param>
        public void AddFileInformation(VALTEMEX.Server.DSM.Service.Contracts.DataContracts.FileDownload fileInformation)
        {
            // This overload matches on SequenceNumber rather than path, so a file with a repeated
            // sequence number is dropped even when its path differs.
            var bIsFileAdded = false;
            foreach (var fileInfo in lstServiceToolFileInfo)
            {
                if (fileInfo.SequenceNumber == fileInformation.SequenceNumber)
                {
                    bIsFileAdded = true;
                    break;
                }
            }
            if (!bIsFileAdded)
            {
                if (fileInformation.RequiredFile) AddRequiredFile(fileInformation);
                if (!lstServiceToolFileInfo.Contains(fileInformation)) lstServiceToolFileInfo.Add(fileInformation);
            }
        }
        /// <summary>
        /// Puts a file back at the front of the queue of files to be downloaded
        /// </summary>
        /// <param name="fileInfo">FileDownload object containing meta data of files to be inserted at </param>
        public void AddFileInformationToFrontOfQueue(VALTEMEX.Server.DSM.Service.Contracts.DataContracts.FileDownload fileInfo)
        {
            // The entry is put back without a duplicate check, so a file that was requeued and
            // also re-added can appear twice.
            lstServiceToolFileInfo.Insert(0, fileInfo);
        }
        /// <summary>
        /// Used to add a file to the at risk list of files
        /// </summary>
        /// <param name="fileInfo">FileDownload object containing meta data of files to be added to the at risk in memory list of files</param>
        public void AddOutOfSequenceFile(VALTEMEX.Server.DSM.Service.Contracts.DataContracts.FileDownload fileInfo)
        {
            // At most one at-risk entry is kept per sequence number. The int cast assumes sequence
            // numbers fit in 32 bits.
            if (!IsAtRiskFile((int) fileInfo.SequenceNumber)) lstAtRiskFiles.Add(fileInfo);
        }

        /// <summary>
        /// Gets information about the next file to download
        /// </summary>
        /// <returns>A FileDownload object of the next file meta data to download</returns>
        public VALTEMEX.Server.DSM.Service.Contracts.DataContracts.FileDownload GetNextFileInformation()
        {
            // Get the next item
            var file = lstServiceToolFileInfo[0];
            // Remove it from the list
            lstServiceToolFileInfo.RemoveAt(0);
            // This throws ArgumentOutOfRangeException when the queue is empty, so callers must
            // check Count first.
            return file;
        }
        /// <summary>
        /// Call to see if the given file is on the at risk list i.e. was not received before
        /// </summary>
        /// <param name="sequenceNumber">Sequence number of file being checked for risk</param>
        /// <returns>bool indicator is the items sequence number is on the at risk list</returns>
        public bool IsAtRiskFile(int sequenceNumber)
        {
            var fileFound = false;

            foreach (var file in lstAtRiskFiles)
            {
                if (file.SequenceNumber == sequenceNumber)
                {
                    fileFound = true;
                    break;
                }
            }
            return fileFound;
        }

        /// <summary>
        /// Removes the file from the at risk list
        /// </summary>
        /// <param name="sequenceNumber">Sequence number to remove from the at risk in memory list</param>
        public void RemoveAtRiskFile(int sequenceNumber)
        {
            // Only the first entry with the matching sequence number is removed. An unknown number
            // leaves the list unchanged.
            if (lstAtRiskFiles.Count > 0)
            {
                for (var file = 0; file < lstAtRiskFiles.Count; file++)
                {
                    if (lstAtRiskFiles[file].SequenceNumber == sequenceNumber)
                    {
                        lstAtRiskFiles.Remove(lstAtRiskFiles[file]);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Saves the uaresolved values to the outofsequence table to be handled by another thread
        /// </summary>
        /// <param name="sequenceNumbers"></param>
        public void SaveAtRiskFiles(FileSequenceNumbers sequenceNumbers)
        {
            // UpdateOutOfSequenceFiles below is always called, even when sequenceNumbers is null,
            // and then it receives an empty list.
            var lstSequencenumbers = new List<int>();
            if (sequenceNumbers != null)
            {
                foreach (var fileInfo in lstAtRiskFiles)
                {
                    // Tool names are upper-cased before lookup, so the FileSequenceNumbers keys
                    // are expected in upper case.
                    if (sequenceNumbers.ServiceToolExists(fileInfo.ServiceTool.ToUpper(), fileInfo.ServiceProviderId))
                    {
                        var currentSequenceNumber = sequenceNumbers.GetSequenceNumber(fileInfo.ServiceTool.ToUpper(), fileInfo.ServiceProviderId);
                        
                        // An at-risk file is kept only if its number is not beyond the tool's
                        // current sequence. For example, with current 12, file 10 is saved and
                        // file 15 is not.
                        if (fileInfo.SequenceNumber <= currentSequenceNumber)
                            lstSequencenumbers.Add((int)fileInfo.SequenceNumber);
                    }
                    else
                    {
                        // When the tool has no recorded sequence yet, every at-risk file for it is
                        // saved.
                        lstSequencenumbers.Add((int)fileInfo.SequenceNumber); 
                    }
                }
            }
            DSMUtilities.Utilities.UpdateOutOfSequenceFiles(lstSequencenumbers);
        }

        /// <summary>
        /// Adds files which must exist before other resolutions can be applied, these files, typically ScaleProfiles.xml and ScaleTypes.xml,
        /// must be downloaded before any other files are processed as by being added top the front of files to download, otherwise all
        /// following files would go at risk.
        /// </summary>
        /// <param name="fileInfo"></param>
        private void AddRequiredFile(VALTEMEX.Server.DSM.Service.Contracts.DataContracts.FileDownload fileInfo)
        {
            // If every queued entry is already required, no insertion happens and position stays
            // 0. In that case the file is not added here.
            var position = 0;
            var tempToolName = fileInfo.ServiceTool;
            var tempSequenceNumber = fileInfo.SequenceNumber;

            if (lstServiceToolFileInfo.Count > 0)
            {
                for (var counter = 0; counter < lstServiceToolFileInfo.Count; counter++)
                {
                    // Required files keep their arrival order among themselves, and each new one
                    // goes after the existing required block.
                    if (!lstServiceToolFileInfo[counter].RequiredFile)
                    {
                        lstServiceToolFileInfo.Insert(counter, fileInfo);
                        position = counter;
                        break;
                    }
                }
            }
            else
            {
                lstServiceToolFileInfo.Add(fileInfo);
            }
            if (lstServiceToolFileInfo.Count > 1)
            {
                // Any later-queued file of the same tool with a lower sequence number is marked at
                // risk, because it will now be processed after this newer required file.
                for (var counter = position + 1; counter < lstServiceToolFileInfo.Count; counter++)
                {
                    // Tool names are compared case-insensitively here, unlike the upper-casing
                    // used in SaveAtRiskFiles.
                    if (string.Equals(lstServiceToolFileInfo[counter].ServiceTool, tempToolName, System.StringComparison.OrdinalIgnoreCase) &&
                        lstServiceToolFileInfo[counter].SequenceNumber < tempSequenceNumber)
                        lstAtRiskFiles.Add(lstServiceToolFileInfo[counter]);
                }
            }
        }

        private bool DoesListContainInfo(List<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.FileDownload> infoList, VALTEMEX.Server.DSM.Service.Contracts.DataContracts.FileDownload info)
        {
            foreach (var currentInfo in infoList)
            {
                if (currentInfo.FullServicePath != null && info.FullServicePath != null && string.Equals(currentInfo.FullServicePath, info.FullServicePath))
                    return true;
            }
            return false;
        }

        
        public int AtRiskCount
        {
            get { return lstAtRiskFiles.Count; }
        }

        public int Count
        {
            get { return lstServiceToolFileInfo.Count; }
        }

        public FileTransferInfo()
        {
            lstServiceToolFileInfo = new List<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.FileDownload>();
            lstAtRiskFiles = new List<VALTEMEX.Server.DSM.Service.Contracts.DataContracts.FileDownload>();
        }
    }
}

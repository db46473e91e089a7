/*
 * Moves files between the server and the local application data folder for each service tool,
 * running one transfer at a time and reporting through caller-supplied delegates. A download run
 * fills the shared DsmTransferUtilities.ServiceToolDownloads queue from server listings and from
 * out-of-sequence numbers. It then works through the queue as a chain: DownloadCurrentFile starts
 * one asynchronous download, and myClient_DownloadFileCompleted saves the file's data and starts
 * the next. The chain stops when the queue is empty, the connection is lost or the timeout timer
 * fires. Uploads follow the same pattern with ServiceToolUploads and the upload completion
 * handler. The ExclusiveDl semaphore is taken when a run starts and released on its finish path,
 * and the status, progress and completion delegates are called without null checks, so callers
 * must set them first.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Castle.Core.Logging;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMSync.Utilities;
using DSMUtilities;
using DSMUtilities.ServiceTool;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using VALTEMEX.Service.Proxy;
using Microsoft.Practices.ServiceLocation;

namespace DSMSync.Processes.File
{
	/// <summary>
	/// Holds the state of the current run: the file in flight, the counters used in status text,
	/// the highest sequence numbers reached per service tool and provider, and the per-file timeout
	/// timer.
	/// </summary>
	public class FileTransfer
	{
		//Delegates
		public delegate void FilesDownloadedDelegate();
		private delegate void ParameterlessDelegate();
		/// <summary>
		/// Receives percentages that are multiples of 10, because the progress handlers filter out
		/// every other value before calling it.
		/// </summary>
		public delegate void SetProgressDelegate(int progressPercentage);
		/// <summary>
		/// index is the running count of started transfers and totalFiles the queue size when the
		/// run began, so a status reads like 3/12.
		/// </summary>
		public delegate void SetStatusMessageDelegate(int index, int totalFiles, string message);

		/// <summary>
		/// File name endings that, together with a path containing the CSA Translations directory,
		/// send a download into Config/ServiceAssignments instead; the constructor fills this from
		/// the three suffix fields.
		/// </summary>
		private readonly string[] allowedCSASuffixes;

		#region Private Properties
		/// <summary>
		/// Guards only the lazy creation of Current.
		/// </summary>
		private static object _lockObject = new object();

		private static FileTransfer _current;

		/// <summary>
		/// The descriptor the running asynchronous transfer belongs to; completion handlers read
		/// it, so it must not be replaced until that transfer's completion event has fired.
		/// </summary>
		private FileDownload _currentFile;

		string _userName;

		/// <summary>
		/// Static, so it carries over between runs; repeated failures of the same file name are
		/// logged and flagged only once.
		/// </summary>
		private static string _lastFileWithError = "";
		readonly string csaTranslationsFSMDirectory = "CSA Translations";

		readonly string coverPageFileSuffix = "_ServiceAssignmentCoverPage.xml";

		readonly string csaFileSuffix = "_ServiceAssignmentConfirmation.xml";
		readonly string assignmentSummarySuffix = "_ServiceAssignmentSummary.xml";

		/// <summary>
		/// Highest sequence number saved per service tool and provider in this run;
		/// FinishFileDownloads persists these values.
		/// </summary>
		FileSequenceNumbers _sequenceNumbers;
		/// <summary>
		/// Looked up by upper-case service tool name in FinishFileDownloads to fill the
		/// SoftwareVersionNumber attribute.
		/// </summary>
		System.Collections.Hashtable _softwareVersionNumbers;
		ServiceToolPaths _serviceTools;
		/// <summary>
		/// Incremented once for each transfer actually started; files that only need their data
		/// saved do not count.
		/// </summary>
		protected int _count = 0;
		protected int _totalFiles;
		protected bool _filesDownloaded = false;
		/// <summary>
		/// When set, the final status uses the error text instead of the completion text.
		/// </summary>
		protected bool _transferErrors = false;


		public SetStatusMessageDelegate SetStatusMessage = null;

		public SetProgressDelegate SetProgress = null;

		public FilesDownloadedDelegate FilesDownloaded = null;

		public FilesDownloadedDelegate NoFilesDownloaded = null;

		public FilesDownloadedDelegate FilesUploaded = null;

		#region Timers

		/// <summary>
		/// 6,000,000 ms is 100 minutes, measured from the start of a file or from its last 10%
		/// progress step; the timers fire once and do not repeat.
		/// </summary>
		protected const int timerPeriod = 6000000;
		protected System.Threading.Timer _fileTimeoutTimer;
		/// <summary>
		/// Bound to TransferTimeOutExpired in the constructor, and every timeout timer in this
		/// class uses it.
		/// </summary>
		protected TimerCallback timerDelegate;

		#endregion

		private DSMUtilities.Localization.ITranslationSupport TranslationSupport { get; set; }
		#endregion

		#region Protected Instance Properties
		protected readonly ILogger Logger;
		#endregion

		private readonly ServiceLifeManager _serviceLifeManager;

		#region Constructors

		/// <summary>
		/// Resolves the logger through ServiceLocator, so the container must be configured first;
		/// serviceLifeStyle controls the ServiceLifeManager that creates service clients and
		/// releases them in the finish methods.
		/// </summary>
		public FileTransfer(ServiceLifeStyle serviceLifeStyle = ServiceLifeStyle.Reuse)
		{
			timerDelegate = new TimerCallback(TransferTimeOutExpired);

			Logger = ServiceLocator.Current.GetInstance<ILogger>();
			_serviceLifeManager = new ServiceLifeManager(serviceLifeStyle, true);
			allowedCSASuffixes = new[] { coverPageFileSuffix, csaFileSuffix, assignmentSummarySuffix };
		}

		#endregion

		#region Public Members

		/// <summary>
		/// Double-checked lazy singleton; the shared instance always uses the default Reuse
		/// lifestyle.
		/// </summary>
		public static FileTransfer Current
		{
			get
			{
				if (_current == null)
				{
					lock (_lockObject)
					{
						if (_current == null)
						{
							_current = new FileTransfer();
						}
					}
				}
				return _current;
			}
		}

		/// <summary>
		/// Runs InternalDoFileDownloads inside _serviceLifeManager.Wrap.
		/// </summary>
		public void DoFileDownloads(string userName, ServiceToolPaths serviceTools)
		{
			_serviceLifeManager.Wrap(() =>
			{
				InternalDoFileDownloads(userName, serviceTools);
			});
		}

		/// <summary>
		/// Blocks until no other transfer holds the semaphore, resets the per-run state, builds the
		/// download queue and starts the chain, or finishes at once when the queue is empty.
		/// </summary>
		public void InternalDoFileDownloads(string userName, ServiceToolPaths serviceTools)
		{
			if (DsmTransferUtilities.ExclusiveDl == null)
			{
				DsmTransferUtilities.ExclusiveDl = new Semaphore(1, 1);
			}
			// The semaphore has a count of 1, so WaitOne blocks the calling thread until the
			// running transfer reaches its finish method.
			DsmTransferUtilities.ExclusiveDl.WaitOne();   // Only one transfer at a time is allowed.

			_userName = userName;
			_serviceTools = serviceTools;
			_sequenceNumbers = new FileSequenceNumbers();
			_softwareVersionNumbers = new System.Collections.Hashtable();
			// Set to true by SaveFileData; FinishFileDownloads uses it to choose between
			// FilesDownloaded and NoFilesDownloaded.
			_filesDownloaded = false;

			if (DsmTransferUtilities.ServiceToolDownloads == null) DsmTransferUtilities.ServiceToolDownloads = new FileTransferInfo();

			//download latest data for service tools
			foreach (var servicetool in serviceTools.GetServiceTools().Where(x => x.Enabled && x.Setup))
			{
				// Tools without a launch path are skipped. With startFromScratch false, the server
				// is asked only for files past the stored sequence numbers.
				if (string.IsNullOrEmpty(servicetool.LaunchPath)) continue;
				var sourceData = GetServiceFileDataFromServer(servicetool.Name, _userName, false);
				if (sourceData != null && sourceData.Count > 0)
				{
					if (DsmTransferUtilities.ServiceToolDownloads == null)
						DsmTransferUtilities.ServiceToolDownloads = new FileTransferInfo();
					DsmTransferUtilities.ServiceToolDownloads.AddFileInformation(sourceData);
				}
			}

			//get any outOfSequence files
			var outOfSequenceSequenceNumbers = DSMUtilities.Utilities.GetOutOfSequenceFiles();
			var sourceDataList = new List<FileDownload>();

			// With more than 100 missing numbers, one full listing per tool is fetched and
			// searched in memory. For example, 150 gaps cost one listing call per tool plus single
			// calls only for numbers absent from those listings, instead of 150 calls.
			var allFilesBehindInSequence = outOfSequenceSequenceNumbers.Count > 100;

			if (allFilesBehindInSequence)
			{
				foreach (var servicetool in serviceTools.GetServiceTools().Where(x => x.Enabled && x.Setup))
				{
					sourceDataList.AddRange(GetServiceFileDataFromServer(servicetool.Name, _userName, true));
				}
			}

			var proxy = _serviceLifeManager.InitializeServiceClient<IFileService>();

			foreach (var sequenceNumber in outOfSequenceSequenceNumbers)
			{
				FileDownload availableFile = null;

				if (allFilesBehindInSequence)
				{
					availableFile = sourceDataList.FirstOrDefault(o => o.SequenceNumber == sequenceNumber);
				}

				if (availableFile == null)
				{
					availableFile = proxy.GetFileBySequenceNumber(sequenceNumber);
				}
				// Numbers the server cannot resolve to a named file are skipped without any error.
				if (availableFile == null || availableFile.FileName == null) continue;

				DsmTransferUtilities.ServiceToolDownloads.AddFileInformation(availableFile);
				DsmTransferUtilities.ServiceToolDownloads.AddOutOfSequenceFile(availableFile);
			}

			// The handlers are attached here and detached in FinishFileDownloads; _count is reset
			// so the first file shows as 1/N.
			if (DsmTransferUtilities.ServiceToolDownloads != null && DsmTransferUtilities.ServiceToolDownloads.Count > 0)	// We got something.
			{
				ServiceAccess.DataFound = true;
				_totalFiles = DsmTransferUtilities.ServiceToolDownloads.Count;
				_currentFile = DsmTransferUtilities.ServiceToolDownloads.GetNextFileInformation();
				ServiceAccess.MyClient.DownloadFileCompleted += new AsyncCompletedEventHandler(myClient_DownloadFileCompleted);
				ServiceAccess.MyClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(myClient_DownloadProgressChanged);
				_transferErrors = false;
				_count = 0;
				DownloadCurrentFile();
			}
			else
			{
				// An empty queue still goes through FinishFileDownloads, which releases the
				// semaphore and raises NoFilesDownloaded.
				FinishFileDownloads();
			}

		}

		/// <summary>
		/// Continues whatever is left in the shared download queue without asking the server for
		/// new listings. If _totalFiles is still set from the paused run, it and _count are kept,
		/// so numbering continues where it stopped.
		/// </summary>
		public void ResumeFileDownloads(ServiceToolPaths serviceTools)
		{
			ServiceAccess.DataFound = true;

			if (DsmTransferUtilities.ExclusiveDl == null)
			{
				DsmTransferUtilities.ExclusiveDl = new Semaphore(1, 1);
			}
			DsmTransferUtilities.ExclusiveDl.WaitOne();   // Only one transfer at a time is allowed.


			// Numbers reached before the pause are kept, so FinishFileDownloads still persists
			// them.
			if (_sequenceNumbers == null)
				_sequenceNumbers = new FileSequenceNumbers();
			if (_softwareVersionNumbers == null)
				_softwareVersionNumbers = new System.Collections.Hashtable();
			_filesDownloaded = false;

			if (DsmTransferUtilities.ServiceToolDownloads != null && DsmTransferUtilities.ServiceToolDownloads.Count > 0)	// We got something.
			{
				if (_totalFiles == 0)
				{
					_totalFiles = DsmTransferUtilities.ServiceToolDownloads.Count;
					_count = 0;
				}
				_currentFile = DsmTransferUtilities.ServiceToolDownloads.GetNextFileInformation();
				ServiceAccess.MyClient.DownloadFileCompleted += new AsyncCompletedEventHandler(myClient_DownloadFileCompleted);
				ServiceAccess.MyClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(myClient_DownloadProgressChanged);
				_transferErrors = false;
				DownloadCurrentFile();
			}
			else
			{
				FinishFileDownloads();
			}
		}

		/// <summary>
		/// Builds the upload queue from each service tool's upload queue XML and starts the chained
		/// asynchronous uploads; the semaphore is released in the upload completion handler or in
		/// the empty branch below.
		/// </summary>
		public void DoUploads(string userName, ServiceToolPaths serviceTools)
		{
			if (DsmTransferUtilities.ExclusiveDl == null)
			{
				DsmTransferUtilities.ExclusiveDl = new Semaphore(1, 1);
			}
			DsmTransferUtilities.ExclusiveDl.WaitOne();   // Only one transfer at a time is allowed.
			_userName = userName;
			_serviceTools = serviceTools;

			if (DsmTransferUtilities.ServiceToolUploads == null) DsmTransferUtilities.ServiceToolUploads = new FileTransferInfo();

			foreach (var servicetool in serviceTools.GetServiceTools())
			{
				// The launch path comes from the GetSTPByName entry, and every listed tool is
				// considered here, not only those that are enabled and set up.
				var stp = serviceTools.GetSTPByName(servicetool.Name);
				if (string.IsNullOrEmpty(stp.LaunchPath)) continue;

				var uploadFiles = GetUploadQueueFiles(servicetool.Name);
				if (uploadFiles != null && uploadFiles.Length > 0)
				{
					if (DsmTransferUtilities.ServiceToolUploads == null) DsmTransferUtilities.ServiceToolUploads = new FileTransferInfo();
					DsmTransferUtilities.ServiceToolUploads.AddFileInformation(uploadFiles);
				}
			}

			if (DsmTransferUtilities.ServiceToolUploads != null && DsmTransferUtilities.ServiceToolUploads.Count > 0)	// We got something.
			{
				ServiceAccess.DataFound = true;
				_currentFile = DsmTransferUtilities.ServiceToolUploads.GetNextFileInformation();
				ServiceAccess.MyClient.UploadFileCompleted += new UploadFileCompletedEventHandler(myClient_UploadFileCompleted);
				ServiceAccess.MyClient.UploadProgressChanged += new UploadProgressChangedEventHandler(myClient_UploadProgressChanged);
				_transferErrors = false;
				_count = 0;
				_totalFiles = DsmTransferUtilities.ServiceToolUploads.Count;
				UploadCurrentFile();
			}
			else
			{
				// With nothing queued, no completion handler will run, so FilesUploaded is raised
				// and the semaphore released here.
				FinishFileUploads();
				DsmTransferUtilities.ExclusiveDl.Release();
			}
		}

		/// <summary>
		/// Continues the existing upload queue; _count and _totalFiles are not reset, so the status
		/// numbering carries on.
		/// </summary>
		public void ResumeUploads()
		{
			ServiceAccess.DataFound = true;

			if (DsmTransferUtilities.ExclusiveDl == null)
			{
				DsmTransferUtilities.ExclusiveDl = new Semaphore(1, 1);
			}
			DsmTransferUtilities.ExclusiveDl.WaitOne();   // Only one transfer at a time is allowed.


			if (DsmTransferUtilities.ServiceToolUploads != null && DsmTransferUtilities.ServiceToolUploads.Count > 0)	// We got something.
			{
				_currentFile = DsmTransferUtilities.ServiceToolUploads.GetNextFileInformation();
				ServiceAccess.MyClient.UploadFileCompleted += new UploadFileCompletedEventHandler(myClient_UploadFileCompleted);
				ServiceAccess.MyClient.UploadProgressChanged += new UploadProgressChangedEventHandler(myClient_UploadProgressChanged);
				_transferErrors = false;
				UploadCurrentFile();
			}
			else
			{
				FinishFileUploads();
				DsmTransferUtilities.ExclusiveDl.Release();
			}
		}

		#endregion

		#region Private Members

		/// <summary>
		/// Files that need no transfer (DownloadFile false) only have their data saved, and the
		/// next item is handled by a recursive call. A file that needs a transfer starts an
		/// asynchronous download and returns, and its completion handler takes the next step. For
		/// example, three data-only items give three nested calls and then FinishFileDownloads.
		/// </summary>
		private void DownloadCurrentFile()
		{
			try
			{
				if (_currentFile.DownloadFile)
				{
					DownloadFile(_currentFile);
				}
				else
				{
					SaveFileData();
					if (DsmTransferUtilities.ServiceToolDownloads.Count > 0 && !ServiceAccess.ConnectionLost && !ServiceAccess.TimeoutExpired)
					{
						_currentFile = DsmTransferUtilities.ServiceToolDownloads.GetNextFileInformation();
						DownloadCurrentFile();
					}
					else
					{
						FinishFileDownloads();
					}
				}
			}
			catch (Exception ex)
			{
				// An exception here is logged and ends the chain through FinishFileDownloads, so
				// the semaphore is released.
				this.Logger.Error(string.Format("Problem downloading file: {0}", _currentFile.FileName), ex);
				_transferErrors = true;
				FinishFileDownloads();
			}
		}

		/// <summary>
		/// Builds the server URL from FullServicePath through the scheme setting, and the local
		/// target from GetCurrentFilePath, creating the folder if needed. StoragePath is filled
		/// only when empty, but the download always goes to filePath. The timer is started before
		/// the call, so a download with no 10% step for 100 minutes gets cancelled.
		/// </summary>
		private void DownloadFile(FileDownload file)
		{
			Uri targetURI = new Uri(DSMUtilities.Utilities.ConfigurationData.GetUrlForSchemeSetting(file.FullServicePath));
			string filePath = GetCurrentFilePath();
			if (!Directory.Exists(Path.GetDirectoryName(filePath)))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(filePath));
			}

			if (string.IsNullOrEmpty(file.StoragePath))
				file.StoragePath = filePath;

			_count++;
			SetStatusMessage(_count, _totalFiles, TranslationDictionary.GetText("STATUS_LBL_DOWNLOADFILE") + "'" + file.FileName + "' " + _count.ToString() + "/" + _totalFiles.ToString());
			this._fileTimeoutTimer = new Timer(timerDelegate, true, timerPeriod, Timeout.Infinite);
			ServiceAccess.MyClient.DownloadFileAsync(targetURI, filePath);
		}

		/// <summary>
		/// Chooses one of three layouts under the local app data folder, then rejects any result
		/// outside that folder. For example, FilePath "CSA Translations\X" with a name ending
		/// "_ServiceAssignmentSummary.xml" maps to
		/// &lt;appdata&gt;\Config\ServiceAssignments\X\name. Other non-on-demand files map to
		/// &lt;appdata&gt;\ServiceTool\FilePath\FileName, and on-demand files map to
		/// &lt;appdata&gt;\ServiceTool\LocalPath.
		/// </summary>
		private string GetCurrentFilePath()
		{
			try
			{
                string currentFilePath;

				// Both tests are case-sensitive, so the redirect applies only when the directory
				// name and suffix match exactly.
				if (_currentFile.FilePath?.Contains(this.csaTranslationsFSMDirectory) == true && this.allowedCSASuffixes.Any(x => _currentFile.FileName?.EndsWith(x) == true))
				{
					var transformedPath = _currentFile.FilePath.Replace(this.csaTranslationsFSMDirectory, Path.Combine("Config", "ServiceAssignments"));
					currentFilePath = Path.Combine(StaticUtilities.LocalUserAppDataPath, transformedPath, _currentFile.FileName);
				}
				else if (!_currentFile.OnDemand)
				{
					currentFilePath = Path.Combine(StaticUtilities.LocalUserAppDataPath, _currentFile.ServiceTool, _currentFile.FilePath, _currentFile.FileName);
				}
				else
				{
					currentFilePath = Path.Combine(_currentFile.ServiceTool, _currentFile.LocalPath);
					currentFilePath = Path.Combine(StaticUtilities.LocalUserAppDataPath, currentFilePath);
				}

				EnsureWithinFolder(StaticUtilities.LocalUserAppDataPath, currentFilePath);

				return currentFilePath;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// GetFullPath resolves ".." segments before the comparison, and the base gets a trailing
		/// separator so that C:\Data does not accept C:\DataOther\x. An empty base means the
		/// current directory, and the comparison ignores case.
		/// </summary>
		private static void EnsureWithinFolder(string baseFolder, string path)
		{
			var fullBase = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder)
				.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			var fullPath = Path.GetFullPath(path);
			if (!fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase))
			{
				throw new InvalidOperationException(string.Format("File path '{0}' is outside the application data folder.", path));
			}
		}

		/// <summary>
		/// Posts the local file to the configured FileUploadSite. The serverPath query value is
		/// FilePath, which starts with the tool description, and it replaces the shared client's
		/// QueryString for each file.
		/// </summary>
		private void UploadCurrentFile()
		{
			Uri targetURI = new Uri(DSMUtilities.Utilities.ConfigurationData.FileUploadSite);

			NameValueCollection QueryString = new NameValueCollection();
			QueryString.Add("serverPath", _currentFile.FilePath);

			_count++;
			SetStatusMessage(_count, _totalFiles, TranslationDictionary.GetText("STATUS_LBL_UPLOADFILE") + "'" + _currentFile.FileName + "' " + _count.ToString() + "/" + _totalFiles.ToString());
			ServiceAccess.MyClient.QueryString = QueryString;
			this._fileTimeoutTimer = new Timer(timerDelegate, true, timerPeriod, Timeout.Infinite);
			ServiceAccess.MyClient.UploadFileAsync(targetURI, _currentFile.LocalPath);
		}

		/// <summary>
		/// Only multiples of 10 restart the timeout and update the progress display, so a value
		/// such as 37 is ignored.
		/// </summary>
		void myClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
		{
			int percentage = e.ProgressPercentage;
			if (percentage % 10 == 0)
			{
				ResetFileTimeout();
				SetProgress(percentage);
			}
		}

		/// <summary>
		/// On error, it marks DataFound false and logs and flags each failing name once, skipping
		/// the log for at-risk files. It then re-queues non-on-demand files as out-of-sequence and
		/// deletes a zero-length leftover at StoragePath. Whether or not the file failed, the chain
		/// continues unless the connection is lost or the timer has set TimeoutExpired and
		/// cancelled the client.
		/// </summary>
		void myClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
		{
			StopFileTimeout();

			if (e.Error != null)
			{
				ServiceAccess.DataFound = false;
				if (_lastFileWithError != _currentFile.FileName)
				{
					// At-risk files get no activity log entry but are still counted as transfer
					// errors.
					if (!DsmTransferUtilities.ServiceToolDownloads.IsAtRiskFile((int)_currentFile.SequenceNumber))
					{
						string err = "Error: Unable to download file `" + _currentFile.FileName + "`";
						WriteError(err, "File Download");
					}
					_transferErrors = true;
					_lastFileWithError = _currentFile.FileName;
				}
                if (!_currentFile.OnDemand)
                {
                    DsmTransferUtilities.ServiceToolDownloads.AddOutOfSequenceFile(_currentFile);
                }
			    try
			    {
			        var fi = new FileInfo(_currentFile.StoragePath);
			        if (fi.Exists && fi.Length <= 0)
			        {
			            Logger.Debug("Deleting downloaded file " + fi.FullName + " as it is empty.");
			            fi.Delete();
			        }
			    }
			    catch (Exception exception)
			    {
			        Logger.Info("There was a problem deleting an empty file.", exception);
			    }
			}
			else
			{
				SaveFileData();
			}
			if (DsmTransferUtilities.ServiceToolDownloads.Count > 0 && !ServiceAccess.ConnectionLost && !ServiceAccess.TimeoutExpired)
			{
				_currentFile = DsmTransferUtilities.ServiceToolDownloads.GetNextFileInformation();
				DownloadCurrentFile();
			}
			else
			{
				FinishFileDownloads();
			}
		}

        /// <summary>
        /// Marks the run as having downloaded something. For non-on-demand files, it saves
        /// metadata, raises the tool and provider high-water mark, clears the at-risk entry and
        /// handles removal. Overrides must still set _filesDownloaded, or FinishFileDownloads
        /// reports that nothing was downloaded.
        /// </summary>
        protected virtual void SaveFileData()
	    {
            _filesDownloaded = true;
            if (!_currentFile.OnDemand)
            {
                SaveFileMetaData();
            }

            if (!_currentFile.OnDemand)
            {
                var serviceTool = _currentFile.ServiceTool.ToUpper();
                if (!_sequenceNumbers.ServiceToolExists(serviceTool, _currentFile.ServiceProviderId))
                {
                    // The first file seen for a tool and provider seeds the entry with the larger
                    // of its number and the configured one. For example, config 40 and file 38
                    // give 40, and the check below then leaves 40; a later file 45 raises it to
                    // 45.
                    var sequenceFromConfigFile = FileSequenceNumbers.GetTypeSequenceNumberFromConfig("File", VALTEMEX.Core.EnumExtensions.GetValueFromNameOrDescription<ServiceTools>(_currentFile.ServiceTool), _currentFile.ServiceProviderId);
                    if (_currentFile.SequenceNumber > sequenceFromConfigFile)
                    {
                        _sequenceNumbers.AddSequenceNumber((int)_currentFile.SequenceNumber, serviceTool, _currentFile.ServiceProviderId);
                    }
                    else
                    {
                        _sequenceNumbers.AddSequenceNumber(sequenceFromConfigFile, serviceTool, _currentFile.ServiceProviderId);
                    }
                }

                if (_currentFile.SequenceNumber >= _sequenceNumbers.GetSequenceNumber(serviceTool, _currentFile.ServiceProviderId))
                {
                    _sequenceNumbers.AddSequenceNumber((int)_currentFile.SequenceNumber, serviceTool, _currentFile.ServiceProviderId);
                }

                if (DsmTransferUtilities.ServiceToolDownloads.IsAtRiskFile((int)_currentFile.SequenceNumber))
                {
                    DsmTransferUtilities.ServiceToolDownloads.RemoveAtRiskFile((int)_currentFile.SequenceNumber);
                }

                // For a file marked Removed, the local copy and the metadata record written by
                // SaveFileMetaData just above are both deleted.
                if (_currentFile.Removed)
                {
                    Logger.Debug("Removing downloaded file " + _currentFile.FileName + " as it is marked as removed.");

                    if (System.IO.File.Exists(GetCurrentFilePath())) System.IO.File.Delete(GetCurrentFilePath());

                    DeleteFileData(_currentFile.FileName, _currentFile.ServiceTool);
                }
            }
        }

		void myClient_UploadProgressChanged(object sender, UploadProgressChangedEventArgs e)
		{
			int percentage = e.ProgressPercentage;
			if (percentage % 10 == 0)
			{
				ResetFileTimeout();
				SetProgress(percentage);
			}
		}

		/// <summary>
		/// Runs the real completion work inside _serviceLifeManager.Wrap.
		/// </summary>
		void myClient_UploadFileCompleted(object sender, UploadFileCompletedEventArgs e)
		{
			_serviceLifeManager.Wrap(() =>
			{
				InternalmyClient_UploadFileCompleted(sender, e);
			});
		}


		/// <summary>
		/// On error, if the local file no longer exists, its queue entry is dropped because there
		/// is nothing to retry; otherwise the error is logged and the entry stays queued. On
		/// success, the entry is cleared, the server is told about the upload and the file is
		/// registered for download.
		/// </summary>
		void InternalmyClient_UploadFileCompleted(object sender, UploadFileCompletedEventArgs e)
		{
			StopFileTimeout();

			if (e.Error != null)
			{
				if (!System.IO.File.Exists(_currentFile.LocalPath))
				{
					DSMUtilities.Utilities.ClearFileFromUploadQueue(VALTEMEX.Core.EnumExtensions.GetValueFromNameOrDescription<ServiceTools>(_currentFile.ServiceTool), _currentFile.FileName);
				}
				else
				{
					string err = "Error: Unable to upload file `" + _currentFile.FileName + "`";
					WriteError(err, "DSM File Upload");
					_transferErrors = true;
				}
			}
			else
			{
				DSMUtilities.Utilities.ClearFileFromUploadQueue(VALTEMEX.Core.EnumExtensions.GetValueFromNameOrDescription<ServiceTools>(_currentFile.ServiceTool), _currentFile.FileName);
				try
				{
					var proxy = _serviceLifeManager.InitializeServiceClient<IFileService>();

					proxy.SetFileUploadData(_userName, _currentFile.FileName, _currentFile.ServiceTool);

					//remove start slash if admin editor created...
					string filePath = _currentFile.FilePath.Remove(0, _currentFile.ServiceTool.Length);
					if (filePath.StartsWith("\\") || filePath.StartsWith("/")) filePath = filePath.Remove(0, 1);
					proxy.MakeUploadDataAvailableForDownload(_userName, _currentFile.FileName, _currentFile.ServiceTool, filePath, _currentFile.IsProductFile);

					// Only .xml product files with a "header" element are registered as product
					// files. The header's Date must parse, or DateTime.Parse throws. Fault,
					// communication and date parse exceptions are caught here.
					if (_currentFile.IsProductFile)
					{
						var fi = new FileInfo(_currentFile.LocalPath);
						if (fi.Extension == ".xml")
						{
							// Reads only the first "header" element in the document, and each
							// missing child element gives null.
							var pcmHeader = XDocument.Load(_currentFile.LocalPath).Descendants("header").FirstOrDefault();
							if (pcmHeader != null)
							{
								var content = pcmHeader.Element("content")?.Value;
								var fileVersion = pcmHeader.Element("fileVersion")?.Value;
								var date = pcmHeader.Element("Date")?.Value;
								var model = pcmHeader.Element("model")?.Value;
								var keyType = pcmHeader.Element("key")?.Attribute("type")?.Value;
								var keyValue = pcmHeader.Element("key")?.Value;
								var generator = pcmHeader.Element("generator")?.Value;
								var serialnumber = pcmHeader.Element("serialnumber")?.Value;
								var validation = pcmHeader.Element("validation")?.Value;

								var productFile = new ProductFile
								{
									FileName = fi.Name,
									SerialNumber = serialnumber,
									Date = DateTime.Parse(date),
									Model = model,
									Version = fileVersion,
									Validation = validation,
									KeyValue = keyValue,
									Generator = generator,
									KeyType = keyType,
									Content = content,
									FilePath = filePath,
									FileDownload = _currentFile
								};
								var productFileProxy = _serviceLifeManager.InitializeServiceClient<IProductFileService>();

								productFileProxy.SaveProductFile(productFile);
							}
						}
					}
				}
				catch (FaultException fex)
				{
					string err = "Error: Service fault while registering uploaded file `" + _currentFile.FileName + "`";
					Logger.Error(err, fex);
					WriteError(err, "DSM File Upload");
					_transferErrors = true;
				}
				catch (CommunicationException cex)
				{
					string err = "Error: Communication failure while registering uploaded file `" + _currentFile.FileName + "`";
					Logger.Error(err, cex);
					WriteError(err, "DSM File Upload");
					_transferErrors = true;
				}
				catch (Exception dex) when (dex is FormatException || dex is ArgumentNullException)
				{
					string err = "Error: Invalid header date while registering uploaded file `" + _currentFile.FileName + "`";
					Logger.Error(err, dex);
					WriteError(err, "DSM File Upload");
					_transferErrors = true;
				}


				// Files marked Remove in the upload queue are deleted locally only after a
				// successful upload; a failed delete is only logged.
				if (_currentFile.Removed && System.IO.File.Exists(_currentFile.LocalPath))
				{
					try
					{
						System.IO.File.Delete(_currentFile.LocalPath);
					}
					catch (Exception ex)
					{
						Logger.Error("Failed to delete file " + _currentFile.LocalPath, ex);
					}
				}

			}
			// The chain also stops when DsmTransferUtilities.FileRequest is set, so the pending
			// request can take the semaphore once it is released below.
			if (DsmTransferUtilities.ServiceToolUploads.Count > 0 && !DsmTransferUtilities.FileRequest && !ServiceAccess.ConnectionLost && !ServiceAccess.TimeoutExpired)
			{
				_currentFile = DsmTransferUtilities.ServiceToolUploads.GetNextFileInformation();
				UploadCurrentFile();
			}
			else
			{
				// Stores the OA date with "." as the decimal separator; for example, "45000,5" in
				// a culture using commas becomes "45000.5". Only the tool of the last processed
				// file is updated.
				DSMUtilities.Utilities.UpdateFileTransferAttribute(VALTEMEX.Core.EnumExtensions.GetValueFromNameOrDescription<ServiceTools>(_currentFile.ServiceTool), "LastUploadDate", DateTime.Now.ToOADate().ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));

				string status = TranslationDictionary.GetText("STATUS_LBL_UPLOADCOMPLETE");
				if (_transferErrors)
				{
					status = TranslationDictionary.GetText("STATUS_LBL_UPLOADERROR");
				}
				SetStatusMessage(_count, _totalFiles, status);
				ServiceAccess.MyClient.UploadFileCompleted -= new UploadFileCompletedEventHandler(myClient_UploadFileCompleted);
				ServiceAccess.MyClient.UploadProgressChanged -= new UploadProgressChangedEventHandler(myClient_UploadProgressChanged);
				FinishFileUploads();
				DsmTransferUtilities.ExclusiveDl.Release();
			}
		}

		/// <summary>
		/// Raises FilesUploaded and releases the service clients; releasing the semaphore is left
		/// to the callers.
		/// </summary>
		private void FinishFileUploads()
		{
			FilesUploaded();

			_serviceLifeManager.ReleaseServiceClients();
		}

		private void DeleteFileData(string fileName, string serviceTool)
		{
			var proxy = Proxy.Current.Factory.CreateProxy<IFileDownloadDataProcess>();
			proxy.Call(x => x.DeleteFileDownloadData(fileName, serviceTool));
		}

		/// <summary>
		/// Replaces the stored record by deleting it and saving a new one. Deployed is copied from
		/// an existing record when one can be read, and otherwise starts from Removed. Date is
		/// copied only when it is not DateTime.MinValue, and patch files also get an activity log
		/// entry naming the software version.
		/// </summary>
		private void SaveFileMetaData()
		{
			var proxy = Proxy.Current.Factory.CreateProxy<IFileDownloadDataProcess>();

			bool deployed = _currentFile.Removed;

			//Persist deployed until this installer can use it to manage state
			try
			{
				var existing = proxy.Call(x => x.GetFileDownloadData(_currentFile.FileName));
				if (existing != null)
				{
					deployed = existing.Deployed;
				}
			}
			catch (Exception exception)
			{
				Logger.Warn($"Unable to retrieve existing file download data for '{_currentFile.FileName}'. Deployed flag will default.", exception);
			}

			try
			{
				proxy.Call(x => x.DeleteFileDownloadData(_currentFile.FileName, _currentFile.ServiceTool));
			}
			catch (Exception exception)
			{
				Logger.Warn($"Unable to delete existing file download data for '{_currentFile.FileName}'. A stale record may exist; the subsequent save may fail.", exception);
			}

			var serviceToolProxy = Proxy.Current.Factory.CreateProxy<IServiceToolProcess>();

			var newData = proxy.Call(x => x.InitializeFileDownloadData());
			newData.SequenceNumber = _currentFile.SequenceNumber;
			newData.ServiceTool = serviceToolProxy.Call(x => x.GetServiceToolByName(_currentFile.ServiceTool));
			newData.FileName = _currentFile.FileName;
			newData.FilePath = _currentFile.FilePath;
			newData.StoragePath = _currentFile.StoragePath ?? GetCurrentFilePath();
			newData.Version = _currentFile.Version;
			newData.Description1 = _currentFile.Description1;
			newData.Description2 = _currentFile.Description2;
			if (_currentFile.Date != DateTime.MinValue)
			{
				newData.Date = _currentFile.Date;
			}
			newData.IsPatchFile = _currentFile.IsPatchFile;
			newData.ExecutionScript = _currentFile.ExecutionScript;
			newData.Deployed = deployed;
			newData.AutoApply = _currentFile.AutoApply;

			proxy.Call(x => x.SaveFileDownloadData(newData));

			//Save patch application activity log.
			if (_currentFile.IsPatchFile)
			{
				var alogProxy = Proxy.Current.Factory.CreateProxy<IActivityLogProcess>();
				var logToSave = alogProxy.Call(x => x.InitializeActivityLog());
				logToSave.ServiceTool = serviceToolProxy.Call(x => x.GetServiceToolByName(_currentFile.ServiceTool));
				logToSave.Message = "Patch file downloaded. Software Version Number: " + _currentFile.SoftwareVersionNumber;
				logToSave.AreaOccurred = "File Download";
				logToSave.TimeStamp = DateTime.Now;
				logToSave.IsError = false;
				alogProxy.Call(x => x.SaveActivityLog(logToSave, false));
			}
		}

		/// <summary>
		///Saves the file information used in the file part of the sync process
		/// </summary>
		public void FinishFileDownloads(bool error = false)
		{
            // Writes each tracked tool and provider's number through SetSequenceNumberFile;
            // LastDownloadDate is updated only for entries with no provider. Every path of a
            // download run ends here, and passing error true skips the FilesDownloaded and
            // NoFilesDownloaded callbacks.
            if (_sequenceNumbers != null && _sequenceNumbers.Count > 0)
            {
                foreach (var serviceTool in _sequenceNumbers.GetServiceTools())
                {
                    var ST = serviceTool.Key.ToUpper();
                    var serviceProviderId = serviceTool.Value;
                    if (serviceProviderId == null)
                    {
                        DSMUtilities.Utilities.UpdateFileTransferAttribute(VALTEMEX.Core.EnumExtensions.GetValueFromNameOrDescription<ServiceTools>(ST), "LastDownloadDate", DateTime.Now.ToOADate().ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                    }
                    // A number of 0 means nothing is tracked, and nothing is written for that
                    // entry.
                    var sequenceNumber = 0;
                    if (_sequenceNumbers.ServiceToolExists(ST, serviceProviderId))
                    {
                        sequenceNumber = _sequenceNumbers.GetSequenceNumber(ST, serviceProviderId);
                    }

                    if (sequenceNumber > 0)
                    {
                        SetSequenceNumberFile(sequenceNumber, "File", serviceProviderId, ST);
                        // An empty string is written when no version is recorded for the tool.
                        var swVersion = "";
                        if (_softwareVersionNumbers.Contains(ST))
                        {
                            swVersion = _softwareVersionNumbers[ST].ToString();
                        }

                        DSMUtilities.Utilities.UpdateFileTransferAttribute(VALTEMEX.Core.EnumExtensions.GetValueFromNameOrDescription<ServiceTools>(ST), "SoftwareVersionNumber", swVersion);
                    }
                }
            }

			string status = TranslationDictionary.GetText("STATUS_LBL_DOWNLOADCOMPLETE");
			if (_transferErrors)
			{
				status = TranslationDictionary.GetText("STATUS_LBL_DOWNLOADERROR");
			}
			DsmTransferUtilities.ServiceToolDownloads.SaveAtRiskFiles(_sequenceNumbers);
			ServiceAccess.MyClient.DownloadFileCompleted -= new AsyncCompletedEventHandler(myClient_DownloadFileCompleted);
			ServiceAccess.MyClient.DownloadProgressChanged -= new DownloadProgressChangedEventHandler(myClient_DownloadProgressChanged);
			SetStatusMessage(_count, _totalFiles, status);
			if (!error)
			{
				if (_filesDownloaded)
				{
					FilesDownloaded();
				}
				else
				{
					NoFilesDownloaded();
				}
			}
			DsmTransferUtilities.FileRequest = false;   // Must wait until this function finishes because we are inside the transfer semaphore.
			DsmTransferUtilities.ExclusiveDl.Release();

			_serviceLifeManager.ReleaseServiceClients();
		}

		/// <summary>
		/// Updates the tracking record that matches the data type, tool and provider, or creates a
		/// new one if none matches; a null provider matches only a record with a null provider.
		/// </summary>
		private static void SetSequenceNumberFile(int sequenceNumber, string dataType, string serviceProviderId, string serviceTool)
		{
			var serviceToolProxy = Proxy.Current.Factory.CreateProxy<IServiceToolProcess>();

			var proxy = Proxy.Current.Factory.CreateProxy<IDataUpdateTrackingProcess>();
			var data = proxy.Call(x => x.GetByTypeAndServiceTool(dataType, serviceTool)).FirstOrDefault(x => x.ServiceProviderId == serviceProviderId) ?? proxy.Call(x => x.InitializeDataUpdateTracking());
			data.SequenceNumber = sequenceNumber;
			data.DataType = dataType;
			data.ServiceTool = serviceToolProxy.Call(x => x.GetServiceToolByName(serviceTool));
			data.ServiceProviderId = serviceProviderId;
			proxy.Call(x => x.SaveDataUpdateTracking(data));
		}

		/// <summary>
		/// Uses number 0 when startFromScratch is set, and sends per-provider numbers only when the
		/// user has providers for the tool. Failures are logged and an empty list is returned, so
		/// the caller carries on with the other tools.
		/// </summary>
		private List<FileDownload> GetServiceFileDataFromServer(DSMUtilities.ServiceTools serviceTool, string technicianNumber, bool startFromScratch)
		{
			List<FileDownload> sourceData = new List<FileDownload>();
			int typeSequenceNumber = startFromScratch ? 0 : FileSequenceNumbers.GetTypeSequenceNumberFromConfig("File", serviceTool, null);
			var serviceProviders = DSMUtilities.Utilities.GetServiceProvidersForUser(_userName, serviceTool);
			var sequenceNumbers = new List<SequenceNumberData>();
			if (serviceProviders != null)
			{
				sequenceNumbers = FileSequenceNumbers.GetTransferSequenceNumbersByType("File", serviceTool, serviceProviders, startFromScratch);
			}

			var proxy = _serviceLifeManager.InitializeServiceClient<IFileService>();
			try
			{
				sourceData = proxy.GetServiceFilesAvailableForDownload(serviceTool.GetDescription(), typeSequenceNumber, sequenceNumbers, technicianNumber).ToList();
			}
			catch (Exception ex)
			{
				this.Logger.Error(string.Format("Failed to get service files for service tool: {0}", serviceTool), ex);
			}
			return sourceData;
		}

		/// <summary>
		/// Writes an error activity log entry under the DSM tool; any exception reaches the caller.
		/// </summary>
		private void WriteError(string message, string area)
		{
			try
			{
				ServiceAccess.GetCurrentArmService().WriteActivityLog(DSMApplication.Service.V1.Models.ServiceTools.DSM, message, area, true);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Builds one descriptor per child node of the tool's upload queue XML, with FilePath
		/// prefixed by the tool description. A Remove value that does not parse is ignored, but
		/// isProductFile goes through bool.Parse and must be "true" or "false" in any letter case.
		/// </summary>
		FileDownload[] GetUploadQueueFiles(DSMUtilities.ServiceTools serviceTool)
		{
			FileDownload[] uploadQueueFiles = new FileDownload[0];
			string serviceToolDescription = serviceTool.GetDescription();

			XmlNode xmlFileList = DSMUtilities.Utilities.GetUploadQueueXml(serviceTool);
			if (xmlFileList != null)
			{
				uploadQueueFiles = new FileDownload[xmlFileList.ChildNodes.Count];
				int i = 0;
				foreach (XmlNode xmlFile in xmlFileList.ChildNodes)
				{
					FileDownload file = new FileDownload();
					file.FilePath = Path.Combine(serviceToolDescription, xmlFile["ServerPath"].InnerText);
					file.LocalPath = xmlFile["LocalPath"].InnerText;
					file.FileName = xmlFile.Attributes["name"].Value;
					file.ServiceTool = serviceToolDescription;
					var removed = xmlFile.Attributes["Remove"];
					if (removed != null)
					{
						bool isRemoved;
						bool success = bool.TryParse(removed.Value?.Trim(), out isRemoved);
						if (success)
							file.Removed = isRemoved;
					}

					if (xmlFile.Attributes["isProductFile"] != null)
						file.IsProductFile = bool.Parse(xmlFile.Attributes["isProductFile"]?.Value);
					uploadQueueFiles[i] = file;
					i++;
				}
			}
			return uploadQueueFiles;
		}

		/// <summary>
		/// Runs on a timer thread; the flag stops the chain in the completion handler once the
		/// cancelled transfer completes.
		/// </summary>
		protected void TransferTimeOutExpired(object isDownload)
		{
			ServiceAccess.TimeoutExpired = true;
			ServiceAccess.MyClient.CancelAsync();
		}

		/// <summary>
		/// Replaces the timer with a fresh one, so the full 100 minutes starts again.
		/// </summary>
		protected void ResetFileTimeout()
		{
			if (this._fileTimeoutTimer != null)
				this._fileTimeoutTimer.Dispose();

			this._fileTimeoutTimer = new Timer(timerDelegate, true, timerPeriod, Timeout.Infinite);
		}

		/// <summary>
		/// Disposes the timer so it cannot cancel the next file's transfer.
		/// </summary>
		protected void StopFileTimeout()
		{
			if (this._fileTimeoutTimer != null)
				this._fileTimeoutTimer.Dispose();
		}

		#endregion
	}
}

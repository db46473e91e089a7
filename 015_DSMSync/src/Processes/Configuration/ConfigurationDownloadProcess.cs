/*
 * Brings the current user's rights-management configuration up to date and then refreshes service
 * territory data. Start downloads new content when the local user file is missing, the server
 * reports new data, or the local file is flagged corrupted. The content is written to a stage
 * path, and UpdateTechnicianFile checks it before copying it over the live technician file. If
 * that copy fails, a static timer retries it every two minutes. The timer and its counter are
 * static, so every instance shares them. Failures go to OnError and are rethrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Practices.ServiceLocation;

using Castle.Core.Logging;

using VALTEMEX.Core;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

using DSMApplication.Service.Utilities;
using DSMSync.Processes.FileDistribution;
using DSMUtilities;

namespace DSMSync.Processes.Configuration {
	public class ConfigurationDownloadProcess : ProcessBase {
		/// <summary>
		/// Resolved once through the service locator when the type is first used, so a logger must
		/// be registered before then.
		/// </summary>
		private static readonly ILogger _logger = ServiceLocator.Current.GetInstance<ILogger>();

		/// <summary>
		/// The single pending copy-retry timer. Null means no retry is running;
		/// UpdateTechnicianFile creates it and DeleteTimer clears it.
		/// </summary>
		private static Timer copyFileTimer = null;
		/// <summary>
		/// Counts retry ticks in the current cycle. DeleteTimer sets it back to 0.
		/// </summary>
		private static int copyFileTimerCounter = 0;

		public ConfigurationDownloadProcess() : base(ServiceLifeStyle.NoCache) {
		}

		/// <summary>
		/// Maps each service tool name from the user's rights data to a ServiceTools value, fetches
		/// that tool's service providers, and adds each provider's territory to the territory
		/// table. Any ArgumentException inside the try is logged as a missing enum entry, including
		/// one from the lookup calls, and the loop moves to the next tool. Other exceptions
		/// propagate to Start.
		/// </summary>
		private static void UpdateServiceTerritoryData(string technicianID) {
			foreach(var serviceTool in DSMUtilities.Utilities.GetServiceToolsFromUserDrm(technicianID)) {
				try {
					var toolId = EnumExtensions.GetValueFromNameOrDescription<ServiceTools>(serviceTool);
					var serviceProviders = DSMUtilities.Utilities.GetServiceProvidersForUser(technicianID, toolId);

					// A null provider list adds nothing for this tool.
					if(serviceProviders != null)
						foreach(var sp in serviceProviders) {
							DSMApplication.Service.V1.Models.Customer.AddToTerritoryTable(new DSMApplication.Service.V1.Models.Customer.ServiceTerritoryData {
								ServiceProviderId = sp.ServiceProviderId,
								ServiceTerritory = sp.ServiceTerritory
							});
						}
				}
				catch(ArgumentException) {
					_logger.Error("ServiceTool " + serviceTool + " not found in enum");
					continue;
				}
			}
		}

		public override string MessageKey {
			get { return BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_USERCONFIGURATION") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
		}

		public override ProcessTypes ProcessType {
			get { return ProcessTypes.ConfigurationDownload; }
		}

		/// <summary>
		/// With no dependencies, this process can run before any other.
		/// </summary>
		protected override IList<ProcessTypes> ProcessDependencies {
			get {
				return new List<ProcessTypes>();
			}
		}
		/// <summary>
		/// Reports progress as steps 0, 1 and 2 of 3. Step 2, the territory update, runs whether or
		/// not a download happened.
		/// </summary>
		public override void Start(int count) {
			this.OnStarted(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_STARTING") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_USERCONFIGURATION") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DOWNLOAD"));

			var userService = this.InitializeServiceClient<IUserService>();
			try {
				// When the connection is already marked lost, nothing is downloaded. OnError
				// reports it and the method returns without throwing.
				if(!ServiceAccess.ConnectionLost) {
					var currentUserName = DSMUtilities.Utilities.ConfigurationData.UserName;

					//... check for any updates on the server or if we have as file or if current file if bad
					bool downloadLatest = !System.IO.File.Exists(Path.Combine(StaticUtilities.LocalUserAppDataConfigPath, currentUserName.ToUpper() + ".xml"))
						|| userService.CheckForDrmData(currentUserName) || DSMUtilities.Utilities.GetUserInformation(currentUserName).IsUserFileCorrupted;

					if(downloadLatest) {
						//... download
						this.OnProgress(0, 3, BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_USERCONFIGURATION"));

						// download latest configuration
						var newUserConfigFileContent = userService.GetDsmRightsManagement(currentUserName);

						// The permission check runs on the freshly downloaded content before it is
						// written to disk.
						if(FileDistributionPermissionUtil.HavePermissionChanged(newUserConfigFileContent)) {
							FileDistributionPermissionUtil.ResetFileDistributionSequenceNumber();
						}

						this.OnProgress(1, 3, BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_USERCONFIGURATION") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DOWNLOADEDWRITINGTODISK"));

						// New content goes only to the stage path. The live file changes only
						// through UpdateTechnicianFile, which reads this staged file.
						var filePath = StaticUtilities.GetLocalUserTechnicianFileStagePath(currentUserName);

						//...write new user file
						if(!Directory.Exists(Path.GetDirectoryName(filePath)))
							Directory.CreateDirectory(Path.GetDirectoryName(filePath));

						DSMUtilities.Utilities.WriteToFile(filePath, newUserConfigFileContent);

						UpdateTechnicianFile(userService);
					}

					this.OnProgress(2, 3, BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_UPDATINGTERRITORYDATA"));

					// Territory data is refreshed only for users without SAP enabled.
					if(!DSMUtilities.Utilities.GetUserInformation().IsSapEnabled)
						UpdateServiceTerritoryData(currentUserName);

					// The second argument tells the caller whether a new file was downloaded
					// (true) or the existing one was kept (false).
					this.OnCompleted(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_USERCONFIGURATION") + " " + (downloadLatest ? BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DOWNLOADED") : BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_UPTODATE")), downloadLatest);
				}
				else {
					//...notification, error, communications problem.
					this.OnError(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
				}
			}
			catch(Exception e) {
				// Reports the failure and rethrows it, so the caller also sees the exception.
				this.OnError(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_ERROR") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_USERCONFIGURATION"), e, true);
				throw;
			}
		}

		/// <summary>
		/// Timer callback that runs on a thread-pool thread. Ticks 1 to 3 each try the copy, moving
		/// the counter 0→1, 1→2 and 2→3. The fourth tick sees 3 and stops the timer without
		/// copying. With a two-minute period, copies are tried at about 2, 4 and 6 minutes, and the
		/// timer stops at about 8. A successful copy deletes the stage file and stops the timer at
		/// once.
		/// </summary>
		private static void TickTimer(object state) {
			if(copyFileTimerCounter == 3) {
				_logger.Debug("Failed to copy temp technician configuration over actual one for 3rd time.");
				DeleteTimer();
				return;
			}
			else {
				_logger.Debug("Retrying to copy temp technician configuration over actual one.");
			}

			copyFileTimerCounter++;

			var techId = DSMUtilities.Utilities.ConfigurationData.UserName;

			var sourcePath = StaticUtilities.GetLocalUserTechnicianFileStagePath(techId);
			var destPath = StaticUtilities.GetLocalUserTechnicianFilePath(techId);

			bool somethingWentWrong = false;

			try {
				// Waiting on the task makes the copy finish before the result is checked. A copy
				// failure surfaces as an exception from Wait and is caught below.
				Task.Run(() => {
					System.IO.File.Copy(sourcePath, destPath, true);
				}).Wait();
			}
			catch(Exception e) {
				_logger.Debug("Failed to copy temp technician configuration over actual one.", e);
				somethingWentWrong = true;
			}

			if(!somethingWentWrong) {
				DeleteFile(sourcePath);
				DeleteTimer();
			}
		}

		/// <summary>
		/// Swallows any delete failure and writes it to the console, so cleanup never throws.
		/// </summary>
		private static void DeleteFile(string path) {
			try {
				System.IO.File.Delete(path);
			}
			catch(Exception e) {
				Console.WriteLine(e);
			}
		}

		/// <summary>
		/// Resetting the counter makes a later failure start a fresh three-attempt cycle.
		/// </summary>
		private static void DeleteTimer() {
			if(copyFileTimer != null) {
				copyFileTimer.Dispose();
				copyFileTimer = null;
			}
			copyFileTimerCounter = 0;
		}

		/// <summary>
		/// Accepts the staged file only if IsDrmFileCorrect passes. The server is then marked as
		/// downloaded before the copy is tried, so it is marked even if the copy fails. A failed
		/// copy starts the retry timer and keeps the stage file for it. A rejected file is deleted.
		/// For the TS0000 user the stage file is never deleted here.
		/// </summary>
		public void UpdateTechnicianFile(IUserService service) {
			_logger.Info("Udating technician file");

			var techId = DSMUtilities.Utilities.ConfigurationData.UserName;

			var sourcePath = StaticUtilities.GetLocalUserTechnicianFileStagePath(techId);
			var destPath = StaticUtilities.GetLocalUserTechnicianFilePath(techId);

			if(DSMUtilities.Utilities.IsDrmFileCorrect(techId, sourcePath)) {
				service.SetDrmRightsAsDownloaded(techId);

				bool somethingWentWrong = false;

				try {
					System.IO.File.Copy(sourcePath, destPath, true);
				}
				catch(Exception e) {
					_logger.Warn("Unable to copy downloaded temp technician configuration over actual one.", e);
					somethingWentWrong = true;
				}

				// unexpected winforms bug at 04.05.2021
				// for whatever reaso Technician/XXXX folder sometimes get locked by filesystem watcher, which extraact technician config file from downloaded package
				// when this happen access to that folder and all dowload intermitentlly fail.
				// Fixing this problem require time, and since it not very obvious or repeatable, we have compromise solution
				// when something goes wrong, we make timer which retry save process every 2 minutes 3 times.
				// if nothing we go back to standard cleanup process
				// if problem persist - we need to reopen app and give it another try
				if(somethingWentWrong) {
					// An existing timer is left as it is, so repeated failures share one retry
					// cycle. The first tick comes after 120000 ms and then every 120000 ms.
					if(copyFileTimer == null) {
						copyFileTimer = new Timer(TickTimer, null, 2 * 60 * 1000, 2 * 60 * 1000);
					}
				}
				else if(techId != "TS0000") {
					//... remove stage file
					DeleteFile(sourcePath);
				}
			}
			else {
				//file was downloaded successfully but is corrupt
				if(techId != "TS0000") {
					//...delete the corrupt file
					DeleteFile(sourcePath);
				}
			}
		}
	}
}

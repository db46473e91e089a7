/*
 * Reports the installed version of each service tool in the current user's rights data. For each
 * tool it reads the assembly version, stores it in the local rights data, and sends it to the
 * server. A WebException or InvalidOperationException from the upload marks the shared connection
 * as lost. Remaining tools are then skipped, and the run ends with OnError but does not throw. Any
 * other exception is reported and rethrown. OnCompleted is still called after a connection-lost
 * error.
 */
using System.Collections.Generic;
using System.Net;

using Castle.Core.Logging;

using VALTEMEX.Core;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

using DSMApplication.Service.Utilities;
using DSMUtilities;

namespace DSMSync.Processes.Configuration {
	class InstalledVersionsConfigurationUploadProcess : ProcessBase {
		private readonly ILogger logger;

		public InstalledVersionsConfigurationUploadProcess(ILogger logger) : base(ServiceLifeStyle.NoCache) {
			this.logger = logger;
		}

		public override string MessageKey {
			get { return BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_INSTALLEDVERSIONS") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_UPLOAD"); }
		}

		protected override IList<ProcessTypes> ProcessDependencies {
			get {
				return new List<ProcessTypes>();
			}
		}

		public override void Start(int count) {
			this.OnStarted(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_STARTING") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_INSTALLEDVERSIONS") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DOWNLOAD"));

			var userService = this.InitializeServiceClient<IUserService>();
			try {
				string user = DSMUtilities.Utilities.ConfigurationData.UserName;

				foreach(ServiceTools serviceTool in DSMUtilities.Utilities.GetServiceToolsEnumFromUserDrm(user)) {
					// Checked per tool, so after a failed upload the later tools get neither a
					// local version update nor an upload.
					if(!ServiceAccess.ConnectionLost) {
						string version = DSMUtilities.Utilities.GetAssemblyVersion(serviceTool, logger);

						// The local record is updated before the upload, so it stays updated even
						// if the upload fails.
						DSMUtilities.Utilities.UpdateDrmServiceToolVersion(user, serviceTool, version);

						try {
							userService.UpdateUserSoftwareInfo(user, serviceTool.GetDescription(), version);
						}
						catch(WebException) {
							ServiceAccess.ConnectionLost = true;
						}
						catch(System.InvalidOperationException) {
							ServiceAccess.ConnectionLost = true;
						}
					}
				}

				// This is also true when the connection was already lost before Start. In that
				// case no tool was processed.
				if(ServiceAccess.ConnectionLost) {
					this.OnError(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
				}
			}
			catch(System.Exception e) {
				this.OnError(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_ERROR") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_UPLOADING") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_INSTALLEDVERSIONS"), e, true);
				throw;
			}

			// Reached after a connection-lost OnError as well, since that path does not return or
			// throw.
			this.OnCompleted(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_FINISHED") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_INSTALLEDVERSIONS") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_UPLOAD"), false);
		}

		public override ProcessTypes ProcessType {
			get { return ProcessTypes.InstalledVersionsConfigurationUpload; }
		}
	}
}

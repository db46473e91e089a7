/*
 * Downloads the latest service document configuration through the downloader's shared instance and
 * then raises ServiceDocumentConfigurationUpdated so subscribers can reload. It declares the
 * assignment download and configuration download processes as dependencies. When the connection is
 * lost, it reports OnError and skips both the download and the event, yet still calls OnCompleted.
 * Exceptions from the download or from a subscriber are reported and rethrown.
 */
using System.Collections.Generic;

using VALTEMEX.Core;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

using DSMApplication.Service.Utilities;
using DSMServiceDocuments.Configuration;
using DSMUtilities;

namespace DSMSync.Processes.Configuration {
	class ServiceDocumentConfigurationDownloadProcess : ProcessBase {
		public override string MessageKey {
			get { return BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_SERVICEDOCUMENTCONFIGURATION") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DOWNLOAD"); }
		}

		protected override IList<ProcessTypes> ProcessDependencies {
			get {
				return new List<ProcessTypes>() { ProcessTypes.AssignmentDownload, ProcessTypes.ConfigurationDownload };
			}
		}

		/// <summary>
		/// Setting this property replaces every current handler, while += adds one. The constructor
		/// seeds a no-op handler, so Invoke does not fail on null unless a caller assigns null.
		/// </summary>
		public ServiceDocumentConfigurationUpdatedDelegate ServiceDocumentConfigurationUpdated { get; set; }

		public ServiceDocumentConfigurationDownloadProcess() : base(ServiceLifeStyle.NoCache) {
			ServiceDocumentConfigurationUpdated += () => { };
		}

		public override void Start(int count) {
			this.OnStarted(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_STARTING") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_SERVICEDOCUMENTCONFIGURATION") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DOWNLOAD"));

			try {
				if(!ServiceAccess.ConnectionLost) {
					ServiceDocumentConfigDownloader.Instance().DownloadLatestConfig();
					// Raised only after DownloadLatestConfig returns without throwing. An
					// exception from a handler is caught below like a download failure.
					ServiceDocumentConfigurationUpdated.Invoke();
				}
				else {
					this.OnError(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_CONNECTIONLOST"), null, true);
				}
			}
			catch(System.Exception e) {
				this.OnError(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_ERROR") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DOWNLOADING") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_SERVICEDOCUMENTCONFIGURATION"), e, true);
				throw;
			}

			// Also reached after the connection-lost OnError, which neither returns nor throws.
			this.OnCompleted(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_FINISHED") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_SERVICEDOCUMENTCONFIGURATION") + " " + BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("SYNC_DOWNLOAD"), false);
		}

		public override ProcessTypes ProcessType {
			get { return ProcessTypes.ServiceDocumentConfigurationDownload; }
		}

		public delegate void ServiceDocumentConfigurationUpdatedDelegate();
	}
}

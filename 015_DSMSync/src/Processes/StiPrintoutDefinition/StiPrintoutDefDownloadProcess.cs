/*
 * Runs the printout definition download as a sync process and forwards the downloader's
 * per-package errors and file progress to this process's own error and progress reporting. Start
 * resolves the downloader and subscribes to its events before calling Download. It then completes
 * with the number of folders Download returned, formatted into the end message.
 */
using Castle.Core.Logging;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.Utilities;
using DSMSync;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;

namespace DSMSync.Processes.StiPrintoutDefinition
{
    public class StiPrintoutDefDownloadProcess : ProcessBase
    {
        private readonly ILogger _logger;

        public StiPrintoutDefDownloadProcess(ILogger logger) : base(ServiceLifeStyle.Reuse)
        {
            // A missing logger falls back to a no-op logger, so the catch block in Start can log.
            _logger = logger ?? NullLogger.Instance;
        }

        public override string MessageKey => TranslationDictionary.GetText("SYNC_PRINTOUTDEF");

        public override ProcessTypes ProcessType => ProcessTypes.StiPrintoutDefDownload;
        /// <summary>
        /// Declares the service document configuration download as a dependency; the downloader
        /// enumerates that configuration.
        /// </summary>
        protected override IList<ProcessTypes> ProcessDependencies => new List<ProcessTypes> { ProcessTypes.ServiceDocumentConfigurationDownload };

        public override void Start(int count)
        {
            try
            {
                var stiPrintoutDefDownloader = ServiceLocator.Current.GetInstance<IStiPrintoutDefDownloader>();
                stiPrintoutDefDownloader.Error += (sender, args) =>
                {
                    OnError(args.Message, args.Exception, true);
                };

                stiPrintoutDefDownloader.FileProgress += (sender, args) =>
                {
                    OnProgress(args.Progress, args.Total, args.Message);
                };

                OnStarted(TranslationDictionary.GetText("SYNC_PRINTOUTDEF_START"));

                var progress = stiPrintoutDefDownloader.Download();

                OnCompleted(string.Format(TranslationDictionary.GetText("SYNC_PRINTOUTDEF_END"), progress), false);
            }
            catch (Exception e)
            {
                _logger.Error("Error downloading printout definitions", e);
                OnError(TranslationDictionary.GetText("SYNC_PRINTOUTDEF_GENERALERROR"), e, true);
            }
        }
    }
}

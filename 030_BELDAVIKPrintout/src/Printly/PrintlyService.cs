/*
 * Builds a new Printly client on each call and passes it one printout request. The constructor
 * takes the paths provider and the config and throws for a null in either. GeneratePrintout then
 * resolves the configured Printly path and fills the client settings from those two dependencies,
 * the technician id and the shared DSM connection string. It copies the caller's arguments into a
 * request, and Printly's output and error lines are forwarded to Logger.
 */
namespace BELDAVIK.Printout.Printly
{
    using System;
    using System.IO;
    using System.Reflection;

    using DSMUtilities;

    public class PrintlyService : IPrintlyService
    {
        /// <summary>
        /// Starts as the null logger, so forwarding works when nothing injects one.
        /// </summary>
        public Castle.Core.Logging.ILogger Logger { get; set; } = Castle.Core.Logging.NullLogger.Instance;
        public PrintlyService(IStiPathsProvider stiPathsProvider, IPrintlyConfig printlyConfig)
        {
            this._stiPathsProvider = stiPathsProvider ?? throw new ArgumentNullException("stiPathsProvider");
            this._printlyConfig = printlyConfig ?? throw new ArgumentNullException("printlyConfig");
        }

        public void GeneratePrintout(PrintlyArguments args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            // An existing file at PrintlyPath is used as found; otherwise the path is taken
            // relative to the entry assembly's folder. For example, "tools\p.exe" missing from the
            // working directory resolves under the application folder.
            var fileInfo = new FileInfo(this._printlyConfig.PrintlyPath);

            var printly = new global::Printly.Client.PrintlyClient(
                fileInfo.Exists ? Path.Combine(fileInfo.DirectoryName, fileInfo.Name) : Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), this._printlyConfig.PrintlyPath),
                new global::Printly.Client.PrintlySettings
                {
                    // Technician settings come from DSM, using the technician's local user file
                    // path.
                    DefinitionsFolder = this._stiPathsProvider.StiPrintoutDefintionFolder,
                    TechnicianSettingsPath = StaticUtilities.GetLocalUserTechnicianFilePath(args.TechnicianId),
                    Dsm2ConnectionString = Utilities.ConfigurationData.DsmConnectionString,
                    TechSettingsSource = global::Printly.Client.PrintlyTechSettingsSource.Dsm,
                    DisableLogo = true,
                    CreateNoWindow = true,
                    LogLevel = global::Printly.Client.PrintlyLogLevel.All,
                    Preview = args.Preview
                });

            var printlyRequest = new global::Printly.Client.GeneratePrintlyPrintoutRequest
            {
                CertificateType = args.CertificateType,
                InputPath = args.InputPath,
                TechnicianId = args.TechnicianId,
                OutputPath = args.OutputPath,

                ErrorWriteAction = (error) => this.Logger.Info("Printly: " + error),
                OutputWriteAction = (info) => this.Logger.Info("Printly: " + info),

                Language = args.Language
            };

            printly.GeneratePrintout(printlyRequest);
        }

        readonly IStiPathsProvider _stiPathsProvider;
        readonly IPrintlyConfig _printlyConfig;
    }
}

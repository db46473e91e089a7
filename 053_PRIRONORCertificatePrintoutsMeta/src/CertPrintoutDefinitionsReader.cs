using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PRIRONOR.CertificatePrintouts.MetaInfo.Manifest;
using Serilog;

namespace PRIRONOR.CertificatePrintouts.MetaInfo
{
    /// <summary>
    /// Finds the package manifests under a definitions folder, reads them and hands them to the
    /// definition manager. A package folder is the folder that holds its manifest:
    /// <c>Manifest.xml</c> (V1-V3), <c>ServiceDocumentConfiguration.xml</c> (legacy "SR-") or an
    /// EasyGen <c>.json</c> manifest beside the <c>.xlsx</c> report of the same name ("EG-").
    /// </summary>
    public class CertPrintoutDefinitionsReader : ICertPrintoutDefinitionsReader
    {
        public const string ManifestFileName = "Manifest.xml";
        public const string LegacyManifestFileName = "ServiceDocumentConfiguration.xml";

        private readonly IManifestReader _manifestReader;
        private readonly ICertPrintoutDefinitionManager _definitionManager;

        public CertPrintoutDefinitionsReader(IManifestReader manifestReader, ICertPrintoutDefinitionManager definitionManager)
        {
            _manifestReader = manifestReader ?? throw new ArgumentNullException(nameof(manifestReader));
            _definitionManager = definitionManager ?? throw new ArgumentNullException(nameof(definitionManager));
        }

        /// <summary>
        /// With optimization on, a manifest the manager declines is skipped; otherwise every
        /// manifest found is loaded. A manifest that fails to read is logged and skipped when
        /// ignoreFailures is set, and thrown otherwise.
        /// </summary>
        public void LoadDefinitions(string definitionsFolder, bool enableOptimization = true, bool ignoreFailures = false)
        {
            if (string.IsNullOrEmpty(definitionsFolder)) throw new ArgumentNullException(nameof(definitionsFolder));
            if (!Directory.Exists(definitionsFolder))
                throw new DirectoryNotFoundException($"Printout definitions folder {definitionsFolder} not found");

            foreach (var manifestPath in FindManifestFiles(definitionsFolder))
            {
                try
                {
                    PrintoutManifest manifest;
                    using (var stream = File.OpenRead(manifestPath))
                        manifest = _manifestReader.ReadManifest(stream, Path.GetExtension(manifestPath));

                    if (enableOptimization && !_definitionManager.ShouldLoadDefinition(manifest))
                    {
                        Log.Debug("Printout definition {printout} in {path} skipped", manifest.FullName, manifestPath);
                        continue;
                    }

                    _definitionManager.LoadDefinition(manifest, Path.GetDirectoryName(manifestPath), !enableOptimization);
                }
                catch (Exception ex) when (ignoreFailures)
                {
                    Log.Warning(ex, "Printout definition manifest {path} could not be loaded", manifestPath);
                }
            }
        }

        public Task LoadDefinitionsAsync(string definitionsFolder, bool enableOptimization = true, bool ignoreFailures = false) =>
            Task.Run(() => LoadDefinitions(definitionsFolder, enableOptimization, ignoreFailures));

        private static IEnumerable<string> FindManifestFiles(string folder)
        {
            var files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
            foreach (var file in files.OrderBy(x => x, StringComparer.OrdinalIgnoreCase))
            {
                var name = Path.GetFileName(file);
                if (string.Equals(name, ManifestFileName, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(name, LegacyManifestFileName, StringComparison.OrdinalIgnoreCase))
                {
                    yield return file;
                }
                else if (string.Equals(Path.GetExtension(file), ".json", StringComparison.OrdinalIgnoreCase)
                         && File.Exists(Path.ChangeExtension(file, ".xlsx")))
                {
                    yield return file;
                }
            }
        }
    }
}

using System;
using System.Linq;
using PRIRONOR.CertificatePrintouts.MetaInfo.Exceptions;
using PRIRONOR.CertificatePrintouts.MetaInfo.Manifest;
using Serilog;

namespace PRIRONOR.CertificatePrintouts.MetaInfo
{
    /// <summary>
    /// Keeps the loaded printout packages (through <see cref="IPackagesInfoRepository"/>) and finds
    /// the package for a certificate by package id, by printout info or by model version.
    /// </summary>
    public class CertPrintoutDefinitionCache : ICertPrintoutDefinitionProvider, ICertPrintoutDefinitionManager
    {
        private readonly IPackagesInfoRepository _repository;
        private readonly object _loadLock = new object();

        public CertPrintoutDefinitionCache(IPackagesInfoRepository repository)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
        }

        /// <summary>
        /// Registers the package under each of its certificate codes. A package already loaded with
        /// the same name and version is kept unless forceLoad is set, which replaces it.
        /// </summary>
        public bool LoadDefinition(PrintoutManifest manifest, string folderPath, bool forceLoad = false)
        {
            if (manifest == null) throw new ArgumentNullException(nameof(manifest));
            if (string.IsNullOrEmpty(folderPath)) throw new ArgumentNullException(nameof(folderPath));

            lock (_loadLock)
            {
                if (!forceLoad && KnowsPackage(manifest.PrintoutId))
                    return false;

                var packageInfo = new PrintoutPackageInfo(manifest, folderPath);
                foreach (var certificate in manifest.Certificates)
                {
                    var packages = _repository.GetOrCreatePrintoutPackageInfos(certificate.Code);
                    foreach (var old in packages.Where(x => PrintoutPackageInfoComparer.Instance.Equals(x, packageInfo)).ToArray())
                        packages.Remove(old);
                    packages.Add(packageInfo);
                }

                var versions = _repository.GetOrCreateVersionsCollection(manifest.PrintoutName);
                if (!versions.Contains(manifest.PrintoutVersion))
                    versions.Add(manifest.PrintoutVersion);

                Log.Debug("Printout definition {printout} loaded from {folder}", manifest.FullName, folderPath);
                return true;
            }
        }

        public bool ShouldLoadDefinition(PrintoutManifest manifest)
        {
            if (manifest == null) throw new ArgumentNullException(nameof(manifest));
            return ShouldLoadDefinition(manifest.PrintoutId, manifest.ModelVersion, manifest.Certificates.Select(x => x.Code).ToArray());
        }

        /// <summary>
        /// A known package is not loaded again. An unknown one is loaded unless every one of its
        /// certificates already has a package for the same model version with a printout version
        /// at least as high.
        /// </summary>
        public bool ShouldLoadDefinition(PrintoutPackageId printoutPackageId, SignificantVersion modelVersion, string[] certificates)
        {
            if (printoutPackageId == PrintoutPackageId.Empty) throw new ArgumentNullException(nameof(printoutPackageId));

            if (KnowsPackage(printoutPackageId))
                return false;

            if (certificates == null || certificates.Length == 0)
                return true;

            return certificates.Any(code =>
            {
                var loaded = _repository.TryGetPrintoutPackageInfos(code);
                return loaded == null || !loaded.ToArray().Any(x =>
                    x.Manifest.ModelVersion == modelVersion && x.Manifest.PrintoutVersion >= printoutPackageId.Version);
            });
        }

        public bool KnowsPackage(PrintoutPackageId printoutPackageId) => _repository.ContainsPackage(printoutPackageId);

        public PrintoutPackageInfo TryFindPrintoutByVersion(PrintoutPackageId packageId)
        {
            if (packageId == PrintoutPackageId.Empty) return null;
            return _repository.GetAllPackagesByName(packageId.PrintoutName)
                .FirstOrDefault(x => x.Manifest.PrintoutVersion == packageId.Version);
        }

        /// <summary>
        /// The package must hold the certificate type in the info's printout version.
        /// </summary>
        public PrintoutPackageInfo FindPrintoutByInfo(CertificatePrintoutInfo info)
        {
            if (string.IsNullOrEmpty(info.CertificateType)) throw new ArgumentNullException(nameof(info));

            var package = _repository.TryGetPrintoutPackageInfos(info.CertificateType)?.ToArray()
                .Where(x => x.Manifest.PrintoutVersion == info.PrintoutVersion)
                .OrderByDescending(x => x.Manifest.PrintoutVersion)
                .FirstOrDefault();
            if (package == null)
                throw new MissingPrintoutVersionException(info.CertificateType, info.PrintoutVersion);
            return package;
        }

        public PrintoutPackageInfo FindPrintoutByModel(string certificateName, SignificantVersion modelVersion)
        {
            var package = TryFindPrintoutByModel(certificateName, modelVersion);
            if (package == null)
                throw new InvalidOperationException($"No printout definition for certificate {certificateName} supports model version {modelVersion}");
            return package;
        }

        /// <summary>
        /// Picks the package whose model version is closest to the given one, then the highest
        /// printout version among those.
        /// </summary>
        public PrintoutPackageInfo TryFindPrintoutByModel(string certificateName, SignificantVersion modelVersion)
        {
            if (string.IsNullOrEmpty(certificateName)) throw new ArgumentNullException(nameof(certificateName));

            var packages = _repository.TryGetPrintoutPackageInfos(certificateName);
            return packages?.ToArray().TryFindBestPrintoutForModel(x => x.Manifest, modelVersion);
        }
    }
}

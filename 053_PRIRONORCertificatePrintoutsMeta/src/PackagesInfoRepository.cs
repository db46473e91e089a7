/*
 * Keeps the loaded printouts in two concurrent dictionaries. One maps a printout name to its
 * versions, and the other maps a certificate code to its package infos. The GetOrCreate methods
 * add an empty list on the first request for a key. The Try/Get methods return null for an unknown
 * key. The name-based queries scan every certificate's list.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.CertificatePrintouts.MetaInfo
{
    /// <summary>
    /// In-memory store of the loaded packages: their versions by printout name and their package
    /// infos by certificate code. Names and codes are matched exactly.
    /// </summary>
    public class PackagesInfoRepository : IPackagesInfoRepository
    {
        /// <summary>
        /// The dictionary covers only key lookup and creation. The List values it hands out are
        /// changed by callers directly, with no locking in this class.
        /// </summary>
        private readonly ConcurrentDictionary<string, ICollection<SignificantVersion>> _versionsByPrintout =
            new ConcurrentDictionary<string, ICollection<SignificantVersion>>(StringComparer.Ordinal);

        private readonly ConcurrentDictionary<string, ICollection<PrintoutPackageInfo>> _packagesByCertificate =
            new ConcurrentDictionary<string, ICollection<PrintoutPackageInfo>>(StringComparer.Ordinal);

        public ICollection<SignificantVersion> GetOrCreateVersionsCollection(string printoutName)
        {
            if (string.IsNullOrEmpty(printoutName)) throw new ArgumentNullException(nameof(printoutName));
            // Under a race, GetOrAdd may run the factory more than once, but only one list is
            // stored and returned to every caller.
            return _versionsByPrintout.GetOrAdd(printoutName, _ => new List<SignificantVersion>());
        }

        public ICollection<SignificantVersion> GetVersionsCollection(string printoutName)
        {
            if (string.IsNullOrEmpty(printoutName)) throw new ArgumentNullException(nameof(printoutName));
            // Returns null, not an empty collection, when the name was never added.
            return _versionsByPrintout.TryGetValue(printoutName, out var versions) ? versions : null;
        }

        public ICollection<PrintoutPackageInfo> GetOrCreatePrintoutPackageInfos(string certificateCode)
        {
            if (string.IsNullOrEmpty(certificateCode)) throw new ArgumentNullException(nameof(certificateCode));
            return _packagesByCertificate.GetOrAdd(certificateCode, _ => new List<PrintoutPackageInfo>());
        }

        public ICollection<PrintoutPackageInfo> TryGetPrintoutPackageInfos(string certificateCode)
        {
            if (string.IsNullOrEmpty(certificateCode)) throw new ArgumentNullException(nameof(certificateCode));
            // Returns null, not an empty collection, for a code never added.
            return _packagesByCertificate.TryGetValue(certificateCode, out var packages) ? packages : null;
        }

        /// <summary>
        /// A package that holds several certificates is returned once.
        /// </summary>
        public IEnumerable<PrintoutPackageInfo> GetAllPackagesByName(string packageName)
        {
            if (string.IsNullOrEmpty(packageName)) throw new ArgumentNullException(nameof(packageName));
            // Each list is copied with ToArray before filtering. A package that covers codes A and
            // B sits in both lists and so appears twice after SelectMany; Distinct with
            // PrintoutPackageInfoComparer drops the second.
            return _packagesByCertificate.Values
                .SelectMany(x => x.ToArray())
                .Where(x => x.Manifest.PrintoutName == packageName)
                .Distinct(PrintoutPackageInfoComparer.Instance)
                .ToArray();
        }

        public bool ContainsPackage(PrintoutPackageId packageId)
        {
            if (packageId == PrintoutPackageId.Empty) return false;
            // Walks every certificate's list on each call and returns true when any package of
            // that name has exactly the id's version.
            return GetAllPackagesByName(packageId.PrintoutName).Any(x => x.Manifest.PrintoutVersion == packageId.Version);
        }
    }
}

/*
 * Declares string-keyed storage of package data: versions per printout name and package infos per
 * certificate code, with queries by package name and by package id.
 */
using PRIRONOR.CertificatePrintouts.MetaInfo;
using System.Collections.Generic;

namespace PRIRONOR.CertificatePrintouts.Impl
{
    public interface IPackagesInfoRepository
    {
        /// <summary>
        /// The GetOrCreate forms suggest adding an entry for an unknown key; the other getters make
        /// no such promise.
        /// </summary>
        ICollection<SignificantVersion> GetOrCreateVersionsCollection(string printoutName);
        ICollection<SignificantVersion> GetVersionsCollection(string printoutName);

        ICollection<PrintoutPackageInfo> GetOrCreatePrintoutPackageInfos(string certificateCode);
        ICollection<PrintoutPackageInfo> TryGetPrintoutPackageInfos(string certificateCode);

        IEnumerable<PrintoutPackageInfo> GetAllPackagesByName(string packageName);

        bool ContainsPackage(PrintoutPackageId packageId);
    }
}

using System.Collections.Generic;

namespace PRIRONOR.CertificatePrintouts.MetaInfo
{
    /// <summary>
    /// Represents certificate printout manifests.
    /// </summary>
    public interface IPackagesInfoRepository
    {
        /// <summary>
        /// Gets or creates versions collection for printouts
        /// </summary>
        /// <param name="printoutName">Printout items names for sorting</param>
        ICollection<SignificantVersion> GetOrCreateVersionsCollection(string printoutName);
        /// <summary>
        /// Gets versions collection for certificate name or null
        /// </summary>
        /// <param name="printoutName">Printout items names for sorting</param>
        /// <returns>versions</returns>
        ICollection<SignificantVersion> GetVersionsCollection(string printoutName);
        /// <summary>
        /// Gets or creates the printout package infos for printouts
        /// </summary>
        /// <param name="certificateCode">Printout items names for sorting</param>
        ICollection<PrintoutPackageInfo> GetOrCreatePrintoutPackageInfos(string certificateCode);
        /// <summary>
        /// Gets the printout package infos for printouts
        /// </summary>
        /// <param name="certificateCode">Printout items names for sorting</param>
        ICollection<PrintoutPackageInfo> TryGetPrintoutPackageInfos(string certificateCode);

        /// <summary>
        /// Gets all packages by name
        /// </summary>
        /// <param name="packageName">Name of the package.</param>
        /// <returns></returns>
        IEnumerable<PrintoutPackageInfo> GetAllPackagesByName(string packageName);

        /// <summary>
        /// Determines whether [contains certificate version] [the specified package identifier].
        /// </summary>
        /// <param name="packageId">The package identifier.</param>
        /// <returns>
        ///   <c>true</c> if [contains certificate version] [the specified package identifier]; otherwise, <c>false</c>.
        /// </returns>
        bool ContainsPackage(PrintoutPackageId packageId);
    }
}

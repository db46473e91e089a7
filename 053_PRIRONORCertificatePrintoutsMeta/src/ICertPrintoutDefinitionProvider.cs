namespace PRIRONOR.CertificatePrintouts.MetaInfo
{
    /// <summary>
    /// Provider of <see cref="PrintoutPackageInfo"/>, presenting packages of definitions and information about
    /// them. 
    /// </summary>
    public interface ICertPrintoutDefinitionProvider
    {
        /// <summary>
        /// Attempts to find a definition and its information for a printout that matches the specified package ID (name and version).
        /// Returns null when printout definition is null
        /// </summary>
        /// <param name="packageId">The ID of the printout package.</param>
        /// <returns>
        /// Information about printout package definition.
        /// </returns>
        PrintoutPackageInfo TryFindPrintoutByVersion(PrintoutPackageId packageId);

        /// <summary>
        /// Searches package by certificate info
        /// </summary>
        /// <param name="info">The telespection info</param>
        /// <returns>Package or error if package was not found</returns>
        PrintoutPackageInfo FindPrintoutByInfo(CertificatePrintoutInfo info);

        /// <summary>
        /// Finds printout reference information for a printout that supports specified certificate and laser scanner model version
        /// </summary>
        /// <param name="certificateName">Name of the printout.</param>
        /// <param name="modelVersion">The model version.</param>
        /// <returns></returns>
        PrintoutPackageInfo FindPrintoutByModel(string certificateName, SignificantVersion modelVersion);

        /// <summary>
        /// Tries to find printout reference information for a printout that supports specified certificate and laser scanner model version.
        /// </summary>
        /// <param name="certificateName">Name of the printout.</param>
        /// <param name="modelVersion">The model version.</param>
        /// <returns></returns>
        PrintoutPackageInfo TryFindPrintoutByModel(string certificateName, SignificantVersion modelVersion);
    }
}

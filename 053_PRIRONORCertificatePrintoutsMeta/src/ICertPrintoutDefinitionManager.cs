using PRIRONOR.CertificatePrintouts.MetaInfo.Manifest;

namespace PRIRONOR.CertificatePrintouts.MetaInfo
{
    /// <summary>
    /// Manages creation and use of models that define certificates and printouts.
    /// </summary>
    public interface ICertPrintoutDefinitionManager
    {
        /// <summary>
        /// Checks the specified folder for model packages, checks the existing loaded models and decides if the
        /// specified model package should be loaded or not. If yes loads the model package into the memory.
        /// </summary>
        /// <param name="manifest">The new manifest.</param>
        /// <param name="folderPath">The original folder path.</param>
        /// <param name="forceLoad">forcibly load = replace already loaded definition (if any) </param>
        /// <returns>
        /// <c>True</c> if definition was loaded into memory.
        /// </returns>
        bool LoadDefinition(PrintoutManifest manifest, string folderPath, bool forceLoad = false);

        /// <summary>
        /// Determines if the <see cref="PrintoutManifest"/> should be loaded into memory (in a case that it is not
        /// already present there).
        /// </summary>
        /// <param name="manifest">The new manifest.</param>
        /// <returns>
        /// <c>True</c> if the manifest should be loaded into memory.
        /// </returns>
        bool ShouldLoadDefinition(PrintoutManifest manifest);

        /// <summary>
        /// Determines if the package with specified <see cref="PrintoutPackageId"/> should be loaded into memory (in
        /// a case that printout definition policy allows only one version, already loaded in the memory, or defines no
        /// lower bound).
        /// </summary>
        /// <param name="printoutPackageId">The printout package ID.</param>
        /// <param name="modelVersion">The model version.</param>
        /// <param name="certificates"></param>
        /// <returns>
        /// <c>True</c> if the package version should be loaded into memory.
        /// </returns>
        bool ShouldLoadDefinition(PrintoutPackageId printoutPackageId, SignificantVersion modelVersion, string[] certificates);

        /// <summary>
        /// Knows the package.
        /// </summary>
        /// <param name="printoutPackageId">Printout IDentifier</param>
        /// <returns></returns>
        bool KnowsPackage(PrintoutPackageId printoutPackageId);

    }
}

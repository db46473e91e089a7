#nullable enable
namespace PRIRONOR.CertificatePrintouts.MetaInfo
{
    /// <summary>
    /// Provider of information about current printout data and used versions.
    /// </summary>
    public interface IPrintoutInfoProvider
    {
        /// <summary>
        /// Tries to find printout definition information based on data and certificate type.
        /// Information primarily consists of versions. Uses heuristics to determine information where possible. 
        /// </summary>
        /// <param name="certificateType">Type of the printout.</param>
        /// <param name="dataPath">The file system path to data.</param>
        /// <returns>
        /// Wrapper of the printout information or null asa empty reference.
        /// </returns>
        CertificatePrintoutInfo? TryFindDefinitionInfo(string certificateType, string dataPath);
    }
}

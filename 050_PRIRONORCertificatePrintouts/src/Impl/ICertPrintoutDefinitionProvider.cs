/*
 * Declares lookups resolving printout package info by package id, by certificate printout info, or
 * by certificate name and model version.
 */
using PRIRONOR.CertificatePrintouts.Bridge;
using PRIRONOR.CertificatePrintouts.MetaInfo;

namespace PRIRONOR.CertificatePrintouts.Impl
{
    public interface ICertPrintoutDefinitionProvider
    {
        PrintoutPackageInfo TryFindPrintoutByVersion(PrintoutPackageId packageId);
        PrintoutPackageInfo FindPrintoutByInfo(CertificatePrintoutInfo info);
        PrintoutPackageInfo FindPrintoutByModel(string certificateName, SignificantVersion modelVersion);
        /// <summary>
        /// Takes the same arguments as FindPrintoutByModel; how each one reports no match is left
        /// to implementations.
        /// </summary>
        PrintoutPackageInfo TryFindPrintoutByModel(string certificateName, SignificantVersion modelVersion);
    }
}

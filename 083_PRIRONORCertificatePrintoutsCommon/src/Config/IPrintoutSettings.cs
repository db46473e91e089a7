using Castle.Components.DictionaryAdapter;

namespace PRIRONOR.CertificatePrintouts.Common.Config
{
    /// <summary>
    /// Printout settings read from the application settings under keys "printout:...". Null means
    /// unset.
    /// </summary>
    [KeyPrefix("printout:")]
    public interface IPrintoutSettings
    {
        /// <summary>
        /// Folder with extra fonts for the printouts, besides those in the package folder.
        /// </summary>
        string FontsFolder { get; }
    }
}

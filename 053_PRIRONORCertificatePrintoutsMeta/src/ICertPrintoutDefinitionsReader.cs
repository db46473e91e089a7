using System.Threading.Tasks;

namespace PRIRONOR.CertificatePrintouts.MetaInfo
{
    /// <summary>
    /// Allows loading printout definitions and managing printout definitions policy.
    /// </summary>
    public interface ICertPrintoutDefinitionsReader
    {
        /// <summary>
        /// Loads printout definitions and information from the specified folder.
        /// </summary>
        /// <param name="definitionsFolder">The definitions folder.</param>
        /// <param name="enableOptimization">if set to <c>true</c> then optimization is enabled.</param>
        /// <param name="ignoreFailures">if set to <c>true</c> then read failures are just logged as warnings.</param>
        void LoadDefinitions(string definitionsFolder, bool enableOptimization = true, bool ignoreFailures = false);

        /// <summary>
        /// Loads developer printout definitions
        /// </summary>
        /// <param name="definitionsFolder">The developer definitions folder.</param>
        /// <param name="enableOptimization">if set to <c>true</c> then optimization is enabled.</param>
        /// <param name="ignoreFailures">if set to <c>true</c> then read failures are just logged as warnings.</param>
        Task LoadDefinitionsAsync(string definitionsFolder, bool enableOptimization = true, bool ignoreFailures = false);
    }
}

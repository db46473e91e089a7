using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Version Service.
    /// </summary>
    internal interface IVersionService
    {
        /// <summary>
        /// Gets the current Version.
        /// </summary>
        /// <returns>Return current version on success .</returns>
        IVersion GetCurrentVersion();
    }
}

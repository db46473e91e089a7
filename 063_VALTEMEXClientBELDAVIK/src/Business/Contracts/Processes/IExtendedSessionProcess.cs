using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    /// Interface for extended session processes
    /// </summary>
    public interface IExtendedSessionProcess
    {
        /// <summary>
        /// Gets the extended session entity
        /// Try to get an existing active session and updates it
        /// If not, it will create a new one and insert it with the new start time
        /// </summary>
        void OpenSession();

        /// <summary>
        /// Ends the active session
        /// </summary>
        void CloseSession();
    }
}

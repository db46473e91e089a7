using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Defines required method signatures for reading and writing a ServiceTool entity from/to
    /// persistent storage.
    /// </summary>
    internal interface IServiceToolService
    {
        /// <summary>
        /// Set's the ServiceTool IsReady property to true.
        /// </summary>
        /// <param name="serviceToolName">
        /// The ServiceTool name property value of the ServiceTool to set.
        /// </param>
        void SetServiceToolReady(string serviceToolName);

        /// <summary>
        /// Set's the ServiceTool IsReady property to false and sets the NotReadyMessage property to
        /// the provided value.
        /// </summary>
        /// <param name="serviceToolName">
        /// The ServiceTool name property value of the ServiceTool to set.
        /// </param>
        /// <param name="message">
        /// The message to set the NotReadyMessage property to.
        /// </param>
        void SetServiceToolNotReadyMessage(
            string serviceToolName,
            string message);

        /// <summary>
        /// Gets a ServiceTool from persistent storage.
        /// </summary>
        /// <param name="serviceToolName">
        /// The ServiceTool name property value of the ServiceTool to return.
        /// </param>
        /// <returns>A ServiceTool.</returns>
        IServiceTool GetServiceToolByName(string serviceToolName);
    }
}

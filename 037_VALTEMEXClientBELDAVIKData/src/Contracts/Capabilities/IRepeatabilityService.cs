namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Core;

    /// <summary>
    /// Repeatability service interface contract.
    /// </summary>
    public interface IRepeatabilityService
    {
        /// <summary>
        /// Gets a repeatability by its configuration identifier.
        /// </summary>
        /// <param name="configurationId">The configuration identifier.</param>
        /// <returns>Returns a repeatability.</returns>
        IRepeatability GetRepeatabilityByConfiguration(Identifier<IModelWeighingConfiguration> configurationId);

        /// <summary>
        /// Saves a repeatability.
        /// </summary>
        /// <param name="repeatability">The repeatability.</param>
        /// <returns>
        /// Returns a repeatability.
        /// </returns>
        IRepeatability SaveRepeatability(IRepeatability repeatability);

        /// <summary>
        /// Deletes a repeatability.
        /// </summary>
        /// <param name="repeatability">The repeatability.</param>
        void DeleteRepeatability(IRepeatability repeatability);
    }
}

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Core;

    /// <summary>
    /// Linearity service interface contract.
    /// </summary>
    public interface ILinearityService
    {
        /// <summary>
        /// Gets an linearity by its configuration identifier.
        /// </summary>
        /// <param name="configurationId">The configuration identifier.</param>
        /// <returns>Returns an linearity.</returns>
        ILinearity GetLinearityByConfiguration(Identifier<IModelWeighingConfiguration> configurationId);

        /// <summary>
        /// Saves a linearity.
        /// </summary>
        /// <param name="linearity">The linearity.</param>
        /// <returns>
        /// Returns a linearity.
        /// </returns>
        ILinearity SaveLinearity(ILinearity linearity);

        /// <summary>
        /// Deletes an linearity.
        /// </summary>
        /// <param name="linearity">The linearity</param>
        void DeleteLinearity(ILinearity linearity);
    }
}

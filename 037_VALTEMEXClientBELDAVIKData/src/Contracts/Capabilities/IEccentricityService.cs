namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Core;

    /// <summary>
    /// Eccentricity service interface contract.
    /// </summary>
    public interface IEccentricityService
    {
        /// <summary>
        /// Gets an eccentricity by its configuration identifier.
        /// </summary>
        /// <param name="configurationId">The configuration identifier.</param>
        /// <returns>Returns an eccentricity.</returns>
        IEccentricity GetEccentricityByConfiguration(Identifier<IModelWeighingConfiguration> configurationId);

        /// <summary>
        /// Saves an eccentricity.
        /// </summary>
        /// <param name="eccentricity">The eccentricity.</param>
        /// <returns>
        /// Returns a saved eccentricity.
        /// </returns>
        IEccentricity SaveEccentricity(IEccentricity eccentricity);

        /// <summary>
        /// Deletes an eccentricity.
        /// </summary>
        /// <param name="eccentricity">The eccentricity.</param>
        void DeleteEccentricity(IEccentricity eccentricity);
    }
}

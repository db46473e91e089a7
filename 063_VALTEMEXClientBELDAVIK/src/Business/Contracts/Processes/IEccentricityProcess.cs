namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Core;

    /// <summary>
    /// Interface for eccentricity processes
    /// </summary>
    public interface IEccentricityProcess
    {
        /// <summary>
        /// Will initialize a eccentricity for new creation.
        /// </summary>
        /// <returns>A eccentricity class initialized with default properties.</returns>
        IEccentricity InitializeEccentricity();

        /// <summary>
        /// Gets a eccentricity by the configuration id
        /// Will return null if there is no eccentricity for the given configuration id.
        /// </summary>
        /// <param name="configurationId">The id of the configuration to get an eccentricity for.</param>
        /// <returns>The eccentricity with the given configurationId.</returns>
        IEccentricity GetEccentricityByConfiguration(Identifier<IModelWeighingConfiguration> configurationId);

        /// <summary>
        /// Saves a eccentricity.
        /// </summary>
        /// <param name="sensitivity">The eccentricity to save.</param>
        /// <param name="loadAll">A flag that indicates whether or not to load all depend data.</param>
        /// <returns></returns>
        IEccentricity SaveEccentricity(IEccentricity sensitivity, bool loadAll = true);

        /// <summary>
        /// Deletes the given eccentricity.
        /// </summary>
        /// <param name="eccentricity">The eccentricity to delete.</param>
        void DeleteEccentricity(IEccentricity eccentricity);
    }
}

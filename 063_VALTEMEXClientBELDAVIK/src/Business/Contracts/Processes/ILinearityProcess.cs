namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Core;

    /// <summary>
    /// Interface for linearity processes
    /// </summary>
    public interface ILinearityProcess
    {
        /// <summary>
        /// Will initialize a linearity for new creation.
        /// </summary>
        /// <returns>A linearity class initialized with default properties.</returns>
        ILinearity InitializeLinearity();

        /// <summary>
        /// Gets a linearity by the configuration id
        /// Will return null if there is no linearity for the given configuration id.
        /// </summary>
        /// <param name="configurationId">The id of the configuration to get a linearity for.</param>
        /// <returns>The linearity with the given configurationId.</returns>
        ILinearity GetLinearityByConfiguration(Identifier<IModelWeighingConfiguration> configurationId);

        /// <summary>
        /// Saves a  linearity.
        /// </summary>
        /// <param name="linearity">The linearity to save.</param>
        /// <param name="loadAll">A flag that indicates whether or not to load all depend data.</param>
        /// <returns></returns>
        ILinearity SaveLinearity(ILinearity linearity, bool loadAll = true);

        /// <summary>
        /// Deletes the given linearity.
        /// </summary>
        /// <param name="linearity">The linearity to delete.</param>
        void DeleteLinearity(ILinearity linearity);
    }
}

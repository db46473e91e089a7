namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System.Collections.Generic;

    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

    /// <summary>
    /// Model type instrument service interface contract.
    /// </summary>
    public interface IModelTypeInstrumentService
    {
        /// <summary>
        /// Gets the list of model type instruments
        /// </summary>
        /// <returns>List of model type instruments.</returns>
        IList<IModelTypeInstrument> GetAllModelTypeInstruments();

        /// <summary>
        /// Gets the model type instruments by model type name.
        /// </summary>
        /// <param name="modelTypeName">The model type name.</param>
        /// <returns>The list of model type instruments</returns>
        IList<IModelTypeInstrument> GetModelTypeInstrumentsByModelName(string modelTypeName);

        /// <summary>
        /// Deletes a model type instrument from a sync process.
        /// </summary>
        /// <param name="modelTypeName">▶ The model type name.</param>
        /// <param name="instrumentTypeCode">▶ The instrument type code.</param>
        void DeleteModelTypeInstrument(string modelTypeName, string instrumentTypeCode);

        /// <summary>
        /// Adds or updates model type instrument download.
        /// </summary>
        /// <param name="modelTypeName">▶ The model type name.</param>
        /// <param name="instrumentTypeCode">▶ The instrument type code.</param>
        /// <param name="maxRange">▶ The maximum range.</param>
        /// <param name="allowClass">▶ The flag that allows class.</param>
        /// <param name="allowConfiguration">▶ The flag that allows configuration.</param>
        /// <param name="allowUnitOfMeasure">▶ The flag that allows unit of measure.</param>
        /// <returns>▲ The model type instrument identifier.</returns>
        long AddUpdateModelTypeInstrumentDownload(string modelTypeName, string instrumentTypeCode, int? maxRange, bool allowClass, bool allowConfiguration, bool allowUnitOfMeasure);
    }
}

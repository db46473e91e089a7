namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System.Collections.Generic;

    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

    /// <summary>
    /// The model type service interface.
    /// </summary>
    public interface IModelTypeService
    {
        /// <summary>
        /// Gets a list of modelTypes by currently selected language
        /// </summary>        
        /// <returns>List of modelTypes</returns>        
        IList<IModelType> GetAllModelTypes();

        /// <summary>
        /// Gets a model type by its name.
        /// </summary>
        /// <param name="modelTypeName">The model type name.</param>
        /// <returns>Returns a modelType.</returns>
        IModelType GetModelTypeByName(string modelTypeName);
    }
}

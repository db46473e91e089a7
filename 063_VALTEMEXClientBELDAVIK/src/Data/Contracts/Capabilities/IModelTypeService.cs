/*
 * Declares read-only access to model types: the full list, or one looked up by name.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IModelTypeService
    {
        IList<IModelType> GetAllModelTypes();

        IModelType GetModelTypeByName(string modelTypeName);
    }
}

/*
 * Declares model type lookups: all model types, optionally for a two-letter language code that
 * defaults to null, or one model type by name.
 */
using VALTEMEX.Core;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface IModelTypeProcess
    {
        IList<IModelType> GetAllModelTypes(string twoLetterLanguageCode = null);
        IModelType GetModelTypeByName(string modelTypeName);
    }
}

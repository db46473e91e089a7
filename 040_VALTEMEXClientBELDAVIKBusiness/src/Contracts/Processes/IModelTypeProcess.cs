/*
 * Declares reads of model types: all of them, with an optional two-letter language code that
 * defaults to null, or one by name.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   public interface IModelTypeProcess
   {
      #region GET methods
      /// <summary>
      /// Gets all model types.
      /// </summary>
      IList<IModelType> GetAllModelTypes(string twoLetterLanguageCode = null);

      IModelType GetModelTypeByName(string modelTypeName);

      #endregion GET methods
   }
}

/*
 * Operations on contact functions. Callers get one by id or list them for a language, and
 * sync-time calls add, update or delete functions and their per-language descriptions.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    #region using directives

    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Core;

    #endregion

    public interface IContactFunctionProcess
    {
        #region Public Methods and Operators

        IContactFunction GetById(Identifier<IContactFunction> id);

        IEnumerable<IContactFunction> GetByLanguage(string threeLetterLanguageCode);

        long AddUpdateFromSync(string code);

        /// <summary>
        /// Takes code, description and language as separate strings rather than a tuple.
        /// </summary>
        long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode);

        void DeleteFromSync(string code);

        void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode);

        #endregion
    }
}

/*
 * Declares ship-to type lookups by identifier or by language. Sync-driven members add, update or
 * delete a code and its localized description in one three-letter language.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Core;

    public interface IShipToTypeProcess
    {
        IShipToType GetById(Identifier<IShipToType> id);

        IEnumerable<IShipToType> GetByLanguage(string threeLetterLanguageCode);

        /// <summary>
        /// Keyed by code alone; the description is sent separately through
        /// AddUpdateLocalizationFromSync.
        /// </summary>
        long AddUpdateFromSync(string code);

        long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode);

        void DeleteFromSync(string code);

        void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode);
    }
}

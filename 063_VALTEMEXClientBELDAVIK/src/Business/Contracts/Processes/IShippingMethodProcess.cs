/*
 * Mirrors the ship-to type contract member for member, but for shipping methods. It covers lookup
 * by identifier or language and sync-driven add/update and delete of a code and its per-language
 * description.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Core;

    public interface IShippingMethodProcess
    {
        IShippingMethod GetById(Identifier<IShippingMethod> id);

        IEnumerable<IShippingMethod> GetByLanguage(string threeLetterLanguageCode);

        long AddUpdateFromSync(string code);

        long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode);

        void DeleteFromSync(string code);

        void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode);
    }
}

using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Service that reads, create and updates Shipping Method information.
    /// </summary>
    internal interface IShippingMethodService : IReadOnlyEntityManager<IShippingMethod>
    {
        /// <summary>
        /// Finds a ShippingMethod type by code.
        /// </summary>
        /// <param name="code">The ShippingMethod type code.</param>
        /// <returns>ShippingMethod type that matches the provided code.</returns>
        IShippingMethod FindByCode(string code);

        /// <summary>
        /// Finds localized ShippingMethod types by 3 letter language code.
        /// </summary>
        /// <param name="threeLetterLanguageCode">
        /// The three letter language code of the localizations to return. Use values defined in
        /// Language.Code.
        /// </param>
        /// <returns>A collection of localized ShippingMethod types.</returns>
        IEnumerable<IShippingMethod> FindByLanguage(string threeLetterLanguageCode);

        /// <summary>
        /// Adds or updates the ShippingMethod type given the parameters provided.
        /// </summary>
        /// <param name="code">The ShippingMethod type code.</param>
        /// <returns>Identifier of the added or updated ShippingMethod type.</returns>
        long AddUpdateFromSync(string code);

        /// <summary>
        /// Adds or updates a localization for the ShippingMethod type given the parameters provided.
        /// </summary>
        /// <param name="code">The ShippingMethod type code.</param>
        /// <param name="description">
        /// The ShippingMethod type translation to localize to.
        /// </param>
        /// <param name="threeLetterLanguageCode">
        /// The platform 3 letter language code to localize the ShippingMethod type in.
        /// </param>
        /// <returns>The identifier of the localized ShippingMethod type.</returns>
        long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode);

        /// <summary>
        /// Deletes the ShippingMethod type given the parameters provided.
        /// </summary>
        /// <param name="code">The ShippingMethod type code.</param>
        void DeleteFromSync(string code);

        /// <summary>
        /// Deletes a localization of the ShippingMethod type given the parameters provided.
        /// </summary>
        /// <param name="code">The ShippingMethod type code.</param>
        /// <param name="threeLetterLanguageCode">
        /// The platform 3 letter language code the ShippingMethod type is localized in.
        /// </param>
        void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode);
    }
}

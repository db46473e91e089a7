using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Service that reads, create and updates Ship To Types information.
    /// </summary>
    internal interface IShipToTypeService : IReadOnlyEntityManager<IShipToType>
    {
        /// <summary>
        /// Finds a ShipTo Type type by code.
        /// </summary>
        /// <param name="code">The ShipTo Type type code.</param>
        /// <returns>ShipTo Type type that matches the provided code.</returns>
        IShipToType FindByCode(string code);

        /// <summary>
        /// Finds localized ShipTo Type types by 3 letter language code.
        /// </summary>
        /// <param name="threeLetterLanguageCode">
        /// The three letter language code of the localizations to return. Use values defined in
        /// Language.Code.
        /// </param>
        /// <returns>A collection of localized ShipTo Type types.</returns>
        IEnumerable<IShipToType> FindByLanguage(string threeLetterLanguageCode);

        /// <summary>
        /// Adds or updates the ShipTo Type type given the parameters provided.
        /// </summary>
        /// <param name="code">The ShipTo Type type code.</param>
        /// <returns>Identifier of the added or updated ShipTo Type type.</returns>
        long AddUpdateFromSync(string code);

        /// <summary>
        /// Adds or updates a localization for the ShipTo Type type given the parameters provided.
        /// </summary>
        /// <param name="code">The ShipTo Type type code.</param>
        /// <param name="description">
        /// The ShipTo Type type translation to localize to.
        /// </param>
        /// <param name="threeLetterLanguageCode">
        /// The platform 3 letter language code to localize the ShipTo Type type in.
        /// </param>
        /// <returns>The identifier of the localized ShipTo Type type.</returns>
        long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode);

        /// <summary>
        /// Deletes the ShipTo Type type given the parameters provided.
        /// </summary>
        /// <param name="code">The ShipTo Type type code.</param>
        void DeleteFromSync(string code);

        /// <summary>
        /// Deletes a localization of the ShipTo Type type given the parameters provided.
        /// </summary>
        /// <param name="code">The ShipTo Type type code.</param>
        /// <param name="threeLetterLanguageCode">
        /// The platform 3 letter language code the ShipTo Type type is localized in.
        /// </param>
        void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode);
    }
}

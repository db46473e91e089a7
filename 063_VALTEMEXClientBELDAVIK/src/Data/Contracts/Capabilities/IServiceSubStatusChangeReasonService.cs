using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Service that reads, create and updates Service Sub Status Change Reasons.
    /// </summary>
    internal interface IServiceSubStatusChangeReasonService : IReadOnlyEntityManager<IServiceSubStatusChangeReason>
    {
        /// <summary>
        /// Finds a Service Sub Status Change Reason by code.
        /// </summary>
        /// <param name="code">The service sub status change reason code.</param>
        /// <returns>Service Sub Status Change Reason that matches the provided code.</returns>
        IServiceSubStatusChangeReason FindByCode(string code);

        /// <summary>
        /// Finds localized service sub status change reasons by 3 letter language code.
        /// </summary>
        /// <param name="threeLetterLanguageCode">
        /// The three letter language code of the localizations to return. Use values defined in
        /// Language.Code.
        /// </param>
        /// <returns>A collection of localized service sub status change reasons.</returns>
        IEnumerable<IServiceSubStatusChangeReason> FindByLanguage(string threeLetterLanguageCode);

        /// <summary>
        /// Adds or updates the service sub status change reason given the parameters provided.
        /// </summary>
        /// <param name="code">The service sub status change reason code.</param>
        /// <returns>Identifier of the added or updated Service Sub Status Change Reason.</returns>
        long AddUpdateFromSync(string code);

        /// <summary>
        /// Adds or updates a localization for the service sub status change reason given the
        /// parameters provided.
        /// </summary>
        /// <param name="code">The service sub status change reason code.</param>
        /// <param name="description">
        /// The service sub status change reason translation to localize to.
        /// </param>
        /// <param name="threeLetterLanguageCode">
        /// The platform 3 letter language code to localize the service sub status change reason in.
        /// </param>
        /// <returns>The identifier of the localized Service Sub Status Change Reason.</returns>
        long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode);

        /// <summary>
        /// Deletes the service sub status change reason given the parameters provided.
        /// </summary>
        /// <param name="code">The service sub status change reason code.</param>
        void DeleteFromSync(string code);

        /// <summary>
        /// Deletes a localization of the service sub status change reason given the parameters
        /// provided.
        /// </summary>
        /// <param name="code">The service sub status change reason code.</param>
        /// <param name="threeLetterLanguageCode">
        /// The platform 3 letter language code the service sub status change reason is localized in.
        /// </param>
        void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode);
    }
}

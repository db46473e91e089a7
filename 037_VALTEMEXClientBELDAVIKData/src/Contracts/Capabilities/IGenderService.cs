namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System.Collections.Generic;

    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Core;

    /// <summary>
    /// The gender service interface.
    /// </summary>
    public interface IGenderService : IReadOnlyEntityManager<IGender>
    {
        /// <summary>
        /// Find a gender by code.
        /// </summary>
        /// <param name="code">The gender code.</param>
        /// <returns>The gender with the specified code.</returns>
        IGender FindByCode(string code);
        
        /// <summary>
        /// Find the genders by language.
        /// </summary>
        /// <param name="threeLetterLanguageCode">The language code.</param>
        /// <returns>The genders in the specified language.</returns>
        IEnumerable<IGender> FindByLanguage(string threeLetterLanguageCode);

        /// <summary>
        /// Adds a gender from a sync process.
        /// </summary>
        /// <param name="code">▶ The gender code.</param>
        /// <returns>▲ The gender id.</returns>
        long AddUpdateFromSync(string code);

        /// <summary>
        /// Adds a gender localization from a sync process.
        /// </summary>
        /// <param name="code">▶ The gender code.</param>
        /// <param name="description">▶ The description to use for the localization.</param>
        /// <param name="threeLetterLanguageCode">▶ The localization three letter iso language code.</param>
        /// <returns>▲ The gender localized id.</returns>
        long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode);

        /// <summary>
        /// Deletes a gender from a sync process.
        /// </summary>
        /// <param name="code">▶ The gender code,</param>
        void DeleteFromSync(string code);

        /// <summary>
        /// Deletes a gender localization from a sync process.
        /// </summary>
        /// <param name="code">▶ The gender code.</param>
        /// <param name="threeLetterLanguageCode">▶ The localization three letter iso language code.</param>
        void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode);
    }
}

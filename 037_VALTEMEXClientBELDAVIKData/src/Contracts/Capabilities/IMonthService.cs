namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System.Collections.Generic;

    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Core;

    /// <summary>
    /// The month service interface.
    /// </summary>
    public interface IMonthService : IReadOnlyEntityManager<IMonth>
    {
        /// <summary>
        /// Find a month by code.
        /// </summary>
        /// <param name="code">The month code.</param>
        /// <returns>The month with the specified code.</returns>
        IMonth FindByCode(string code);

        /// <summary>
        /// Find the months by language.
        /// </summary>
        /// <param name="threeLetterLanguageCode">The language code.</param>
        /// <returns>▲ The months in the specified language.</returns>
        IEnumerable<IMonth> FindByLanguage(string threeLetterLanguageCode);

        /// <summary>
        /// Adds a month from a sync process.
        /// </summary>
        /// <param name="code">▶ The month code.</param>
        /// <returns>▲ The month id.</returns>
        long AddUpdateFromSync(string code);

        /// <summary>
        /// Adds a month localization from a sync process.
        /// </summary>
        /// <param name="code">▶ The month code.</param>
        /// <param name="description">▶ The description to use for the localization.</param>
        /// <param name="threeLetterLanguageCode">▶ The localization three letter iso language code.</param>
        /// <returns>▲ The month localized id.</returns>
        long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode);

        /// <summary>
        /// Deletes a month from a sync process.
        /// </summary>
        /// <param name="code">▶ The month code,</param>
        void DeleteFromSync(string code);

        /// <summary>
        /// Deletes a month localization from a sync process.
        /// </summary>
        /// <param name="code">▶ The month code.</param>
        /// <param name="threeLetterLanguageCode">▶ The localization three letter iso language code.</param>
        void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode);
    }
}

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Core;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Language service interface.
    /// </summary>
    public interface ILanguageService
    {
        /// <summary>
        /// Gets the list of languages.
        /// </summary>
        /// <returns>A list of languages.</returns>
        IList<ILanguage> GetAllLanguages();

        /// <summary>
        /// Gets a language by a specified identifier.
        /// </summary>
        /// <param name="id">▶ The language identifier.</param>
        /// <returns>▲ The language.</returns>
        ILanguage GetLanguage(Identifier<ILanguage> id);

        /// <summary>
        /// Adds or updates a language from a sync download.
        /// </summary>
        /// <param name="download">▶ The language information.</param>
        /// <returns>▲ The language identifier.</returns>
        long AddUpdateLanguageDownload(Tuple<string, string, string> download);

        /// <summary>
        /// Gets the language by two letter language code.
        /// </summary>
        /// <param name="TwoLetterLanguageCode">The language two letter language code.</param>
        /// <returns>▲ The language found by specified language code.</returns>
        ILanguage GetLanguageByTwoLetterLanguageCode(string TwoLetterLanguageCode);

        /// <summary>
        /// Gets the language by three letter language code.
        /// </summary>
        /// <param name="threeLetterLanguageCode">The language three letter language code.</param>
        /// <returns>▲ The language found by specified language code.</returns>
        ILanguage GetLanguageByThreeLetterLanguageCode(string threeLetterLanguageCode);

        /// <summary>
        /// Deletes a language on the local database.
        /// </summary>
        /// <param name="TwoLetterLanguageCode">The language Two letter language code.</param>
        void DeleteLanguage(string TwoLetterLanguageCode);
    }
}

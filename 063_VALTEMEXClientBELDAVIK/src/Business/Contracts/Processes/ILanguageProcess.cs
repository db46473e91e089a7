using VALTEMEX.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System.Collections.Generic;
using System;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    ///  Interface for Language representation processes
    /// </summary>
    public interface ILanguageProcess
    {
        /// <summary>
        /// Gets all the ILanguage
        /// </summary>
        /// <returns>A list of ILanguage</returns>
        IList<ILanguage> GetAllLanguages();

        /// <summary>
        /// Gets a Language that has the given id.
        /// </summary>
        /// <param name="id">The id to filter on.</param>
        /// <returns>The database item with the given id.</returns>
        ILanguage GetLanguage(Identifier<ILanguage> id);

        /// <summary>
        /// Add or update a language from the download file.
        /// </summary>
        /// <param name="download"></param>
        /// <returns></returns>
        long AddUpdateLanguageDownload(Tuple<string, string, string> download);

        /// <summary>
        /// Gets a language by its three letter language code.
        /// </summary>
        /// <param name="threeLetterLanguageCode">The three letter language code.</param>
        /// <returns></returns>
        ILanguage GetLanguageByThreeLetterLanguageCode(string threeLetterLanguageCode);

        /// <summary>
        /// Gets a language by its two letter language code.
        /// </summary>
        /// <param name="twoLetterLanguageCode">The two letter language code.</param>
        /// <returns></returns>
        ILanguage GetLanguageByTwoLetterLanguageCode(string twoLetterLanguageCode);

        /// <summary>
        /// Deletes the given language.
        /// </summary>
        /// <param name="threeLetterLanguageCode">The three letter code of the language that should be removed.</param>
        void DeleteLanguage(string threeLetterLanguageCode);
    }
}

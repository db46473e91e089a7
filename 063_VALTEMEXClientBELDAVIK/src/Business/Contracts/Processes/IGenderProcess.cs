using VALTEMEX.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    ///  Interface for Gender representation processes
    /// </summary>
    public interface IGenderProcess
    {
        /// <summary>
        /// Gets a Gender by its id.
        /// </summary>
        /// <param name="id">The id of the gender.</param>
        /// <returns>The database item with the given id.</returns>
        IGender GetById(Identifier<IGender> id);

        /// <summary>
        /// Gets all the IGender in the given language
        /// </summary>
        /// <returns>A list of IGender</returns>
        IEnumerable<IGender> GetByLanguage(string threeLetterLanguageCode);

        /// <summary>
        /// Add or update a gender when sync action is invoked
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        long AddUpdateFromSync(string code);


        /// <summary>
        /// Add or update the gender localization when sync action is invoked
        /// </summary>
        /// <param name="code"></param>
        /// <param name="description"></param>
        /// <param name="threeLetterLanguageCode"></param>
        /// <returns></returns>
        long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode);

        /// <summary>
        /// Deletes a gender from client DB
        /// </summary>
        /// <param name="code"></param>
        void DeleteFromSync(string code);

        /// <summary>
        /// Deletes a localization for a certain gender from client DB
        /// </summary>
        /// <param name="code"></param>
        /// <param name="threeLetterLanguageCode"></param>
        void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode);
    }
}

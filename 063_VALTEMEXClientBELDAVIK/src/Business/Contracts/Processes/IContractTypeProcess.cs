using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    ///  Interface for ContractType representation processes
    /// </summary>
    public interface IContractTypeProcess
    {
        /// <summary>
        /// Gets a IContractType by its id.
        /// </summary>
        /// <param name="id">The id of the IContractType</param>
        /// <returns>The database item with the given id.</returns>
        IContractType GetById(Identifier<IContractType> id);

        /// <summary>
        /// Gets all the IContractType in the given language
        /// </summary>
        /// <returns>A list of IContractType</returns>
        IEnumerable<IContractType> GetByLanguage(string threeLetterLanguageCode);

        /// <summary>
        /// Add or update a contract type when sync action is invoked
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        long AddUpdateFromSync(string code);

        /// <summary>
        /// Add or update the contract type localization when sync action is invoked
        /// </summary>
        /// <param name="code"></param>
        /// <param name="description"></param>
        /// <param name="threeLetterLanguageCode"></param>
        /// <returns></returns>
        long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode);

        /// <summary>
        /// Deletes a contract type from client DB
        /// </summary>
        /// <param name="code"></param>
        void DeleteFromSync(string code);

        /// <summary>
        /// Deletes a localization for a certain contract type from client DB
        /// </summary>
        /// <param name="code"></param>
        /// <param name="threeLetterLanguageCode"></param>
        void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode);
    }
}

using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using System;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    ///  Interface for LegalVerificationAction representation processes
    /// </summary>
    public interface ILegalVerificationActionProcess
    {
        /// <summary>
        /// Gets all the LegalVerificationAction
        /// </summary>
        /// <returns>A list of LegalVerificationAction</returns>
        IList<ILegalVerificationAction> GetAllILegalVerificationActions(string threeLetterLanguageCode);

        /// <summary>
        /// Gets a LegalVerificationAction with an id.
        /// </summary>
        /// <param name="id">The id to filter on</param>
        /// <param name="threeLetterLanguageCode">The desired language.</param>
        /// <returns></returns>
        ILegalVerificationAction GetLegalVerificationAction(Identifier<ILegalVerificationAction> id, string threeLetterLanguageCode);

        /// <summary>
        /// Add or update a legal Verification action from the server.
        /// </summary>
        /// <param name="download"></param>
        /// <returns></returns>
        long AddUpdateLegalVerificationActionDownload(Tuple<string> download);

        /// <summary>
        /// Add or update a legal Verification action localziation from the server.
        /// </summary>
        /// <param name="download"></param>
        /// <returns></returns>
        long AddUpdateLegalVerificationActionLocalizationDownload(Tuple<string, string, string> download);

        /// <summary>
        /// Add or update a legal verification action option from the server
        /// </summary>
        /// <param name="download"></param>
        /// <returns></returns>
        long AddUpdateLegalVerificationActionOptionDownload(Tuple<string, string, string, bool, int?> download);

        /// <summary>
        /// Add or update a legal verification action option localization from the server.
        /// </summary>
        /// <param name="download"></param>
        /// <returns></returns>
        long AddUpdateLegalVerificationActionOptionLocalizationDownload(Tuple<string, string, string, string> download);

        /// <summary>
        /// Deletes a legal verification action localization.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="threeLetterLanguageCode"></param>
        void DeleteLegalVerificationActionLocalization(string name, string threeLetterLanguageCode);

        /// <summary>
        /// Deletes a legal verification action option localization.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="threeLetterLanguageCode"></param>
        void DeleteLegalVerificationActionOptionLocalization(string name, string threeLetterLanguageCode);

        /// <summary>
        /// Gets all the legal verification action options.
        /// </summary>
        /// <returns></returns>
        IList<ILegalVerificationActionOption> GetAllLegalVerificationActionOptions(string threeLetterLanguageCode);

        /// <summary>
        /// Gets legal verification action options associated with a legal verification action.
        /// </summary>
        /// <param name="id">The legal action verification id to filter by.</param>
        /// <returns>The legal action verification options associated with the legal action verification id.</returns>
        IList<ILegalVerificationActionOption> GetLegalVerificationActionOptions(Identifier<ILegalVerificationAction> id, string threeLetterLanguageCode);
    }
}

/*
 * Declares reads and download upserts for legal verification actions and their options, and every
 * read also takes a three-letter language code. Upserts come in four tuple shapes: action, action
 * localization, option and option localization. Each upsert returns a long. Localizations of
 * either kind can be deleted by name and three-letter code.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface ILegalVerificationActionService
    {
        IList<ILegalVerificationAction> GetAllILegalVerificationActions(string threeLetterLanguageCode);

        ILegalVerificationAction GetLegalVerificationAction(Identifier<ILegalVerificationAction> id, string threeLetterLanguageCode);

        long AddUpdateLegalVerificationActionDownload(Tuple<string> download);

        long AddUpdateLegalVerificationActionLocalizationDownload(Tuple<string, string, string> download);

        /// <summary>
        /// The option tuple carries three strings, a bool and a nullable int. This signature leaves
        /// the meaning of each position to the implementation.
        /// </summary>
        long AddUpdateLegalVerificationActionOptionDownload(Tuple<string, string, string, bool, int?> download);

        long AddUpdateLegalVerificationActionOptionLocalizationDownload(Tuple<string, string, string, string> download);

        void DeleteLegalVerificationActionLocalization(string name, string threeLetterLanguageCode);

        void DeleteLegalVerificationActionOptionLocalization(string name, string threeLetterLanguageCode);

        IList<ILegalVerificationActionOption> GetAllLegalVerificationActionOptions(string threeLetterLanguageCode);

        IList<ILegalVerificationActionOption> GetLegalVerificationActionOptions(Identifier<ILegalVerificationAction> id, string threeLetterLanguageCode);
    }
}

/*
 * Customer signature reasons are a code-keyed list with localized text. Every read takes a
 * three-letter language code, and downloads write reasons and their localizations through separate
 * calls that each return a long.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface ICustomerSignatureReasonService
    {
        IList<ICustomerSignatureReason> GetAllCustomerSignatureReasons(string threeLetterLanguageCode);

        ICustomerSignatureReason GetCustomerSignatureReason(Identifier<ICustomerSignatureReason> id, string threeLetterLanguageCode);

        long AddUpdateCustomerSignatureReasonDownload(string code);

        /// <summary>
        /// The three tuple items are unnamed strings, while the matching delete takes code and
        /// language separately, so item order is the only contract.
        /// </summary>
        long AddUpdateCustomerSignatureReasonLocalizationDownload(Tuple<string, string, string> download);

        /// <summary>
        /// Gets a single CustomerSignatureReason by code and language.
        /// </summary>
        ICustomerSignatureReason GetCustomerSignatureReasonByCode(string code, string threeLetterLanguageCode);

        void DeleteCustomerSignatureReason(string code);

        /// <summary>
        /// Removes one localization, addressed by code and language together.
        /// </summary>
        void DeleteCustomerSignatureReasonLocalization(string code, string threeLetterLanguageCode);
    }
}

using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using System;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    /// Interface for customer signature reason processes
    /// </summary>
    public interface ICustomerSignatureReasonProcess
    {
        /// <summary>
        /// Gathers all the customersignaturereasons from the DB.
        /// </summary>
        /// <param name="threeLetterLanguageCode">The desired language</param>
        /// <returns>A List of all customersignaturereasons with the language specified.</returns>
        IList<ICustomerSignatureReason> GetAllCustomerSignatureReasons(string threeLetterLanguageCode);

        /// <summary>
        /// Gathers a CustomerSignatureReason that has the id specified,
        /// and the language specified from the DB
        /// </summary>
        /// <param name="id">The specified id of the customer signature reason.</param>
        /// <param name="threeLetterLanguageCode">The specified language code
        /// that the signature reason should be in.</param>
        /// <returns>A fully-populated CustomerSignatureReason that has the id
        /// and the language specified, if one exists, null otherwise.</returns>
        ICustomerSignatureReason GetCustomerSignatureReason(Identifier<ICustomerSignatureReason> id, string threeLetterLanguageCode);

        /// <summary>
        /// Add or update a customer signature reason from a sync
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        long AddUpdateCustomerSignatureReasonDownload(string code);

        /// <summary>
        /// Add or update a customer signature reason localization from a sync
        /// </summary>
        /// <param name="download"></param>
        /// <returns></returns>
        long AddUpdateCustomerSignatureReasonLocalizationDownload(Tuple<string, string, string> download);

        /// <summary>
        /// Gets the customer signature reason by code
        /// </summary>
        /// <param name="code"></param>
        /// <param name="threeLetterLanguageCode"></param>
        /// <returns></returns>
        ICustomerSignatureReason GetCustomerSignatureReasonByCode(string code, string threeLetterLanguageCode);

        /// <summary>
        /// Delete From Sync
        /// </summary>
        /// <param name="code"></param>
        void DeleteCustomerSignatureReason(string code);

        /// <summary>
        /// Delete Localization From Sync
        /// </summary>
        /// <param name="code"></param>
        /// <param name="threeLetterLanguageCode"></param>
        void DeleteCustomerSignatureReasonLocalization(string code, string threeLetterLanguageCode);
    }
}

/*
 * Declares the contract for customer signature reasons: reads by full list, identifier or code,
 * each with text for a three-letter language code, plus add-update and delete calls for reasons
 * and their per-language entries.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	public interface ICustomerSignatureReasonService
    {
		IList<ICustomerSignatureReason> GetAllCustomerSignatureReasons(string threeLetterLanguageCode);
		ICustomerSignatureReason GetCustomerSignatureReason(Identifier<ICustomerSignatureReason> id, string threeLetterLanguageCode);
		long AddUpdateCustomerSignatureReasonDownload(string code);
		/// <summary>
		/// The three tuple items are unnamed strings, so callers must match the order the
		/// implementation reads them in.
		/// </summary>
		long AddUpdateCustomerSignatureReasonLocalizationDownload(Tuple<string, string, string> download);
		ICustomerSignatureReason GetCustomerSignatureReasonByCode(string code, string threeLetterLanguageCode);
		void DeleteCustomerSignatureReason(string code);
		void DeleteCustomerSignatureReasonLocalization(string code, string threeLetterLanguageCode);
	}
}

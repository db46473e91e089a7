/*
 * Declares reads, sync writes and deletes for service sub-statuses, with each read taking a
 * three-letter language code and descriptions written per language.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Service object to work with ServiceSubStatus entity
	/// </summary>
	public interface IServiceSubStatusService
	{
		IList<IServiceSubStatus> GetAllServiceSubStatuses(string threeLetterLanguageCode);

		IServiceSubStatus GetServiceSubStatus(Identifier<IServiceSubStatus> id, string threeLetterLanguageCode);

		/// <summary>
		/// The tuple mixes two bools, a string, an int and a string, in positions that must follow
		/// the inline labels.
		/// </summary>
		long AddUpdateServiceServiceSubStatusDownload(Tuple<bool /*UseTaskTimes*/, bool /*AllowSFC*/, string /*StatusCode*/, int /*Sequence*/, string /*Name*/> download);

		long AddUpdateServiceServiceSubStatusLocalizationDownload(Tuple<string /*StatusCode*/, string /*Description*/, string /*ThreeLetterLanguageCode*/> download);

		/// <summary>
		/// The base record is deleted by status code.
		/// </summary>
		void DeleteServiceSubStatusByCode(string statusCode);

		/// <summary>
		/// The localization delete takes a name, while the base delete takes a status code.
		/// </summary>
		void DeleteServiceSubStatusLocalization(string name, string threeLetterLanguageCode);
	}
}

/*
 * Declares the business-layer contract for service sub-types. It offers lookups by identifier, by
 * code or as a full list, each taking a three-letter language code, and download-driven add/update
 * and delete members for the base record and its per-language localization.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using System;
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Core;

    public interface IServiceSubTypeProcess
    {
        IList<IServiceSubType> GetAllServiceSubTypes(string threeLetterLanguageCode);

        IServiceSubType GetServiceSubType(Identifier<IServiceSubType> id, string threeLetterLanguageCode);

        /// <summary>
        /// The base download is one five-element tuple of string, bool, int, bool and bool, so
        /// element order is part of the contract.
        /// </summary>
        long AddUpdateServiceSubTypeDownload(Tuple<string, bool, int, bool, bool> download);

        long AddUpdateServiceSubTypeLocalizationDownload(Tuple<string, string, string> download);

        IServiceSubType GetServiceSubTypeByCode(string code, string threeLetterLanguageCode);

        void DeleteServiceSubType(string code);

        void DeleteServiceSubTypeLocalization(string code, string threeLetterLanguageCode);
    }
}

/*
 * Automatic weighing type operations in the pattern shared with assignment types: language-aware
 * reads by id, by code or all, download upserts, and deletes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    [ContractClass(typeof(AutomaticWeighingTypeProcessContracts))]
    public interface IAutomaticWeighingTypeProcess
    {
        IList<IAutomaticWeighingType> GetAllAutomaticWeighingTypes(string threeLetterLanguageCode);

        IAutomaticWeighingType GetAutomaticWeighingType(Identifier<IAutomaticWeighingType> id, string threeLetterLanguageCode);

        /// <summary>
        /// The base download takes only a code string, while the localization download takes a
        /// tuple of three strings.
        /// </summary>
        long AddUpdateAutomaticWeighingTypeDownload(string code);

        long AddUpdateAutomaticWeighingTypeLocalizationDownload(Tuple<string, string, string> download);

        IAutomaticWeighingType GetAutomaticWeighingTypeByCode(string code, string threeLetterLanguageCode);

        void DeleteAutomaticWeighingType(string code);

        void DeleteAutomaticWeighingTypeLocalization(string code, string threeLetterLanguageCode);
    }
}

/*
 * Declares model type localization access. Reads return either entities or
 * ModelTypeLocalizationContract lists per language code. Writes are an upsert from a three-string
 * tuple returning a long and a delete by name and three-letter code.
 */
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IModelTypeLocalizationService
    {
        IList<IModelTypeLocalization> GetAllModelTypeLocalizations();

        IModelTypeLocalization GetModelTypeLocalization(Identifier<IModelTypeLocalization> id);

        long AddUpdateModelTypeLocalizationDownload(Tuple<string, string, string> download);

        void DeleteModelTypeLocalization(string name, string threeLetterLanguageCode);

        /// <summary>
        /// Returns a concrete List of contracts, not entity interfaces.
        /// </summary>
        List<ModelTypeLocalizationContract> GetAllByThreeLetterLanguageCode(string threeLetterLanguageCode);

        List<ModelTypeLocalizationContract> GetAllByTwoLetterLanguageCode(string threeLetterLanguageCode);
    }
}

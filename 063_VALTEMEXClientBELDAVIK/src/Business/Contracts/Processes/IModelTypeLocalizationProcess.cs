/*
 * Declares model type localization operations: listing all, fetching by typed id, adding or
 * updating from a download tuple, and deleting by name plus three-letter language code. Two
 * queries return ModelTypeLocalizationContract lists filtered by a three-letter or a two-letter
 * language code.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface IModelTypeLocalizationProcess
    {
        IList<IModelTypeLocalization> GetAllModelTypeLocalizations();
        IModelTypeLocalization GetModelTypeLocalization(Identifier<IModelTypeLocalization> id);

        long AddUpdateModelTypeLocalizationDownload(Tuple<string, string, String> download);

        void DeleteModelTypeLocalization(string name, string threeLetterLanguageCode);

        List<ModelTypeLocalizationContract> GetAllByThreeLetterLanguageCode(string threeLetterLanguageCode);
        List<ModelTypeLocalizationContract> GetAllByTwoLetterLanguageCode(string twoLetterLanguageCode);
    }
}

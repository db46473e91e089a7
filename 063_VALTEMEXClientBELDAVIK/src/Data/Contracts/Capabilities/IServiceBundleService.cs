/*
 * Declares service bundle access in which every read takes a three-letter language code: list all,
 * by identifier, or by code. Upserts take a single string for the bundle and a three-string tuple
 * for its localization, and each has a matching delete.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System;

    internal interface IServiceBundleService
    {
        IList<IServiceBundle> GetAllServiceBundles(string threeLetterLanguageCode);

        IServiceBundle GetServiceBundle(Identifier<IServiceBundle> id, string threeLetterLanguageCode);

        long AddUpdateServiceBundleDownload(string download);

        long AddUpdateServiceBundleLocalizationDownload(Tuple<string, string, string> download);

        IServiceBundle GetServiceBundleByCode(string code, string threeLetterLanguageCode);

        void DeleteServiceBundle(string code);

        void DeleteServiceBundleLocalization(string code, string threeLetterLanguageCode);
    }
}

/*
 * Declares service bundle operations: reads by id, by code, or all, each localized through a
 * three-letter language code. It also covers download-side add/update and delete for bundles by
 * code and for their localizations.
 */
using VALTEMEX.Core;
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface IServiceBundleProcess
    {
        IList<IServiceBundle> GetAllServiceBundles(string threeLetterLanguageCode);
        IServiceBundle GetServiceBundle(Identifier<IServiceBundle> id, string threeLetterLanguageCode);
        long AddUpdateServiceBundleDownload(string code);
        /// <summary>
        /// The localization download arrives as a tuple of three strings.
        /// </summary>
        long AddUpdateServiceBundleLocalizationDownload(Tuple<string, string, String> download);
        IServiceBundle GetServiceBundleByCode(string code, string threeLetterLanguageCode);
        void DeleteServiceBundle(string code);
        void DeleteServiceBundleLocalization(string code, string threeLetterLanguageCode);
    }
}

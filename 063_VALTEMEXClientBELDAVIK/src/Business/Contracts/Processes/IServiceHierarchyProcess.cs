/*
 * Declares service hierarchy operations keyed by sapid: reads localized by three-letter language
 * code, and download-side add/update of a hierarchy from a five-string tuple and of its
 * localization from a three-string tuple. It also covers deletes for both hierarchies and
 * localizations.
 */
using VALTEMEX.Core;
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface IServiceHierarchyProcess
    {
        IList<IServiceHierarchy> GetAllServiceHierarchys(string threeLetterLanguageCode);
        IServiceHierarchy GetServiceHierarchy(Identifier<IServiceHierarchy> id, string threeLetterLanguageCode);
        long AddUpdateServiceHierarchyDownload(Tuple<string, string, string, string, string> download);
        long AddUpdateServiceHierarchyLocalizationDownload(Tuple<string, string, String> download);
        IServiceHierarchy GetServiceHierarchyBySapId(string sapid, string threeLetterLanguageCode);
        void DeleteServiceHierarchy(string sapid);

        void DeleteServiceHierarchyLocalization(string sapid, string threeLetterLanguageCode);
    }
}

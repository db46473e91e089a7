/*
 * Declares service hierarchy access keyed by a sap id, with every read taking a three-letter
 * language code. Upserts take a five-string tuple for the entry and a three-string tuple for its
 * localization, each returning a long, and each has a matching delete.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IServiceHierarchyService
    {
        IList<IServiceHierarchy> GetAllServiceHierarchys(string threeLetterLanguageCode);

        IServiceHierarchy GetServiceHierarchy(Identifier<IServiceHierarchy> id, string threeLetterLanguageCode);

        long AddUpdateServiceHierarchyDownload(Tuple<string, string, string, string, string> download);

        long AddUpdateServiceHierarchyLocalizationDownload(Tuple<string, string, string> download);

        IServiceHierarchy GetServiceHierarchyBySapId(string sapid, string threeLetterLanguageCode);

        void DeleteServiceHierarchy(string sapid);

        void DeleteServiceHierarchyLocalization(string sapid, string threeLetterLanguageCode);
    }
}

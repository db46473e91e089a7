/*
 * Declares reads, sync writes and deletes for the service hierarchy, keyed by sapid, with
 * per-language descriptions written separately.
 */
using System;
using System.Collections.Generic;

using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Service object to work with ServiceHierarchy entity
    /// </summary>
    public interface IServiceHierarchyService
    {
        /// <summary>
        /// A three-letter language code is needed on every read.
        /// </summary>
        IList<IServiceHierarchy> GetAllServiceHierarchys(string threeLetterLanguageCode);

        IServiceHierarchy GetServiceHierarchy(Identifier<IServiceHierarchy> id, string threeLetterLanguageCode);

        /// <summary>
        /// Every item in this tuple is a string, HierarchyLevel included, and the items are
        /// positional, so their order must follow the inline labels.
        /// </summary>
        long AddUpdateServiceHierarchyDownload(Tuple<string /*SAPId*/, string /*ParentSAPIdReference*/, string /*CompleteName*/, string /*HierarchyLevel*/, string /*Name*/> download);

        long AddUpdateServiceHierarchyLocalizationDownload(Tuple<string /*SAPId*/, string /*Description*/, string /*ThreeLetterLanguageCode*/> download);

        /// <summary>
        /// Lookup is by sapid rather than by identifier.
        /// </summary>
        IServiceHierarchy GetServiceHierarchyBySapId(string sapid, string threeLetterLanguageCode);

        void DeleteServiceHierarchy(string sapid);

        /// <summary>
        /// Removes only one language's description; DeleteServiceHierarchy takes sapid alone.
        /// </summary>
        void DeleteServiceHierarchyLocalization(string sapid, string threeLetterLanguageCode);
    }
}

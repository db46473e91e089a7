/*
 * Declares internal assignment type storage. Lookups by identifier, code or full list take a
 * three-letter language, and download members add, update and delete the base record and its
 * localization.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System;
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Core;

    internal interface IAssignmentTypeService
    {
        IList<IAssignmentType> GetAllAssignmentTypes(string threeLetterLanguageCode);

        IAssignmentType GetAssignmentType(Identifier<IAssignmentType> id, string threeLetterLanguageCode);

        /// <summary>
        /// The base record is keyed by code alone, while its localization arrives as a three-string
        /// tuple.
        /// </summary>
        long AddUpdateAssignmentTypeDownload(string code);

        long AddUpdateAssignmentTypeLocalizationDownload(Tuple<string, string, string> download);

        IAssignmentType GetAssignmentTypeByCode(string code, string threeLetterLanguageCode);

        void DeleteAssignmentType(string code);

        void DeleteAssignmentTypeLocalization(string code, string threeLetterLanguageCode);
    }
}

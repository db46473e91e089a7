/*
 * Declares internal storage of assignment attachment types. Lookups by identifier, code or full
 * list take a three-letter language, and download members add, update and delete types and
 * localizations.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System;
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Core;

    internal interface IAssignmentAttachmentTypeService
    {
        IList<IAssignmentAttachmentType> GetAllAssignmentAttachmentTypes(string threeLetterLanguageCode);

        IAssignmentAttachmentType GetAssignmentAttachmentType(Identifier<IAssignmentAttachmentType> id, string threeLetterLanguageCode);

        long AddUpdateAssignmentAttachmentTypeDownload(string code);

        /// <summary>
        /// The localization download is a four-string tuple, one element more than the three-string
        /// localization tuples in the sibling contracts.
        /// </summary>
        long AddUpdateAssignmentAttachmentTypeLocalizationDownload(Tuple<string, string, string, string> download);

        IAssignmentAttachmentType GetAssignmentAttachmentTypeByCode(string code, string threeLetterLanguageCode);

        void DeleteAssignmentAttachmentType(string code);

        void DeleteAssignmentAttachmentTypeLocalization(string code, string threeLetterLanguageCode);
    }
}

/*
 * Contract for assignment attachment types. It covers localized lookup by id or code, download
 * upserts for codes and their localizations, and deletes by code.
 */
using System;
using System.Collections.Generic;

using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    public interface IAssignmentAttachmentTypeService
    {
        IList<IAssignmentAttachmentType> GetAllAssignmentAttachmentTypes(string threeLetterLanguageCode);
        IAssignmentAttachmentType GetAssignmentAttachmentType(Identifier<IAssignmentAttachmentType> id, string threeLetterLanguageCode);
        long AddUpdateAssignmentAttachmentTypeDownload(string code);
        /// <summary>
        /// The localization download takes four strings, where the accounting indicator
        /// localization download takes three.
        /// </summary>
        long AddUpdateAssignmentAttachmentTypeLocalizationDownload(
            Tuple<string, string, string, string> download);
        IAssignmentAttachmentType GetAssignmentAttachmentTypeByCode(string code, string threeLetterLanguageCode);
        void DeleteAssignmentAttachmentType(string code);
        void DeleteAssignmentAttachmentTypeLocalization(string code,string threeLetterLanguageCode);
    }
}

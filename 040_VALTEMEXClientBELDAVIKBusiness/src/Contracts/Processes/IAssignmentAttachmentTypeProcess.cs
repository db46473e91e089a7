/*
 * Attachment type operations in the same shape as the other type processes: language-aware reads
 * by id, by code or all, download upserts, and deletes by code.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    [ContractClass(typeof(AssignmentAttachmentTypeProcessContracts))]
    public interface IAssignmentAttachmentTypeProcess
    {
        IList<IAssignmentAttachmentType> GetAllAssignmentAttachmentTypes(string threeLetterLanguageCode);

        IAssignmentAttachmentType GetAssignmentAttachmentType(Identifier<IAssignmentAttachmentType> id, string threeLetterLanguageCode);

        long AddUpdateAssignmentAttachmentTypeDownload(string code);

        /// <summary>
        /// Unlike the assignment and accounting type processes, whose localization downloads are
        /// three strings, this one takes a tuple of four strings.
        /// </summary>
        long AddUpdateAssignmentAttachmentTypeLocalizationDownload(Tuple<string, string, string, string> download);

        IAssignmentAttachmentType GetAssignmentAttachmentTypeByCode(string code, string threeLetterLanguageCode);

        void DeleteAssignmentAttachmentType(string code);

        void DeleteAssignmentAttachmentTypeLocalization(string code, string threeLetterLanguageCode);
    }
}

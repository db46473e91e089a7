/*
 * Operations on assignment attachment types. Reads by id or code return results in a requested
 * language, and sync-time calls add, update or delete types and their localizations.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    #region Using Directives

    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Core;
    using System;
    using System.Collections.Generic;

    #endregion

    public interface IAssignmentAttachmentTypeProcess
    {
        #region AssignmentAttachmentType...

        IList<IAssignmentAttachmentType> GetAllAssignmentAttachmentTypes(string threeLetterLanguageCode);

        IAssignmentAttachmentType GetAssignmentAttachmentType(Identifier<IAssignmentAttachmentType> id, string threeLetterLanguageCode);

        /// <summary>
        /// Adds or updates the bare type from its code alone.
        /// </summary>
        long AddUpdateAssignmentAttachmentTypeDownload(string code);

        /// <summary>
        /// Takes a four-string tuple, unlike the three-string localization tuples of the other type
        /// processes.
        /// </summary>
        long AddUpdateAssignmentAttachmentTypeLocalizationDownload(Tuple<string, string, string, string> download);

        IAssignmentAttachmentType GetAssignmentAttachmentTypeByCode(string code, string threeLetterLanguageCode);

        void DeleteAssignmentAttachmentType(string code);

        void DeleteAssignmentAttachmentTypeLocalization(string code, string threeLetterLanguageCode);

        #endregion AssignmentAttachmentType...
    }
}

/*
 * Operations on assignment types. Reads by id or code return results in a requested language, and
 * sync-time calls add, update or delete types and their localizations.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    #region Using Directives

    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Core;
    using System;
    using System.Collections.Generic;

    #endregion

    public interface IAssignmentTypeProcess
    {
        #region AssignmentType...

        IList<IAssignmentType> GetAllAssignmentTypes(string threeLetterLanguageCode);

        IAssignmentType GetAssignmentType(Identifier<IAssignmentType> id, string threeLetterLanguageCode);

        long AddUpdateAssignmentTypeDownload(string code);

        /// <summary>
        /// Three strings; the implementation fixes their order, so match it when building the
        /// tuple.
        /// </summary>
        long AddUpdateAssignmentTypeLocalizationDownload(Tuple<string, string, string> download);

        IAssignmentType GetAssignmentTypeByCode(string code, string threeLetterLanguageCode);

        void DeleteAssignmentType(string code);

        void DeleteAssignmentTypeLocalization(string code, string threeLetterLanguageCode);

        #endregion AssignmentType...
    }
}

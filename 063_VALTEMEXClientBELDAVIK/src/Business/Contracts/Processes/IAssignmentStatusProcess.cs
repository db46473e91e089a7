/*
 * Operations on assignment statuses: list all, get by id or code, add or update from a two-string
 * download tuple, and delete by code.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    #region Using Directives

    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Core;
    using System;
    using System.Collections.Generic;

    #endregion

    public interface IAssignmentStatusProcess
    {
        #region AssignmentStatus...

        /// <summary>
        /// Takes no language code, unlike the assignment-type and attachment-type processes.
        /// </summary>
        IList<IAssignmentStatus> GetAllAssignmentStatuss();

        IAssignmentStatus GetAssignmentStatus(Identifier<IAssignmentStatus> id);

        long AddUpdateAssignmentStatusDownload(Tuple<string, string> download);

        IAssignmentStatus GetAssignmentStatusByCode(string code);

        void DeleteAssignmentStatus(string code);

        #endregion AssignmentStatus...
    }
}

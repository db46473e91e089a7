/*
 * Declares internal assignment status storage: list all, look up by identifier or code, add/update
 * from a two-string download tuple, and delete by code. No language code is involved.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System;
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Core;

    internal interface IAssignmentStatusService
    {
        IList<IAssignmentStatus> GetAllAssignmentStatuss();

        IAssignmentStatus GetAssignmentStatus(Identifier<IAssignmentStatus> id);

        long AddUpdateAssignmentStatusDownload(Tuple<string, string> download);

        IAssignmentStatus GetAssignmentStatusByCode(string code);

        void DeleteAssignmentStatus(string code);
    }
}

/*
 * Contract for assignment statuses: listing, lookup by id or code, a download upsert from a pair
 * of strings, and deletion by code.
 */
using System;
using System.Collections.Generic;

using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    public interface IAssignmentStatusService
    {
        IList<IAssignmentStatus> GetAllAssignmentStatuss();
        IAssignmentStatus GetAssignmentStatus(Identifier<IAssignmentStatus> id);
        long AddUpdateAssignmentStatusDownload(Tuple<string, string> download);
        IAssignmentStatus GetAssignmentStatusByCode(string code);
        void DeleteAssignmentStatus(string code);
    }
}

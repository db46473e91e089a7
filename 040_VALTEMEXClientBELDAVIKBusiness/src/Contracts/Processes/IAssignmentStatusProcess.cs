/*
 * Assignment status operations without any language parameter: list all, get by id or code, upsert
 * from a two-string download, and delete by code.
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
    [ContractClass(typeof(AssignmentStatusProcessContracts))]
    public interface IAssignmentStatusProcess
    {
        IList<IAssignmentStatus> GetAllAssignmentStatuss();

        IAssignmentStatus GetAssignmentStatus(Identifier<IAssignmentStatus> id);

        /// <summary>
        /// Two strings here, one fewer than the localized type processes take.
        /// </summary>
        long AddUpdateAssignmentStatusDownload(Tuple<string, string> download);

        IAssignmentStatus GetAssignmentStatusByCode(string code);

        void DeleteAssignmentStatus(string code);
    }
}

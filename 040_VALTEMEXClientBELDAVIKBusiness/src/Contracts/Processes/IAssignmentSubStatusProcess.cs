/*
 * A single read that returns every assignment sub status, with no lookups, updates or deletes.
 */
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    [ContractClass(typeof(AssignmentSubStatusProcessContracts))]
    public interface IAssignmentSubStatusProcess
    {
        IList<IAssignmentSubStatus> GetAllAssignmentSubStatuses();
    }
}

/*
 * Declares one internal query that returns every assignment sub-status as a list.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

    internal interface IAssignmentSubStatusService
    {
        IList<IAssignmentSubStatus> GetAllAssignmentSubStatuses();
    }
}

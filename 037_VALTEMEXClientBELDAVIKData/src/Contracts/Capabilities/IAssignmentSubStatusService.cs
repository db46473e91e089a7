/*
 * Contract exposing only a list of every assignment sub-status.
 */
using System.Collections.Generic;

using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
  public interface IAssignmentSubStatusService
  {
    IList<IAssignmentSubStatus> GetAllAssignmentSubStatuses();
  }
}

/*
 * Reads every AssignmentSubStatus row through the injected data-access component and returns them
 * as a list typed by their interface. The component is held from construction, and each call opens
 * its own factory and disposes it before returning.
 */
#region Using Statements
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class AssignmentSubStatusService : IAssignmentSubStatusService
    {
        private readonly IDataAccessComponent _dac;

        public AssignmentSubStatusService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IList<IAssignmentSubStatus> GetAllAssignmentSubStatuses()
        {
            // The list is fully built inside the using block, so the query has run before the
            // factory is disposed.
            using (var factory = _dac.Open())
            {
                // The first ToList pulls every row and Cast only changes the static type, so an
                // empty table gives an empty list rather than null.
                return
                    factory.Query<AssignmentSubStatus>()
                        .Select(m => m)
                        .ToList()
                        .Cast<IAssignmentSubStatus>()
                        .ToList();
            }
        }
    }
}

/*
 * Reads every assignment sub-status row through a data-access scope opened per call and returns it
 * as a list of the contract interface.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    using System.Collections.Generic;
    using System.Linq;

    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Data.Entities;
    using VALTEMEX.Data.Core;

    using NHibernate.Linq;

    public class AssignmentSubStatusService:IAssignmentSubStatusService
    {
        private readonly IDataAccessComponent _dac;

        public AssignmentSubStatusService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IList<IAssignmentSubStatus> GetAllAssignmentSubStatuses()
        {
            using (var da = _dac.Open())
                return (from ams in da.Query<AssignmentSubStatus>() select ams).ToList().Cast<IAssignmentSubStatus>().ToList();
        }
    }
}

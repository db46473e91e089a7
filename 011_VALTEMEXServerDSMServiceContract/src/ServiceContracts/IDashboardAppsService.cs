/*
 * Exposes one WCF operation that, for a technician number, returns a list of dashboard app entries
 * carrying sequence number information.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    [PreserveObjectReferenceBehavior(int.MaxValue, false)]
    [ServiceContract]
    public interface IDashboardAppsService : IServiceContractBase
    {
        [OperationContract]
        List<DashboardAppSequenceNumberInfo> GetDashboardAppsAvailableForTechnician(string techNumber);
    }
}

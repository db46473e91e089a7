/*
 * Declares one WCF operation that uploads a set of user events for a technician; it returns void
 * but is request-reply, so callers wait for completion and see any fault.
 */
namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    using System.Collections.Generic;
    using System.ServiceModel;
    using Castle.Facilities.WcfIntegration;
    using DataContracts;

    [ServiceContract]
    [PreserveObjectReferenceBehavior(int.MaxValue, false)]
    public interface IUserEventService : IServiceContractBase
    {
        [OperationContract]
        void SendUserEvents(string technicianId, IEnumerable<UserEvent> userEvents);
    }
}

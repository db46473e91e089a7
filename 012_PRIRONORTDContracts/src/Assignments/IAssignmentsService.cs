/*
 * WCF service contract with two calls, each taking an assignment and a device: one asks whether a
 * given ordered service type applies, and the other returns the tags of the ordered services.
 */
using System.Collections.ObjectModel;
using System.ServiceModel;

namespace PRIRONOR.TD.Contracts.Assignments
{
    [ServiceContract]
    public interface IAssignmentsService
    {
        [OperationContract]
        bool HasServiceOrdered(OrderedServiceType type, AssignmentRequest assignment, DeviceRequest device);

        [OperationContract]
        Collection<string> GetOrderedServicesTags(AssignmentRequest assignment, DeviceRequest device);
    }
}

/*
 * Two contracts that take an untyped report root object and return an AssignmentRequest; the
 * provider interface is visible only inside its assembly.
 */
using PRIRONOR.TD.Contracts.Assignments;
using System.Security.Cryptography;

namespace DSMApplication.Service.V1.Assignments
{
    internal interface ICertificateAssignmentProvider
    {
        AssignmentRequest TryGetAssignment(object reportRoot);
    }

    public interface ICertificateAssignmentsService
    {
        AssignmentRequest TryGetAssignmentFromCertificate(object reportRoot);
    }
}

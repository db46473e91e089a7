/*
 * The assignments contract plus an IsAvailable flag, which the client factory checks before it
 * reuses a cached client.
 */
namespace PRIRONOR.TD.Contracts.Assignments
{
    public interface IAssignmentsServiceClient : IAssignmentsService
    {
        bool IsAvailable { get; }
    }
}

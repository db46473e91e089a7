/*
 * Contract for handling one command type asynchronously, with cancellation.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.CQRS.Commands
{
    public interface ICommandHandler<in T> where T:IDomainCommand
    {
        Task Handle(T command, CancellationToken cancellationToken);
    }
}

/*
 * Contract for sending a command of any type into its handling pipeline.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.CQRS.Commands
{
    public interface IDomainCommandDispatcher
    {
        Task Dispatch<T>(T command, CancellationToken cancellationToken) where T : IDomainCommand;
    }
}

/*
 * Factory contracts the command dispatcher uses. One supplies a handler per command type and the
 * other any number of semantic validators; each has Release methods that take back what it
 * created.
 */
using System.Collections.Generic;

namespace PRIRONOR.CQRS.Commands
{
    public interface IDomainCommandHandlerFactory
    {
        ICommandHandler<T> CreateCommandHandler<T>() where T : IDomainCommand;
        void ReleaseHandler<T>(ICommandHandler<T> handler) where T : IDomainCommand;
    }

    public interface IDomainCommandSemanticValidator<in T> where T: IDomainCommand
    {
        /// <summary>
        /// Returns nothing, so a validator can only stop dispatch by throwing.
        /// </summary>
        void ValidateCommand(T command);
    }

    public interface IDomainCommandSemanticValidatorsFactory
    {
        IEnumerable<IDomainCommandSemanticValidator<T>> CreateValidators<T>() where T : IDomainCommand;
        void ReleaseValidators<T>(IEnumerable<IDomainCommandSemanticValidator<T>> validators) where T : IDomainCommand;
        void ReleaseValidator<T>(IDomainCommandSemanticValidator<T> validator) where T : IDomainCommand;
    }
}

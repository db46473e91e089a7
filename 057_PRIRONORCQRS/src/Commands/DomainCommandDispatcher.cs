/*
 * Runs a command through its semantic validators and then a single handler, both obtained from
 * factories. Every validator and handler it creates goes back to its factory in a finally block,
 * so release happens even when validation or handling throws. Validation finishes before the
 * handler is created, so a validator that throws stops dispatch before any handler exists.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.CQRS.Commands
{
    public class DomainCommandDispatcher : IDomainCommandDispatcher
    {
        private readonly IDomainCommandHandlerFactory _commandHandlerFactory;
        private readonly IDomainCommandSemanticValidatorsFactory _commandSemanticValidatorsFactory;
        
        public DomainCommandDispatcher(IDomainCommandHandlerFactory commandHandlerFactory, IDomainCommandSemanticValidatorsFactory commandSemanticValidatorsFactory)
        {
            _commandHandlerFactory = commandHandlerFactory;
            _commandSemanticValidatorsFactory = commandSemanticValidatorsFactory;
        }

        public async Task Dispatch<T>(T command, CancellationToken cancellationToken) where T : IDomainCommand
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));
            SemanticValidate(command);
            var handler = _commandHandlerFactory.CreateCommandHandler<T>();
            try
            {
                await handler.Handle(command, cancellationToken);
            }
            finally
            {
                _commandHandlerFactory.ReleaseHandler(handler);
            }
        }

        private void SemanticValidate<T>(T command) where T : IDomainCommand
        {
            // ToList builds the validator list once, so the same instances are both run and passed
            // to ReleaseValidators.
            var validators = _commandSemanticValidatorsFactory.CreateValidators<T>().ToList();
            try
            {
                foreach(var validator in validators)
                    validator.ValidateCommand(command);
            }
            finally
            {
                _commandSemanticValidatorsFactory.ReleaseValidators(validators);
            }
        }
    }
}

/*
 * Service entry point for clients that log events. It rejects a null request, checks the caller's
 * validation token, and converts the contract request into the internal EventLogRequest. That
 * request is sent through MediatR to be stored. The source recorded is the token's subject, not a
 * value from the request. A missing timestamp is replaced with the current UTC time.
 */
using System;
using System.ServiceModel;
using Castle.Core.Logging;
using MediatR;
using PRIRONOR.TD.Contracts.EventLog;
using PRIRONOR.TD.Contracts.Tokens;

namespace DSMApplication.Service.V1.EventLog.Impl
{
    public class EventLogService : IEventLogService
    {
        private static readonly DateTime EmptyDate = new DateTime();
        private readonly IValidationTokenFacade _tokenFacade;
        private readonly IValidationTokenStore _tokenStore;
        private readonly IValidationTokenSearcher _tokenSearcher;

        private readonly IMediator _mediator;
        /// <summary>
        /// Tokens whose validation result is Valid or Invalidated are accepted; any other result
        /// makes Log raise a fault.
        /// </summary>
        private static readonly TokenValidationResult[] AcceptableValidationResults = new[]
        {
            TokenValidationResult.Valid,
            TokenValidationResult.Invalidated
        };
        public ILogger Logger { get; set; } = NullLogger.Instance;

        public EventLogService(IValidationTokenFacade tokenFacade, IValidationTokenStore tokenStore, IValidationTokenSearcher tokenSearcher, IMediator mediator)
        {
            _tokenFacade = tokenFacade;
            _tokenStore = tokenStore;
            _tokenSearcher = tokenSearcher;
            _mediator = mediator;
        }

        public void Log(EventLogRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // A false result from the token check reaches the client as an InvalidTokenException
            // fault with the message "Token is invalid".
            if (!ValidationTokenWrapper.WrapWithFault(() => _tokenFacade.IsValid(AcceptableValidationResults)))
            {
                throw new FaultException<InvalidTokenException>(new InvalidTokenException(), @"Token is invalid");
            }

            // Finds the current token again in order to read its stored data; only the subject is
            // used below.
            var tokenData = _tokenStore.GetTokenData(_tokenSearcher.FindToken());

            var logInsertRequest = new DataAccess.Entities.EventLogRequest
            {
                Type = request.Type,
                UtcDateStamp = DateTime.Equals(request.UtcDateStamp, EmptyDate)
                ? DateTime.UtcNow
                : request.UtcDateStamp,
                EventData = request.EventData,
                Source = tokenData.Subject
            };

            // Passes the request to the MediatR handler for EventLogRequest, which inserts the
            // entry and then publishes the notification.
            _mediator.Send(logInsertRequest);
        }
    }
}

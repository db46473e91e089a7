/*
 * Records a counter operation reported by a caller once the caller's validation token passes a
 * check. The operation is sent through MediatR as an event-log request and then published as a
 * counter-operation notification. The token is read twice: the facade checks it, and the searcher
 * and store fetch its data so that its Subject becomes the log source. Both messages carry the
 * same timestamp, so a handler of either one can match them.
 */
using System;
using System.ServiceModel;
using Castle.Core.Logging;
using DSMApplication.Service.V1.DataAccess.Entities;
using MediatR;
using PRIRONOR.TD.Contracts.Counters.Logging;
using PRIRONOR.TD.Contracts.Tokens;
using Newtonsoft.Json;
using ILogger = Castle.Core.Logging.ILogger;

namespace DSMApplication.Service.V1.Counter
{
    /// <inheritdoc />
    public class CounterLoggingService : ICounterLoggingService
    {
        /// <summary>
        /// Default DateTime, used to detect a request whose UtcDateStamp was left unset.
        /// </summary>
        private static readonly DateTime EmptyDate = default(DateTime);

        // ReSharper disable once SuggestBaseTypeForParameter
        public CounterLoggingService(IValidationTokenFacade tokenFacade, IValidationTokenStore tokenStore,
            IValidationTokenSearcher tokenSearcher, IMediator mediator)            
        {
            _tokenFacade = tokenFacade;
            _tokenStore = tokenStore;
            _tokenSearcher = tokenSearcher;
            _mediator = mediator;
        }

        /// <inheritdoc />
        public ILogger Logger { get; set; } = NullLogger.Instance;

        private readonly IValidationTokenFacade _tokenFacade;
        private readonly IValidationTokenStore _tokenStore;
        private readonly IValidationTokenSearcher _tokenSearcher;
        private readonly IMediator _mediator;

        /// <summary>
        /// Expired tokens are accepted as well as valid ones, so a caller whose token has lapsed
        /// can still log.
        /// </summary>
        private static readonly TokenValidationResult[] AcceptableValidationResults =
        {
            TokenValidationResult.Ok, TokenValidationResult.Expired
        };

        /// <inheritdoc />
        public void Log(CounterLogRequest request)
        {
            // simple log the request information directly into the data base for later examination               
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            var isTokenValid = ValidationTokenWrapper.WrapWithFault(() => _tokenFacade.IsValid(AcceptableValidationResults));
            if (!isTokenValid)
            {
                throw new FaultException<InvalidTokenException>(new InvalidTokenException(), "Token is invalid");
            }

            var validationToken = _tokenStore.GetTokenData(_tokenSearcher.FindToken());
            // An unset stamp is replaced by the current UTC time; any other value is kept exactly
            // as sent.
            var date = DateTime.Equals(request.UtcDateStamp, EmptyDate) ? DateTime.UtcNow : request.UtcDateStamp;

            // EventData holds the whole request serialized as JSON, so the stored entry keeps
            // every field of it, while Type marks the entry as a counter operation.
            var eventLogEntity = new EventLogRequest
            {
                Type = "COUNTER-OP",
                UtcDateStamp = date,
                EventData = JsonConvert.SerializeObject(request),
                Source = validationToken.Subject
            };

            _mediator.Send(eventLogEntity);

            var eventLogNotification = new CounterOperationLogNotification
            {
                CounterName = request.CounterName,
                Value = request.Value,
                UtcDateStamp = date,
                Operation = request.Operation,
                EventData = request.EventData
            };

            // Published after the request is sent; unlike the log entry, it carries the request's
            // fields one by one rather than as JSON.
            _mediator.Publish(eventLogNotification);
        }
    }
}

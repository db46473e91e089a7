/*
 * Client-side wrappers over the counter service. CounterManager checks its arguments and forwards
 * each call to an ICounterService. It wraps lease results in CounterLease and info results in
 * CounterInfo, handing both the same service and logging clients it holds. A CounterLease logs
 * Create-Lease to the counter logging service as it is built, then forwards Accept, Cancel and
 * Renew to the service by lease id and logs each success. Accept or Cancel closes the lease; after
 * that, Accept and Renew throw while Cancel and Dispose do nothing. A lease used in a using block
 * is therefore cancelled unless it was accepted first.
 */
using System;
using Castle.Core.Logging;
using PRIRONOR.TD.Contracts.Counters;
using PRIRONOR.TD.Contracts.Counters.Faults;
using PRIRONOR.TD.Contracts.Counters.Logging;

namespace PRIRONOR.TD.Contracts.Clients.Counters.Impl
{
    /// <summary>
    /// Lease on one counter value, created only by code in this assembly through the internal
    /// constructor.
    /// </summary>
    public class CounterLease : ICounterValueLease
    {
        /// <summary>
        /// Server result for the lease; Renew overwrites its LeasedTill, which is what LeaseUntil
        /// reports.
        /// </summary>
        private readonly CounterLeaseResult _counterLease;
        private readonly ICounterService _counterService;
        private readonly ICounterLoggingService _counterLoggingService;
        /// <summary>
        /// Set only after a successful Accept or Cancel, because the assignment follows the service
        /// and logging calls; if either call throws, the lease stays open.
        /// </summary>
        private bool _closed;

        public ILogger Logger { get; set; } = NullLogger.Instance;

        internal CounterLease(CounterLeaseResult counterLeaseResult, ICounterService counterService,
            ICounterLoggingService counterLoggingService)
        {
            _counterLease = counterLeaseResult ?? throw new ArgumentNullException(nameof(counterLeaseResult));
            _counterService = counterService ?? throw new ArgumentNullException(nameof(counterService));
            _counterLoggingService = counterLoggingService ?? throw new ArgumentNullException(nameof(counterLoggingService));

            // EventData is a small JSON text: with IsGlobal true it reads { "IsGlobal": "True"}.
            // Value uses the invariant culture, so 1234 is logged as 1234 with no separators.
            _counterLoggingService.Log(new CounterLogRequest
            {
                CounterName = _counterLease.CounterName,
                Operation = "Create-Lease",
                UtcDateStamp = DateTime.UtcNow,
                Value = _counterLease.CounterValue.ToString(System.Globalization.CultureInfo.InvariantCulture),
                EventData = $"{{ \"IsGlobal\": \"{_counterLease.IsGlobal}\"}}",
            });
        }

        public int Value => _counterLease.CounterValue;
        public DateTime LeaseUntil => _counterLease.LeasedTill;

        /// <summary>
        /// The debug message is written before the closed check, so it also appears for a call that
        /// then throws.
        /// </summary>
        public void Accept()
        {
            Logger.Debug($"Accepting counter {_counterLease.CounterName} lease with value {_counterLease.CounterValue}");

            if (_closed)
                throw new InvalidOperationException("Lease already closed");

            _counterService.AcceptLease(_counterLease.LeaseId);
            _counterLoggingService.Log(new CounterLogRequest
            {
                CounterName = _counterLease.CounterName,
                Operation = "Accept-Lease",
                UtcDateStamp = DateTime.UtcNow,
                Value = _counterLease.CounterValue.ToString(System.Globalization.CultureInfo.InvariantCulture),
                EventData = $"{{ \"IsGlobal\": \"{_counterLease.IsGlobal}\"}}",
            });

            _closed = true;
        }

        /// <summary>
        /// Returning quietly when closed lets Dispose run after Accept, or after a second Cancel,
        /// without another service call.
        /// </summary>
        public void Cancel()
        {
            if (_closed)
                return;

            Logger.Debug($"Canceling counter {_counterLease.CounterName} lease with value {_counterLease.CounterValue}");

            _counterService.CancelLease(_counterLease.LeaseId);
            _counterLoggingService.Log(new CounterLogRequest
            {
                CounterName = _counterLease.CounterName,
                Operation = "Cancel-Lease",
                UtcDateStamp = DateTime.UtcNow,
                Value = _counterLease.CounterValue.ToString(System.Globalization.CultureInfo.InvariantCulture),
                EventData = $"{{ \"IsGlobal\": \"{_counterLease.IsGlobal}\"}}",
            });

            _closed = true;
        }

        /// <summary>
        /// Returns false when the service returns null or Success is not true; the lease stays open
        /// either way. A successful renew without a new LeasedTill keeps the old expiry but still
        /// returns true.
        /// </summary>
        public bool Renew()
        {
            Logger.Debug($"Renewing counter {_counterLease.CounterName} lease with value {_counterLease.CounterValue}");

            if (_closed)
                throw new InvalidOperationException("Lease already closed");

            var lease = _counterService.RenewLease(_counterLease.LeaseId);
            if (lease?.Success == true)
            {
                _counterLoggingService.Log(new CounterLogRequest
                {
                    CounterName = _counterLease.CounterName,
                    Operation = "Renew-Lease",
                    UtcDateStamp = DateTime.UtcNow,
                    Value = _counterLease.CounterValue.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    EventData = $"{{ \"IsGlobal\": \"{_counterLease.IsGlobal}\"}}",
                });

                if (lease.LeasedTill != null)
                    _counterLease.LeasedTill = lease.LeasedTill.Value;
                return true;
            }

            Logger.Debug($"Failed to renew counter {_counterLease.CounterName} lease with value {_counterLease.CounterValue}");
            return false;
        }

        /// <summary>
        /// Disposing cancels the lease on the server unless it was already accepted or cancelled.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only the disposing path cancels; with disposing false no work is done.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;

            Cancel();
        }
    }

    /// <summary>
    /// Counter manager
    /// </summary>
    public sealed class CounterManager : ICounterManager, IDisposable
    {
        #region Private Members

        /// <summary>
        /// Shared with every lease and info object this manager creates, so their remote calls go
        /// through this same client.
        /// </summary>
        private readonly ICounterService _counterService;
        private readonly ICounterLoggingService _counterLoggingService;

        #endregion

        #region Public Members

        /// <summary>
        /// Logger
        /// </summary>
        public ILogger Logger { get; set; } = NullLogger.Instance;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="counterService">Counter service</param> 
        /// <param name="counterLoggingService">Counter logging service</param> 
        public CounterManager(ICounterService counterService, ICounterLoggingService counterLoggingService)
        {
            _counterService = counterService ?? throw new ArgumentNullException(nameof(counterService));
            _counterLoggingService = counterLoggingService ?? throw new ArgumentNullException(nameof(counterLoggingService));
        }

        #endregion

        #region ICounterManager Implementation
        
        /// <summary>
        /// LeaseCounter
        /// </summary>
        public ICounterValueLease LeaseCounter(string appName, string counterName, bool isGlobal)
        {
            // IsNullOrEmpty means an empty name is also reported as ArgumentNullException.
            if (string.IsNullOrEmpty(appName))
                throw new ArgumentNullException(nameof(appName));
            if (string.IsNullOrEmpty(counterName))
                throw new ArgumentNullException(nameof(counterName));

            var clr = _counterService.LeaseCounterValue(appName, counterName, isGlobal);

            Logger.Debug($"Creating counter {clr.CounterName} lease with value {clr.CounterValue}");

            // The lease's own Logger is not set here, so its debug messages go to NullLogger
            // unless the caller assigns one.
            return new CounterLease(clr, _counterService, _counterLoggingService);
        }
        public bool IsCounterRegistered(string appName, string counterName, bool isGlobal)
        {
            if (string.IsNullOrEmpty(appName))
                throw new ArgumentNullException(nameof(appName));
            if (string.IsNullOrEmpty(counterName))
                throw new ArgumentNullException(nameof(counterName));

            return _counterService.IsCounterRegistered(appName, counterName, isGlobal);
        }
        /// <summary>
        /// Only counterName is checked here; appName is passed to the service as given.
        /// </summary>
        public ICounterInfo GetInfo(string appName, string counterName, bool isGlobal)
        {
            if (string.IsNullOrEmpty(counterName))
                throw new ArgumentNullException(nameof(counterName));

            var counterInfoResult = _counterService.GetCounterInfo(appName, counterName, isGlobal);
            return new CounterInfo(counterInfoResult, _counterService, _counterLoggingService);
        }
        public ICounterInfo RegisterCounter(CounterRegisterRequest request)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            Logger.Debug($"Registering counter {request.CounterName} with value {request.CurrentValue}");

            // The registration result is wrapped the same way as in GetInfo, so the returned info
            // works against the same service.
            return new CounterInfo(_counterService.RegisterCounter(request), _counterService, _counterLoggingService);
        }
        public void ForceSetValue(ForceSetRequest request)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            Logger.Debug($"Forcing counter {request.CounterName} value {request.CounterValue} because {request.Reason}");

            _counterService.ForceSet(request);
        }
        /// <summary>
        /// Disposes the counter service when it is IDisposable, as a WCF client is. Leases from
        /// this manager use that client, so finish them before disposing.
        /// </summary>
        public void Dispose()
        {
            (_counterService as IDisposable)?.Dispose();
        }

        #endregion
    }
}

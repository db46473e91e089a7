/*
 * Hands out counter values through short-lived leases held in a shared in-memory store. A value is
 * written to its ApplicationSetting row only when a lease is accepted or a value is forced. Each
 * counter is a setting row whose Key1 is "Counter" and whose Key2 is the counter name. A caller
 * leases the next value, then accepts, cancels or renews the lease by its id, and while leases are
 * live, new leases increment from the highest leased value rather than from the stored one. Lease
 * and counter changes run inside the storage's write lock, and any algorithm taken from the
 * factory is released in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Castle.Core.Logging;
using DSMApplication.Service.V1.DataAccess;
using DSMApplication.Service.V1.DataAccess.Entities;
using PRIRONOR.TD.Contracts.Counters;
using PRIRONOR.TD.Contracts.Counters.Faults;
using PRIRONOR.TD.Contracts.Tokens;
using Remotion.Linq.Utilities;
using ILogger = Castle.Core.Logging.ILogger;
using NullLogger = Castle.Core.Logging.NullLogger;

namespace DSMApplication.Service.V1.Counter
{
    /// <inheritdoc />
    public class CounterService : ICounterService
    {
        /// <summary>
        ///     Default counter name.
        /// </summary>
        public const string DefaultCounterKeyName = "Counter";

        /// <summary>
        /// Token results treated as authorized; an expired token passes the same as a valid one.
        /// </summary>
        private static readonly TokenValidationResult[] AcceptableValidationResults =
        {
            TokenValidationResult.Ok, TokenValidationResult.Expired
        };

        private readonly IApplicationSettingDataAccessService _accessService;
        private readonly ICounterAlgorithmFactory _algorithmFactory;

        /// <summary>
        /// Shared lease store; its EnterLock and ExitLock serialize the lease and counter changes
        /// made in this class.
        /// </summary>
        private readonly ICounterLeaseConcurrentStorage _leaseStorage;
        private readonly IValidationTokenFacade _tokenFacade;

        /// <summary>
        ///     Constructors.
        /// </summary>
        /// <param name="tokenFacade">Validation token facade.</param>
        /// <param name="accessService">Data access service.</param>
        /// <param name="leaseStorage">Lease storage.</param>
        /// <param name="algorithmFactory">Algorithm factory.</param>
        // ReSharper disable once SuggestBaseTypeForParameter
        public CounterService(IValidationTokenFacade tokenFacade, IApplicationSettingDataAccessService accessService,
            ICounterLeaseConcurrentStorage leaseStorage, ICounterAlgorithmFactory algorithmFactory)
        {
            _tokenFacade = tokenFacade;
            _accessService = accessService;
            _leaseStorage = leaseStorage;
            _algorithmFactory = algorithmFactory;
        }

        /// <inheritdoc />
        public ILogger Logger { get; set; } = NullLogger.Instance;

        /// <summary>
        /// Returns every setting row that matches the application, the fixed counter key and the
        /// counter name, with the global flag passed through to the data-access query.
        /// </summary>
        private IEnumerable<ApplicationSetting> GetCounters(string appName, string counterName, bool isGlobal)
        {
            return _accessService.Get(appName, DefaultCounterKeyName, counterName, isGlobal);
        }

        /// <summary>
        /// Enforces that a counter name maps to exactly one row: no row raises CounterNotFoundFault
        /// and two or more raise MultipleCountersFoundFault, both as WCF faults the client
        /// receives.
        /// </summary>
        private ApplicationSetting GetCounter(string appName, string counterName, bool isGlobal)
        {
            var counters = GetCounters(appName, counterName, isGlobal).ToArray();
            if (counters.Length == 0)
            {
                throw new FaultException<CounterNotFoundFault>(new CounterNotFoundFault { CounterName = counterName },
                    $"Counter {counterName} not found");
            }

            if (counters.Length > 1)
            {
                throw new FaultException<MultipleCountersFoundFault>(
                    new MultipleCountersFoundFault { CounterName = counterName },
                    $"Multiple counters {counterName} found");
            }

            return counters[0];
        }

        /// <summary>
        /// Writes an accepted lease's value back to its counter row as invariant-culture text,
        /// stamps the update time and flags the row as changed before saving.
        /// </summary>
        private void UpdateCounter(ICounterLeaseInfo lease)
        {
            var counter = GetCounter(lease.AppName, lease.CounterName, lease.IsGlobal);
            counter.Value = lease.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            counter.LastUpdateTimeUtc = DateTime.UtcNow;
            counter.DataHasChanged = true;
            _accessService.Update(counter);
        }

        /// <summary>
        /// Same as the lease overload, except that the row's update time is left as it was.
        /// </summary>
        private void UpdateCounter(ForceSetRequest request)
        {
            var counter = GetCounter(request.AppName, request.CounterName, request.IsGlobal);
            counter.Value = request.CounterValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
            counter.DataHasChanged = true;
            _accessService.Update(counter);
        }

        /// <summary>
        /// The token check runs only when the call arrived over WCF with a remote endpoint
        /// property; in-process calls with no OperationContext skip it.
        /// </summary>
        private void ValidateAccessToken()
        {
            // actual validation only if wcf endpoint
            if (OperationContext.Current?.IncomingMessageProperties[RemoteEndpointMessageProperty.Name] is
                RemoteEndpointMessageProperty)
            {
                var isTokenValid = ValidationTokenWrapper.WrapWithFault(() => _tokenFacade.IsValid(AcceptableValidationResults));
                if (!isTokenValid)
                {
                    throw new FaultException<InvalidTokenException>(new InvalidTokenException(), "Token is invalid");
                }
            }
        }

        /// <inheritdoc />
        public CounterLeaseResult LeaseCounterValue(string appName, string counterName, bool isGlobal)
        {
            // Empty names are rejected with ArgumentNullException, the same as null ones.
            if (string.IsNullOrEmpty(appName))
            {
                throw new ArgumentNullException("appName");
            }

            if (string.IsNullOrEmpty(counterName))
            {
                throw new ArgumentNullException("counterName");
            }

            ValidateAccessToken();
            ICounterAlgorithm algorithm = null;
            try
            {
                // The write lock spans both the lookup of the last lease and the addition of the
                // new one, so two concurrent calls cannot lease the same value.
                _leaseStorage.EnterLock();
                CounterLeaseResult retval;
                Guid leaseId;
                // The storage purges expired leases before this lookup, so only live leases count.
                var leaseInfo = _leaseStorage.GetLastLease(appName, counterName, isGlobal);
                algorithm = _algorithmFactory.CreateAlgorithm(counterName);
                // With a live lease, the next value comes from the highest leased value: if leases
                // of 42 and 43 are outstanding, the default algorithm gives 44, whatever the
                // stored row holds.
                if (leaseInfo != null)
                {
                    var newLease = leaseInfo.CreateIncrementedLease(algorithm);
                    leaseId = _leaseStorage.Add(newLease);
                    retval = new CounterLeaseResult
                    {
                        AppName = appName,
                        LeaseId = leaseId,
                        CounterValue = newLease.Value,
                        CounterName = newLease.CounterName,
                        LeasedTill = newLease.LeaseTillUtc
                    };
                }
                else
                {
                    var counter = GetCounter(appName, counterName, isGlobal);
                    if (counter == null)
                    {
                        throw new FaultException<CounterNotFoundFault>(
                            new CounterNotFoundFault { CounterName = counterName },
                            $"Counter {counterName} not found");
                    }

                    int value;
                    // A stored value that is not an integer falls back to 1, which the default
                    // algorithm then turns into 2.
                    if (!int.TryParse(counter.Value, out value))
                    {
                        value = 1;
                    }

                    // Example: a stored "41" with no live lease gives a lease of 42, and the row
                    // keeps 41 until that lease is accepted.
                    value = algorithm.Increment(value, appName, isGlobal);
                    // The lease takes the row's Application value rather than the appName
                    // argument.
                    leaseId = _leaseStorage.Add(counter.Application, counterName, isGlobal, value);
                    // Read back only to return the expiry the storage gave the new lease.
                    var newLease = _leaseStorage.TryGet(leaseId);
                    retval = new CounterLeaseResult
                    {
                        AppName = appName,
                        LeaseId = leaseId,
                        CounterValue = value,
                        CounterName = counterName,
                        LeasedTill = newLease.LeaseTillUtc
                    };
                }

                Logger.Debug($"Leasing counter {counterName} value {retval.CounterValue} till {retval.LeasedTill}");
                return retval;
            }
            finally
            {
                // Released only if it was created, since an earlier step may throw before
                // CreateAlgorithm runs.
                if (algorithm != null)
                {
                    _algorithmFactory.ReleaseAlgorithm(algorithm);
                }

                _leaseStorage.ExitLock();
            }
        }

        /// <inheritdoc />
        public void AcceptLease(Guid leaseId)
        {
            if (leaseId == Guid.Empty)
            {
                throw new ArgumentEmptyException("leaseId");
            }

            ValidateAccessToken();

            try
            {
                _leaseStorage.EnterLock();
                // TryGet returns null for unknown or already expired leases, so accepting a lease
                // after it expires raises LeaseNotFoundFault.
                var leaseInfo = _leaseStorage.TryGet(leaseId);
                if (leaseInfo == null)
                {
                    throw new FaultException<LeaseNotFoundFault>(new LeaseNotFoundFault { LeaseId = leaseId },
                        $"Lease {leaseId} not found");
                }
                Logger.Debug($"Accepting counter {leaseInfo?.CounterName} value {leaseInfo?.Value}");
                // The counter row is updated before the lease is removed; if the update throws,
                // the lease stays in the store.
                UpdateCounter(leaseInfo);
                _leaseStorage.TryRemove(leaseId);
            }
            finally
            {
                _leaseStorage.ExitLock();
            }
        }

        /// <inheritdoc />
        public void CancelLease(Guid leaseId)
        {
            if (leaseId == Guid.Empty)
            {
                throw new ArgumentEmptyException("leaseId");
            }

            ValidateAccessToken();

            try
            {
                _leaseStorage.EnterLock();
                // Unknown or expired ids are ignored: TryRemove returns null, and only the debug
                // line runs.
                var leaseInfo = _leaseStorage.TryRemove(leaseId);
                // no other action is required if canceled
                Logger.Debug($"Canceling counter {leaseInfo?.CounterName} value {leaseInfo?.Value}");
            }
            finally
            {
                _leaseStorage.ExitLock();
            }
        }

        /// <inheritdoc />
        public CounterLeaseRenewResult RenewLease(Guid leaseId)
        {
            if (leaseId == Guid.Empty)
            {
                throw new ArgumentEmptyException("leaseId");
            }

            ValidateAccessToken();

            try
            {
                _leaseStorage.EnterLock();
                var leaseInfo = _leaseStorage.TryGet(leaseId);
                if (leaseInfo != null)
                {
                    // The extension adds 30 minutes to the current expiry, not to the current
                    // time.
                    var tillTime = leaseInfo.ExtendLease();
                    Logger.Debug($"Renewing counter {leaseInfo?.CounterName} lease with value {leaseInfo?.Value} till {tillTime}");
                    return new CounterLeaseRenewResult { Success = true, LeasedTill = tillTime };
                }

                // An unknown or expired lease yields Success false instead of a fault.
                return new CounterLeaseRenewResult { Success = false };
            }
            finally
            {
                _leaseStorage.ExitLock();
            }
        }

        /// <inheritdoc />
        public void ForceSet(ForceSetRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            ValidateAccessToken();

            try
            {
                _leaseStorage.EnterLock();
                // Every outstanding lease of this counter is discarded first, so later leases
                // start from the forced value rather than from a leased one.
                _leaseStorage.TryRemove(request.AppName, request.CounterName, request.IsGlobal);
                Logger.Debug($"Forcing counter {request.CounterName} lease with value {request.CounterValue} because {request.Reason}");
                UpdateCounter(request);
            }
            finally
            {
                _leaseStorage.ExitLock();
            }
        }

        /// <inheritdoc />
        public bool IsCounterRegistered(string appName, string counterName, bool isGlobal)
        {
            if (string.IsNullOrEmpty(appName))
            {
                throw new ArgumentNullException("appName");
            }

            if (string.IsNullOrEmpty(counterName))
            {
                throw new ArgumentNullException("counterName");
            }

            ValidateAccessToken();

            // True when at least one row matches, so a name with duplicate rows still counts as
            // registered.
            return GetCounters(appName, counterName, isGlobal).Any();
        }

        /// <inheritdoc />
        public CounterInfoResult GetCounterInfo(string appName, string counterName, bool isGlobal)
        {
            if (string.IsNullOrEmpty(appName))
            {
                throw new ArgumentNullException("appName");
            }

            if (string.IsNullOrEmpty(counterName))
            {
                throw new ArgumentNullException("counterName");
            }

            ValidateAccessToken();

            ICounterAlgorithm algorithm = null;
            try
            {
                _leaseStorage.EnterLock();
                // Raises the not-found or multiple-found fault before any lease is consulted.
                var counter = GetCounter(appName, counterName, isGlobal);
                int counterValue;
                // A non-numeric stored value leaves counterValue at 0.
                int.TryParse(counter.Value, out counterValue);
                var leaseInfo = _leaseStorage.GetLastLease(appName, counterName, isGlobal);
                algorithm = _algorithmFactory.CreateAlgorithm(counterName);

                Logger.Debug($"Getting counter {counterName} information");
                // CurrentValue prefers the highest live leased value over the stored one; IsGlobal
                // is the inverse of the row's technician-specific flag, which matches how
                // RegisterCounter stores it.
                return new CounterInfoResult
                {
                    AppName = counter.Application,
                    CounterName = counter.Key2,
                    CurrentValue = leaseInfo?.Value ?? counterValue,
                    IsGlobal = !counter.IsTechnicianSpecific,
                    MinimumValue = algorithm.MinimumValue,
                    MaximumValue = algorithm.MaximumValue
                };
            }
            finally
            {
                if (algorithm != null)
                {
                    _algorithmFactory.ReleaseAlgorithm(algorithm);
                }

                _leaseStorage.ExitLock();
            }
        }

        /// <inheritdoc />
        public CounterInfoResult RegisterCounter(CounterRegisterRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            ValidateAccessToken();

            ICounterAlgorithm algorithm = null;
            try
            {
                _leaseStorage.EnterLock();
                // Registration is refused when any matching row exists; making this check under
                // the lock stops two registrations of one name from both passing.
                if (GetCounters(request.AppName, request.CounterName, request.IsGlobal).Any())
                {
                    throw new FaultException<CounterAlreadyRegisteredFault>(
                        new CounterAlreadyRegisteredFault { CounterName = request.CounterName },
                        $"Counter {request.CounterName} already registered");
                }

                Logger.Debug($"Registering counter {request.CounterName} lease with value {request.CurrentValue}");
                _accessService.Insert(new ApplicationSetting
                {
                    Application = request.AppName,
                    Key1 = DefaultCounterKeyName,
                    Key2 = request.CounterName,
                    Value = request.CurrentValue.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    IsTechnicianSpecific = !request.IsGlobal,
                    DataHasChanged = true
                });

                // The inserted row is read back, so the result reflects what the data-access layer
                // stored.
                var counter = GetCounter(request.AppName, request.CounterName, request.IsGlobal);
                int counterValue;
                int.TryParse(counter.Value, out counterValue);
                algorithm = _algorithmFactory.CreateAlgorithm(request.CounterName);

                return new CounterInfoResult
                {
                    AppName = counter.Application,
                    CounterName = counter.Key2,
                    CurrentValue = counterValue,
                    IsGlobal = !counter.IsTechnicianSpecific,
                    MinimumValue = algorithm.MinimumValue,
                    MaximumValue = algorithm.MaximumValue
                };
            }
            finally
            {
                if (algorithm != null)
                {
                    _algorithmFactory.ReleaseAlgorithm(algorithm);
                }

                _leaseStorage.ExitLock();
            }
        }
    }
}

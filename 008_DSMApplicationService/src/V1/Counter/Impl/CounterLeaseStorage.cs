/*
 * Keeps live counter leases in a dictionary, keyed by a new Guid for each lease and guarded by one
 * recursive write lock. Callers take and release that lock themselves through EnterLock and
 * ExitLock, since the other methods here do not lock on their own. Every lookup, add and remove
 * first drops expired leases, so callers see only live ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace DSMApplication.Service.V1.Counter.Impl
{
    /// <inheritdoc />
    public class CounterLeaseStorage : ICounterLeaseConcurrentStorage
    {
        /// <summary>
        /// Recursion is allowed so the same thread can take the lock again. Callers must pair
        /// EnterLock with ExitLock; Dispose releases one level when the calling thread holds it.
        /// </summary>
        private readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        /// <summary>
        /// A plain dictionary that does not protect itself; every access relies on the caller
        /// holding _lock.
        /// </summary>
        private readonly IDictionary<Guid, ICounterLeaseInfo> /*AppName, CounterName, Value*/ _counterLeases =
            new Dictionary<Guid, ICounterLeaseInfo>();

        /// <inheritdoc />
        public void Dispose()
        {
            // The container disposes this singleton when it shuts down, without holding the lock.
            if (_lock.IsWriteLockHeld)
            {
                ExitLock();
            }
        }

        /// <inheritdoc />
        public void EnterLock()
        {
            _lock.EnterWriteLock();
        }

        /// <inheritdoc />
        public void ExitLock()
        {
            // ExitWriteLock throws SynchronizationLockException when the calling thread does not
            // hold the write lock.
            _lock.ExitWriteLock();
        }

        private void ClearExpiredLeases()
        {
            // The keys are copied with ToArray before removal, because removing entries while
            // enumerating the dictionary would throw.
            foreach (var expiredLease in _counterLeases.Where(kv => kv.Value.IsExpired()).Select(kv => kv.Key).ToArray()
            )
            {
                _counterLeases.Remove(expiredLease);
            }
        }

        /// <inheritdoc />
        public ICounterLeaseInfo GetLastLease(string appName, string counterName, bool isGlobal)
        {
            if (string.IsNullOrEmpty(appName))
            {
                throw new ArgumentNullException("appName");
            }

            if (string.IsNullOrEmpty(counterName))
            {
                throw new ArgumentNullException("counterName");
            }

            // After the purge, the match ignores case on both names and requires the same global
            // flag. The result is the greatest matching lease by its comparison, which within one
            // counter is the highest Value, or null when no lease is live.
            ClearExpiredLeases();

            //  look up in the dictionary if counter is leased naive approach just O(n)
            return _counterLeases.Values.Where(
                ci => string.Equals(ci.AppName, appName, StringComparison.InvariantCultureIgnoreCase)
                      && string.Equals(ci.CounterName, counterName, StringComparison.InvariantCultureIgnoreCase)
                      && ci.IsGlobal == isGlobal
            ).OrderByDescending(ci => ci).FirstOrDefault();
        }

        /// <inheritdoc />
        public Guid Add(ICounterLeaseInfo leaseInfo)
        {
            if (leaseInfo == null)
            {
                throw new ArgumentNullException("leaseInfo");
            }

            ClearExpiredLeases();

            // A fresh Guid for each call, so adding the same lease object twice stores it under
            // two ids.
            var guid = Guid.NewGuid();
            _counterLeases[guid] = leaseInfo;
            return guid;
        }

        /// <inheritdoc />
        public Guid Add(string appName, string counterName, bool isGlobal, int value)
        {
            if (string.IsNullOrEmpty(appName))
            {
                throw new ArgumentNullException("appName");
            }

            if (string.IsNullOrEmpty(counterName))
            {
                throw new ArgumentNullException("counterName");
            }

            ClearExpiredLeases();

            var guid = Guid.NewGuid();
            // The lease is built here, so its 30-minute expiry starts now.
            _counterLeases[guid] = new CounterLeaseInfo(appName, counterName, isGlobal, value);
            return guid;
        }

        /// <inheritdoc />
        public ICounterLeaseInfo TryGet(Guid leaseId)
        {
            ClearExpiredLeases();

            // Expired leases are gone after the purge, so an expired id returns null just like an
            // unknown one.
            if (!_counterLeases.ContainsKey(leaseId))
            {
                return null;
            }

            return _counterLeases[leaseId];
        }

        /// <inheritdoc />
        public ICounterLeaseInfo TryRemove(Guid leaseId)
        {
            ClearExpiredLeases();

            if (!_counterLeases.ContainsKey(leaseId))
            {
                return null;
            }
            // Returns the removed lease so callers can log what was dropped.
            var result = _counterLeases[leaseId];
            _counterLeases.Remove(leaseId);
            return result; 
        }

        /// <inheritdoc />
        public IEnumerable<ICounterLeaseInfo> TryRemove(string appName, string counterName, bool isGlobal)
        {
            // No argument checks here: names are matched ignoring case, and a null name matches
            // only leases whose name is also null.
            ClearExpiredLeases();
            var removedLeases = new List<ICounterLeaseInfo>();
            foreach (var leaseId in _counterLeases.Where(
                    kv => string.Equals(kv.Value.AppName, appName, StringComparison.InvariantCultureIgnoreCase)
                          && string.Equals(kv.Value.CounterName, counterName, StringComparison.InvariantCultureIgnoreCase)
                          && kv.Value.IsGlobal == isGlobal
                ).Select(kv => kv.Key).ToArray()
            )
            {
                var removeLease = _counterLeases[leaseId];
                _counterLeases.Remove(leaseId);
                removedLeases.Add(removeLease);
            }

            // An empty list when nothing matched.
            return removedLeases;
        }
    }
}

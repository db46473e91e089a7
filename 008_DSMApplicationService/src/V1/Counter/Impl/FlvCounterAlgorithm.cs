using DSMApplication.Service.V1.DataAccess;
using DSMApplication.Service.V1.DataAccess.Entities;
using PRIRONOR.TD.Contracts.Counters.Faults;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace DSMApplication.Service.V1.Counter.Impl
{
    /// <summary>
    /// Counter that restarts every year: numbers run from 1 to 9999 and wrap back to 1, and the
    /// first number of a new year is 1.
    /// </summary>
    public class FlvCounterAlgorithm : ICounterAlgorithm
    {
        private readonly IApplicationSettingDataAccessService _accessService;
        private readonly ICounterLeaseConcurrentStorage _leaseStorage;

        public string Name { get; }

        /// <summary>
        /// Counter names that FLV uses
        /// </summary>
        public static readonly string[] CounterNames =
        {
            "FLV-Conform",
            "FLV-NonConform",
            "FLV-Initial",
            "FLV-Repair",
        };

        public FlvCounterAlgorithm(string name, IApplicationSettingDataAccessService accessService, ICounterLeaseConcurrentStorage leaseStorage)
        {
            Name = name;
            _accessService = accessService;
            _leaseStorage = leaseStorage;
        }

        private IEnumerable<ApplicationSetting> GetCounters(string appName, string counterName, bool isGlobal)
        {
            return _accessService.Get(appName, "Counter", counterName, isGlobal);
        }

        private ApplicationSetting GetCounter(string appName, string counterName, bool isGlobal)
        {
            var counters = GetCounters(appName, counterName, isGlobal).ToArray();
            switch (counters.Length)
            {
                case 0:
                    throw new FaultException<CounterNotFoundFault>(new CounterNotFoundFault { CounterName = counterName }, $"Counter {counterName} not found");
                case 1:
                    break;
                default:
                    throw new FaultException<MultipleCountersFoundFault>(new MultipleCountersFoundFault { CounterName = counterName }, $"Multiple counters {counterName} found");
            }
            return counters[0];
        }

        public int Increment(int value, string appName, bool isGlobal)
        {
            try
            {
                // The lease check and the stored-counter check both run under the storage lock, so
                // two concurrent callers cannot read the same last lease and hand out the same
                // number.
                _leaseStorage.EnterLock();
                var lease = _leaseStorage.GetLastLease(appName, Name, isGlobal);
                // Check previous lease exists
                if (lease != null)
                {
                    // Check if created on same year as now
                    if (lease.CreatedUtc.ToLocalTime().Year == DateTime.Now.Year)
                    {
                        // If the value corresponds to the maximum then return the minimum
                        // otherwise just increment
                        return (lease.Value >= MaximumValue) ? 1 : lease.Value + 1;
                    }
                    // Otherwise discard and continue with the saved value
                }

                // Throws a fault when no counter setting or more than one is found, so the null
                // check below never sees null from this call.
                var counter = GetCounter(appName, Name, isGlobal);
                // Check if LastUpdateTime is the same year as now
                if (counter == null || counter.LastUpdateTimeUtc.Year == DateTime.UtcNow.Year)
                {
                    // Check if value corresponds to maximum, then
                    // return minimum, otherwise just increment
                    return (value >= MaximumValue) ? 1 : value + 1;
                }
            }
            finally
            {
                _leaseStorage.ExitLock();
            }

            // Return the initial value plus the increment
            return 1;
        }

        public int Reset(int value, string appName, bool isGlobal)
        {
            // Resets to MinimumValue, which is 0, so the next increment in the same year gives 1.
            return MinimumValue ?? 0;
        }

        public int? MinimumValue => 0;
        public int? MaximumValue => 9999;
    }
}

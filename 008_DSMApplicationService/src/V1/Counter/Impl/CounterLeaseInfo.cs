/*
 * Holds one leased counter value, with a creation time and an expiry set 30 minutes after creation
 * that can be pushed forward. The lease is fixed apart from its expiry, so each next value is
 * built as a new lease through an algorithm. Within one counter, leases order by their value.
 */
using System;

namespace DSMApplication.Service.V1.Counter.Impl
{
    /// <inheritdoc />
    public class CounterLeaseInfo : ICounterLeaseInfo
    {
        /// <summary>
        /// Length of a new lease and of each extension.
        /// </summary>
        private static readonly TimeSpan DefaultLeaseSpan = TimeSpan.FromMinutes(30);

        /// <inheritdoc />
        public string AppName { get; }

        /// <inheritdoc />
        public string CounterName { get; }

        /// <inheritdoc />
        public bool IsGlobal { get; }

        /// <inheritdoc />
        public DateTime CreatedUtc { get; }

        /// <inheritdoc />
        public DateTime LeaseTillUtc { get; private set; }

        /// <inheritdoc />
        public int Value { get; }

        /// <inheritdoc />
        public CounterLeaseInfo(string appName, string counterName, bool isGlobal, int value)
        {
            AppName = appName;
            CounterName = counterName;
            IsGlobal = isGlobal;
            Value = value;
            CreatedUtc = DateTime.UtcNow;
            LeaseTillUtc = CreatedUtc.Add(DefaultLeaseSpan);
        }

        /// <inheritdoc />
        public DateTime ExtendLease()
        {
            // Adds to the existing expiry: a lease created at T is due at T+30 min, and one
            // renewal makes it T+60 min, even if the renewal comes right away.
            LeaseTillUtc = LeaseTillUtc.Add(DefaultLeaseSpan);
            return LeaseTillUtc;
        }

        /// <inheritdoc />
        public bool IsExpired()
        {
            // A lease counts as expired from its exact expiry instant onward.
            return DateTime.UtcNow >= LeaseTillUtc;
        }

        /// <inheritdoc />
        public ICounterLeaseInfo CreateIncrementedLease(ICounterAlgorithm algorithm)
        {
            // The new lease starts its own 30-minute span and leaves this lease untouched.
            return new CounterLeaseInfo(AppName, CounterName, IsGlobal, algorithm.Increment(Value, AppName, IsGlobal));
        }

        /// <inheritdoc />
        public int CompareTo(ICounterLeaseInfo other)
        {
            // ReSharper disable once ArrangeStaticMemberQualifier
            if (other == null)
                return 1;
            // Leases of the same counter (names compared ignoring case, same global flag) compare
            // by Value, so 44 sorts after 43. Leases of different counters compare by a combined
            // "App.Counter.IsGlobal.Value" string, ignoring case. A null other sorts first.
            return
                // if same counter then just compare values
                string.Equals(CounterName, other.CounterName, StringComparison.InvariantCultureIgnoreCase)
                && string.Equals(AppName, other.AppName, StringComparison.InvariantCultureIgnoreCase)
                && IsGlobal == other.IsGlobal
                    ? Value.CompareTo(other.Value)
                    : string.Compare($"{AppName}.{CounterName}.{IsGlobal}.{Value}",
                        $"{other.AppName}.{other.CounterName}.{other.IsGlobal}.{other.Value}",
                        StringComparison.InvariantCultureIgnoreCase);
        }
    }
}

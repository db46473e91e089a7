using System;

namespace PRIRONOR.TD.Contracts.Clients.Counters
{
    /// <summary>
    /// Represents a lease for a value of a specific counter.
    /// </summary>
    public interface ICounterValueLease : IDisposable
    {
        /// <summary>
        /// Gets the value of the leased counter.
        /// </summary>
        int Value { get; }

        /// <summary>
        /// Gets the date and time of when the lease expires.
        /// </summary>
        DateTime LeaseUntil { get; }

        /// <summary>
        /// Accepts the value of the counter as the current value of the counter.
        /// </summary>
        void Accept();

        /// <summary>
        /// Cancels the counter lease, without updating the value of the counter.
        /// </summary>
        void Cancel();

        /// <summary>
        /// Renews the lease of the counter value.
        /// </summary>
        bool Renew();
    }
}

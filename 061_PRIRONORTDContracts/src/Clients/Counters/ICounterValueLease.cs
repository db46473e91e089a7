using System;

namespace PRIRONOR.TD.Contracts.Clients.Counters
{
    /// <summary>
    /// Counter value lease
    /// </summary>
    public interface ICounterValueLease : IDisposable
    {
        /// <summary>
        /// Return value
        /// </summary>
        int Value { get; }

        /// <summary>
        /// Lease lifetime
        /// </summary>
        DateTime LeaseUntil { get; }

        /// <summary>
        /// Accept lease
        /// </summary>
        void Accept();

        /// <summary>
        /// Cancel lease
        /// </summary>
        void Cancel();

        /// <summary>
        /// Renew lease
        /// </summary>
        bool Renew();
    }
}

using System;

namespace DSMApplication.Service.V1.Counter
{
    /// <summary>
    /// counter lease info
    /// </summary>
    public interface ICounterLeaseInfo : IComparable<ICounterLeaseInfo>
    {
        /// <summary>
        /// Gets request application name
        /// </summary>
        string AppName { get; }

        /// <summary>
        /// Gets counter name
        /// </summary>
        string CounterName { get; }

        /// <summary>
        /// Gets is the lease a global value
        /// </summary>
        bool IsGlobal { get; }

        /// <summary>
        /// Gets lease creation time
        /// </summary>
        DateTime CreatedUtc { get; }

        /// <summary>
        /// Gets lease expiration time
        /// </summary>
        DateTime LeaseTillUtc { get; }

        /// <summary>
        /// Gets the counter value
        /// </summary>
        int Value { get; }

        /// <summary>
        /// Extends a lease
        /// </summary>
        /// <returns>Value that represents new expiration time</returns>
        DateTime ExtendLease();

        /// <summary>
        /// Returns whether the lease is expired or not
        /// </summary>
        /// <returns>
        /// TRUE - lease is expired
        /// FALSE - lease is in use
        /// </returns>
        bool IsExpired();

        /// <summary>
        /// Creates next value for specified algorithm
        /// </summary>
        /// <param name="algorithm">Algorithm object</param>
        /// <returns>Next lease info object</returns>
        ICounterLeaseInfo CreateIncrementedLease(ICounterAlgorithm algorithm);
    }
}

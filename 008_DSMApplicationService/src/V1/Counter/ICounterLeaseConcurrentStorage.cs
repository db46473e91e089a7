using System;
using System.Collections.Generic;

namespace DSMApplication.Service.V1.Counter
{
    /// <summary>
    /// Provides access for concurrent storage with some helpers functions
    /// </summary>
    public interface ICounterLeaseConcurrentStorage : IDisposable
    {
        /// <summary>
        /// Enters lock state
        /// </summary>
        void EnterLock();

        /// <summary>
        /// Exits lock state
        /// </summary>
        void ExitLock();

        /// <summary>
        /// Returns latest added counter lease 
        /// </summary>
        /// <param name="appName">Appication name</param>
        /// <param name="counterName">Counter name</param>
        /// <param name="isGlobal">Flag is the requested by global method or local</param>
        ICounterLeaseInfo GetLastLease(string appName, string counterName, bool isGlobal);

        /// <summary>
        /// Adds new lease to the storage
        /// </summary>
        /// <param name="leaseInfo">Lease info object</param>
        /// <returns>Counter lease Id</returns>
        Guid Add(ICounterLeaseInfo leaseInfo);

        /// <summary>
        /// Adds new lease to the storage
        /// </summary>
        /// <param name="appName">Application name</param>
        /// <param name="counterName">Counter name</param>
        /// <param name="isGlobal">Flag is the requested by global method or local</param>
        /// <param name="value">Counter value</param>
        /// <returns>Counter lease Id</returns>
        Guid Add(string appName, string counterName, bool isGlobal, int value);

        /// <summary>
        /// Retrieves counter info by its lease identifier
        /// </summary>
        /// <param name="leaseId">Counter lease identifier</param>
        /// <returns>Found counter info</returns>
        ICounterLeaseInfo TryGet(Guid leaseId);

        /// <summary>
        /// Removes counter info from the storage
        /// </summary>
        /// <param name="leaseId">Counter lease identifier</param>
        /// <returns>Removed counter info</returns>
        ICounterLeaseInfo TryRemove(Guid leaseId);

        /// <summary>
        /// Removes all counter leases that belong to application and matches counter name and request scope
        /// </summary>
        /// <param name="appName">Application name</param>
        /// <param name="counterName">Countrer name</param>
        /// <param name="isGlobal">Flag is the requested by global method or local</param>
        /// <returns>Removed infos</returns>
        IEnumerable<ICounterLeaseInfo> TryRemove(string appName, string counterName, bool isGlobal);
    }
}

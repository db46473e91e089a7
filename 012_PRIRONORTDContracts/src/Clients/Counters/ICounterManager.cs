using PRIRONOR.TD.Contracts.Counters;

namespace PRIRONOR.TD.Contracts.Clients.Counters
{
    /// <summary>
    /// Client-side access to counters, which are keyed by application name, counter name and the
    /// global flag.
    /// </summary>
    public interface ICounterManager
    {
        /// <summary>
        /// Acquires a lease for the specified counter.
        /// </summary>
        /// <param name="appName">The name of the application for which to lease the counter value.</param>
        /// <param name="counterName">The name of the counter for which to lease the value.</param>
        /// <param name="isGlobal">A value indicating whether the specified counter is global
        /// to all application contexts and owned by this application.</param>
        ICounterValueLease LeaseCounter(string appName, string counterName, bool isGlobal);

        /// <summary>
        /// Queries register status for the specified counter.
        /// </summary>
        /// <param name="appName">The name of the application for which the counter was created.</param>
        /// <param name="counterName">The name of the counter to query the register status.</param>
        /// <param name="isGlobal">A value indicating whether the specified counter
        /// is shared across all application contexts and owned by this application.</param>
        /// <returns><c>true</c> if counter is already registered with this application; otherwise <c>false</c>.</returns>
        bool IsCounterRegistered(string appName, string counterName, bool isGlobal);

        /// <summary>
        /// Gets information about this counter.
        /// </summary>
        /// <param name="appName">The name of the application for which the counter was created.</param>
        /// <param name="counterName">The name of the counter to retrieve details about.</param>
        /// <param name="isGlobal">A value indicating whether the specified counter
        /// is shared across all application contexts and owned by this application.</param>
        ICounterInfo GetInfo(string appName, string counterName, bool isGlobal);

        /// <summary>
        /// Registers a counter with this application.
        /// </summary>
        /// <param name="request">The details about the counter to be registered with this application.</param>
        ICounterInfo RegisterCounter(CounterRegisterRequest request);

        /// <summary>
        /// Sets the immediate value of a specific counter.
        /// </summary>
        /// <param name="request">The request describing value changes for a specific counter.</param>
        void ForceSetValue(ForceSetRequest request);
    }
}

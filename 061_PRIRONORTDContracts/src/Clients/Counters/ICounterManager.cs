/*
 * Client operations on counters addressed by app name, counter name and a global flag: leasing a
 * value, checking registration, reading info, registering and forcing a value.
 */
using PRIRONOR.TD.Contracts.Counters;

namespace PRIRONOR.TD.Contracts.Clients.Counters
{
    public interface ICounterManager
    {
        ICounterValueLease LeaseCounter(string appName, string counterName, bool isGlobal);
        bool IsCounterRegistered(string appName, string counterName, bool isGlobal);
        ICounterInfo GetInfo(string appName, string counterName, bool isGlobal);
        ICounterInfo RegisterCounter(CounterRegisterRequest request);
        void ForceSetValue(ForceSetRequest request);
    }
}

using System.ServiceModel;

namespace PRIRONOR.TD.Contracts.Counters.Logging
{
    /// <summary>
    /// Provides logging for counters.
    /// </summary>
    [ServiceContract]
    public interface ICounterLoggingService
    {
        /// <summary>
        /// One-way logging of counter changes.
        /// </summary>
        [OperationContract]
        void Log(CounterLogRequest request);
    }
}

using System.ServiceModel;

namespace PRIRONOR.TD.Contracts.Counters.Logging
{
    /// <summary>
    /// Counter logging service interface
    /// </summary>
    [ServiceContract]
    public interface ICounterLoggingService
    {
        #region Public Methods

        /// <summary>
        /// Log counter activity
        /// </summary>
        [OperationContract]
        void Log(CounterLogRequest request);

        #endregion
    }
}

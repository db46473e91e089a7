using System;
using System.Collections.Generic;

using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

using Castle.Facilities.WcfIntegration;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    /// <summary>
    /// This interface provides service contract operations for sharing application setting data with the DSM Server
    /// </summary>
    [ServiceContract]
    [PreserveObjectReferenceBehavior(Int32.MaxValue)]
    public interface IApplicationSettingService : IServiceContractBase
    {
        /// <summary>
        /// Gets a batch of application setting data from the server
        /// </summary>
        /// <param name="techNumber">The user ID of the technician retrieving the data</param>
        /// <param name="sequenceNumber">The starting SequenceNumber to begin retrieving data to export</param>
        /// <param name="batchSize">The number of records to retrieve at one time</param>
        /// <returns></returns>
        [OperationContract]
        IList<ApplicationSetting> GetBatchApplicationSettingData(string techNumber, Int64 sequenceNumber, Int32 batchSize);

        /// <summary>
        /// Sends a collection of application settings to the server
        /// </summary>
        /// <param name="techNumber">The user ID of the technician sending the data</param>
        /// <param name="devices">The collection of application settings to be sent</param>
        [OperationContract]
        void SendApplicationSetting(string techNumber, IEnumerable<ApplicationSetting> devices);
    }
}

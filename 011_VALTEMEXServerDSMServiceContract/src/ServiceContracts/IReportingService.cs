using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    /// <summary>
    /// Provides access to report elements
    /// </summary>
    [ServiceContract]
    [PreserveObjectReferenceBehavior]
    public interface IReportingService : IServiceContractBase
    {
        /// <summary>
        /// Saves report elements to DSM
        /// </summary>
        /// <param name="reportElements">Report elements to save</param>
        [OperationContract]
        void SaveReportElements(CompressedMessage<IEnumerable<ReportElementContract>> reportElements);
    }
}

using System;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    /// <summary>
    /// This interface defines operations that provide a service contract for sending device assignment documents from the Technician to Customer Driven Service Model
    /// </summary>
    [ServiceContract]
    [PreserveObjectReferenceBehavior(Int32.MaxValue)]
    public interface IAssignmentDocumentService : IServiceContractBase
    {
        /// <summary>
        /// Operation contract for sending completed device assignment documents (including alibi file in some cases) for persistence to the server.
        /// </summary>
        /// <param name="assignment">Device assignment document message for persistence.</param>
        [OperationContract(IsOneWay = true)]
        void SendAssignmentDocument(AssignmentDocumentMessage assignment);
    }
}

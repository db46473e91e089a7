/*
 * Moves certification cases both ways over WCF: a technician pages cases down by a long sequence
 * number and batch size, and uploads a set of cases under the same technician number.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    [PreserveObjectReferenceBehavior(int.MaxValue, false)]
    [ServiceContract]
    public interface ICertificationCaseService : IServiceContractBase
    {
        [OperationContract]
        IList<CertificationCase> GetBatchCertificationCaseData(string technicianNumber, long sequenceNumber, int batchSize);

        [OperationContract]
        void UploadCertificationCase(string technicianNumber, IEnumerable<CertificationCase> certificationCases);
    }
}

/*
 * Declares five WCF read operations for test sample lead reference data: types, materials,
 * material sizes and their localizations. Each takes the same int sequence number and batch size
 * pair and returns a list, so a client reads all five sets the same way.
 */
namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    using System.Collections.Generic;
    using System.ServiceModel;
    using Castle.Facilities.WcfIntegration;
    using DataContracts;

    [ServiceContract]
    [PreserveObjectReferenceBehavior(int.MaxValue, false)]
    public interface ITestSampleLeadService : IServiceContractBase
    {
        [OperationContract]
        IList<TestSampleLeadType> GetTestSampleLeadTypes(int sequenceNumber, int batchSize);

        [OperationContract]
        IList<TestSampleLeadTypeLocalization> GetTestSampleLeadTypeLocalizations(int sequenceNumber, int batchSize);

        [OperationContract]
        IList<TestSampleLeadMaterial> GetTestSampleLeadMaterials(int sequenceNumber, int batchSize);

        [OperationContract]
        IList<TestSampleLeadMaterialLocalization> GetTestSampleLeadMaterialLocalizations(int sequenceNumber, int batchSize);

        [OperationContract]
        IList<TestSampleLeadMaterialSize> GetTestSampleLeadMaterialSizes(int sequenceNumber, int batchSize);
    }
}

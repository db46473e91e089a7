/*
 * Exposes over WCF two paged reads of automatic weighing type reference data, one for the types
 * and one for their localizations, each taking a sequence number and a batch size.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    [PreserveObjectReferenceBehavior(int.MaxValue, false)]
    [ServiceContract]
    public interface IAutomaticWeighingTypeService: IServiceContractBase
    {
        [OperationContract]
        IList<AutomaticWeighingTypeLocalization> GetAutomaticWeighingTypeLocalizations(int sequenceNumber, int batchSize);
        
        [OperationContract]
        IList<AutomaticWeighingType> GetAutomaticWeighingTypes(int sequenceNumber, int batchSize);
    }
}

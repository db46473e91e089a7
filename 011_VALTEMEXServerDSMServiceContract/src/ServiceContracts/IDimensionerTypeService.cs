/*
 * Exposes over WCF paged reads of dimensioner types and of their localizations, each selected by a
 * sequence number and a batch size.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    [PreserveObjectReferenceBehavior(int.MaxValue, false)]
    [ServiceContract]
    public interface IDimensionerTypeService: IServiceContractBase
    {
        [OperationContract]
        IList<DimensionerTypeLocalization> GetDimensionerTypeLocalizations(int sequenceNumber, int batchSize);
        
        [OperationContract]
        IList<DimensionerType> GetDimensionerTypes(int sequenceNumber, int batchSize);
    }
}

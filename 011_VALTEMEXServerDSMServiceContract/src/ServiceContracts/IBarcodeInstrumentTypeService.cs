/*
 * Exposes over WCF paged reads of barcode instrument types and of their localizations; the two
 * lists are requested by separate operations that take the same sequence number and batch size
 * parameters.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    [PreserveObjectReferenceBehavior(int.MaxValue, false)]
    [ServiceContract]
    public interface IBarcodeInstrumentTypeService: IServiceContractBase
    {
        [OperationContract]
        IList<BarcodeInstrumentTypeLocalization> GetBarcodeInstrumentTypeLocalizations(int sequenceNumber,
                                                                                       int batchSize);
        
        [OperationContract]
        IList<BarcodeInstrumentType> GetBarcodeInstrumentTypes(int sequenceNumber, int batchSize);
    }
}

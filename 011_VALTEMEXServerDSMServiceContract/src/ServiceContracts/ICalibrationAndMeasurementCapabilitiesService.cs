/*
 * Exposes one WCF operation that returns calibration and measurement capabilities as a compressed
 * batch, selected by territory and provider elements and a batch size, not by a single sequence
 * number.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    [PreserveObjectReferenceBehavior(int.MaxValue, false)]
    [ServiceContract]
    public interface ICalibrationAndMeasurementCapabilitiesService : IServiceContractBase
    {
        [OperationContract]
        CompressedMessage<IEnumerable<CalibrationAndMeasurementCapability>> GetCmcBatchForDownload(IEnumerable<ServiceTerritoryProviderContract> sequenceData, int batchSize);
    }
}

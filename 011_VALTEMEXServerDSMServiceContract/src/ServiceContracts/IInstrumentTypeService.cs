using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    /// <summary>
    /// Provides access to instrument type data
    /// </summary>
    [ServiceContract]
    [PreserveObjectReferenceBehavior]
    public interface IInstrumentTypeService : IServiceContractBase
    {
        /// <summary>
        /// Gets list of instrument type localized data for localization codes
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of instrument type localized data</returns>
        [OperationContract]
        IList<InstrumentTypeLocalization> GetInstrumentTypeLocalizations(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of instrument type data
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of instrument type data</returns>
        [OperationContract]
        IList<InstrumentType> GetInstrumentTypes(int sequenceNumber, int batchSize);

        /// <summary>
        /// Gets list of model type instrument data
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of model type instrument data</returns>
        [OperationContract]
        IList<ModelTypeInstrument> GetModelTypeInstruments(int sequenceNumber, int batchSize);
    }
}

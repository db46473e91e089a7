using System.Collections.Generic;
using System.ServiceModel;
using Castle.Facilities.WcfIntegration;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    /// <summary>
    /// Provides service contacts for languages
    /// </summary>
    [ServiceContract]
    [PreserveObjectReferenceBehavior]
    public interface ILanguageService : IServiceContractBase
    {
        /// <summary>
        /// Gets list of languages
        /// </summary>
        /// <param name="sequenceNumber">Minimum sequence number being requested</param>
        /// <param name="batchSize">Maximum number records to return in a batch</param>
        /// <returns>List of languages</returns>
        [OperationContract]
        IList<Language> GetLanguages(int sequenceNumber, int batchSize);
    }
}

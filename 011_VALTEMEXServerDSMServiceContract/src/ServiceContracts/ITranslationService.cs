/*
 * Declares a WCF contract to deploy one language's translations for a named form in a form group,
 * tagged with a service tool and activeDirectoryId, reporting the outcome as a bool.
 */
namespace VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts
{
    using System.Collections.Generic;
    using System.ServiceModel;
    using Castle.Facilities.WcfIntegration;

    [ServiceContract]
    [PreserveObjectReferenceBehavior(int.MaxValue, false)]
    public interface ITranslationService : IServiceContractBase
    {
        /// <summary>
        /// Translations arrive as a SortedDictionary, so the service sees them ordered by key under
        /// the default string comparer.
        /// </summary>
        [OperationContract]
        bool DeployTranslation(string formGroupName, string formName, string languageId, SortedDictionary<string, string> translations, string serviceTool, string activeDirectoryId);

        [OperationContract]
        void DoWork();
    }
}

/*
 * Chooses the service document class from the definition's name. Every argument is passed
 * unchanged to the chosen constructor.
 */
using DSMServiceDocuments.Configuration;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Reporting.Core.ServiceDocuments;

namespace DSMServiceDocuments.DocumentGeneration
{
    internal static class ServiceDocumentDispatcher
    {
        /// <summary>
        /// StartsWith(string) compares using the current culture and is case-sensitive, so
        /// "lars..." goes to MiraCalPlusServiceDocument. A null Name throws before either object is
        /// built.
        /// </summary>
        public static ServiceDocumentBase GetServiceDocument(IServiceDocumentQueue inputServiceDocumentFile, ServiceDocument serviceDocumentDefinition, ServiceDocumentConfiguration serviceDocumentConfiguration, bool isSapEnabled) =>
            serviceDocumentDefinition.Name.StartsWith("LARS") ?
                new LarsServiceDocument(inputServiceDocumentFile, serviceDocumentDefinition, serviceDocumentConfiguration, isSapEnabled)
                : new MiraCalPlusServiceDocument(inputServiceDocumentFile, serviceDocumentDefinition, serviceDocumentConfiguration, isSapEnabled);
    }
}

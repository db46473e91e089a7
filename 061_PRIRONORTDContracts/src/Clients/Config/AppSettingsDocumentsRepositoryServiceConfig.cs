/*
 * Holds the document repository service address, read from the DocumentRepositoryServiceUri app
 * setting. It is built once behind a thread-safe Lazy and shared through Instance.
 */
using System;
using System.Configuration;

namespace PRIRONOR.TD.Contracts.Clients.Config
{
    public sealed class AppSettingsDocumentsRepositoryServiceConfig : IDocumentRepositoryServiceConfig
    {
        private static readonly Lazy<AppSettingsDocumentsRepositoryServiceConfig> InstanceLazy = new Lazy<AppSettingsDocumentsRepositoryServiceConfig>(() =>
        {
            return new AppSettingsDocumentsRepositoryServiceConfig();
        });

        public static AppSettingsDocumentsRepositoryServiceConfig Instance => InstanceLazy.Value;

        private AppSettingsDocumentsRepositoryServiceConfig()
        {
            // The get-only property declared below can be assigned only in this constructor.
            DocumentRepositoryServiceUri = new Uri(ConfigurationManager.AppSettings["DocumentRepositoryServiceUri"]);
        }

        public Uri DocumentRepositoryServiceUri { get; }
    }
}

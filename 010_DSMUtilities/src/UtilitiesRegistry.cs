/*
 * Binds the data-configuration, logger and document-repository interfaces to their Utilities
 * implementations when the container calls Register.
 */
using DSMUtilities.Config;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;

namespace DSMUtilities
{
    class UtilitiesRegistry : IRegistry
    {
        public void Register(IContainer container)
        {
            container.Register<IDataConfigurationReader, UtilitiesDataConfigurationReader>(false);
            // Logging uses the fixed ERROR-level Utilities configuration rather than
            // DSMLoggerConfiguration, which reads LogLevel from app settings.
            container.Register<ILoggerConfiguration, UtilitiesLoggerConfiguration>(false);
            container.Register<IDocumentRepositoryConfiguration, UtilitiesDocumentRepositoryConfiguration>(false);
        }
    }
}

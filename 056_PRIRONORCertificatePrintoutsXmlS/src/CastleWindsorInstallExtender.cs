/*
 * Wires the XML settings pipeline into a Castle Windsor container. The three
 * EnableXmlSettingsPrintoutContext overloads differ only in how a technician id becomes XML
 * content: one fixed file path, a per-id path function, or a per-id stream function. Each checks
 * its arguments, calls CommonInstallation for the shared reader chain and provider, then registers
 * the matching IXmlContentReader. Each returns the same container so calls can be chained.
 */
using System;
using System.IO;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using PRIRONOR.CertificatePrintouts.XmlSettings.XmlReading;
using PRIRONOR.CertificatePrintouts.XmlSettings.XmlReading.Content;

namespace PRIRONOR.CertificatePrintouts.XmlSettings
{
    public static class CastleWindsorInstallExtender
    {
        public static IWindsorContainer EnableXmlSettingsPrintoutContext(
            this IWindsorContainer container,
            string filePath,
            EncryptionMode encryptionMode,
            TimeSpan cacheTimeSpan)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // An empty path is rejected here too and is reported as ArgumentNullException, like a
            // null one.
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException(nameof(filePath));
            }

            CommonInstallation(container, encryptionMode, cacheTimeSpan);

            // The lambda ignores the technician id, so every user resolves to the same file.
            // DependsOn hands it to the FileXmlContentReader constructor parameter of type
            // Func<string, string>.
            container.Register(Component.For<IXmlContentReader>()
                .ImplementedBy<FileXmlContentReader>()
                .DependsOn(Dependency.OnValue<Func<string, string>>((Func<string, string>)(_ => filePath)))
            );

            return container;
        }

        public static IWindsorContainer EnableXmlSettingsPrintoutContext(
            this IWindsorContainer container,
            Func<string, string> technicianIdToFileMap,
            EncryptionMode encryptionMode,
            TimeSpan cacheTimeSpan)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            if (technicianIdToFileMap == null)
            {
                throw new ArgumentNullException(nameof(technicianIdToFileMap));
            }

            CommonInstallation(container, encryptionMode, cacheTimeSpan);

            container.Register(Component.For<IXmlContentReader>()
                .ImplementedBy<FileXmlContentReader>()
                .DependsOn(Dependency.OnValue<Func<string, string>>(technicianIdToFileMap))
            );

            return container;
        }

        public static IWindsorContainer EnableXmlSettingsPrintoutContext(
            this IWindsorContainer container,
            Func<string, Stream> technicianIdToStreamMap,
            EncryptionMode encryptionMode,
            TimeSpan cacheTimeSpan)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            if (technicianIdToStreamMap == null)
            {
                throw new ArgumentNullException(nameof(technicianIdToStreamMap));
            }

            CommonInstallation(container, encryptionMode, cacheTimeSpan);

            // The stream mapping function is called on every read, and the settings reader
            // disposes each returned stream after parsing.
            container.Register(Component.For<IXmlContentReader>()
                .ImplementedBy<StreamXmlContentReader>()
                .DependsOn(Dependency.OnValue<Func<string, Stream>>(technicianIdToStreamMap))
            );

            return container;
        }

        /// <summary>
        /// Registers both ISettingsXmlReader implementations and the settings provider. Windsor
        /// names components after their implementation type by default, so running this twice on
        /// one container registers duplicate names and fails.
        /// </summary>
        private static void CommonInstallation(IWindsorContainer windsorContainer, EncryptionMode encryptionMode, TimeSpan cacheTimeSpan)
        {
            // Registration order matters here. Windsor treats the first component registered for a
            // service as its default, so consumers of ISettingsXmlReader receive the caching
            // decorator, configured with cacheTimeSpan.
            windsorContainer.Register(Component.For<ISettingsXmlReader>()
                .ImplementedBy<SettingsXmlReaderCachingDecorator>()
                .DependsOn(Dependency.OnValue<TimeSpan>(cacheTimeSpan))
            );

            // SettingsXmlReader is registered second, so it is the other ISettingsXmlReader in the
            // container; it gets the encryption mode as its constructor value.
            windsorContainer.Register(
                Component.For<ISettingsXmlReader>()
                    .ImplementedBy<SettingsXmlReader>()
                    .DependsOn(Dependency.OnValue<EncryptionMode>(encryptionMode)),
                Component.For<PRIRONOR.CertificatePrintouts.Common.Facade.IContractPrintoutSettingsProvider>().ImplementedBy<TechnicianXmlPrintoutSettingsProvider>()
            );
        }
    }
}

/*
 * Builds the environment the Evnovik view models expect, once per test process. It creates a
 * temporary install folder with encrypted user files and a translations file, a ServiceLocator
 * backed by a small dictionary, the Proxy.Current registries with DataFakes installed, and the
 * AutoMapper configurations. All of this happens in the static constructor. Tests trigger it
 * through the empty Ensure and add locator services with SetService. Test parallelization is
 * turned off for the assembly because every test shares this static state.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using Castle.Core.Logging;
using ClientUtilities;
using CommonServiceLocator;
using DSMUtilities;
using VALTEMEX.Core;
using Xunit;
using Utilities = DSMUtilities.Utilities;
using Tests.Shared;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Evnovik.Tests
{
    /// <summary>
    /// The process set-up of DSM.exe as 014's IocContainer makes it: a DSM install folder with the
    /// technician's files, the ServiceLocator, Proxy.Current with the registries 014 registers (the
    /// SQL data services replaced by DataFakes) and the AutoMapper configurations of 014's App.
    /// </summary>
    internal static class TestEnvironment
    {
        /// <summary>
        /// Serves as the UserName setting, as the name of the per-user file and as its TechnicianID
        /// element, so these three agree.
        /// </summary>
        public const string TechnicianId = "LL1234";

        /// <summary>
        /// A new GUID per process gives each run its own folder under the temp path.
        /// </summary>
        public static readonly string InstallDirectory = Path.Combine(Path.GetTempPath(), "evnovik-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Per-type factories the Locator consults. Each lookup calls the factory again, so the
        /// factory decides whether callers share one instance.
        /// </summary>
        private static readonly Dictionary<Type, Func<object>> Services = new Dictionary<Type, Func<object>>();

        static TestEnvironment()
        {
            // The provider builds a new Locator on each call, but every Locator reads the same
            // static Services map.
            ServiceLocator.SetLocatorProvider(() => new Locator());
            Utilities.ConfigurationData = new DsmConfigurationData(new NameValueCollection
            {
                { "DsmInstallDirectory", InstallDirectory },
                { "UserName", TechnicianId }
            });
            // Both spellings are created. On a case-insensitive file system they are one folder;
            // otherwise they are two. The user files go to "Config" and the translations to
            // "config".
            var config = Path.Combine(InstallDirectory, "config");
            var userConfig = Path.Combine(InstallDirectory, "Config");
            Directory.CreateDirectory(config);
            Directory.CreateDirectory(userConfig);
            // The technician file takes its name from TechnicianId and is written through
            // Encryption.Encrypt, like the users file after it.
            File.WriteAllText(Path.Combine(userConfig, TechnicianId + ".xml"), Encryption.Encrypt(
                "<DRM><UserDetails><TechnicianID>" + TechnicianId + "</TechnicianID><IsDirectTechnician>1</IsDirectTechnician>" +
                "<FirstName>Ana</FirstName><LastName>Field</LastName><Email>ana.field@example.com</Email>" +
                "<DefaultServiceProvider>SP01</DefaultServiceProvider><UILanguage>ENU</UILanguage></UserDetails>" +
                "<ApplicationSettings><Application Name=\"InSite\"><ConfigurationSettings><SoftwareVersionNumber>2.1.0</SoftwareVersionNumber>" +
                "</ConfigurationSettings></Application></ApplicationSettings></DRM>"));
            File.WriteAllText(Path.Combine(userConfig, "DSMUsers.xml"), Encryption.Encrypt(
                "<Users><User technicianID=\"" + TechnicianId + "\"><ServiceTools /></User></Users>"));
            // Only the loading text is provided, under the ENU prefix the user details name as
            // UILanguage.
            File.WriteAllLines(Path.Combine(config, "ENU-Translations.dat"), new[] { "COMMON_LOADING=Loading..." });

            // Registries go in this order, with DataFakes.Install after the business registry,
            // then the utilities registry, then InstallMissingProcesses.
            Proxy.Current.Register<VALTEMEX.Core.Registry.CoreRegistry>();
            Proxy.Current.Register<VALTEMEX.Data.Core.Registry.DataCoreRegistry>();
            Proxy.Current.Register<VALTEMEX.Service.Proxy.Registry.ServiceProxyRegistry>();
            Proxy.Current.Register<VALTEMEX.Client.BELDAVIK.Business.Registry.DsmBusinessRegistry>();
            DataFakes.Install();
            Proxy.Current.Register<BELDAVIK.Utilities.Registry.UtilitiesRegistry>();
            DataFakes.InstallMissingProcesses();
            // DSM.exe loads the reference data from the database; here its lists start empty.
            DataFakes.SetReferenceData(new VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IAssignmentStatus[0]);

            // 014's App runs these once at start-up, one after the other.
            BELDAVIK.EVNOVIK.Mapping.AutoMapperEvnovikConfig.Configure();
            // Runs after the Evnovik mapping configuration, one call after the other.
            DSMSync.Mapping.AutoMapperSyncConfig.Configure();
        }

        /// <summary>Runs the static set-up above.</summary>
        public static void Ensure()
        {
        }

        /// <summary>A service the ServiceLocator hands out, as 014's Windsor container would.</summary>
        public static void SetService<T>(Func<object> create)
        {
            // A later call for the same T replaces the earlier factory.
            Services[typeof(T)] = create;
        }

        /// <summary>
        /// ILogger resolves to NullLogger, so log output is dropped. Any type in Services comes
        /// from its factory. Everything else throws ActivationException naming the type, and the
        /// key is ignored.
        /// </summary>
        private class Locator : ServiceLocatorImplBase
        {
            protected override object DoGetInstance(Type serviceType, string key)
            {
                if (serviceType == typeof(ILogger)) return NullLogger.Instance;
                if (Services.TryGetValue(serviceType, out var create)) return create();
                throw new ActivationException("Not registered: " + serviceType);
            }

            protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
            {
                // GetAllInstances yields an empty sequence for every type.
                yield break;
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.InteropServices;
using Castle.Core.Logging;
using ClientUtilities;
using CommonServiceLocator;
using DSMUtilities;
using VALTEMEX.Core;
using Xunit;
using Utilities = DSMUtilities.Utilities;
using Tests.Shared;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Features.Tests
{
    /// <summary>
    /// The process set-up of DSM.exe as 014's IocContainer makes it: a DSM install folder with the
    /// technician's files, the ServiceLocator, and Proxy.Current with the registries 014 registers. SQL
    /// Server can't run here, so the data services that speak SQL (the VALTEMEX.Client.BELDAVIK data
    /// capabilities behind the business processes) are replaced by the in-memory fakes of DataFakes.
    /// </summary>
    internal static class TestEnvironment
    {
        public const string TechnicianId = "LL1234";

        public static readonly string InstallDirectory = Path.Combine(Path.GetTempPath(), "features-tests-" + Guid.NewGuid().ToString("N"));

        private static readonly Dictionary<Type, Func<object>> Services = new Dictionary<Type, Func<object>>();

        [DllImport("libc", SetLastError = true)]
        private static extern int symlink(string target, string linkPath);

        static TestEnvironment()
        {
            ServiceLocator.SetLocatorProvider(() => new Locator());
            Utilities.ConfigurationData = new DsmConfigurationData(new NameValueCollection
            {
                { "DsmInstallDirectory", InstallDirectory },
                { "UserName", TechnicianId }
            });
            var config = Path.Combine(InstallDirectory, "config");
            var userConfig = Path.Combine(InstallDirectory, "Config");
            // "config" and "Config" are one folder on Windows: here "config" links to "Config" (see DsmUtilities.Tests).
            Directory.CreateDirectory(userConfig);
            if (!Directory.Exists(config) && symlink("Config", config) != 0)
                throw new IOException("Could not link " + config + " to Config.");
            File.WriteAllText(Path.Combine(userConfig, TechnicianId + ".xml"), Encryption.Encrypt(
                "<DRM><UserDetails><TechnicianID>" + TechnicianId + "</TechnicianID><IsDirectTechnician>1</IsDirectTechnician>" +
                "<FirstName>Ana</FirstName><LastName>Field</LastName><ActiveDirectoryID>afield</ActiveDirectoryID>" +
                "<DefaultServiceProvider>SP01</DefaultServiceProvider><UILanguage>ENU</UILanguage></UserDetails>" +
                "<ApplicationSettings><Application Name=\"InSite\"><ConfigurationSettings><SoftwareVersionNumber>2.1.0</SoftwareVersionNumber>" +
                "</ConfigurationSettings></Application></ApplicationSettings></DRM>"));
            File.WriteAllLines(Path.Combine(config, "ENU-Translations.dat"), new[]
            {
                "MESSAGE_PROPERTY_INCORRECT_SYNTAX=Incorrect syntax",
                "CUSTOMER_SELECTION_TITLE=Select customer"
            });

            // 014 IocContainer.RegistryInitialization, with the data registry's SQL services replaced.
            Proxy.Current.Register<VALTEMEX.Core.Registry.CoreRegistry>();
            Proxy.Current.Register<VALTEMEX.Data.Core.Registry.DataCoreRegistry>();
            Proxy.Current.Register<VALTEMEX.Service.Proxy.Registry.ServiceProxyRegistry>();
            Proxy.Current.Register<VALTEMEX.Client.BELDAVIK.Business.Registry.DsmBusinessRegistry>();
            // 022's newer registry, which also registers the processes ReferenceData needs (such as
            // ITestSampleLeadTypeProcess) and which 014 leaves out.
            Proxy.Current.Register<VALTEMEX.Client.BELDAVIK.Business.Registry.BeldavikBusinessRegistry>();
            DataFakes.Install();
            // The reference data the customer screens pick countries and states from.
            var unitedStates = new VALTEMEX.Client.BELDAVIK.Data.Entities.Country { Code = "US", Description = "United States" };
            DataFakes.Default<VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities.ICountryService>("GetAll", _ =>
                new List<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ICountry>
                {
                    unitedStates, new VALTEMEX.Client.BELDAVIK.Data.Entities.Country { Code = "DE", Description = "Germany" }
                });
            DataFakes.Default<VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities.IStateProvinceService>("GetAll", _ =>
                new List<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IStateProvince>
                {
                    new VALTEMEX.Client.BELDAVIK.Data.Entities.StateProvince { Code = "OH", Description = "Ohio", Country = unitedStates }
                });
            Proxy.Current.Register<BELDAVIK.Utilities.Registry.UtilitiesRegistry>();
        }

        /// <summary>Runs the static set-up above.</summary>
        public static void Ensure()
        {
        }

        /// <summary>A service the ServiceLocator hands out, as 014's Windsor container would.</summary>
        public static void SetService<T>(Func<object> create)
        {
            Services[typeof(T)] = create;
        }

        private class Locator : ServiceLocatorImplBase
        {
            protected override object DoGetInstance(Type serviceType, string key)
            {
                if (serviceType == typeof(ILogger)) return new ConsoleLogger("test", LoggerLevel.Error);
                if (Services.TryGetValue(serviceType, out var create)) return create();
                throw new ActivationException("Not registered: " + serviceType);
            }

            protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
            {
                yield break;
            }
        }
    }
}

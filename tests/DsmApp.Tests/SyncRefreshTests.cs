using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using BELDAVIK.Devices.Dto;
using BELDAVIK.Devices.Features.List;
using Castle.Core.Logging;
using ClientUtilities;
using CommonServiceLocator;
using DSMApplication.Custom;
using DSMApplication.Service.V1.Contract;
using DSMApplication.Service.V1.DataAccess;
using DSMApplication.ViewModel;
using DSMSync;
using DSMSync.Contracts;
using DSMSync.Events;
using DSMUtilities;
using Tests.Shared;
using Xunit;
using IDataDeviceService = VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities.IDeviceService;

namespace DsmApp.Tests
{
    /// <summary>
    /// DSM's main window view model reacting to a finished sync process, as SetSyncController joins it to the
    /// sync monitor. It runs in an app domain of its own, where the WPF stand-in answers for PresentationCore and
    /// PresentationFramework (the other tests here need Mono to find no WPF). The local store's SQL services are
    /// DataFakes. Under Mono the monitor's OnCompletedEvent can't run (Mono's WindowsBase lacks
    /// Dispatcher.Invoke(Action)): the test starts at the monitor's OnSyncProcessCompletedEvent, which it calls next.
    /// </summary>
    public class SyncRefreshTests
    {
        [Fact]
        public void A_device_download_that_changed_data_refreshes_the_device_list_and_the_reference_data()
        {
            RunInWindowDomain(InWindowDomain);
        }

        /// <summary>Runs the test's own method in a new app domain, where it installs the WPF stand-in first.</summary>
        internal static void RunInWindowDomain(CrossAppDomainDelegate test)
        {
            var domain = AppDomain.CreateDomain("DSM window", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(test);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        private static void InWindowDomain()
        {
            WpfTypesForMono.Install();
            SetUpDsm();
            DeviceDownloadCompletes();
        }

        /// <summary>
        /// DSM's settings and translations, the registries 014's IocContainer registers (DataFakes in place of the
        /// SQL data registry) and what the window resolves through the ServiceLocator.
        /// </summary>
        internal static IDictionary<Type, Lazy<object>> SetUpDsm()
        {
            var install = Path.Combine(Path.GetTempPath(), "dsmapp-sync-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(install, "DSM", "Translations"));
            File.WriteAllText(Path.Combine(install, "DSM", "Translations", "ENU-Translations.dat"), "SYNC_DOWNLOAD=Download");
            DSMUtilities.Utilities.ConfigurationData = new DsmConfigurationData(new NameValueCollection { { "DsmInstallDirectory", install }, { "UserName", "tech1" } });
            Proxy.Current.Register<VALTEMEX.Core.Registry.CoreRegistry>();
            Proxy.Current.Register<VALTEMEX.Data.Core.Registry.DataCoreRegistry>();
            Proxy.Current.Register<VALTEMEX.Service.Proxy.Registry.ServiceProxyRegistry>();
            Proxy.Current.Register<VALTEMEX.Client.BELDAVIK.Business.Registry.BeldavikBusinessRegistry>();
            DataFakes.Install();
            Proxy.Current.Register<BELDAVIK.Utilities.Registry.UtilitiesRegistry>();

            var none = new Dictionary<string, Func<object[], object>>();
            var services = new Dictionary<Type, Lazy<object>>
            {
                { typeof(ILogger), new Lazy<object>(() => NullLogger.Instance) },
                { typeof(IEasyGenService), new Lazy<object>(() => DataFakes.Fake<IEasyGenService>(none)) },
                { typeof(ICustomPackageRunner), new Lazy<object>(() => new CustomPackageRunner(DataFakes.Fake<IApplicationSettingDataAccessService>(none), NullLogger.Instance, new ICustomPackage[0])) },
                { typeof(BELDAVIK.Devices.Service.IDeviceService), new Lazy<object>(() => new BELDAVIK.Devices.Service.DeviceService()) }
            };
            ServiceLocator.SetLocatorProvider(() => new Locator(services));
            return services;
        }

        private static void DeviceDownloadCompletes()
        {
            var window = new MainWindowViewModel();
            // The device tab's list, which SetAuthenticated makes after sign-in. Its constructor can't run under Mono
            // (it observes the devices on the WPF dispatcher, System.Reactive's ObserveOnDispatcher, which Mono's
            // WindowsBase lacks): the list holds what RefreshDevices uses, the device service and the filter.
            var list = (DeviceSelectionViewModel)FormatterServices.GetUninitializedObject(typeof(DeviceSelectionViewModel));
            typeof(DeviceSelectionViewModel).GetField("_deviceService", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(list, ServiceLocator.Current.GetInstance<BELDAVIK.Devices.Service.IDeviceService>());
            typeof(DeviceSelectionViewModel).GetField("<Filter>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(list, new DeviceFilter());
            typeof(MainWindowViewModel).GetProperty(nameof(MainWindowViewModel.DeviceSelectionViewModel)).SetValue(window, list);
            var referenceData = ReferenceData.Instance;
            DataFakes.Reset();

            var processes = (IList<IProcess>)typeof(Controller).GetProperty("ProcessList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(NonSapMainController.Current);
            var download = (ProcessBase)processes.Single(p => p.ProcessType == ProcessTypes.DeviceDownload);
            window.SyncMonitorViewModel.OnSyncProcessCompletedEvent(download, new CompletedEventArgs("2 devices downloaded", download.MessageKey, download.ProcessType, true));

            Assert.True(SpinWait.SpinUntil(() => DataFakes.CallsTo<IDataDeviceService>("GetAllDevicesByFilter").Count == 1, 10000));
            Assert.NotSame(referenceData, ReferenceData.Instance);
        }

        private class Locator : ServiceLocatorImplBase
        {
            private readonly IDictionary<Type, Lazy<object>> _services;

            public Locator(IDictionary<Type, Lazy<object>> services)
            {
                _services = services;
            }

            protected override object DoGetInstance(Type serviceType, string key) =>
                _services.TryGetValue(serviceType, out var service) ? service.Value : throw new ActivationException("Not registered: " + serviceType);

            protected override IEnumerable<object> DoGetAllInstances(Type serviceType) => Enumerable.Empty<object>();
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Castle.Core.Logging;
using DSMApplication;
using DSMApplication.Custom;
using DSMApplication.Service;
using DSMApplication.Service.V1.Contract;
using DSMApplication.Utility.BrowserControl;
using DSMServiceDocuments.DocumentGeneration.V2;
using DSMServiceDocuments.DocumentGeneration.V2.Impl.Generators;
using BELDAVIK.EVNOVIK.Features.IBaseRemoval;
using BELDAVIK.EVNOVIK.Features.IBaseSearch;
using BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels;
using BELDAVIK.WPF.Core.Thread;
using PRIRONOR.CertificatePrintouts.MetaInfo;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;
using Tests.Shared;
using Xunit;

namespace DsmApp.Tests
{
    /// <summary>
    /// DSM.exe's container as App builds it (IocContainer.InitializeContainer), with this test assembly's
    /// configuration (DsmApp.Tests.dll.config: the server at 127.0.0.1).
    /// </summary>
    [Collection("environment")]
    public class ContainerTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "dsmapp-container-" + Guid.NewGuid().ToString("N"));
        private readonly string _savedConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public ContainerTests()
        {
            Directory.CreateDirectory(_root);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _root);
        }

        public void Dispose()
        {
            if (IocContainer.IsContainerInitialized) IocContainer.ContainerInstance.Dispose();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _savedConfigHome);
            Directory.Delete(_root, true);
        }

        [Fact]
        public void TheServicesOfTheMainWindowAndItsTabsResolveAndTheWcfClientsUseTheConfiguredServer()
        {
            // Under Mono: the runner holds a field of DSMSync's sync monitor (a WPF view model); its class is
            // set up before Mono meets the monitor, else it fails along with it. Then the scanned assemblies'
            // WPF types are met once (below), and MonoWpfFacility (named in App.config) lets a registration of
            // a WPF view model class stand; none of the services below is one.
            typeof(CustomPackageRunner).GetConstructors();
            foreach (var installed in new[]
            {
                typeof(IocContainer), typeof(DSMApplication.Service.V1.ArmService), typeof(BELDAVIK.Utilities.Windsor.UtilitiesRootInstaller),
                typeof(BELDAVIK.EVNOVIK.EVNOVIKViewList), typeof(DSMServiceDocuments.CastleWindsorInstallers.PrintoutGenerationInstaller), typeof(DSMSync.MainController),
                typeof(DSMUtilities.Authentication), typeof(PRIRONOR.VersionedXml.IXmlSchemaProvider)
            })
            {
                WpfTypeScan.PassWpfTypesBy(installed.Assembly);
            }

            // A direct technician: Mono's WCF cannot build 008's BasicHttpsBinding from configuration (its
            // BasicHttpsSecurityElement defaults to a mode the enum lacks), so the https path stays untested.
            var container = IocContainer.InitializeContainer(true);
            Assert.Equal(new[] { typeof(IBaseSearchViewModel) }, MonoWpfFacility.PassedBy);

            // What MainWindowViewModel, its tabs (MyWork, service library, devices) and the startup resolve.
            var services = new[]
            {
                typeof(ICurrentArmService), typeof(IEasyGenService), typeof(IBrowserControl), typeof(ICustomPackageRunner),
                typeof(IIBaseRemovalService), typeof(IIBaseSearchModelService), typeof(ILogger), typeof(IFileDistributionService),
                typeof(IServiceDocumentQueueWriter), typeof(IServiceEventsManager), typeof(IDocumentPreviewGeneratorFactory),
                typeof(BELDAVIK.Devices.Service.IDeviceService), typeof(IThreadSyncHelper), typeof(ICertPrintoutDefinitionsReader),
                typeof(DSMServiceDocuments.DocumentGeneration.IStiPathsProvider), typeof(BELDAVIK.Printout.IStiPathsProvider),
                typeof(IDocumentDataPreparationService) // its DocGenFixService is loaded by name from DocGenerator.Core.dll
            };
            var unresolved = services.Where(s => !Resolves(() => container.Resolve(s))).Select(s => s.FullName).ToList();
            Assert.True(unresolved.Count == 0, string.Join("\n", unresolved));

            // The business processes the views call through DSMUtilities.Proxy (the registries).
            var processes = new[]
            {
                typeof(IAssignmentProcess), typeof(ICountryProcess), typeof(IDeviceProcess), typeof(IExtendedSessionProcess),
                typeof(IFD_FileProcess), typeof(IServiceDocumentQueueProcess), typeof(IServiceToolProcess), typeof(IStateProvinceProcess),
                typeof(ICustomerProcess), typeof(IActivityLogProcess), typeof(ISparePartsOrderProcess)
            };
            unresolved = processes.Where(p => !Resolves(() => VALTEMEX.Core.Container.Current.Resolve(p))).Select(p => p.FullName).ToList();
            Assert.True(unresolved.Count == 0, string.Join("\n", unresolved));

            // The WCF clients go to the configured server (DirectServerAddress, http, for a direct technician).
            var client = (IClientChannel)container.Resolve(typeof(IFileDistributionService));
            Assert.Equal("http://127.0.0.1/DSMService2/Services/FileDistributionService.svc", client.RemoteAddress.Uri.ToString());
        }

        private static bool Resolves(Func<object> resolve)
        {
            try
            {
                return resolve() != null;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

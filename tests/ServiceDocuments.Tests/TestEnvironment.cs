/*
 * Holds the static setup shared by every test class, which runs once when any member is first
 * touched. It points the configuration at a fresh temporary install directory and registers
 * business-process fakes in Container.Current. It registers service fakes and
 * DocumentTransferInstaller in a Windsor container and makes that container the ServiceLocator
 * provider. The fakes record into SavedDocumentTypes and SavedQueueEntries and read
 * QueueToTransfer, which lets tests steer them and check their results. The assembly attribute
 * turns off parallel runs, because all tests share this state and these files.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using Castle.Core.Logging;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using ClientUtilities;
using CommonServiceLocator;
using CommonServiceLocator.WindsorAdapter;
using DSMServiceDocuments.CastleWindsorInstallers;
using DSMServiceDocuments.Configuration;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using Xunit;
using Utilities = DSMUtilities.Utilities;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ServiceDocuments.Tests
{
    /// <summary>
    /// One DSM install folder for the whole run (the service document folders are static fields): the
    /// settings point the code at it. The business processes the code calls through its proxies are
    /// fakes in the VALTEMEX container; the services it resolves come from a Windsor container with
    /// 009's own installer, as DSM's IocContainer sets it up.
    /// </summary>
    internal static class TestEnvironment
    {
        /// <summary>
        /// Used as the UserName setting and as the user file name, and expected back in the
        /// X-TechnicianId upload header.
        /// </summary>
        public const string TechnicianId = "LL1234";

        /// <summary>
        /// A new GUID in "N" format (32 hex digits, no hyphens) gives each run its own folder.
        /// </summary>
        public static readonly string InstallDirectory = Path.Combine(Path.GetTempPath(), "servicedocuments-tests-" + Guid.NewGuid().ToString("N"));

        public static readonly List<IServiceDocumentType> SavedDocumentTypes = new List<IServiceDocumentType>();

        public static readonly List<IServiceDocumentQueue> SavedQueueEntries = new List<IServiceDocumentQueue>();

        /// <summary>
        /// Not readonly, so tests can replace it. The queue fake reads the field on every call, so
        /// a replacement takes effect immediately.
        /// </summary>
        public static List<IServiceDocumentQueue> QueueToTransfer = new List<IServiceDocumentQueue>();

        /// <summary>
        /// The gateway the upload test listens on; the upload service reads it once, when first resolved.
        /// </summary>
        public static readonly Uri GatewayAddress = new Uri($"http://127.0.0.1:{FreePort()}/gateway/");

        public static readonly WindsorContainer Windsor = new WindsorContainer();

        static TestEnvironment()
        {
            // Must come first, since the folder paths the code computes are built from
            // DsmInstallDirectory.
            Utilities.ConfigurationData = new DsmConfigurationData(new NameValueCollection
            {
                { "DsmInstallDirectory", InstallDirectory },
                { "UserName", TechnicianId }
            });
            Directory.CreateDirectory(InstallDirectory);

            Container.Current.RegisterInstance(Fake.Of<IServiceDocumentTypeProcess>(call =>
            {
                switch (call.Method.Name)
                {
                    case nameof(IServiceDocumentTypeProcess.GetAllServiceDocumentTypes):
                        // Returns a copy, so a caller enumerating the result is not affected by
                        // later saves.
                        return new List<IServiceDocumentType>(SavedDocumentTypes);
                    case nameof(IServiceDocumentTypeProcess.InitializeServiceDocumentType):
                        return Fake.Of<IServiceDocumentType>();
                    case nameof(IServiceDocumentTypeProcess.AddUpdateServiceDocumentType):
                        // Every saved type is appended and answered with the id 1.
                        SavedDocumentTypes.Add((IServiceDocumentType)call.Arguments[0]);
                        return 1L;
                }
                return null;
            }));
            Container.Current.RegisterInstance(Fake.Of<IServiceDocumentQueueProcess>(call =>
            {
                switch (call.Method.Name)
                {
                    case nameof(IServiceDocumentQueueProcess.GetServiceDocumentQueuesToTransfer):
                        // Returns the list object itself, not a copy.
                        return QueueToTransfer;
                    case nameof(IServiceDocumentQueueProcess.SaveServiceDocumentQueue):
                        // Saved entries are recorded, and the call then returns null.
                        SavedQueueEntries.Add((IServiceDocumentQueue)call.Arguments[0]);
                        break;
                }
                return null;
            }));
            Container.Current.RegisterInstance(Fake.Of<IActivityLogProcess>(call =>
                call.Method.Name == nameof(IActivityLogProcess.InitializeActivityLog) ? Fake.Of<IActivityLog>() : null));
            Container.Current.RegisterInstance(Fake.Of<IServiceToolProcess>(call =>
                call.Method.Name == nameof(IServiceToolProcess.GetServiceToolByName) ? Fake.Of<IServiceTool>(null, ("Name", call.Arguments[0])) : null));

            // The upload address provider answers GatewayAddress to every call, and the device
            // data access fake answers the one-element array "IO-1" to every call, which the
            // EasyGen manifest test expects.
            Windsor.Register(
                Component.For<ILogger>().Instance(NullLogger.Instance),
                Component.For<DSMApplication.Service.ICurrentArmService>().Instance(Fake.Of<DSMApplication.Service.ICurrentArmService>()),
                Component.For<DSMServiceDocuments.DocumentTransfer.IDocumentUploadAddressProvider>()
                    .Instance(Fake.Of<DSMServiceDocuments.DocumentTransfer.IDocumentUploadAddressProvider>(call => GatewayAddress)),
                Component.For<PRIRONOR.Certificates.Metadata.ICertificateMetadataReader>()
                    .Instance(Fake.Of<PRIRONOR.Certificates.Metadata.ICertificateMetadataReader>()),
                Component.For<DSMApplication.Service.V1.DataAccess.IDeviceDataAccessService>()
                    .Instance(Fake.Of<DSMApplication.Service.V1.DataAccess.IDeviceDataAccessService>(call => new[] { "IO-1" })));
            Windsor.Install(new DocumentTransferInstaller());
            // From here on, ServiceLocator lookups are resolved by the Windsor container above.
            ServiceLocator.SetLocatorProvider(() => new WindsorServiceLocator(Windsor));
        }

        /// <summary>
        /// Runs the static setup (once) before a test touches the code.
        /// </summary>
        public static void Ensure()
        {
        }

        /// <summary>
        /// Creates the config folder on every read, so callers can write into it straight away.
        /// </summary>
        public static string ServiceDocumentsFolder => Ensure(ServiceDocumentsCommonConstants.ServicedocConfigFolderPath);

        private static int FreePort()
        {
            // Port 0 lets the operating system choose a free loopback port. The listener is
            // stopped at once, leaving only the number behind.
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Directory.CreateDirectory does nothing for a folder that already exists.
        /// </summary>
        private static string Ensure(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }
    }
}

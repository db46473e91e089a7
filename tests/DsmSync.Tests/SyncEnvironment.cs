using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using Castle.Windsor.Installer;
using ClientUtilities;
using CommonServiceLocator.WindsorAdapter;
using DSMSync;
using Microsoft.Practices.ServiceLocation;
using Tests.Shared;

namespace DsmSync.Tests
{
    /// <summary>
    /// A gateway on 127.0.0.1 that the test answers itself, and the container as DSM fills it from
    /// the DSMSync installers, with the gateway address pointing at that listener.
    /// </summary>
    internal sealed class Gateway : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Func<HttpListenerRequest, byte[], (int status, byte[] body, NameValueCollection headers)> _answer;

        public Gateway(Func<HttpListenerRequest, byte[], (int status, byte[] body, NameValueCollection headers)> answer)
        {
            _answer = answer;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Address = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(Address);
            _listener.Start();
            Task.Run(Serve);
        }

        public string Address { get; }

        public string LastPath { get; private set; }

        public string LastMethod { get; private set; }

        public byte[] LastBody { get; private set; }

        public string LastCorrelationId { get; private set; }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                using (var memory = new MemoryStream())
                {
                    context.Request.InputStream.CopyTo(memory);
                    LastBody = memory.ToArray();
                }
                LastPath = context.Request.Url.PathAndQuery;
                LastMethod = context.Request.HttpMethod;
                LastCorrelationId = context.Request.Headers["X-Correlation-Id"];
                var (status, body, headers) = _answer(context.Request, LastBody);
                context.Response.StatusCode = status;
                if (headers != null)
                {
                    foreach (string key in headers)
                    {
                        context.Response.Headers[key] = headers[key];
                    }
                }
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Stop();
            _listener.Close();
        }
    }

    internal static class SyncContainer
    {
        private static readonly string InstallDirectory = Path.Combine(Path.GetTempPath(), "dsmsync-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The settings DSM reads point at the gateway; the container holds a logger and what the
        /// DSMSync installers register (as DSM's IocContainer installs them).
        /// </summary>
        public static IWindsorContainer Create(string gatewayAddress)
        {
            // The processes' messages are DSM's translations, read from the user files' DSM/Translations
            // (off Windows the user files are in the install folder).
            Directory.CreateDirectory(Path.Combine(InstallDirectory, "DSM", "Translations"));
            File.WriteAllText(Path.Combine(InstallDirectory, "DSM", "Translations", "ENU-Translations.dat"), "SYNC_DOWNLOAD=Download");
            DSMUtilities.Utilities.ConfigurationData = new DsmConfigurationData(new NameValueCollection
            {
                { "GatewayServiceAddress", gatewayAddress },
                { "DmzGatewayServiceAddress", gatewayAddress },
                { "UserName", "tech1" },
                { "DsmInstallDirectory", InstallDirectory }
            });
            // Mono has no WPF: the first look at DSMSync's types fails on the monitor view model
            // (a WPF view model); once Mono has met it, the installer scan passes it by.
            WpfTypeScan.PassWpfTypesBy(typeof(MainController).Assembly);

            var container = new WindsorContainer();
            container.Register(Component.For<ILogger>().Instance(NullLogger.Instance));
            container.Install(FromAssembly.Containing<MainController>());
            ServiceLocator.SetLocatorProvider(() => new WindsorServiceLocator(container));
            return container;
        }

        /// <summary>
        /// The technician's rights file (DRM) in DSM's config folder, encrypted as DSM keeps it.
        /// </summary>
        public static void WriteUserDrm(string userDetailsXml)
        {
            var path = Path.Combine(DSMUtilities.StaticUtilities.LocalUserAppDataConfigPath, "TECH1.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, VALTEMEX.Core.Encryption.Encrypt("<DRM><UserDetails>" + userDetailsXml + "</UserDetails><ApplicationSettings><Application Name=\"DSM\"><ConfigurationSettings><ServiceProviders><ServiceProvider><ServiceProviderID>SP1</ServiceProviderID><ServiceTerritory>T1</ServiceTerritory></ServiceProvider></ServiceProviders></ConfigurationSettings></Application></ApplicationSettings></DRM>"));
        }

        private static bool _localStoreRegistered;

        /// <summary>
        /// The local store's business and data layers as DSM's IocContainer registers them (no
        /// database is opened until a process runs).
        /// </summary>
        public static void RegisterLocalStore()
        {
            if (_localStoreRegistered)
            {
                return;
            }

            DSMUtilities.Proxy.Current.Register<VALTEMEX.Core.Registry.CoreRegistry>();
            DSMUtilities.Proxy.Current.Register<VALTEMEX.Data.Core.Registry.DataCoreRegistry>();
            DSMUtilities.Proxy.Current.Register<VALTEMEX.Client.BELDAVIK.Business.Registry.BeldavikBusinessRegistry>();
            DSMUtilities.Proxy.Current.Register<VALTEMEX.Client.BELDAVIK.Data.Registry.DsmDataRegistry>();
            _localStoreRegistered = true;
        }
    }
}

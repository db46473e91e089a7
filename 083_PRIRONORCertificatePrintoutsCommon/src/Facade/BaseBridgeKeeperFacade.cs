using System;
using System.Collections.Generic;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Reflection;
using Castle.Core.Logging;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using Castle.Windsor.Installer;
using PRIRONOR.CertificatePrintouts.Common.CastleWindsor;

namespace PRIRONOR.CertificatePrintouts.Common.Facade
{
    /// <summary>
    /// Base of the facades a bridge broker creates in a package's own app domain. It holds the
    /// package's container and is called from the host domain by reference.
    /// </summary>
    public abstract class BaseBridgeKeeperFacade : MarshalByRefObject, IDisposable
    {
        private static readonly string[] FontExtensions = { ".ttf", ".otf" };
        private PrivateFontCollection _fonts;
        private bool _disposed;

        /// <param name="packageRootAssemblyPath">The package's entry assembly.</param>
        /// <param name="assembliesToLoad">Further assemblies whose installers join the package's container.</param>
        protected BaseBridgeKeeperFacade(string packageRootAssemblyPath, string[] assembliesToLoad)
        {
            if (string.IsNullOrEmpty(packageRootAssemblyPath)) throw new ArgumentNullException(nameof(packageRootAssemblyPath));

            PackageRootAssemblyPath = packageRootAssemblyPath;
            AssembliesToLoad = assembliesToLoad ?? Array.Empty<string>();

            // Assemblies asked for by name (the bridge, their references) are looked up beside
            // the facade and in the package folder, which this domain's probing does not cover.
            AppDomain.CurrentDomain.AssemblyResolve += ResolveFromKnownFolders;
        }

        public string PackageRootAssemblyPath { get; }

        public string PackageFolderPath => Path.GetDirectoryName(Path.GetFullPath(PackageRootAssemblyPath));

        public string[] AssembliesToLoad { get; }

        protected ILogger Logger { get; set; } = NullLogger.Instance;

        protected IWindsorContainer Container { get; set; }

        /// <summary>
        /// Registers services given by the host (each under its class and interfaces), unless the
        /// package registered its own.
        /// </summary>
        public void RegisterAdditionalServices(object[] services)
        {
            if (Container == null) throw new InvalidOperationException("The bridge is not initialized");

            foreach (var service in services ?? Array.Empty<object>())
            {
                if (service == null) continue;
                var type = service.GetType();
                Container.Register(Component.For(new[] { type }.Concat(type.GetInterfaces()))
                    .Instance(service)
                    .Named(type.FullName + "#" + Guid.NewGuid())
                    .IsFallback());
            }
        }

        /// <summary>
        /// Loads the additional assemblies and runs their installers.
        /// </summary>
        protected void RegisterAdditionalAssemblies()
        {
            foreach (var path in AssembliesToLoad.Where(x => !string.IsNullOrEmpty(x)))
            {
                var fullPath = Path.IsPathRooted(path) ? path : Path.Combine(PackageFolderPath, path);
                Logger.Debug($"BaseBridgeKeeperFacade :: Loading additional assembly {fullPath}");
                Container.Install(FromAssembly.Instance(Assembly.LoadFrom(fullPath), OrderedInstallersFactory.Instance));
            }
        }

        /// <summary>
        /// Makes the fonts shipped in the package folder (and its subfolders) known to this domain.
        /// </summary>
        protected void RegisterFonts()
        {
            var fontFiles = Directory.GetFiles(PackageFolderPath, "*", SearchOption.AllDirectories)
                .Where(x => FontExtensions.Contains(Path.GetExtension(x), StringComparer.OrdinalIgnoreCase))
                .ToArray();
            if (fontFiles.Length == 0)
                return;

            _fonts = _fonts ?? new PrivateFontCollection();
            foreach (var fontFile in fontFiles)
            {
                Logger.Debug($"BaseBridgeKeeperFacade :: Registering font {fontFile}");
                _fonts.AddFontFile(fontFile);
            }
        }

        private Assembly ResolveFromKnownFolders(object sender, ResolveEventArgs args)
        {
            var name = new AssemblyName(args.Name).Name;
            var folders = new[] { Path.GetDirectoryName(GetType().Assembly.Location), Path.GetDirectoryName(typeof(BaseBridgeKeeperFacade).Assembly.Location), PackageFolderPath };
            foreach (var folder in folders.Where(x => !string.IsNullOrEmpty(x)).Distinct())
            {
                foreach (var extension in new[] { ".dll", ".exe" })
                {
                    var candidate = Path.Combine(folder, name + extension);
                    if (File.Exists(candidate))
                        return Assembly.LoadFrom(candidate);
                }
            }

            return null;
        }

        /// <summary>
        /// The facade lives until the broker disposes it or unloads the domain.
        /// </summary>
        public override object InitializeLifetimeService() => null;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed || !disposing)
                return;

            _disposed = true;
            AppDomain.CurrentDomain.AssemblyResolve -= ResolveFromKnownFolders;
            Container?.Dispose();
            Container = null;
            _fonts?.Dispose();
            _fonts = null;
        }
    }
}

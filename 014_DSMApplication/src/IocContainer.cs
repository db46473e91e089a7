/*
 * Builds and owns the application's single Windsor container and hosts the configured WCF services
 * on top of it. InitializeContainer creates the instance and rebuilds it when the
 * direct-technician flag changes. The constructor registers core components, runs assembly
 * installers, adds printout components only where no module supplied them, registers the proxy
 * registries, sets the service locator and then loads printout definitions. StartUpServices needs
 * ContainerInstance to be set first and records every host it opens in a shared static list that
 * StopServices closes.
 */
#region Using Directives

using Castle.Core.Logging;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using Castle.Windsor.Configuration.Interpreters;
using CommonServiceLocator.WindsorAdapter;
using BELDAVIK.Devices.Service;
using BELDAVIK.EVNOVIK.Features.CheckSum;
using BELDAVIK.EVNOVIK.Features.IBaseRemoval;
using BELDAVIK.EVNOVIK.Features.IBaseSearch.Domain;
using BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels.Impl;
using BELDAVIK.Utilities.Registry;
using BELDAVIK.Utilities.Windsor;
using BELDAVIK.WPF.Core.Thread;
using DSMApplication.Custom;
using DSMApplication.Service.Installers;
using DSMApplication.Service.Utilities;
using DSMApplication.Service.V1;
using DSMApplication.Service.V1.Contract;
using DSMApplication.Utility.BrowserControl;
using DSMServiceDocuments.CastleWindsorInstallers;
using DSMSync;
using VALTEMEX.Client.BELDAVIK.Business.Registry;
using VALTEMEX.Client.BELDAVIK.Data.Registry;
using VALTEMEX.Core.Registry;
using VALTEMEX.Data.Core.Registry;
using VALTEMEX.Service.Proxy.Registry;
using PRIRONOR.CertificatePrintouts.MetaInfo;
using PRIRONOR.CertificatePrintouts.MetaInfo.Windsor;
using PRIRONOR.CastleWindsor.Extensions.Config;
using PRIRONOR.ValueMap.Windsor;
using PRIRONOR.VersionedXml;
using ServiceLocator = Microsoft.Practices.ServiceLocation.ServiceLocator;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels;
using DSMApplication.View;
using VALTEMEX.Server.DSM.Service.Contracts;
using BELDAVIK.Utilities;

#endregion

namespace DSMApplication
{
  public class IocContainer : IDisposable, IIocContainer
  {
    #region Data Members

    /// <summary>
    /// Static so that hosts opened by one StartUpServices call can be closed by the next call or by
    /// StopServices, regardless of container instance.
    /// </summary>
    private static readonly List<ServiceHost> _hosts = new List<ServiceHost>();
    private readonly WindsorContainer _container;
    /// <summary>
    /// Set only in the constructor; InitializedForDirectTechnician exposes it so
    /// InitializeContainer can tell whether a rebuild is needed.
    /// </summary>
    private readonly Boolean _isDirectTechnician;

    #endregion

    #region Constructor

    /// <summary>
    /// For each configured service this builds the address from its name and version, creates a
    /// host over ContainerInstance, adds one endpoint chosen by binding type, publishes metadata at
    /// the same address and opens the host.
    /// </summary>
    public static void StartUpServices()
    {
      StopServices();

      foreach (var serviceItem in DSMApplication.Service.Utilities.ServiceAccess.ServicesToStart)
      {
        var uri = new Uri(DSMApplication.Service.Utilities.ServiceAccess.GetServiceUri(serviceItem.Name, serviceItem.Version));
        var serviceHost = new IocServiceHost(ContainerInstance, serviceItem.ServiceType);

        // A binding type other than Basic or Web gets no endpoint from this switch, though the
        // host is still added to the list and opened.
        switch (serviceItem.BindingType)
        {
          case DSMApplication.Service.Utilities.ServiceAccess.BindingType.Basic:
            // Int32.MaxValue sizes and reader quotas lift WCF's default message and XML limits so
            // large payloads are accepted; ReceiveTimeout is one second (0 h, 0 min, 1 s).
            var binding = new BasicHttpBinding
            {
              ReceiveTimeout = new TimeSpan(0, 0, 1),
              MaxBufferPoolSize = Int32.MaxValue,
              MaxBufferSize = Int32.MaxValue,
              MaxReceivedMessageSize = Int32.MaxValue,
              ReaderQuotas = new System.Xml.XmlDictionaryReaderQuotas
              {
                MaxStringContentLength = Int32.MaxValue,
                MaxDepth = Int32.MaxValue,
                MaxArrayLength = Int32.MaxValue,
                MaxBytesPerRead = Int32.MaxValue,
                MaxNameTableCharCount = Int32.MaxValue
              }
            };

            serviceHost.AddServiceEndpoint(serviceItem.ServiceInterface, binding, uri);
            break;
          case DSMApplication.Service.Utilities.ServiceAccess.BindingType.Web:

            // Web endpoints get WebHttpBehavior for HTTP-style dispatch and EnableCORSBehavior
            // alongside it.
            var webBinding = new WebHttpBinding
            {
              MaxReceivedMessageSize = int.MaxValue,
              MaxBufferPoolSize = int.MaxValue,
              MaxBufferSize = int.MaxValue
            };

            var webSerivceEndPoint = serviceHost.AddServiceEndpoint(serviceItem.ServiceInterface, webBinding, uri);

            webSerivceEndPoint.Behaviors.Add(new WebHttpBehavior());
            webSerivceEndPoint.Behaviors.Add(new EnableCORSBehavior());
            break;
        }

        _hosts.Add(serviceHost);
        // Serves WSDL over HTTP GET at the endpoint's own address, exporting policy in WS-Policy
        // 1.5 form.
        var smb = new ServiceMetadataBehavior
        {
          HttpGetEnabled = true,
          HttpGetUrl = new Uri(uri.AbsoluteUri),
          MetadataExporter = {PolicyVersion = PolicyVersion.Policy15 }
        };

        serviceHost.Description.Behaviors.Add(smb);
        serviceHost.Open();
      }
    }

    /// <summary>
    /// Closes and then disposes each host currently in the list.
    /// </summary>
    public static void StopServices()
    {
      if (_hosts != null)
      {
        foreach (var host in _hosts)
        {
          host.Close();
          ((IDisposable)host).Dispose();
        }
      }
    }

    /// <summary>
    /// Example: with no container, a call with true builds one. If the container was built with
    /// true and the call passes false, the old one is disposed, which clears ContainerInstance and
    /// the initialized flag, so the second check builds a new one. Passing the same flag again
    /// returns the existing instance.
    /// </summary>
    public static IocContainer InitializeContainer(bool isDirectTechnician)
    {
      if (IsContainerInitialized && isDirectTechnician != InitializedForDirectTechnician) ContainerInstance.Dispose();
      if (!IsContainerInitialized || isDirectTechnician != InitializedForDirectTechnician) ContainerInstance = new IocContainer(isDirectTechnician);
      return ContainerInstance;
    }

    /// <summary>
    /// Ensures the common printout folder exists and loads definitions from it. On failure it tries
    /// to log through the container's ILogger, ignores any logging error and rethrows the original
    /// exception. The reader is released in every case.
    /// </summary>
    private void InitializePrintoutDefinitions()
    {
      var printoutDefinitionsReader = _container.Resolve<ICertPrintoutDefinitionsReader>();

      var stiPathsProvider = _container.Resolve<DSMServiceDocuments.DocumentGeneration.IStiPathsProvider>();

      try
      {
        if (!System.IO.Directory.Exists(stiPathsProvider.CommonPrintoutDefintionFolder))
        {
          System.IO.Directory.CreateDirectory(stiPathsProvider.CommonPrintoutDefintionFolder);
        }
        printoutDefinitionsReader.LoadDefinitions(stiPathsProvider.CommonPrintoutDefintionFolder, true, true);
      }
      catch (Exception ex)
      {
        try
        {
          // This is failing prior to IOC initialization so we're unable to log it.
          _container.Resolve<ILogger>().Error("Error loading printout definitions: " + ex.Message, ex);
        }
        catch
        {
        }
        // Rethrowing makes the constructor fail, so IsContainerInitialized is never set for this
        // instance.
        throw;
      }
      finally
      {
        _container.Release(printoutDefinitionsReader);
      }
    }

    /// <summary>
    /// The order matters. WCF contract mappings and the self-registration come first, then the
    /// facility, the sub-resolver and the installers. Module installers run before the printout
    /// checks, and the service locator is set before definitions are loaded. The initialized flag
    /// is set last.
    /// </summary>
    private IocContainer(bool isDirectTechnician)
    {
      _isDirectTechnician = isDirectTechnician;
      
      // Initialize the container.
      _container = new WindsorContainer(new XmlInterpreter());

      //static add custom wcf services and interface mappings found in the Service.Contracts.xml
        WcfServicesInstaller.Install(_container, isDirectTechnician);

      // Register services.
      _container.Register(Component.For<IWindsorContainer>().Instance(_container));

      _container.Register(
          Component.For<IDeviceService>().ImplementedBy<BELDAVIK.Devices.Service.DeviceService>().LifestyleSingleton()
        );

      _container.Register(Component.For<IThreadSyncHelper>().ImplementedBy<ThreadSyncHelper>().LifestyleSingleton());

      // Install facilities.
      if (!_container.Kernel.GetFacilities().Any(x => x is TypedFactoryFacility))
      {
        // The guard covers a facility already added during installation, because Windsor rejects a
        // second facility of the same type.
        _container.AddFacility<TypedFactoryFacility>();
      }

      // Add a sub-resolver so that collections of components can be injected into other components.
      _container.Kernel.Resolver.AddSubResolver(new Castle.MicroKernel.Resolvers.SpecializedResolvers.CollectionResolver(_container.Kernel, true));

      // Runs the installers in the assembly containing ArmService after EnableTypeMapping has been
      // applied to the container.
      _container.EnableTypeMapping().Install(
        Castle.Windsor.Installer.FromAssembly.Containing<ArmService>()
      );

      // Install services.
      _container.Install(
        Castle.Windsor.Installer.FromAssembly.Containing<UtilitiesRootInstaller>()
      );

      // Register factories
      _container.Register(
          Component.For<ICustomerServiceFactory>().AsFactory(),
          Component.For<BELDAVIK.EVNOVIK.Features.IBaseRemoval.IIBaseRemovalService>().ImplementedBy<IBaseRemovalService>().LifestyleSingleton(),
          Component.For<IChecksumService, ChecksumService>(),
          Component.For<ICustomerDownloadService>().ImplementedBy<CustomerDownloadService>().LifestyleSingleton(),
          Component.For<IBrowserControl>().ImplementedBy<BrowserControl>().LifestyleSingleton(),
          Component.For<IIBaseQueryCustomerAssignment>().ImplementedBy<WcfIBaseQueryCustomerAssignment>().LifestyleTransient(),
          Component.For<IEasyGenService>().Instance(EasyGenService.Instance).LifestyleSingleton(),
          Component.For<ICustomPackageRunner>().ImplementedBy<CustomPackageRunner>().LifestyleSingleton(),
          Classes.FromThisAssembly().BasedOn<ICustomPackage>().WithServiceBase().LifestyleSingleton()
      );

  
      // Runs before the HasComponent checks below, so anything a module registers for those
      // services takes precedence over the defaults.
      InstallModules();

      // The printout metadata (ICertPrintoutDefinitionsReader, loaded below) and the Printly service that
      // 009's generators use: installed here unless one of the modules above has done it. Printly finds its
      // packages through 030's IStiPathsProvider, which DSM.exe implements (004's StiPathsProvider).
      if (!_container.Kernel.HasComponent(typeof(ICertPrintoutDefinitionsReader)))
      {
        _container.InstallPrintoutsMetaData();
      }
      if (!_container.Kernel.HasComponent(typeof(BELDAVIK.Printout.IStiPathsProvider)))
      {
        _container.Register(Component.For<BELDAVIK.Printout.IStiPathsProvider>().ImplementedBy<DSMApplication.Utility.StiPathsProvider>().LifestyleSingleton());
      }
      // The Printly config is bound from application settings, and the config and service are
      // registered together only when no module has registered IPrintlyService.
      if (!_container.Kernel.HasComponent(typeof(BELDAVIK.Printout.Printly.IPrintlyService)))
      {
        _container.Register(
          Component.For<BELDAVIK.Printout.Printly.IPrintlyConfig>().FromAppSettings(),
          Component.For<BELDAVIK.Printout.Printly.IPrintlyService>().ImplementedBy<BELDAVIK.Printout.Printly.PrintlyService>());
      }

      RegistryInitialization();

      // Register the container as the service locator provider.
      ServiceLocator.SetLocatorProvider(() => new WindsorServiceLocator(_container));

      // Must follow every registration and the locator setup, because it resolves the definitions
      // reader, the paths provider and, on error, ILogger.
      InitializePrintoutDefinitions();

      // Reached only if every step above succeeded.
      IsContainerInitialized = true;
    }


    /// <summary>
    /// Registers six registry types, in the order listed, with DSMUtilities.Proxy.Current.
    /// </summary>
    private void RegistryInitialization()
    {
      DSMUtilities.Proxy.Current.Register<VALTEMEX.Core.Registry.CoreRegistry>();
      DSMUtilities.Proxy.Current.Register<VALTEMEX.Data.Core.Registry.DataCoreRegistry>();
      DSMUtilities.Proxy.Current.Register<VALTEMEX.Service.Proxy.Registry.ServiceProxyRegistry>();
      DSMUtilities.Proxy.Current.Register<VALTEMEX.Client.BELDAVIK.Business.Registry.BeldavikBusinessRegistry>();
      DSMUtilities.Proxy.Current.Register<VALTEMEX.Client.BELDAVIK.Data.Registry.DsmDataRegistry>();
      DSMUtilities.Proxy.Current.Register<BELDAVIK.Utilities.Registry.UtilitiesRegistry>();
    }

    /// <summary>
    /// Installs all installers required for the normal operation of the system
    /// </summary>
    private void InstallModules()
    {
      // Install all local installers.
      _container.Install(
          Castle.Windsor.Installer.FromAssembly.This()
      );

      _container.Install(Castle.Windsor.Installer.FromAssembly.Containing<BELDAVIK.EVNOVIK.EVNOVIKViewList>());
      _container.Install(Castle.Windsor.Installer.FromAssembly.Containing<PrintoutGenerationInstaller>());
      
      _container.Install(Castle.Windsor.Installer.FromAssembly.Containing<MainController>());

      _container.Install(Castle.Windsor.Installer.FromAssembly.Containing<AdditionalServiceInstaller>());

      _container.Install(Castle.Windsor.Installer.FromAssembly.Containing<DSMUtilities.Authentication>());

      _container.Install(Castle.Windsor.Installer.FromAssembly.Containing<PRIRONOR.VersionedXml.IXmlSchemaProvider>());
    
    }

    #endregion

    #region Members

    /// <summary>
    /// Null before the first InitializeContainer call and again after Dispose.
    /// </summary>
    public static IocContainer ContainerInstance { get; private set; }
    /// <summary>
    /// Null when there is no instance; comparing it with a bool in InitializeContainer then counts
    /// as a mismatch.
    /// </summary>
    public static Boolean? InitializedForDirectTechnician => ContainerInstance?._isDirectTechnician;
    /// <summary>
    /// True only after a constructor has finished, and reset to false by Dispose.
    /// </summary>
    public static Boolean IsContainerInitialized { get; private set; }

    /// <summary>
    /// Runs while the container is still alive, because it resolves the package runner before
    /// disposal.
    /// </summary>
    private void CustomServicesDispose()
    {
      _container.Resolve<ICustomPackageRunner>().Detach();
    }

    #endregion


    #region IDisposable Implementation

    /// <summary>
    /// IWindsorContainer is registered as this same container instance, so the resolve returns
    /// _container and it is disposed through both calls. Clearing the static state afterwards makes
    /// the next InitializeContainer build a fresh container.
    /// </summary>
    public void Dispose()
    {
      CustomServicesDispose();

      _container.Resolve<IWindsorContainer>()?.Dispose();
      _container.Dispose();

      IsContainerInitialized = false;
      ContainerInstance = null;
    }

    #endregion

    #region IIocContainer Implementation

    /// <summary>
    /// Checks the kernel's registrations without creating an instance.
    /// </summary>
    public bool Contains(Type serviceType)
    {
      return _container.Kernel.HasComponent(serviceType);
    }

    public System.Object Resolve(Type serviceType)
    {
      return _container.Resolve(serviceType);
    }

    public T Resolve<T>()
    {
      return _container.Resolve<T>();
    }

    /// <summary>
    /// Pairs with Resolve so that Windsor can drop its tracking of the instance and dispose it
    /// where its lifestyle requires.
    /// </summary>
    public void Release(object instance)
    {
      _container.Release(instance);
    }

    #endregion
  }
}

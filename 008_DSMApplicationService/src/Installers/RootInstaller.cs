/*
 * Installs server-side validation token management and the LARS direct connect client into the
 * container, then registers the implementation behind each application service interface. Most
 * services are transient. AssignmentsService and DirectConnectProxyService are the two singletons,
 * so a single instance of each is shared by every consumer of the container.
 */
namespace DSMApplication.Service.Installers
{
    using System.Diagnostics;
    using Castle.Core;
    using Castle.MicroKernel.Registration;
    using Castle.MicroKernel.SubSystems.Configuration;
    using Castle.Windsor;
    using PRIRONOR.CastleWindsor.Extensions;
    using PRIRONOR.LARS.Contracts.Clients.Config;
    using PRIRONOR.LARS.Contracts.Windsor;
    using PRIRONOR.TD.Contracts.Counters;
    using PRIRONOR.TD.Contracts.Counters.Logging;
    using PRIRONOR.TD.Contracts.Assignments;
    using PRIRONOR.TD.Contracts.DirectConnectProxy;
    using PRIRONOR.TD.Contracts.Tokens;
    using PRIRONOR.TD.Contracts.Windsor;
    using PRIRONOR.TD.Contracts.Devices;
    using PRIRONOR.TD.Contracts.EventLog;
    using PRIRONOR.TD.Contracts.Printing;
    using DSMApplication.Service.V1;
    using DSMApplication.Service.V1.DirectConnect;
    using Assignment = DSMApplication.Service.V1.Assignments;
    using EventLog = DSMApplication.Service.V1.EventLog;
    using DSMApplication.Service.V1.Contract;
    using DSMApplication.Service.V1.DocumentRepo;
    using PRIRONOR.TD.Contracts.Documents;
    using MediatR;

    /// <summary>
    /// The Root installer for Direct.
    /// </summary>
    public class RootInstaller : SafeWindsorInstaller
    {
        /// <summary>
        /// Implements the installation logic of this installer.
        /// Do not call directly, except installer internals.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="store"></param>
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            // The client configuration is created with its parameterless constructor and carries
            // no settings from this installer; anything it needs comes from the configuration type
            // itself.
            LarsDirectConnectClientConfig directConnectConfig = new LarsDirectConnectClientConfig();
            // Both extension calls return the container, so the chain applies token management and
            // then the direct connect client to the same container before the services below are
            // registered.
            container
                .InstallServerValidationTokensManagement()
                .InstallLarsDirectConnectClient(directConnectConfig);

            #region Services
            // ArmService is registered once under two service interfaces, IArmService and
            // ICurrentArmService, so either interface resolves the same implementation. Because it
            // is transient, each resolution still creates a separate instance. Counter, assignment
            // and event log implementations are reached through namespace prefixes and aliases
            // because several namespaces define types with these names.
            container.Register(
                Component
                    .For<IArmService, ICurrentArmService>()
                    .ImplementedBy<ArmService>()
                    .LifestyleTransient(),
                Component
                    .For<IMessageService>()
                    .ImplementedBy<MessageService>()
                    .LifestyleTransient(),
                Component
                    .For<IPsdFileService>()
                    .ImplementedBy<PsdFileService>()
                    .LifestyleTransient(),
                Component
                    .For<ICounterService>()
                    .ImplementedBy<V1.Counter.CounterService>()
                    .LifestyleTransient(),
                Component
                    .For<ICounterLoggingService>()
                    .ImplementedBy<V1.Counter.CounterLoggingService>()
                    .LifestyleTransient(),
                Component
                    .For<IAssignmentsService>()
                    .ImplementedBy<Assignment.Impl.AssignmentsService>()
                    .LifestyleSingleton(),
                Component
                    .For<IDeviceService>()
                    .ImplementedBy<DeviceService>()
                    .LifestyleTransient(),
                Component
                    .For<IEventLogService>()
                    .ImplementedBy<EventLog.Impl.EventLogService>()
                    .LifestyleTransient(),
                Component
                    .For<IUtilitiesService>()
                    .ImplementedBy<UtilitiesService>()
                    .LifestyleTransient(),
                Component
                    .For<IPrintingService>()
                    .ImplementedBy<PrintingService>()
                    .LifestyleTransient(),
                Component
                    .For<IDirectConnectProxyService>()
                    .ImplementedBy<DirectConnectProxyService>()
                    .LifestyleSingleton(),
                Component
                    .For<IValidationTokenService>()
                    .ImplementedBy<ValidationTokenService>()
                    .LifestyleTransient(),
                Component
                    .For<IServiceDocumentRepositoryService>()
                    .ImplementedBy<DocumentRepositoryService>()
                    .LifestyleTransient());
            // The MediatR handlers of this assembly are registered by MadiatRInstaller.
            #endregion Services
        }
    }
}

/*
 * Registers the service's data access layer, the validation token context finder, the counter
 * algorithms with a factory that picks one by name, the enum converters, and the XML schema and
 * serializer for automated weighing configuration, all in one Windsor container. Counter
 * algorithms are registered under names first, and the factory registered after them resolves a
 * name to one of those registrations. The schema and the serializer are bound to the same V1
 * namespace URI, which ties the two registrations together.
 */
namespace DSMApplication.Service.Installers
{
    using System.Linq;
    using Castle.Core;
    using Castle.Facilities.TypedFactory;
    using Castle.MicroKernel.SubSystems.Configuration;
    using Castle.MicroKernel.Registration;
    using Castle.Windsor;
    using PRIRONOR.CastleWindsor.Extensions;
    using PRIRONOR.ValueMap;
    using PRIRONOR.ValueMap.EnumConverting;
    using PRIRONOR.TD.Contracts.Tokens;
    using DSMApplication.Service.StorageModels.AutomatedWeighingDevice;
    using PRIRONOR.TD.Contracts.Devices.Enums;
    using PRIRONOR.TD.Contracts.Devices.Converters;
    using DSMApplication.Service.Utilities;
    using PRIRONOR.VersionedXml;
    using PRIRONOR.VersionedXml.Windsor;
    using VWindsor = PRIRONOR.VersionedXml.Windsor;
    using DSMApplication.Service.V1.Counter.Impl;
    using DSMApplication.Service.V1.Counter;
    using DSMApplication.Service.V1.DataAccess;
    using DSMApplication.Service.V1.Converters;

    /// <summary>
    /// The installer for additional Direct services.
    ///</summary>
    public class AdditionalServiceInstaller : SafeWindsorInstaller
    {
        /// <summary>
        /// Installs the specified container.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="store">The store.</param>
        /// /// <remarks>Resolve Sonar Rule: S2326</remarks>
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            #region DataAccess
            // Each data access component and the device converter is a singleton, so one instance
            // per container is shared by every service that resolves it, and any state it keeps is
            // shared too.
            container.Register(
                Component
                    .For<IApplicationSettingDataAccessService>()
                    .ImplementedBy<DirectApplicationSettingDataAccessService>()
                    .LifestyleSingleton(),
                Component
                    .For<IEventLogDataAccessService>()
                    .ImplementedBy<DirectEventLogDataAccessService>()
                    .LifestyleSingleton(),
                Component
                    .For<IDeviceDataAccessService>()
                    .ImplementedBy<DirectDeviceDataAccessService>()
                    .LifestyleSingleton(),
                Component
                    .For<IAutomatedWeighingConverter>()
                    .ImplementedBy<DbDeviceToDeviceConverter>()
                    .LifestyleSingleton(),
                Component
                    .For<IServiceDocumentQueueAccess>()
                    .ImplementedBy<DirectServiceDocumentQueueAccess>()
                    .LifestyleSingleton(),
                Component
                    .For<IServiceDocumentToDeviceAccess>()
                    .ImplementedBy<DirectServiceDocumentToDeviceAccess>()
                    .LifestyleSingleton());
            #endregion

            // validation token context finder
            container.Register(
                Component
                    .For<IValidationTokenContextFinder>()
                    .ImplementedBy<WcfHeaderContextFinder>()
                    .LifestyleSingleton());

            // counter
            container.Register(
                Component
                    .For<ICounterLeaseInfo>()
                    .ImplementedBy<CounterLeaseInfo>()
                    .LifestyleTransient(),
                Component
                    .For<ICounterLeaseConcurrentStorage>()
                    .ImplementedBy<CounterLeaseStorage>()
                    .LifestyleSingleton(),
                Component
                    .For<ICounterAlgorithm>()
                    .ImplementedBy<DefaultCounterAlgorithm>()
                    .LifestyleTransient()
                    .IsFallback(),
                Component
                    .For<ICounterAlgorithm>()
                    .ImplementedBy<FlvCounterAlgorithm>()
                    .Named(FlvCounterAlgorithm.CounterNames[0])
                    .LifestyleTransient(),
                Component
                    .For<ICounterAlgorithm>()
                    .ImplementedBy<FlvCounterAlgorithm>()
                    .Named(FlvCounterAlgorithm.CounterNames[1])
                    .LifestyleTransient(),
                Component
                    .For<ICounterAlgorithm>()
                    .ImplementedBy<FlvCounterAlgorithm>()
                    .Named(FlvCounterAlgorithm.CounterNames[2])
                    .LifestyleTransient(),
                Component
                    .For<ICounterAlgorithm>()
                    .ImplementedBy<FlvCounterAlgorithm>()
                    .Named(FlvCounterAlgorithm.CounterNames[3])
                    .LifestyleTransient(),
                Component
                    .For<ICounterAlgorithm>()
                    .ImplementedBy<DefaultCounterAlgorithm>()
                    .Named("DEFAULT")
                    .LifestyleTransient());

            // The typed factory resolves ICounterAlgorithm by component name; the lambda turns the
            // factory's argument into that name, which must match one of the names registered
            // above: CounterNames entries 0 to 3 for FlvCounterAlgorithm, or "DEFAULT".
            container.Register(
                Component
                    .For<ICounterAlgorithmFactory>().AsFactory(new ByNameTypedFactoryComponentSelector(x =>
                    {
                        // A non-string argument becomes null through the "as" cast, and null is
                        // not found in CounterNames, so it takes the default branch.
                        if (!FlvCounterAlgorithm.CounterNames.Contains(x as string))
                        {
                            // Any name not in CounterNames (including null) resolves the
                            // DefaultCounterAlgorithm registered as "DEFAULT" instead of failing
                            // on an unknown component name.
                            return "DEFAULT";
                        }

                        // A listed name is passed through unchanged and resolves the
                        // FlvCounterAlgorithm registered under that same name.
                        return x as string;
                    })));

            // Register needed converters
            container.Register(
                Component
                    .For<IEnumConverter<DeviceType>>()
                    .ImplementedBy<DeviceTypeConverter>()
                    .LifestyleSingleton(),
                Component
                    .For<IEnumConverter<AutomaticWeighingType>>()
                    .ImplementedBy<AutomaticWeighingTypeConverter>()
                    .LifestyleSingleton(),
                Component
                    .For<IEnumConverter<DeviceClass>>()
                    .Instance(CachedEnumConverter.Create<DeviceClass>(StringCase.Upper)),
                Component
                    .For<IEnumConverter<MassUnitOfMeasure>>()
                    .ImplementedBy<MassUnitOfMeasureConverter>()
                    .LifestyleSingleton(),
                Component
                    .For<IEnumConverter<LengthUnitOfMeasure>>()
                    .ImplementedBy<LengthUnitOfMeasureConverter>()
                    .LifestyleSingleton());

            #region VersionedXml support

            // The XSD is loaded from a resource embedded in this assembly, so the resource path
            // must match the file's namespace and folder; every IModelMapper<,> implementation in
            // this assembly is registered under its generic base service.
            container.Register(
                                VWindsor.Xsd
                                    .ForNamespace("http://www.vendor.example/pe/AutomatedWeighingConfig/V1")
                                    .InResources(VWindsor.InAssembly.This(), $"DSMApplication.Service.StorageModels.AutomatedWeighingDevice.V1.AutomatedWeighingConfig.xsd"),
                                Classes
                                    .FromThisAssembly()
                                    .BasedOn(typeof(IModelMapper<,>))
                                    .WithServiceBase());
            // The serializer is configured per root type; here it handles AutomatedWeighingConfig
            // documents.
            container.RegisterXmlSerializerFor<AutomatedWeighingConfig>(
                cfg =>
                {
                    // This namespace string must stay identical to the one the XSD is registered
                    // for above, or the V1 Config type would be mapped to a namespace with no
                    // schema.
                    cfg.MapTypeToNamespace<StorageModels.AutomatedWeighingDevice.V1.Config>("http://www.vendor.example/pe/AutomatedWeighingConfig/V1", true);
                });
            #endregion VersionedXml support
        }
    }
}

/*
 * Builds a Windsor container for the service tests and puts the in-memory settings and event log
 * in place of the SQL data access. It registers the container itself, the typed factory facility
 * and a collection resolver, then the two fakes as defaults, then the caller's overrides, then the
 * installers from ArmService's assembly with type mapping. Finally it points the static service
 * locator at the container. FakeSettings and FakeEventLogs keep their rows in lists that tests
 * seed and read. Resolve and Release pass straight through to Windsor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using CommonServiceLocator.WindsorAdapter;
using DSMApplication.Service.Installers;
using DSMApplication.Service.V1;
using DSMApplication.Service.V1.DataAccess;
using DSMApplication.Service.V1.DataAccess.Entities;
using Microsoft.Practices.ServiceLocation;
using PRIRONOR.TD.Contracts.Tokens;
using PRIRONOR.ValueMap.Windsor;

namespace DsmService.Tests
{
    /// <summary>
    /// The container as DSM.exe's IocContainer fills it for 008 (facility, collection resolver, 008's installers,
    /// service locator), with the SQL Server data access replaced by in-memory doubles.
    /// </summary>
    internal sealed class TestContainer : IIocContainer, IDisposable
    {
        public TestContainer(params IRegistration[] overrides)
        {
            Container = new WindsorContainer();
            // Lets components take IWindsorContainer as a dependency.
            Container.Register(Component.For<IWindsorContainer>().Instance(Container));
            Container.AddFacility<TypedFactoryFacility>();
            // Array and IEnumerable dependencies resolve to all registered components; because the
            // flag is true, they become an empty collection when none are registered.
            Container.Kernel.Resolver.AddSubResolver(new CollectionResolver(Container.Kernel, true));
            // IsDefault makes these instances win over other registrations for the same services,
            // including any the installers add later.
            Container.Register(
                Component.For<IApplicationSettingDataAccessService>().Instance(Settings).IsDefault(),
                Component.For<IEventLogDataAccessService>().Instance(EventLogs).IsDefault());
            // Windsor resolves the first registration of a service unless another is marked
            // default, so overrides registered here come ahead of the installers' components.
            Container.Register(overrides);
            Container.EnableTypeMapping().Install(Castle.Windsor.Installer.FromAssembly.Containing<ArmService>());
            // The locator is static: the last TestContainer created serves every ServiceLocator
            // caller.
            ServiceLocator.SetLocatorProvider(() => new WindsorServiceLocator(Container));
        }

        public WindsorContainer Container { get; }

        /// <summary>
        /// Auto-property initializers run before the constructor body, so both fakes exist when
        /// they are registered.
        /// </summary>
        public FakeSettings Settings { get; } = new FakeSettings();

        public FakeEventLogs EventLogs { get; } = new FakeEventLogs();

        public bool Contains(Type serviceType) => Container.Kernel.HasComponent(serviceType);

        public object Resolve(Type serviceType) => Container.Resolve(serviceType);

        public T Resolve<T>() => Container.Resolve<T>();

        public void Release(object instance) => Container.Release(instance);

        public void Dispose() => Container.Dispose();
    }

    /// <summary>The ApplicationSetting table in memory.</summary>
    internal sealed class FakeSettings : IApplicationSettingDataAccessService
    {
        public List<ApplicationSetting> Rows { get; } = new List<ApplicationSetting>();

        /// <summary>
        /// Counts Get, Insert, Update and Delete; Exists counts as well because it goes through
        /// Get.
        /// </summary>
        public int Calls { get; private set; }

        public IEnumerable<ApplicationSetting> Get(string appName, string key1, string key2, bool isGlobal)
        {
            Calls++;
            // All three keys must match exactly, and the row must have IsTechnicianSpecific set to
            // the opposite of isGlobal; for example, a global lookup matches only rows with
            // IsTechnicianSpecific false.
            return Rows.Where(r => r.Application == appName && r.Key1 == key1 && r.Key2 == key2 && r.IsTechnicianSpecific == !isGlobal).ToList();
        }

        public bool Exists(string appName, string key1, string key2, bool isGlobal) => Get(appName, key1, key2, isGlobal).Any();

        public void Insert(ApplicationSetting setting)
        {
            Calls++;
            // Without deletes, inserts get ids 1, 2, 3 and so on, in order.
            setting.ApplicationSettingId = Rows.Count + 1;
            Rows.Add(setting);
        }

        public void Update(ApplicationSetting setting)
        {
            // Only counted; the list keeps whatever objects were inserted.
            Calls++;
        }

        public void Delete(ApplicationSetting setting)
        {
            Calls++;
            // Removes the first row that Equals the argument.
            Rows.Remove(setting);
        }
    }

    /// <summary>The EventLog table in memory.</summary>
    internal sealed class FakeEventLogs : IEventLogDataAccessService
    {
        public List<EventLog> Rows { get; } = new List<EventLog>();

        /// <summary>
        /// Keeps every log in insertion order.
        /// </summary>
        public void Insert(EventLog log) => Rows.Add(log);
    }
}

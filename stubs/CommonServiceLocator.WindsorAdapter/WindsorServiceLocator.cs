// Stand-in for CommonServiceLocator.WindsorAdapter: the service locator over a Castle Windsor container
// (resolution by type, by type and key, and all components of a type).
using System;
using System.Collections.Generic;
using Castle.Windsor;

namespace CommonServiceLocator.WindsorAdapter
{
    public class WindsorServiceLocator : ServiceLocatorImplBase
    {
        private readonly IWindsorContainer _container;

        public WindsorServiceLocator(IWindsorContainer container)
        {
            _container = container ?? throw new ArgumentNullException(nameof(container));
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            return key == null ? _container.Resolve(serviceType) : _container.Resolve(key, serviceType);
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return (object[])_container.ResolveAll(serviceType);
        }
    }
}

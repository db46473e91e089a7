namespace DSMApplication.Service.Installers
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using System.ServiceModel.Dispatcher;
    using Castle.Windsor;

    /// <summary>
    /// The Ioc service behavior.
    /// </summary>
    public class IocServiceBehavior : IServiceBehavior
    {
        /// <summary>
        /// The only state this behavior holds. Each instance provider it creates shares this
        /// container.
        /// </summary>
        private readonly IIocContainer _container;

        /// <summary>
        /// Initializes a new instance of the <see cref="IocServiceBehavior"/> class.
        /// </summary>
        /// <param name="container">The IOC container.</param>
        /// <exception cref="ArgumentNullException">IocContainer cannot be null.</exception>
        public IocServiceBehavior(IIocContainer container)
        {
            // This behavior is built while the host opens, so a missing container fails then and
            // not on the first request.
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            _container = container;
        }

        /// <summary>
        /// Enables inspection or modification of a service when an answer is added.
        /// </summary>
        /// <param name="serviceDescription">The service description of the service.</param>
        /// <param name="serviceHostBase">The host that is currently being built.</param>
        /// <seealso href="https://msdn.microsoft.com/en-us/library/system.servicemodel.description.iservicebehavior.applydispatchbehavior%28v=vs.110%29.aspx">ServiceModel.Description.IServiceBehavior.ApplyDispatchBehavior</seealso>
        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            // Replaces WCF's default service object creation on every endpoint of the host, so
            // service instances are resolved from the container. This has to run before the host
            // starts dispatching.
            foreach (var channelDispatcherBase in serviceHostBase.ChannelDispatchers)
            {
                // Only ChannelDispatcher exposes Endpoints; other ChannelDispatcherBase kinds are
                // skipped.
                var channelDispatcher = channelDispatcherBase as ChannelDispatcher;
                if (channelDispatcher != null)
                {
                    // Each endpoint resolves the contract type of its matching endpoint in the
                    // service description; endpoints without a match keep the default provider.
                    foreach (EndpointDispatcher endpointDispatcher in channelDispatcher.Endpoints)
                    {
                        var serviceEndpoint = serviceDescription.Endpoints.OfType<ServiceEndpoint>().FirstOrDefault(
                            e => e.Contract.Name == endpointDispatcher.ContractName
                                && e.Contract.Namespace == endpointDispatcher.ContractNamespace);
                        if (serviceEndpoint == null)
                        {
                            continue;
                        }

                        // assumption is that service end point with contract name a interface/service type
                        endpointDispatcher.DispatchRuntime.InstanceProvider = new IocInstanceProvider(
                            _container, serviceEndpoint.Contract.ContractType);
                    }
                }
            }
        }

        /// <summary>
        /// Enables an object to support custom binding parameters.
        /// </summary>
        /// <param name="serviceDescription">The service description of the service.</param>
        /// <param name="serviceHostBase">The host that is currently being built.</param>
        /// <param name="endpoints">Endpoints that expose the contract.</param>
        /// <param name="bindingParameters">Custom objects to which binding elements have access.</param>
        /// <seealso href="https://msdn.microsoft.com/en-us/library/system.servicemodel.description.iservicebehavior.addbindingparameters%28v=vs.110%29.aspx">ServiceModel.Description.IServiceBehavior.AddBindingParameters</seealso>
        public void AddBindingParameters(
            ServiceDescription serviceDescription,
            ServiceHostBase serviceHostBase,
            Collection<ServiceEndpoint> endpoints,
            BindingParameterCollection bindingParameters)
        {
        }

        /// <summary>
        /// Provides the ability to inspect the service host and the service description to confirm that the service can run successfully.
        /// </summary>
        /// <param name="serviceDescription">The service description of the service.</param>
        /// <param name="serviceHostBase">The host that is currently being built.</param>
        /// <seealso href="https://msdn.microsoft.com/en-us/library/system.servicemodel.description.iservicebehavior.validate%28v=vs.110%29.aspx">ServiceModel.Description.IServiceBehavior.Validate</seealso>
        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }
    }
}

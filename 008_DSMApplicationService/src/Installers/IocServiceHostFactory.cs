namespace DSMApplication.Service.Installers
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using Castle.Windsor;

    /// <summary>
    /// The IOC ServiceHostFactory class.
    /// </summary>
    public class IocServiceHostFactory : ServiceHostFactory
    {
        /// <summary>
        /// Shared by every host this factory creates.
        /// </summary>
        private readonly IIocContainer _container;

        /// <summary>
        /// Initializes a new instance of the <see cref="IocServiceHostFactory"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <exception cref="ArgumentNullException">IIocContainer cannot be null.</exception>
        public IocServiceHostFactory(IIocContainer container)
        {
            // Checked here so a missing container fails when the factory is built, before any host
            // exists.
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            _container = container;
        }

        /// <summary>
        /// Creates a <see cref="T:System.ServiceModel.ServiceHost" /> based on an existing base address.
        /// </summary>
        /// <param name="serviceType">Specifies the type of service to host.</param>
        /// <param name="baseAddresses">Specifies the base addresses of the service.</param>
        /// <returns></returns>
        /// <seealso href="https://msdn.microsoft.com/en-us/library/system.servicemodel.activation.servicehostfactory.createservicehost%28v=vs.110%29.aspx">ServiceModel.Activation.ServiceHostFactory.CreateServiceHost</seealso>
        protected override ServiceHost CreateServiceHost(Type serviceType, Uri[] baseAddresses)
        {
            // The host gets the container so that, when it opens, it can route instance creation
            // through it. The service type and base addresses are passed through unchanged.
            return new IocServiceHost(_container, serviceType, baseAddresses);
        }
    }
}

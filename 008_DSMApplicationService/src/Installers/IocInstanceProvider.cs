namespace DSMApplication.Service.Installers
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Dispatcher;
    using Castle.Windsor;

    /// <summary>
    /// The IOC Instance provider.
    /// </summary>
    public class IocInstanceProvider : IInstanceProvider
    {
        /// <summary>
        /// Resolved for every service object this provider creates.
        /// </summary>
        private readonly IIocContainer _container;
        /// <summary>
        /// Not checked for null; a null type fails only when the first instance is resolved.
        /// </summary>
        private readonly Type _serviceType;

        /// <summary>
        /// Initializes a new instance of the <see cref="IocInstanceProvider"/> class.
        /// </summary>
        /// <param name="container">The IOC container.</param>
        /// <param name="serviceType">Type of the service.</param>
        /// <exception cref="ArgumentNullException">IIocContainer cannot be null.</exception>
        public IocInstanceProvider(IIocContainer container, Type serviceType)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            _container = container;
            _serviceType = serviceType;
        }

        /// <summary>
        /// Returns a service object given the specified <see cref="T:System.ServiceModel.InstanceContext" /> object.
        /// </summary>
        /// <param name="instanceContext">The current <see cref="T:System.ServiceModel.InstanceContext" /> object.</param>
        /// <returns>
        /// A user-defined service object.
        /// </returns>
        /// <seealso href="https://msdn.microsoft.com/en-us/library/system.servicemodel.dispatcher.iinstanceprovider.getinstance%28v=vs.110%29.aspx">ServiceModel.Dispatcher.IInstanceProvider.GetInstance</seealso>
        public object GetInstance(InstanceContext instanceContext)
        {
            // The message is never used, so this overload resolves the same type as the one below.
            return GetInstance(instanceContext, null);
        }

        /// <summary>
        /// Returns a service object given the current <see cref="T:System.ServiceModel.InstanceContext" /> object.
        /// </summary>
        /// <param name="instanceContext">The current <see cref="T:System.ServiceModel.InstanceContext" /> object.</param>
        /// <param name="message">The message that triggered the creation of a service object.</param>
        /// <returns>
        /// The service object.
        /// </returns>
        /// <seealso href="https://msdn.microsoft.com/en-us/library/system.servicemodel.dispatcher.iinstanceprovider.getinstance%28v=vs.110%29.aspx">ServiceModel.Dispatcher.IInstanceProvider.GetInstance</seealso>
        public object GetInstance(InstanceContext instanceContext, Message message)
        {
            // The registration's lifestyle decides whether each call gets a new object. Windsor
            // may track the transient instances it creates until they are released.
            return _container.Resolve(_serviceType);
        }

        /// <summary>
        /// Called when an <see cref="T:System.ServiceModel.InstanceContext" /> object recycles a service object.
        /// </summary>
        /// <param name="instanceContext">The service's instance context.</param>
        /// <param name="instance">The service object to be recycled.</param>
        /// <seealso href="https://msdn.microsoft.com/en-us/library/system.servicemodel.dispatcher.iinstanceprovider.releaseinstance%28v=vs.110%29.aspx">ServiceModel.Dispatcher.IInstanceProvider.ReleaseInstance</seealso>
        public void ReleaseInstance(InstanceContext instanceContext, object instance)
        {
            // Must be paired with Resolve. Without it, tracked transient instances stay referenced
            // by the container and are never disposed.
            _container.Release(instance);
        }
    }
}

namespace DSMApplication.Service.Installers
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Description;
    using Castle.Windsor;

    /// <summary>
    /// The IOC service host
    /// </summary>
    public class IocServiceHost : ServiceHost
    {
        /// <summary>
        /// Handed to the behavior added when the host opens.
        /// </summary>
        private readonly IIocContainer _container;

        /// <summary>
        /// Initializes a new instance of the <see cref="IocServiceHost"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="serviceType">Type of the service.</param>
        /// <param name="baseAddresses">The base addresses.</param>
        /// <exception cref="ArgumentNullException">IIocContainer cannot be null.</exception>
        public IocServiceHost(IIocContainer container, Type serviceType, params Uri[] baseAddresses)
            : base(serviceType, baseAddresses)
        {
            // The base constructor has already run before this check.
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            _container = container;
        }

        /// <summary>
        /// Called when [opening].
        /// </summary>
        protected override void OnOpening()
        {
            // Added before base.OnOpening, so the behavior is in the description when WCF builds
            // the dispatchers and calls ApplyDispatchBehavior.
            this.Description.Behaviors.Add(new IocServiceBehavior(_container));
            base.OnOpening();
        }
    }
}

// Replacement for Castle's WCF facility (Castle.Facilities.WcfIntegration): client models and endpoints. A
// registration made with AsWcfClient resolves to a WCF channel (ChannelFactory) for the registered contract, bound
// and addressed as its endpoint says; releasing the component closes the channel.
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Castle.MicroKernel.Registration;

namespace Castle.Facilities.WcfIntegration
{
    /// <summary>Where and how a client talks to a service.</summary>
    public interface IWcfEndpoint
    {
        Binding Binding { get; }

        EndpointAddress Address { get; }
    }

    /// <summary>The settings of a WCF client component.</summary>
    public interface IWcfClientModel
    {
        IWcfEndpoint Endpoint { get; }

        bool WantsAsyncCapability { get; }
    }

    /// <summary>Starts an endpoint description: <c>WcfEndpoint.BoundTo(binding).At(address)</c>.</summary>
    public static class WcfEndpoint
    {
        public static BindingEndpointModel BoundTo(Binding binding)
        {
            if (binding == null) throw new ArgumentNullException(nameof(binding));
            return new BindingEndpointModel(binding);
        }
    }

    /// <summary>An endpoint with a binding and, once <see cref="At(Uri)"/> is called, an address.</summary>
    public class BindingEndpointModel : IWcfEndpoint
    {
        internal BindingEndpointModel(Binding binding)
        {
            Binding = binding;
        }

        public Binding Binding { get; }

        public EndpointAddress Address { get; private set; }

        public BindingEndpointModel At(Uri address)
        {
            Address = new EndpointAddress(address);
            return this;
        }

        public BindingEndpointModel At(string address) => At(new Uri(address));
    }

    /// <summary>The default client model: one endpoint.</summary>
    public class DefaultClientModel : IWcfClientModel
    {
        public DefaultClientModel()
        {
            WantsAsyncCapability = true;
        }

        public DefaultClientModel(IWcfEndpoint endpoint) : this()
        {
            Endpoint = endpoint;
        }

        public IWcfEndpoint Endpoint { get; private set; }

        public bool WantsAsyncCapability { get; private set; }

        public static DefaultClientModel On(IWcfEndpoint endpoint) => new DefaultClientModel(endpoint);

        /// <summary>The client is used through the contract's synchronous operations only.</summary>
        public DefaultClientModel WithoutAsyncCapability()
        {
            WantsAsyncCapability = false;
            return this;
        }
    }

    public static class WcfClientRegistrationExtensions
    {
        /// <summary>
        /// Makes the component a WCF client of its service contract: resolving it opens a channel to
        /// the model's endpoint. The contract is the registration's first service.
        /// </summary>
        public static ComponentRegistration<T> AsWcfClient<T>(this ComponentRegistration<T> registration, IWcfClientModel model) where T : class
        {
            if (model?.Endpoint?.Binding == null || model.Endpoint.Address == null)
                throw new ArgumentException("The client model needs an endpoint with a binding and an address.", nameof(model));

            return registration
                .UsingFactoryMethod((kernel, componentModel, context) => (T)CreateChannel(componentModel.Services.First(), model.Endpoint))
                .OnDestroy(CloseChannel);
        }

        private static object CreateChannel(Type contract, IWcfEndpoint endpoint)
        {
            var factoryType = typeof(ChannelFactory<>).MakeGenericType(contract);
            var factory = (ChannelFactory)Activator.CreateInstance(factoryType, endpoint.Binding, endpoint.Address);
            return factoryType.GetMethod("CreateChannel", Type.EmptyTypes).Invoke(factory, null);
        }

        private static void CloseChannel(object channel)
        {
            if (channel is ICommunicationObject communicationObject)
            {
                if (communicationObject.State == CommunicationState.Faulted)
                    communicationObject.Abort();
                else
                {
                    try
                    {
                        communicationObject.Close();
                    }
                    catch (CommunicationException)
                    {
                        communicationObject.Abort();
                    }
                    catch (TimeoutException)
                    {
                        communicationObject.Abort();
                    }
                }
            }
        }
    }
}

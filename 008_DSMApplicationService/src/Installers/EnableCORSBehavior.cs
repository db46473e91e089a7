/*
 * Adds CORS headers to the replies of a WCF endpoint. Applied as an endpoint behavior, it installs
 * a message inspector in the endpoint's dispatcher, and the inspector writes the headers on each
 * outgoing reply. Requests pass through unchanged.
 */
namespace DSMApplication.Service.Installers
{
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using System.ServiceModel.Dispatcher;

    /// <summary>
    /// Endpoint behavior that lets browser pages of other origins call a web endpoint: every reply
    /// carries the CORS headers.
    /// </summary>
    public class EnableCORSBehavior : IEndpointBehavior
    {
        /// <summary>
        /// The behavior acts only on the service side, so this member and the other empty ones do
        /// nothing.
        /// </summary>
        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            // Registered on the dispatch runtime, the inspector sees the replies of every
            // operation on this endpoint.
            endpointDispatcher.DispatchRuntime.MessageInspectors.Add(new CorsHeaderInspector());
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }

        private sealed class CorsHeaderInspector : IDispatchMessageInspector
        {
            public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
            {
                // No correlation state is needed, so BeforeSendReply receives null.
                return null;
            }

            public void BeforeSendReply(ref Message reply, object correlationState)
            {
                // One-way operations send no reply, so there is nothing to add headers to.
                if (reply == null)
                {
                    return;
                }

                HttpResponseMessageProperty property;
                // Reuses a response property an operation may already have set, so its status code
                // and headers survive; otherwise a new one is added.
                if (reply.Properties.TryGetValue(HttpResponseMessageProperty.Name, out var existing))
                {
                    property = (HttpResponseMessageProperty)existing;
                }
                else
                {
                    property = new HttpResponseMessageProperty();
                    reply.Properties.Add(HttpResponseMessageProperty.Name, property);
                }

                // Any origin may call, but only with these methods and request headers.
                property.Headers["Access-Control-Allow-Origin"] = "*";
                property.Headers["Access-Control-Allow-Methods"] = "GET, POST, OPTIONS";
                property.Headers["Access-Control-Allow-Headers"] = "Content-Type, Accept";
            }
        }
    }
}

/*
 * Hooks a message inspector into a WCF client endpoint so that, just before each request is sent,
 * the snapshot is asked for the current token and its value is written into a message header. Only
 * the client hook does anything; the binding, dispatch and validation hooks are empty, so applying
 * the behavior to a service endpoint has no effect.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace PRIRONOR.TD.Contracts.Tokens
{
    /// <summary>
    /// Client endpoint behavior that adds the validation token last registered in the snapshot to every outgoing
    /// request as a message header (the token's name and namespace). With no token registered the request goes out
    /// without the header.
    /// </summary>
    public class AddValidationTokenEndpointBehavior : IEndpointBehavior
    {
        private readonly IResourceSnapshot<IValidationToken> _tokenSnapshot;

        public AddValidationTokenEndpointBehavior(IResourceSnapshot<IValidationToken> tokenSnapshot)
        {
            _tokenSnapshot = tokenSnapshot;
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            // The inspector keeps the snapshot itself rather than a token read now, and calls
            // Retrieve on every request. The header therefore reflects whatever the snapshot
            // returns at send time.
            clientRuntime.MessageInspectors.Add(new TokenHeaderInspector(_tokenSnapshot));
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }

        private sealed class TokenHeaderInspector : IClientMessageInspector
        {
            private readonly IResourceSnapshot<IValidationToken> _tokenSnapshot;

            public TokenHeaderInspector(IResourceSnapshot<IValidationToken> tokenSnapshot)
            {
                _tokenSnapshot = tokenSnapshot;
            }

            public object BeforeSendRequest(ref Message request, IClientChannel channel)
            {
                // A null snapshot, which the constructor does not reject, is handled like a
                // missing token, and the request goes out without the header.
                var token = _tokenSnapshot?.Retrieve();
                if (token != null && !string.IsNullOrEmpty(token.Value))
                {
                    request.Headers.Add(MessageHeader.CreateHeader(token.Name, token.Namespace, token.Value));
                }
                // The correlation state is null because AfterReceiveReply does nothing with the
                // reply.
                return null;
            }

            public void AfterReceiveReply(ref Message reply, object correlationState)
            {
            }
        }
    }
}

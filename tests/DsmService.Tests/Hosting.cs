/*
 * Hosts one service from ServiceAccess's list on a loopback port and calls it with a token header.
 * The constructor picks a port, writes it into the configuration, takes the address from
 * ServiceAccess.GetServiceUri and opens an IocServiceHost with a basic HTTP endpoint. Each Call
 * builds its own channel and aborts it afterwards, and Dispose aborts the host.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using ClientUtilities;
using DSMApplication.Service.Installers;
using DSMApplication.Service.Utilities;
using PRIRONOR.TD.Contracts.Tokens.Impl;

namespace DsmService.Tests
{
    /// <summary>
    /// Hosts one of ServiceAccess.ServicesToStart as IocContainer.StartUpServices does for a Basic binding, on a
    /// free loopback port, and makes clients of it.
    /// </summary>
    internal sealed class Hosting : IDisposable
    {
        private readonly IocServiceHost _host;

        public Hosting(IIocContainer container, Type serviceInterface)
        {
            // Port 0 lets the system pick a free port; the listener is stopped at once so that the
            // host can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // The address computed below uses this configuration, which carries the picked port.
            DSMUtilities.Utilities.ConfigurationData = new DsmConfigurationData(
                new NameValueCollection { { "LocalDsmServiceUri", $"http://127.0.0.1:{port}/dsm/" } });

            // Single throws unless exactly one entry has this interface.
            var item = ServiceAccess.ServicesToStart.Single(s => s.ServiceInterface == serviceInterface);
            Address = new Uri(ServiceAccess.GetServiceUri(item.Name, item.Version));
            _host = new IocServiceHost(container, item.ServiceType);
            _host.AddServiceEndpoint(item.ServiceInterface, new BasicHttpBinding(), Address);
            _host.Open();
        }

        public Uri Address { get; }

        /// <summary>Calls the service with the validation token as the suite's clients send it (a message header).</summary>
        public TResult Call<TContract, TResult>(string token, Func<TContract, TResult> call)
        {
            var factory = new ChannelFactory<TContract>(new BasicHttpBinding(), new EndpointAddress(Address));
            var channel = factory.CreateChannel();
            try
            {
                // The scope makes OperationContext.Current refer to this channel, so the header
                // goes out with the call made inside it.
                using (new OperationContextScope((IContextChannel)channel))
                {
                    OperationContext.Current.OutgoingMessageHeaders.Add(
                        MessageHeader.CreateHeader(BaseValidationToken.DefaultName, BaseValidationToken.DefaultNamespace, token));
                    // The result is returned before the finally block aborts the channel.
                    return call(channel);
                }
            }
            finally
            {
                ((ICommunicationObject)channel).Abort();
                // Abort does not wait for a graceful shutdown, so a failed call leaves nothing
                // open.
                factory.Abort();
            }
        }

        public void Dispose()
        {
            _host.Abort();
        }
    }
}

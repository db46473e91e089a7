/*
 * Checks three things about the client installers and client factories. First, the installer
 * extension methods chain onto one Windsor container. Second, a document repository client built
 * without service configuration falls back to a loopback address. Third, a counter manager from
 * the parameterless factory puts the validation token into the body of its logging calls. The last
 * test catches the outgoing HTTP request with a local listener on a free port and answers with
 * status 500. It inspects only what was sent, never a successful reply.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using Castle.Facilities.TypedFactory;
using Castle.Windsor;
using PRIRONOR.TD.Contracts.Clients;
using PRIRONOR.TD.Contracts.Clients.Counters.Impl;
using PRIRONOR.TD.Contracts.Clients.Documents.Impl;
using PRIRONOR.TD.Contracts.Counters.Logging;
using PRIRONOR.TD.Contracts.Tokens;
using PRIRONOR.TD.Contracts.Tokens.Impl;
using PRIRONOR.TD.Contracts.Windsor;
using Xunit;

namespace PrironorBase.Tests
{
    public class ClientInstallTests
    {
        [Fact]
        public void Several_clients_install_into_one_container_running_the_common_installer_once()
        {
            // Each Install* method runs the common installer (a SafeWindsorInstaller): repeated runs must not
            // register its components twice.
            using (var container = new WindsorContainer())
            {
                container.AddFacility<TypedFactoryFacility>();
                container.InstallPrintingServiceClient(false)
                         .InstallEventLogClient(false)
                         .InstallValidationTokenServiceClient(false);

                Assert.NotNull(container.Resolve<IWcfClientConfigProvider>());
                // Assert.Single fails if the common installer registered the token snapshot more
                // than once across the three chained Install calls.
                Assert.Single(container.ResolveAll<IResourceSnapshot<IValidationToken>>());
                // The token factory must hand back the given text unchanged as the token's Value.
                Assert.Equal("v", container.Resolve<IValidationTokenFactory>().CreateToken("v").Value);
            }
        }

        [Fact]
        public void Server_token_management_and_the_token_service_client_install_into_one_container()
        {
            using (var container = new WindsorContainer())
            {
                container.AddFacility<TypedFactoryFacility>();
                // Server token management installs first here, so the client installer after it
                // meets components already registered and must still leave a resolvable token
                // factory.
                container.InstallServerValidationTokensManagement()
                         .InstallValidationTokenServiceClient(false);

                Assert.Equal("v", container.Resolve<IValidationTokenFactory>().CreateToken("v").Value);
            }
        }

        [Fact]
        public void A_document_repository_client_without_a_service_config_takes_the_document_repository_address()
        {
            var client = (DocumentRepositoryServiceClient)new DocumentRepositoryServiceClientFactory().CreateClient();

            Assert.Equal(new Uri("http://127.0.0.1:8733/DSM/DocumentRepository/"), client.Endpoint.Address.Uri);
        }

        /// <summary>
        /// Ignores registrations and always returns a token valued token-4711, which the last test
        /// then looks for in the request body.
        /// </summary>
        private sealed class TokenSnapshot : IResourceSnapshot<IValidationToken>
        {
            public void Register(IValidationToken resource) { }

            public IValidationToken Retrieve() => new BaseValidationToken("token-4711");
        }

        [Fact]
        public void A_counter_manager_from_the_parameterless_factory_sends_the_validation_token_with_its_logging_calls()
        {
            // Binding to port 0 lets the OS pick a free port; it is stopped at once so the
            // HttpListener below can take that same port.
            var listenerPort = new TcpListener(IPAddress.Loopback, 0);
            listenerPort.Start();
            var port = ((IPEndPoint)listenerPort.LocalEndpoint).Port;
            listenerPort.Stop();
            var address = new Uri($"http://localhost:{port}/counters/");

            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(address.ToString());
                listener.Start();
                // Reads the first request's body, then answers 500 so the client call ends rather
                // than waits; the body becomes the continuation's result.
                var request = listener.GetContextAsync().ContinueWith(t =>
                {
                    var body = new StreamReader(t.Result.Request.InputStream).ReadToEnd();
                    t.Result.Response.StatusCode = 500;
                    t.Result.Response.Close();
                    return body;
                });

                var manager = new CounterManagerFactory { TokenSnapshot = new TokenSnapshot() }.CreateManager(address, address);
                // Reads the private _counterLoggingService field to call the logging client
                // directly; if the field is not found, GetField returns null and this line throws.
                var loggingClient = (ICounterLoggingService)typeof(CounterManager).GetField("_counterLoggingService", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);
                // The Log call is expected to fail on the 500 reply; reading t.Exception observes
                // that failure, and the test never awaits it.
                Task.Run(() => loggingClient.Log(new CounterLogRequest())).ContinueWith(t => t.Exception);

                // Waits at most 10 seconds for the listener to receive a request.
                Assert.True(request.Wait(10000));
                Assert.Contains("token-4711", request.Result);
            }
        }
    }
}

using System;
using Castle.Facilities.TypedFactory;
using Castle.Windsor;
using PRIRONOR.TD.Contracts.Clients;
using PRIRONOR.TD.Contracts.Clients.Documents.Impl;
using PRIRONOR.TD.Contracts.Tokens;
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
                Assert.Single(container.ResolveAll<IResourceSnapshot<IValidationToken>>());
                Assert.Equal("v", container.Resolve<IValidationTokenFactory>().CreateToken("v").Value);
            }
        }

        [Fact]
        public void Server_token_management_and_the_token_service_client_install_into_one_container()
        {
            using (var container = new WindsorContainer())
            {
                container.AddFacility<TypedFactoryFacility>();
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
    }
}

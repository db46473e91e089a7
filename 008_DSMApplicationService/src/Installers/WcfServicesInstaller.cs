/*
 * Registers a transient WCF client proxy for each interface in the contracts assembly that derives
 * from IServiceContractBase. Each proxy endpoint is built from the configured DSM server base
 * address plus the contract's name with ".svc" appended. The binding follows the URI scheme: http
 * and https give streamed basic HTTP bindings, and any other scheme gives NetTcpBinding.
 * IAssignmentDocumentService is the one contract whose scheme and port are rewritten before its
 * binding is chosen.
 */
namespace DSMApplication.Service.Installers
{
    using System;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using Castle.Facilities.WcfIntegration;
    using Castle.MicroKernel.Registration;
    using Castle.Windsor;
    using static DSMUtilities.Utilities;
    using VALTEMEX.Server.DSM.Service.Contracts.ServiceContracts;

    /// <summary>
    /// The WCF services installer
    /// </summary>
    public static class WcfServicesInstaller
    {
        /// <summary>
        /// Installs the specified container.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="isDirectTechnician">if set to <c>true</c> [is direct technician].</param>
        /// <remarks>
        /// Resolve SonarQube Rule: S3963
        /// </remarks>
        public static void Install(IWindsorContainer container, bool isDirectTechnician)
        {
            var address = ConfigurationData.GetDsmServerWebServiceBaseAddress(isDirectTechnician);

            var serviceInterface = typeof(IServiceContractBase);
            // Only interfaces are kept, and the base contract itself is excluded, so no proxy is
            // registered for IServiceContractBase.
            var serviceInterfaces = serviceInterface.Assembly
                .GetTypes()
                .Where(x => x.IsInterface && serviceInterface.IsAssignableFrom(x) && serviceInterface != x);

            // This binding is built from the base address only to publish its SendTimeout; each
            // contract gets its own binding below, because its URI can have a different scheme.
            Binding communicationChannelBinding = GetBinding(address);
            ConfigurationData.SetServiceBindingTimeout(communicationChannelBinding.SendTimeout);

            foreach (var iface in serviceInterfaces)
            {
                Uri uri = GetUriForContract(address, iface, isDirectTechnician);
                Binding binding = GetBinding(uri.ToString());

                // Substring(1) drops the interface's first character, so
                // IAssignmentDocumentService becomes "AssignmentDocumentService.svc".
                string serviceUri = iface.Name.Substring(1) + ".svc";
                Uri fullAddress = new Uri(uri, serviceUri);

                var definition = Component
                                    .For(iface)
                                    .AsWcfClient(
                                        DefaultClientModel
                                        .On(WcfEndpoint.BoundTo(binding)
                                        .At(fullAddress))
                                        .WithoutAsyncCapability())
                                    .LifestyleTransient();

                container.Register(definition);
            }
        }

        private static Uri GetUriForContract(string address, Type contract, bool isDirectTechnician)
        {
            UriBuilder uriBuilder = new UriBuilder(address);

            if (contract == typeof(IAssignmentDocumentService))
            {
                // The scheme becomes http for a technician or when the binding override is set,
                // and https otherwise, which makes GetBinding pick a basic HTTP binding for this
                // contract.
                uriBuilder.Scheme = isDirectTechnician || ConfigurationData.UseBindingOverride ? Uri.UriSchemeHttp : Uri.UriSchemeHttps;
                uriBuilder.Port = -1;
            }

            return uriBuilder.Uri;
        }

        private static Binding GetBinding(string address)
        {
            // NetTcpBinding is the result for any scheme other than http and https; all three
            // bindings read their settings from named configuration entries.
            Binding binding = new NetTcpBinding("NetTcpBinding_Default");

            Uri addedressUri = new Uri(address);
            if (addedressUri.Scheme == Uri.UriSchemeHttp)
            {
                binding = new BasicHttpBinding("BasicHttpBinding_Default")
                {
                    TransferMode = TransferMode.Streamed
                };
            }
            else if (addedressUri.Scheme == Uri.UriSchemeHttps)
            {
                binding = new BasicHttpsBinding("BasicHttpsBinding_Default")
                {
                    TransferMode = TransferMode.Streamed
                };
            }

            return binding;
        }
    }
}

/*
 * Replaces the data service and the session process with Castle interface proxies, then drives the
 * weighing-configuration process through the client's proxy factory. The store interceptor keeps
 * the entity that reaches the data layer, so the test can compare it field by field with what the
 * client set.
 */
using Castle.DynamicProxy;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using Xunit;
using Data = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace ClientData.Tests
{
    /// <summary>Stands in for the data service: the save keeps what it is given and returns it.</summary>
    internal class ConfigurationStore : IInterceptor
    {
        /// <summary>
        /// Holds the last entity passed to the service, or null until a call arrives.
        /// </summary>
        public Data.IModelAutomaticWeighingConfiguration Received;

        /// <summary>
        /// A target-less proxy sends every method of the interface here, so this assumes each
        /// call's first argument is the configuration.
        /// </summary>
        public void Intercept(IInvocation invocation)
        {
            Received = (Data.IModelAutomaticWeighingConfiguration)invocation.Arguments[0];
            // Returning the argument unchanged makes the save hand back exactly what it was given.
            invocation.ReturnValue = Received;
        }
    }

    /// <summary>
    /// The xUnit collection runs these tests one at a time, because they share Container.Current.
    /// </summary>
    [Collection("container")]
    public class ModelAutomaticWeighingConfigurationTranslationTests
    {
        [Fact]
        public void Saving_a_configuration_sends_its_server_id_to_the_data_service()
        {
            ClientContainer.RegisterAll();
            var generator = new ProxyGenerator();
            var store = new ConfigurationStore();
            // The test relies on these later registrations taking the place of the registries'
            // bindings for the two interfaces.
            Container.Current.RegisterInstance<IModelAutomaticWeighingConfigurationService>(generator.CreateInterfaceProxyWithoutTarget<IModelAutomaticWeighingConfigurationService>(store));
            Container.Current.RegisterInstance<IExtendedSessionProcess>(generator.CreateInterfaceProxyWithoutTarget<IExtendedSessionProcess>(new NoSession()));

            var configurations = Container.Current.Resolve<IProxyFactory>().CreateProxy<IModelAutomaticWeighingConfigurationProcess>();
            var configuration = configurations.Call(x => x.InitializeModelAutomaticWeighingConfiguration());
            // The assertion below expects 7L, so Id is a long.
            configuration.EntityId.Id = 7;
            configuration.ServerId = 512;
            configuration.Name = "Checkweigher";
            var saved = configurations.Call(x => x.AddUpdateModelAutomaticWeighingConfiguration(configuration, true));

            // Comparing one array makes a failure show all three values together.
            Assert.Equal(new object[] { 7L, 512, "Checkweigher" }, new object[] { store.Received.EntityId.Id, store.Received.ServerId, store.Received.Name });
            Assert.Equal(512, saved.ServerId);
        }
    }
}

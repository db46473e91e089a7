/*
 * Registers six registries, one after another, into the process-wide Container.Current. The tests
 * below call it first and then either resolve through those bindings or add instances of their own
 * on top.
 */
using VALTEMEX.Client.BELDAVIK.Business.Registry;
using VALTEMEX.Client.BELDAVIK.Data.Registry;
using VALTEMEX.Core;
using VALTEMEX.Core.Registry;
using VALTEMEX.Data.Core.Registry;
using VALTEMEX.Service.Proxy.Registry;

namespace ClientData.Tests
{
    /// <summary>
    /// Fills the process-wide container the way 014's IocContainer.RegistryInitialization does.
    /// </summary>
    internal static class ClientContainer
    {
        /// <summary>
        /// Nothing here clears earlier bindings, so a second call in the same process registers
        /// every registry again.
        /// </summary>
        public static void RegisterAll()
        {
            Container.Current.Register<CoreRegistry>();
            Container.Current.Register<DataCoreRegistry>();
            Container.Current.Register<ServiceProxyRegistry>();
            Container.Current.Register<BeldavikBusinessRegistry>();
            Container.Current.Register<DsmDataRegistry>();
            Container.Current.Register<BELDAVIK.Utilities.Registry.UtilitiesRegistry>();
        }
    }
}

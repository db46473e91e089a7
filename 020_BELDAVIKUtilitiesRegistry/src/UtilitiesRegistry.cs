/*
 * Binds IDataConfigurationReader to UtilitiesDataConfigurationReader in the supplied container
 * whenever this registry's Register method is called.
 */
using DSMUtilities.Config;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;

namespace BELDAVIK.Utilities.Registry
{
    public class UtilitiesRegistry : IRegistry
    {
        public void Register(IContainer container)
        {
            container.Register<IDataConfigurationReader, UtilitiesDataConfigurationReader>(false);
        }
    }
}

/*
 * Gives the data layer a new UtilitiesDataConfiguration, with its own configuration data, on every
 * GetConfiguration call.
 */
using VALTEMEX.Core;
using VALTEMEX.Data.Core;

namespace DSMUtilities.Config
{


    public class UtilitiesDataConfigurationReader : IDataConfigurationReader
    {
        public IDataConfiguration GetConfiguration()
        {
            return new UtilitiesDataConfiguration();
        }
    }
}

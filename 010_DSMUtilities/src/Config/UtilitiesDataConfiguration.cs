/*
 * Supplies data-access settings by wrapping a DsmConfigurationData created in the constructor and
 * passing its values through read-only properties. The reader returns a fresh configuration on
 * every call.
 */
using VALTEMEX.Core;
using VALTEMEX.Data.Core;

namespace DSMUtilities.Config
{
    internal class UtilitiesDataConfiguration : IDataConfiguration
    {
        private readonly DsmConfigurationData _data;
        public UtilitiesDataConfiguration()
        {
            _data = new DsmConfigurationData();
        }
        public string ConnectionString
        {
            get
            {
                return _data.DsmConnectionString;
            }
            set
            {
                //unused
            }
        }
        public string OrmMappingAssembly
        {
            get
            {
                return _data.OrmAssembly;
            }
            set
            {
                //unused
            }
        }
        public string OrmConventionMappingAssembly
        {
            get
            {
                // Always null, and the setter discards whatever is assigned.
                return null;
            }
            set { }
        }
        public string OrmMappingNamespace
        {
            get
            {
                return _data.OrmNamespace;
            }
            set
            {
                //unused
            }
        }
    }
    public class UtilitiesDataConfigurationReader : IDataConfigurationReader
    {
        /// <summary>
        /// Each call builds a new configuration object, and with it a new DsmConfigurationData.
        /// </summary>
        public IDataConfiguration GetConfiguration()
        {
            return new UtilitiesDataConfiguration();
        }
    }
}

/*
 * Configuration section whose single Data child element is parsed into a DataConfiguration.
 */
using System.Configuration;

namespace VALTEMEX.Core
{
    public class DataConfigurationSection :ConfigurationSection
    {
        /// <summary>
        /// Gets the Data
        /// </summary>
        [ConfigurationProperty("Data")]
        public DataConfiguration Data
        {
            get { return (DataConfiguration)this["Data"]; }
        }
    }
}

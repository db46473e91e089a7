/*
 * Reads the "DataConfiguration" section of the application configuration file and returns its
 * Data, or null when the section is missing or is not a DataConfigurationSection.
 */
using System.Configuration;
using VALTEMEX.Core;

namespace VALTEMEX.Data.Core
{
    internal class AppConfigDataConfiguration : IDataConfigurationReader
    {
        public IDataConfiguration GetConfiguration()
        {
            var dataConfigurationSection = ConfigurationManager.GetSection("DataConfiguration")
                as DataConfigurationSection;

            return dataConfigurationSection == null ? null : dataConfigurationSection.Data;
        }
    }
}

/*
 * Presents the DSM connection string and ORM mapping assembly and namespace, read from a
 * DsmConfigurationData built with each instance, as an IDataConfiguration; the convention mapping
 * assembly is always null.
 */
using VALTEMEX.Core;
using ClientUtilities;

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
            get => _data.DsmConnectionString;
            // The setters are empty, so any assignment is dropped and the getter keeps returning
            // the value from _data.
            set { }
        }

        public string OrmMappingAssembly
        {
            get => _data.OrmAssembly;
            set { }
        }

        public string OrmConventionMappingAssembly
        {
            get => null;
            set { }
        }

        public string OrmMappingNamespace
        {
            get => _data.OrmNamespace;
            set { }
        }
    }
}

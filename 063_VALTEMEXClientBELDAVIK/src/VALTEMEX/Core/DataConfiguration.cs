/*
 * Describes one data-access configuration element: a connection-string name plus the assembly and
 * namespace that hold the ORM mappings, each read from an attribute of the element. The connection
 * string itself is not stored here. It is looked up by name in the application's connectionStrings
 * section on every read.
 */
using System.Configuration;

namespace VALTEMEX.Core
{
    public class DataConfiguration : ConfigurationElement, IDataConfiguration
    {
        /// <summary>
        /// Required attributes make the configuration system throw when the element is loaded
        /// without them; ormConventionMappingAssembly is the only attribute that may be omitted.
        /// </summary>
        [ConfigurationProperty("connectionStringName", IsRequired = true)]
        public string ConnectionStringName
        {
            get
            {
                return (string)this["connectionStringName"];
            }
            set
            {
                this["connectionStringName"] = value;
            }
        }

        public string ConnectionString
        {
            get
            {
                // If no entry carries the configured name, the ConnectionStrings indexer returns
                // null and this line throws a NullReferenceException.
                return ConfigurationManager.ConnectionStrings[ConnectionStringName].ConnectionString;
            }
            set
            {

            }
        }

        /// <summary>
        /// ORM Mapping assembly name
        /// </summary>
        [ConfigurationProperty("ormMappingAssembly", IsRequired = true)]
        public string OrmMappingAssembly
        {
            get
            {
                return (string)this["ormMappingAssembly"];
            }
            set
            {
                this["ormMappingAssembly"] = value;
            }
        }

        /// <summary>
        /// ORM convention mapping assembly name
        /// </summary>
        [ConfigurationProperty("ormConventionMappingAssembly", IsRequired = false)]
        public string OrmConventionMappingAssembly
        {
            get
            {
                return (string)this["ormConventionMappingAssembly"];
            }
            set
            {
                this["ormConventionMappingAssembly"] = value;
            }
        }

        /// <summary>
        /// ORM Mapping namespace
        /// </summary>
        [ConfigurationProperty("ormMappingNamespace", IsRequired = true)]
        public string OrmMappingNamespace
        {
            get
            {
                return (string)this["ormMappingNamespace"];
            }
            set
            {
                this["ormMappingNamespace"] = value;
            }
        }
    }
}

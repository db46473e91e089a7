/*
 * Registers Dapper column-to-property maps that drop a Device or Customer prefix from column
 * names, so the split parts of the service document query land on their short property names.
 */
using System;
using System.Reflection;
using Dapper;

namespace DSMApplication.Service.V1.DataAccess
{
    public static class ServiceDocumentTypeMap
    {
        private const string DeviceInfoPrefix = "Device";
        private const string CustomerInfoPrefix = "Customer";

        public static void SetTypeMaps()
        {
            SqlMapper.SetTypeMap(typeof(ServiceDocumentDevice), new CustomPropertyTypeMap(typeof(ServiceDocumentDevice), 
                (type, name) => { return TypeMapHelper.GetPropertySelectorWithPrefix(type, name, DeviceInfoPrefix); }));

            SqlMapper.SetTypeMap(typeof(ServiceDocumentCustomer), new CustomPropertyTypeMap(typeof(ServiceDocumentCustomer), 
                (type, name) => { return TypeMapHelper.GetPropertySelectorWithPrefix(type, name, CustomerInfoPrefix); }));
        }
    }

    public static class TypeMapHelper
    {
        /// <summary>
        /// The prefix check ignores case, but GetProperty is case-sensitive, and a column with no
        /// matching property gets null. For example, DeviceSerialNumber becomes SerialNumber, while
        /// ModelType has no prefix and maps unchanged.
        /// </summary>
        public static PropertyInfo GetPropertySelectorWithPrefix(Type type, string columnName, string prefix = null)
        {
            if (!string.IsNullOrEmpty(prefix) && columnName.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                columnName = columnName.Substring(prefix.Length);
            }

            return type.GetProperty(columnName);
        }
    }
}

/*
 * Defines serializable contracts for a delete payload: a type string plus name/value pairs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace DSMApplication.Service.V1.Models
{
    /// <summary>
    /// Class DeleteData
    /// </summary>
    [DataContract]
    public class DeleteData
    {
        [DataMember]
        public string Type;

        /// <summary>
        /// Without a DataMember Name, the field name Keyes is the serialized key, so renaming it
        /// changes the wire format.
        /// </summary>
        [DataMember]
        public List<KeyValuePair> Keyes;

    }

    /// <summary>
    /// Class KeyValuePair
    /// </summary>
    [DataContract]
    public class KeyValuePair
    {
        [DataMember]
        public string Name;
        [DataMember]
        public string Value;
    }
}

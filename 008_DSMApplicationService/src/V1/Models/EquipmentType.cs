using System;
using System.Runtime.Serialization;

namespace DSMApplication.Service.V1.Models
{
    /// <summary>
    /// Class representing equipment types
    /// </summary>
    [DataContract]
    public class EquipmentType
    {
        /// <summary>
        /// Key/unique Identifier of the equipment type
        /// </summary>
        [DataMember]
        public Int64 Id { get; set; }
        /// <summary>
        /// Name of the equipment type
        /// </summary>
        [DataMember]
        public String Name { get; set; }
    }

    /// <summary>
    /// Class representing equipment classes
    /// </summary>
    [DataContract]
    public class EquipmentClass
    {
        /// <summary>
        /// Key/unique Identifier of the equipment class
        /// </summary>
        [DataMember]
        public Int64 Id { get; set; }
        /// <summary>
        /// Name of the equipment class
        /// </summary>
        [DataMember]
        public String Name { get; set; }
    }
}

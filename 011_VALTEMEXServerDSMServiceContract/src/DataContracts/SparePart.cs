/*
 * Describes a spare part by number, description and unit of measure. It carries recommended-carry,
 * serialized, NLag and deletion flags, plus its list of serial numbers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable]
    [DataContract]
    public class SparePart
    {
        [DataMember]
        public virtual bool Deleted { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        [DataMember]
        public virtual string PartNumber { get; set; }

        [DataMember]
        public virtual int SequenceNumber { get; set; }

        [DataMember]
        public virtual string UnitOfMeasure { get; set; }

        /// <summary>
        /// Nullable, so a part can arrive with no value, unlike the plain bool IsRecommendedCarry
        /// in SparePartInLocation.
        /// </summary>
        [DataMember]
        public virtual bool? RecommendedCarry { get; set; }

        [DataMember]
        public virtual bool IsSerialized { get; set; }

        [DataMember]
        public virtual bool IsNLag { get; set; }

        /// <summary>
        /// No constructor fills this list, so it is null until a caller or deserializer sets it.
        /// </summary>
        [DataMember]
        public virtual List<SparePartSerialNumber> SerialNumbers { get; set; }
    }
}

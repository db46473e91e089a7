/*
 * Holds a weight class's reference weight, sensitivity drift with its unit, and tolerance. The
 * class is marked both as a data contract and [Serializable], so it works with either serializer.
 */
using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable]
    [DataContract]
    public class Sensitivity
    {
        [DataMember]
        public virtual decimal ReferenceWeight { get; set; }

        [DataMember]
        public virtual decimal SensitivityDrift { get; set; }

        [DataMember]
        public virtual string SensitivityDriftUnitOfMeasure { get; set; }

        [DataMember]
        public virtual decimal Tolerance { get; set; }

        [DataMember]
        public virtual string WeightClass { get; set; }

        /// <summary>
        /// Unlike the other members this property is not virtual and is nullable, so null means no
        /// value was sent.
        /// </summary>
        [DataMember]
        public int? SensMethode { get; set; }
    }
}

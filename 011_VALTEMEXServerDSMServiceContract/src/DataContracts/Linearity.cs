/*
 * Settings for a linearity test: increment, maximum capacity, reference weight and tolerance as
 * exact decimals, plus the Absolute switch.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable, DataContract]
    public class Linearity
    {
        /// <summary>
        /// False when never set.
        /// </summary>
        [DataMember]
        public bool Absolute
        {
            get;
            set;
        }

        /// <summary>
        /// Every decimal here is non-nullable, so an unset value arrives as 0.
        /// </summary>
        [DataMember]
        public decimal Increment
        {
            get;
            set;
        }

        [DataMember]
        public decimal MaxCap
        {
            get;
            set;
        }

        [DataMember]
        public decimal ReferenceWeight
        {
            get;
            set;
        }

        [DataMember]
        public decimal Tolerance
        {
            get;
            set;
        }
    }
}

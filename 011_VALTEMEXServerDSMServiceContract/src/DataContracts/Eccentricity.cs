/*
 * Settings for an eccentricity check: platter shape, plus reference weight and tolerance as exact
 * decimals.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable, DataContract]
    public class Eccentricity
    {
        [DataMember]
        public string PlatterShape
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

        /// <summary>
        /// The only nullable member, so null means no method was given, whereas the decimals arrive
        /// as 0 when unset.
        /// </summary>
        [DataMember]
        public int? EccMethode
        {
            get;
            set;
        }
    }
}

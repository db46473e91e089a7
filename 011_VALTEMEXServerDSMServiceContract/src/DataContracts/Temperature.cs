/*
 * Holds one temperature target with a time interval and upper and lower tolerances, placed in
 * sequence by Order. Every number is an int, so fractions cannot be carried.
 */
using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable]
    [DataContract]
    public class Temperature
    {
        [DataMember]
        public int Order { get; set; }
        [DataMember]
        public int TargetTemp { get; set; }
        [DataMember]
        public int TimeInterval { get; set; }
        [DataMember]
        public int ToleranceAbove { get; set; }
        [DataMember]
        public int ToleranceBelow { get; set; }
        [DataMember]
        public String UnitOfMeasure { get; set; }
    }
}

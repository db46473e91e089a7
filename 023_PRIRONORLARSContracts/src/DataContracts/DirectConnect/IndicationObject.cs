/*
 * Reports one reading from a device: its value and unit, a level status and a stability flag,
 * keyed by the device hash code.
 */
using System.Runtime.Serialization;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect
{
    [System.Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/PRIRONOR.Lars3.DirectConnect.v1")]
    public class IndicationObject : IDeviceHashCode
    {
        [DataMember]
        public string DeviceHashcode { get; init; }
        /// <summary>
        /// Nullable, so a reading may carry no value; ToString then prints nothing after "Value:".
        /// </summary>
        [DataMember]
        public decimal? IndicationValue { get; init; }
        [DataMember]
        public string IndicationUnit { get; init; }
        [DataMember]
        public LevelStatus LevelStatus { get; init; }
        [DataMember]
        public bool StabilityIndicator { get; init; }

        public override string ToString()
        {
            return $"Hash: {DeviceHashcode}, Value: {IndicationValue}, " +
                $"UoM: {IndicationUnit}, Level: {LevelStatus}, Stable: {StabilityIndicator}";
        }
    }
}

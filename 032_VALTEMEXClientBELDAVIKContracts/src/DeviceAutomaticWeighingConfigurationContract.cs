/*
 * Describes one device's automatic-weighing setup as public fields filled by a single constructor,
 * which copies each argument once. The child configurations travel as a JSON string that nothing
 * here parses.
 */
namespace VALTEMEX.Client.BELDAVIK.Contracts
{
    public class DeviceAutomaticWeighingConfigurationContract
    {
        /// <summary>
        /// These members are fields, not properties, so reflection through Type.GetProperties does
        /// not list them.
        /// </summary>
        public long? ServerId;
        public long DeviceServerId;
        public string ChildConfigurationsJson;
        public string AutomaticWeighingType;
        public int NumberOfLanes;
        public int WeighingConveyorsPerLanes;
        public string Class;
        public string MassUnitOfMeasure;
        public string SpeedLengthUnitOfMeasure;
        public string SpeedTimeUnitOfMeasure;
        public string LengthUnitOfMeasure;
        public bool CustomConfiguration;
        public string Name;
        public decimal LaneWidth;
        public decimal MaxBeltSpeed;
        public bool IsBidirectional;

        /// <summary>
        /// The parameter weighingClass feeds Class. Here name comes before customConfiguration,
        /// although the fields declare them in the opposite order, so positional calls must follow
        /// this parameter list.
        /// </summary>
        public DeviceAutomaticWeighingConfigurationContract(long? serverId, long deviceServerId, string childConfigurationsJson, string automaticWeighingType, int numberOfLanes, int weighingConveyorsPerLanes, string weighingClass, string massUnitOfMeasure, string speedLengthUnitOfMeasure, string speedTimeUnitOfMeasure, string lengthUnitOfMeasure, string name, bool customConfiguration, decimal laneWidth, decimal maxBeltSpeed, bool isBidirectional)
        {
            // ServerId is nullable while DeviceServerId is not, so a configuration can exist
            // without its own server id but always carries a device id.
            ServerId = serverId;
            DeviceServerId = deviceServerId;
            ChildConfigurationsJson = childConfigurationsJson;
            AutomaticWeighingType = automaticWeighingType;
            NumberOfLanes = numberOfLanes;
            WeighingConveyorsPerLanes = weighingConveyorsPerLanes;
            Class = weighingClass;
            MassUnitOfMeasure = massUnitOfMeasure;
            SpeedLengthUnitOfMeasure = speedLengthUnitOfMeasure;
            SpeedTimeUnitOfMeasure = speedTimeUnitOfMeasure;
            LengthUnitOfMeasure = lengthUnitOfMeasure;
            Name = name;
            CustomConfiguration = customConfiguration;
            LaneWidth = laneWidth;
            MaxBeltSpeed = maxBeltSpeed;
            IsBidirectional = isBidirectional;
        }
    }
}

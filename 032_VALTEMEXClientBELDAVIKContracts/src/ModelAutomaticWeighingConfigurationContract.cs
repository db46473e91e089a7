/*
 * Describes a model's automatic-weighing setup as public fields set once by the constructor.
 * Unlike the device-level counterpart, ServerId is a plain long, so every instance carries a
 * server id, which is 0 if 0 is passed.
 */
namespace VALTEMEX.Client.BELDAVIK.Contracts
{
    public class ModelAutomaticWeighingConfigurationContract
    {
        public long ServerId;
        public long ModelServerId;
        public string Name;
        public string AutomaticWeighingType;
        public int NumberOfLanes;
        public int WeighingConveyorsPerLanes;
        public string ClassName;
        public string MassUnitOfMeasure;
        public string SpeedLengthUnitOfMeasure;
        public string SpeedTimeUnitOfMeasure;
        public string LengthUnitOfMeasure;
        public bool CustomConfiguration;
        /// <summary>
        /// The child configurations stay a JSON string; nothing here parses or checks it, so
        /// malformed text is stored as given.
        /// </summary>
        public string ChildConfigurationsJson;
        public decimal LaneWidth;
        public decimal MaxBeltSpeed;
        public bool IsBidirectional;

        /// <summary>
        /// Argument order differs from field order: name is third, and childConfigurationsJson
        /// comes after customConfiguration. Positional callers must follow this list rather than
        /// the fields or the device-level constructor.
        /// </summary>
        public ModelAutomaticWeighingConfigurationContract(long serverId, long modelServerId, string name, string automaticWeighingType, int numberOfLanes, int weighingConveyorsPerLanes, string className, string massUnitOfMeasure, string speedLengthUnitOfMeasure, string speedTimeUnitOfMeasure, string lengthUnitOfMeasure, bool customConfiguration, string childConfigurationsJson, decimal laneWidth, decimal maxBeltSpeed, bool isBidirectional)
        {
            ServerId = serverId;
            ModelServerId = modelServerId;
            ChildConfigurationsJson = childConfigurationsJson;
            Name = name;
            AutomaticWeighingType = automaticWeighingType;
            NumberOfLanes = numberOfLanes;
            WeighingConveyorsPerLanes = weighingConveyorsPerLanes;
            ClassName = className;
            MassUnitOfMeasure = massUnitOfMeasure;
            SpeedLengthUnitOfMeasure = speedLengthUnitOfMeasure;
            SpeedTimeUnitOfMeasure = speedTimeUnitOfMeasure;
            LengthUnitOfMeasure = lengthUnitOfMeasure;
            CustomConfiguration = customConfiguration;
            LaneWidth = laneWidth;
            MaxBeltSpeed = maxBeltSpeed;
            IsBidirectional = isBidirectional;
        }
    }
}

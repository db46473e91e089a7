/*
 * Holds a dimensioning configuration for one model, mirroring the device version except that
 * ServerId is a required long rather than nullable.
 */
namespace VALTEMEX.Client.BELDAVIK.Contracts
{
    public class ModelDimensioningConfigurationContract
    {
        /// <summary>
        /// As in the device variant, maxObjectSize precedes minObjectSize in the parameter list, so
        /// positional callers must pass the maximum first.
        /// </summary>
        public ModelDimensioningConfigurationContract(long serverId, long modelServerId, string conveyorSpeedUnitOfMeasure, string dimensionerType, double? maxConveyorSpeed, DimensionContract maxObjectSize, DimensionContract minObjectSize, string name, DimensionContract readability, DimensionContract tolerance, string lengthUnitOfMeasure, bool customConfiguration)
        {
            ServerId = serverId;
            ModelServerId = modelServerId;
            ConveyorSpeedUnitOfMeasure = conveyorSpeedUnitOfMeasure;
            DimensionerType = dimensionerType;
            MaxConveyorSpeed = maxConveyorSpeed;
            MinObjectSize = minObjectSize;
            MaxObjectSize = maxObjectSize;
            Name = name;
            Readability = readability;
            Tolerance = tolerance;
            LengthUnitOfMeasure = lengthUnitOfMeasure;
            CustomConfiguration = customConfiguration;
        }

        /// <summary>
        /// Non-nullable, so a configuration without a server id holds 0. These are public fields
        /// and stay changeable after construction; only CustomConfiguration is a property.
        /// </summary>
        public long ServerId;
        public long ModelServerId;
        public string ConveyorSpeedUnitOfMeasure;
        public string DimensionerType;
        public double? MaxConveyorSpeed;
        public DimensionContract MaxObjectSize;
        public DimensionContract MinObjectSize;
        public string Name;
        public DimensionContract Readability;
        public DimensionContract Tolerance;        
        public string LengthUnitOfMeasure;
        public bool CustomConfiguration { get; set; }
    }
}

/*
 * Model-level twin of the device dimensioning configuration. It differs in having a non-nullable
 * ServerId and a ModelServerId, and the constructor copies each argument once.
 */
namespace VALTEMEX.Client.BELDAVIK.Contracts
{
    public class ModelDimensioningConfigurationContract
    {
        public long ServerId;
        public long ModelServerId;
        public string ConveyorSpeedUnitOfMeasure;
        public string DimensionerType;
        public double? MaxConveyorSpeed;
        /// <summary>
        /// The size members hold the passed DimensionContract references, null included, so changes
        /// made through the caller's objects show up here.
        /// </summary>
        public DimensionContract MaxObjectSize;
        public DimensionContract MinObjectSize;
        public string Name;
        public DimensionContract Readability;
        public DimensionContract Tolerance;
        public string LengthUnitOfMeasure;
        public bool CustomConfiguration { get; set; }
        public string ApprovalNumber { get; set; }

        /// <summary>
        /// maxObjectSize comes before minObjectSize; both share a type, so a swap compiles and
        /// stores the sizes reversed.
        /// </summary>
        public ModelDimensioningConfigurationContract(long serverId, long modelServerId, string conveyorSpeedUnitOfMeasure, string dimensionerType, double? maxConveyorSpeed, DimensionContract maxObjectSize, DimensionContract minObjectSize, string name, DimensionContract readability, DimensionContract tolerance, string lengthUnitOfMeasure, bool customConfiguration, string approvalNumber)
        {
            ServerId = serverId;
            ModelServerId = modelServerId;
            ConveyorSpeedUnitOfMeasure = conveyorSpeedUnitOfMeasure;
            DimensionerType = dimensionerType;
            // MaxConveyorSpeed is a nullable double, so a missing speed stays null rather than 0.
            MaxConveyorSpeed = maxConveyorSpeed;
            MinObjectSize = minObjectSize;
            MaxObjectSize = maxObjectSize;
            Name = name;
            Readability = readability;
            Tolerance = tolerance;
            LengthUnitOfMeasure = lengthUnitOfMeasure;
            CustomConfiguration = customConfiguration;
            ApprovalNumber = approvalNumber;
        }

    }
}

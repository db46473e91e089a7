/*
 * Describes one device's dimensioning setup. Most members are public fields, while
 * CustomConfiguration and ApprovalNumber are properties, and the constructor copies each argument
 * once.
 */
namespace VALTEMEX.Client.BELDAVIK.Contracts
{
    public class DeviceDimensioningConfigurationContract
    {
        public long? ServerId;
        public long DeviceServerId;
        public string ConveyorSpeedUnitOfMeasure;
        public string DimensionerType;
        public double? MaxConveyorSpeed;
        /// <summary>
        /// The four size members hold DimensionContract references as passed, so they may be null
        /// and are shared with the caller; editing one through the caller's reference changes this
        /// configuration too.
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
        /// maxObjectSize comes before minObjectSize in the argument list; both have the same type,
        /// so swapping them compiles and stores the sizes reversed.
        /// </summary>
        public DeviceDimensioningConfigurationContract(long? serverId, long deviceServerId, string conveyorSpeedUnitOfMeasure, string dimensionerType, double? maxConveyorSpeed, DimensionContract maxObjectSize, DimensionContract minObjectSize, string name, DimensionContract readability, DimensionContract tolerance, string lengthUnitOfMeasure, bool customConfiguration, string approvalNumber)
        {
            ServerId = serverId;
            DeviceServerId = deviceServerId;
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
            ApprovalNumber = approvalNumber;
        }
    }
}

/*
 * Holds a dimensioning configuration for one device, built through a constructor that copies each
 * argument into a public member. DimensionContract supplies the three-axis values for the object
 * size limits, readability and tolerance.
 */
namespace VALTEMEX.Client.BELDAVIK.Contracts
{
    public class DeviceDimensioningConfigurationContract
    {
        /// <summary>
        /// maxObjectSize comes before minObjectSize in the parameters, though the body assigns min
        /// first, so positional callers must pass the maximum first.
        /// </summary>
        public DeviceDimensioningConfigurationContract(long? serverId, long deviceServerId, string conveyorSpeedUnitOfMeasure, string dimensionerType, double? maxConveyorSpeed, DimensionContract maxObjectSize, DimensionContract minObjectSize, string name, DimensionContract readability, DimensionContract tolerance, string lengthUnitOfMeasure, bool customConfiguration)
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
        }
        
        /// <summary>
        /// These members are public fields, not properties, and can be changed after construction;
        /// only CustomConfiguration is a property.
        /// </summary>
        public long? ServerId;
        public long DeviceServerId;
        public string ConveyorSpeedUnitOfMeasure;
        public string DimensionerType;
        public double? MaxConveyorSpeed;
        public DimensionContract MaxObjectSize;
        public DimensionContract MinObjectSize;
        public string Name;
        public DimensionContract Readability;
        public DimensionContract Tolerance;        
        public string LengthUnitOfMeasure;
        public bool CustomConfiguration {get; set;}

    }
    /// <summary>
    /// The parameterless constructor lets it be created empty, with each axis at 0.
    /// </summary>
    public class DimensionContract
    {
        public DimensionContract()
        {
        }
        public DimensionContract(double heigth, double width, double length)
        {
            Heigth = heigth;
            Width = width;
            Length = length;
        }

        public double Heigth { get; set; }
        public double Width { get; set; }
        public double Length { get; set; }
    }
}

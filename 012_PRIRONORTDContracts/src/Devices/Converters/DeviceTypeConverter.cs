using System.Collections.Generic;
using PRIRONOR.ValueMap;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.TD.Contracts.Devices.Converters
{
    /// <summary>
    /// Maps DeviceType values to display strings through the map-based converter base. Most strings
    /// equal the enum name, but several differ: XRay becomes "X-Ray", DRInstrument "D+R
    /// Instrument", Ph "pH" and UvVis "UV/VIS".
    /// </summary>
    public class DeviceTypeConverter : MapBasedEnumConverter<Enums.DeviceType> {
        public DeviceTypeConverter() {
            // The strings are kept exactly as written, case included (for example "Autochem" for
            // AutoChem and "PRO" for Pro), and each differs from the others so that a string maps
            // back to one value.
            SetMap(StringCase.Exact, new Dictionary<Enums.DeviceType, string>() {
                [Enums.DeviceType.Weighing] = "Weighing",
                [Enums.DeviceType.MetalDetector] = "MetalDetector",
                [Enums.DeviceType.Thermal] = "Thermal",
                [Enums.DeviceType.Titrator] = "Titrator",
                [Enums.DeviceType.Terminal] = "Terminal",
                [Enums.DeviceType.CheckWeigher] = "CheckWeigher",
                [Enums.DeviceType.XRay] = "X-Ray",
                [Enums.DeviceType.Accessories] = "Accessories",
                [Enums.DeviceType.AutoChem] = "Autochem",
                [Enums.DeviceType.DRInstrument] = "D+R Instrument",
                [Enums.DeviceType.Dimensioning] = "Dimensioning",
                [Enums.DeviceType.Pipettes] = "Pipettes",
                [Enums.DeviceType.Ph] = "pH",
                [Enums.DeviceType.Pro] = "PRO",
                [Enums.DeviceType.Vision] = "Vision",
                [Enums.DeviceType.Quantos] = "Quantos",
                [Enums.DeviceType.Barcode] = "Barcode",
                [Enums.DeviceType.UvVis] = "UV/VIS"
            });
        }
    }
}

/*
 * Supplies the text for each DeviceType value to the map-based converter base class, set once per
 * instance in the constructor.
 */
using System.Collections.Generic;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.ValueMap;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.TD.Contracts.Devices.Converters
{
    public class DeviceTypeConverter : MapBasedEnumConverter<DeviceType>
    {
        public DeviceTypeConverter()
        {
            // Texts do not always match member names: XRay is "X-Ray", DRInstrument is "D+R
            // Instrument", AutoChem is "Autochem", Ph is "pH", Pro is "PRO" and UvVis is "UV/VIS",
            // so callers must use these exact strings and not the enum names.
            SetMap(StringCase.None, new Dictionary<DeviceType, string>
            {
                {DeviceType.Weighing, "Weighing"},
                {DeviceType.MetalDetector, "MetalDetector"},
                {DeviceType.Thermal, "Thermal"},
                {DeviceType.Titrator, "Titrator"},
                {DeviceType.Terminal, "Terminal"},
                {DeviceType.CheckWeigher, "CheckWeigher"},
                {DeviceType.XRay, "X-Ray"},
                {DeviceType.Accessories, "Accessories"},
                {DeviceType.AutoChem, "Autochem"},
                {DeviceType.DRInstrument, "D+R Instrument"},
                {DeviceType.Dimensioning, "Dimensioning"},
                {DeviceType.Pipettes, "Pipettes"},
                {DeviceType.Ph, "pH"},
                {DeviceType.Pro, "PRO"},
                {DeviceType.Vision, "Vision"},
                {DeviceType.Quantos, "Quantos"},
                {DeviceType.Barcode, "Barcode"},
                {DeviceType.UvVis, "UV/VIS"}
            });
        }
    }
}

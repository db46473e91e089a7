/*
 * Builds a `Device` contract object from a stored device record and its automatic-weighing
 * configuration. `Convert` checks its inputs and deserializes the configuration's child JSON to
 * get the conveyors. It then copies plain fields across and turns stored names and codes into
 * contract enums through four injected enum converters. The speed unit is derived from two unit
 * strings by a private helper.
 */
using System;
using DSMApplication.Service.StorageModels.AutomatedWeighingDevice;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.ValueMap.EnumConverting;
using Newtonsoft.Json;

namespace DSMApplication.Service.V1.Converters
{
    public class DbDeviceToDeviceConverter : IAutomatedWeighingConverter
    {
        /// <summary>
        /// These four converters come from the constructor and are used only inside `Convert`. Each
        /// maps a name or code string read from the records to its contract enum.
        /// </summary>
        private readonly IEnumConverter<LengthUnitOfMeasure> _lengthUomConverter;
        private readonly IEnumConverter<MassUnitOfMeasure> _massUomConverter;
        private readonly IEnumConverter<DeviceType> _deviceTypeConverter;
        private readonly IEnumConverter<AutomaticWeighingType> _automaticWeighingTypeConverter;

        public DbDeviceToDeviceConverter(
            IEnumConverter<LengthUnitOfMeasure> lengthUomConverter,
            IEnumConverter<MassUnitOfMeasure> massUomConverter,
            IEnumConverter<DeviceType> deviceTypeConverter,
            IEnumConverter<AutomaticWeighingType> automaticWeighingTypeConverter)
        {
            _lengthUomConverter = lengthUomConverter;
            _massUomConverter = massUomConverter;
            _deviceTypeConverter = deviceTypeConverter;
            _automaticWeighingTypeConverter = automaticWeighingTypeConverter;
        }

        /// <summary>
        /// The caller-supplied `id` becomes `DeviceDbId` and is not read from `device`. The method
        /// throws when either object is null or when the child JSON is null or empty.
        /// </summary>
        public Device Convert(int id, IDevice device, IDeviceAutomaticWeighingConfiguration deviceConfiguration)
        {
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }
            if (deviceConfiguration == null)
            {
                throw new ArgumentNullException(nameof(deviceConfiguration));
            }

            // `Conveyors` comes only from this JSON, so an empty string is rejected before
            // deserialization. A whitespace-only string still passes this check.
            if (string.IsNullOrEmpty(deviceConfiguration.ChildConfigurationsJson))
            {
                throw new ArgumentException("Missing Json configuration");
            }

            // Of the deserialized object, only `Conveyors` is copied into the result.
            var childConfiguration = JsonConvert.DeserializeObject<AutomatedWeighingConfig>(deviceConfiguration.ChildConfigurationsJson);

            return new Device
            {
                AlternateAssetId = device.AlternateAssetID,
                AlternateModelName = device.AlternateModelName,
                AssetNumber = device.AssetNumber,
                Building = device.Building,
                Floor = device.Floor,
                Room = device.Room,
                DeviceDbId = id,
                LocationNotes = device.LocationNotes,
                Class = deviceConfiguration.Class.Name,
                LengthUnitOfMeasure = _lengthUomConverter.ConvertToEnum(deviceConfiguration.Length.Name),
                MassUnitOfMeasure = _massUomConverter.ConvertToEnum(deviceConfiguration.Mass.Name),
                SpeedUnitOfMeasure = ConvertStringToSpeedUnitOfMeasure(
                    deviceConfiguration.SpeedTime.UnitOfMeasure,
                    deviceConfiguration.SpeedLength.UnitOfMeasure),
                Manufacturer = device.Manufacturer.Name,
                ModelName = device.Model.Name,
                DeviceType = _deviceTypeConverter.ConvertToEnum(device.Model.ModelType.Name),
                AutomaticWeighingType =
                    _automaticWeighingTypeConverter.ConvertToEnum(deviceConfiguration.AutomaticWeighingType.Code),
                IsBidirectional = deviceConfiguration.IsBidirectional,
                NumberOfLanes = deviceConfiguration.NumberOfLanes,
                LaneWidth = deviceConfiguration.LaneWidth,
                MaxBeltSpeed = deviceConfiguration.MaxBeltSpeed,
                Conveyors = childConfiguration.Conveyors,
                SerialNumber = device.SerialNumber,
            };
        }

        /// <summary>
        /// Combines a time unit and a length unit into one speed enum by exact, case-sensitive
        /// string comparison. For example, ("/min", "ft") gives `FeetPerMinute` and ("per second",
        /// "m") gives `MeterPerSecond`. Any unrecognized pair falls back to `MeterPerSecond`.
        /// </summary>
        private SpeedUnitOfMeasure ConvertStringToSpeedUnitOfMeasure(string speedTimeUom, string speedLengthUom)
        {
            // A null or unknown time unit goes to the default branch. A null `speedTimeUom` is a
            // valid switch value here and does not throw.
            switch (speedTimeUom)
            {
                case "/min":
                    if (speedLengthUom == "ft")
                    {
                        return SpeedUnitOfMeasure.FeetPerMinute;
                    }
                    else if (speedLengthUom == "m")
                    {
                        return SpeedUnitOfMeasure.MeterPerMinute;
                    }
                    // This break is reached when the length unit is neither "ft" nor "m", for
                    // example ("/min", "in"). Control then continues to the final return.
                    break;
                case "per second":
                    if (speedLengthUom == "ft")
                    {
                        return SpeedUnitOfMeasure.FeetPerSecond;
                    }
                    else if (speedLengthUom == "m")
                    {
                        return SpeedUnitOfMeasure.MeterPerSecond;
                    }
                    break;
                default:
                    return SpeedUnitOfMeasure.MeterPerSecond;
            }

            // Reached only through the two breaks, so a known time unit with an unknown length
            // unit also yields `MeterPerSecond`.
            return SpeedUnitOfMeasure.MeterPerSecond;

        }
    }
}

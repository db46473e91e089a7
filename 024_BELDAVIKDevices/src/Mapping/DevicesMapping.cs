/*
 * Registers every object-to-object mapping the device features use with ExpressMapper, then
 * compiles them. The mapped pairs are entities, view models, DTOs and stored device
 * configurations. Register has to run before any Map call in DevicesMappingExtensions, since those
 * calls only convert pairs set up here. Most pairs copy members with matching names. The explicit
 * Member calls rename fields or build values. Ignore calls skip environmental factor lists, which
 * are handled elsewhere. A custom mapper turns a conveyor list into a JSON string for the
 * automatic weighing configuration.
 */
using BELDAVIK.Devices.Dto;
using BELDAVIK.Devices.Features.Configurations;
using BELDAVIK.Devices.Features.Edit;
using BELDAVIK.Devices.Features.Model;
using DSMApplication.Service.StorageModels;
using DSMApplication.Service.StorageModels.AutomatedWeighingDevice;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Data.Core.DomainDriven;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.TD.Contracts.Devices;
using PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;
using Newtonsoft.Json;
using Device = VALTEMEX.Client.BELDAVIK.Business.Entities.Device;

namespace BELDAVIK.Devices.Mapping
{
    public static class DevicesMapping
    {
        public static void Register()
        {
            // The environmental factor collections on both sides are ignored, so they are never
            // copied automatically.
            ExpressMapper.Mapper.Register<IDevice, DeviceViewModel>()
                .Ignore(dest => dest.EnvironmentalFactorsVm);
            ExpressMapper.Mapper.Register<DeviceViewModel, Device>()
                    .Ignore(dest => dest.EnvironmentalFactors);
            // The note fields have different names on each side, so they are paired explicitly in
            // both directions between DeviceModel/DeviceDetails and DeviceDetails/Device.
            ExpressMapper.Mapper.Register<DeviceModel, DeviceDetails>()
                .Member(dest => dest.ServiceNote1, src => src.iObjectNote1)
                .Member(dest => dest.ServiceNote2, src => src.iObjectNote2)
                .Member(dest => dest.ServiceNote3, src => src.iObjectNote3)
                .Ignore(dest => dest.EnvironmentalFactors);
            ExpressMapper.Mapper.Register<DeviceDetails, Device>()
                    .Member(dest => dest.iObjectNote1, src => src.ServiceNote1)
                    .Member(dest => dest.iObjectNote2, src => src.ServiceNote2)
                    .Member(dest => dest.iObjectNote3, src => src.ServiceNote3)
                    .Ignore(dest => dest.EnvironmentalFactors);

            ExpressMapper.Mapper.Register<WeighingConfigViewModel, DeviceWeighingConfiguration>()
                    .Member(dest => dest.UnitOfMeasure, src => src.Unit);
            // Each size is built from three nullable values in height, width, length order;
            // reading .Value throws when any of them is null at map time.
            ExpressMapper.Mapper.Register<DimensioningConfigViewModel, DeviceDimensioningConfiguration>()
                    .Member(dest => dest.UnitOfMeasure, src => src.Unit)
                    .Member(dest => dest.Type, src => src.DimensionerType.Type)
                    .Member(dest => dest.ConveyorSpeedUnitOfMeasure, src => src.SpeedUnit)
                    .Member(dest => dest.MaxConveyorSpeed, src => src.MaxSpeed)
                    .Member(dest => dest.ApprovalNumber, src => src.ApprovalNumber)
                    .Member(dest => dest.MaxObjectSize, src => Dimension.CreateDimension(src.MaxHeight.Value, src.MaxWidth.Value, src.MaxLength.Value))
                    .Member(dest => dest.MinObjectSize, src => Dimension.CreateDimension(src.MinHeight.Value, src.MinWidth.Value, src.MinLength.Value))
                    .Member(dest => dest.Readability, src => Dimension.CreateDimension(src.ReadabilityHeight.Value, src.ReadabilityWidth.Value, src.ReadabilityLength.Value))
                    .Member(dest => dest.Tolerance, src => Dimension.CreateDimension(0, 0, 0));
            ExpressMapper.Mapper.Register<BarcodeConfigViewModel, DeviceBarcodeConfiguration>()
                    .Member(dest => dest.BarcodeInstrumentType, src => src.Type);

            // Any List<Conveyor> mapped to a string goes through CustomConveyorViewModelMapper.
            ExpressMapper.Mapper.RegisterCustom<List<Conveyor>, string, CustomConveyorViewModelMapper>();
            // ConveyorDtoList goes into the string ChildConfigurationsJson; when it is a
            // List<Conveyor>, the custom mapper registered above serializes it.
            ExpressMapper.Mapper.Register<AutomaticWeighingConfigViewModel, DeviceAutomaticWeighingConfiguration>()
                .Member(dest => dest.NumberOfLanes, src => src.Lanes)
                .Member(dest => dest.WeighingConveyorsPerLanes, src => src.ConveyorsCount)
                .Member(dest => dest.ChildConfigurationsJson, src => src.ConveyorDtoList);

            // Registered in both directions so ToNullableDimension and ToDimension can convert
            // each way.
            ExpressMapper.Mapper.Register<Dimension, NullableDimension>();
            ExpressMapper.Mapper.Register<NullableDimension, Dimension>();


            // Compile comes after all registrations so that each pair above is included.
            ExpressMapper.Mapper.Compile();
        }

        /// <summary>
        /// Turns a conveyor list into the JSON of an AutomatedWeighingConfig whose only assigned
        /// member is Conveyors.
        /// </summary>
        public class CustomConveyorViewModelMapper : ExpressMapper.ICustomTypeMapper<List<Conveyor>, string>
        {
            public string Map(ExpressMapper.IMappingContext<List<Conveyor>, string> context)
            {
                AutomatedWeighingConfig automatedWeighingConfig = new AutomatedWeighingConfig();

                // The list is copied into an array; a null source list throws here.
                automatedWeighingConfig.Conveyors = context.Source.ToArray();

                // Uses Json.NET default settings, so two conveyors produce an object with a
                // Conveyors array of two entries, and the other members are written with their
                // default values.
                return JsonConvert.SerializeObject(automatedWeighingConfig);
            }
        }

    }
}

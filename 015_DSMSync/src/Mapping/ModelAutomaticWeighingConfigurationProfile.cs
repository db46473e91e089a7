using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Newtonsoft.Json.Linq;

using EntityItem = VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IModelAutomaticWeighingConfiguration;
using DeviceItem = VALTEMEX.Device.SyncService.Models.AutomaticWeighingConfiguration;

namespace DSMSync.Mapping
{
    /// <summary>
    /// Maps the local model automatic weighing configuration to the device sync format. Device-side
    /// identity, DeviceId, DeviceAutomaticWeighingConfigurationId and SequenceNumber are ignored,
    /// so they keep whatever the destination already holds.
    /// </summary>
    public class ModelAutomaticWeighingConfigurationProfile : AutoMapper.Profile
    {
        /// <summary>
        /// Conveyors are built by hand, not by a nested map: the local model configuration holds
        /// them as the JSON the download wrote (ChildConfigurationsJson, a "Conveyors" array), and
        /// every conveyor there is sent, in the same order. The destination's Conveyors has no
        /// setter, so they are added to the list it already holds.
        /// </summary>
        public ModelAutomaticWeighingConfigurationProfile()
        {
            // EntityItem => DeviceItem
            this.CreateMap<EntityItem, DeviceItem>()
                .ForMember(dst => dst.Conveyors, cfg => { cfg.MapFrom(src => new ConveyorList { Conveyors = JObject.Parse(src.ChildConfigurationsJson).SelectToken("Conveyors").ToObject<List<VALTEMEX.Device.SyncService.Models.Conveyor>>() }.Conveyors); cfg.UseDestinationValue(); })
                .ForMember(dst => dst.AutomaticWeighingClassCode, opt => opt.MapFrom(src => src.Class.Key))
                .ForMember(dst => dst.AutomaticWeighingTypeCode, opt => opt.MapFrom(src => src.AutomaticWeighingType.Code))
                .ForMember(dst => dst.LengthUnitOfMeasureCode, opt => opt.MapFrom(src => src.Length.Key))
                .ForMember(dst => dst.MassUnitOfMeasureCode, opt => opt.MapFrom(src => src.Mass.Key))
                .ForMember(dst => dst.SpeedLengthUnitOfMeasureCode, opt => opt.MapFrom(src => src.SpeedLength.Key))
                .ForMember(dst => dst.SpeedTimeUnitOfMeasureCode, opt => opt.MapFrom(src => src.SpeedTime.Key))
                .ForMember(dst => dst.ModelId, opt => opt.MapFrom(src => src.Model.ServerId))
                .ForMember(dst => dst.ModelAutomaticWeighingConfigurationId, opt => opt.MapFrom(src => src.ServerId.GetValueOrDefault()))
                .ForMember(dst => dst.DeviceId, opt => opt.Ignore())
                .ForMember(dst => dst.DeviceAutomaticWeighingConfigurationId, opt => opt.Ignore())
                .ForMember(dst => dst.ConfigurationName, opt => opt.MapFrom(src => src.Name))
                .ForMember(dst => dst.IsBidirectional, opt => opt.MapFrom(src => src.IsBidirectional))
                .ForMember(dst => dst.MaxBeltSpeed, opt => opt.MapFrom(src => src.MaxBeltSpeed))
                .ForMember(dst => dst.LaneWidth, opt => opt.MapFrom(src => src.LaneWidth))
                .ForMember(dst => dst.SequenceNumber, opt => opt.Ignore());
        }

        /// <summary>
        /// Holder whose Conveyors list is built inside the Conveyors member mapping. Every conveyor
        /// in the source list becomes one entry, in the same order.
        /// </summary>
        private class ConveyorList
        {
            public List<VALTEMEX.Device.SyncService.Models.Conveyor> Conveyors { get; set; }
        }
    }
}

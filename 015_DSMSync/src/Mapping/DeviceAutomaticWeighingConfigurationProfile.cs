/*
 * An AutoMapper profile whose constructor registers three maps. The first turns a device automatic
 * weighing configuration into the sync model. It flattens each keyed lookup (class, units of
 * measure) into its key or code, always starts the conveyor list empty, and leaves the model-level
 * ids unset. The other two copy provider and EVNOVIK sequence fields one to one. The maps take
 * effect once the profile is added to an AutoMapper configuration.
 */
using System.Collections.Generic;
using AutoMapper;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Device.SyncService.Models;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace DSMSync.Mapping
{
    public class DeviceAutomaticWeighingConfigurationProfile : Profile
    {
        #region Protected Methods

        public DeviceAutomaticWeighingConfigurationProfile()
        {
            #region AutomaticWeighingConfiguration

            CreateMap<IDeviceAutomaticWeighingConfiguration, AutomaticWeighingConfiguration>()
                .ForMember(dst => dst.Conveyors, opt => opt.MapFrom(src => new ConveyorList
                {
                    Conveyors = new List<Conveyor>()
                }.Conveyors))
                .ForMember(dst => dst.AutomaticWeighingClassCode, opt => opt.MapFrom(src => src.Class.Key))
                .ForMember(dst => dst.AutomaticWeighingTypeCode, opt => opt.MapFrom(src => src.AutomaticWeighingType.Code))
                .ForMember(dst => dst.LengthUnitOfMeasureCode, opt => opt.MapFrom(src => src.Length.Key))
                .ForMember(dst => dst.MassUnitOfMeasureCode, opt => opt.MapFrom(src => src.Mass.Key))
                .ForMember(dst => dst.SpeedLengthUnitOfMeasureCode, opt => opt.MapFrom(src => src.SpeedLength.Key))
                .ForMember(dst => dst.SpeedTimeUnitOfMeasureCode, opt => opt.MapFrom(src => src.SpeedTime.Key))
                .ForMember(dst => dst.DeviceId, opt => opt.MapFrom(src => src.DeviceId))
                .ForMember(dst => dst.ModelId, opt => opt.Ignore())
                .ForMember(dst => dst.ModelAutomaticWeighingConfigurationId, opt => opt.Ignore())
                .ForMember(dst => dst.DeviceAutomaticWeighingConfigurationId, opt => opt.MapFrom(src => src.ServerId.GetValueOrDefault()))
                .ForMember(dst => dst.ConfigurationName, opt => opt.MapFrom(src => src.ConfigurationName))
                .ForMember(dst => dst.IsBidirectional, opt => opt.MapFrom(src => src.IsBidirectional))
                .ForMember(dst => dst.MaxBeltSpeed, opt => opt.MapFrom(src => src.MaxBeltSpeed))
                .ForMember(dst => dst.LaneWidth, opt => opt.MapFrom(src => src.LaneWidth))
                .ForMember(dst => dst.SequenceNumber, opt => opt.Ignore());

            #endregion

            #region ServiceProvider Data

            CreateMap<ServiceTerritoryProviderContract, ServiceProviderSequenceData>()
                .ForMember(dst => dst.SequenceNumber, opt => opt.MapFrom(src => src.SequenceNumber))
                .ForMember(dst => dst.ProviderNumber, opt => opt.MapFrom(src => src.ProviderNumber))
                .ForMember(dst => dst.Territory, opt => opt.MapFrom(src => src.Territory));
            #endregion
            #region EVNOVIK Sequence Data

            CreateMap<EvnovikSequenceNumberData, EvnovikSequenceData>()
                .ForMember(dst => dst.SequenceNumber, opt => opt.MapFrom(src => src.SequenceNumber))
                .ForMember(dst => dst.CustomerLocationNumber, opt => opt.MapFrom(src => src.CustomerLocationNumber));

            #endregion

        }

        #endregion

        #region Subclasses

        /// <summary>
        /// Used only by the conveyor mapping to supply an empty list.
        /// </summary>
        private class ConveyorList
        {
            public List<Conveyor> Conveyors { get; set; }
        }

        #endregion

    }
}

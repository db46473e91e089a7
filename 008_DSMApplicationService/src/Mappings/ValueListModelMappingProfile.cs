/*
 * Declares maps into ValueListModel from a value list contract and from two unit-of-measure
 * interfaces. Each source type has its own ToModel extension, which calls the static Mapper with
 * that exact source type. The contract map is passed to IgnoreUnmappedProperties, while the two
 * unit maps each set only Id and Name.
 */
using AutoMapper;
using BELDAVIK.Core.Extensions;
using DSMApplication.Service.V1.Models;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Contracts;

namespace DSMApplication.Service.Mappings
{
    public class ValueListModelMappingProfile : Profile
    {
        public ValueListModelMappingProfile()
        {
            CreateMap<ValueListContract, ValueListModel>()
                .IgnoreUnmappedProperties();

            // Id is taken from the nested EntityId.Id rather than from a top-level member of the
            // source.
            CreateMap<ILengthUnitOfMeasure, ValueListModel>()
                .ForMember(x => x.Id, opt => opt.MapFrom(x => x.EntityId.Id))
                .ForMember(x => x.Name, opt => opt.MapFrom(x => x.Name));

            CreateMap<ISpeedUnitOfMeasure, ValueListModel>()
                .ForMember(x => x.Id, opt => opt.MapFrom(x => x.EntityId.Id))
                .ForMember(x => x.Name, opt => opt.MapFrom(x => x.Name));
        }
    }

    public static class ValueListContractExtension
    {
        /// <summary>
        /// The explicit generic arguments pin the source type, so each of the three ToModel
        /// overloads uses its own map even though they share a name.
        /// </summary>
        public static ValueListModel ToModel(this ValueListContract model)
        {
            return Mapper.Map<ValueListContract, ValueListModel>(model);
        }
    }

    public static class ILengthUnitOfMeasureExtension
    {
        public static ValueListModel ToModel(this ILengthUnitOfMeasure model)
        {
            return Mapper.Map<ILengthUnitOfMeasure, ValueListModel>(model);
        }
    }

    public static class ISpeedUnitOfMeasureExtension
    {
        public static ValueListModel ToModel(this ISpeedUnitOfMeasure model)
        {
            return Mapper.Map<ISpeedUnitOfMeasure, ValueListModel>(model);
        }
    }
}

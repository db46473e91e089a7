/*
 * Declares the map from ReportElementModel to the client ReportElementContract and passes it to
 * IgnoreUnmappedProperties. ToClientContract runs that map through the static Mapper, which
 * AutoMapperConfig.Configure validates after adding this profile.
 */
using AutoMapper;
using BELDAVIK.Core.Extensions;
using DSMApplication.Service.V1.Models;
using VALTEMEX.Client.BELDAVIK.Contracts;

namespace DSMApplication.Service.Mappings
{
    public class ReportElementContractMappingProfile : Profile
    {
        public ReportElementContractMappingProfile()
        {

            CreateMap<ReportElementModel, ReportElementContract>()
                .IgnoreUnmappedProperties();
        }
    }

    public static class ReportElementContractExtension
    {
        public static ReportElementContract ToClientContract(this ReportElementModel model)
        {
            return Mapper.Map<ReportElementModel, ReportElementContract>(model);
        }
    }
}

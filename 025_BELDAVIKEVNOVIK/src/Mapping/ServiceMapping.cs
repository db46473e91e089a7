/*
 * Turns an IServiceSubType into a model Service. The profile maps matching members and renames
 * two. ToService then fills what the sub type doesn't carry: a category from shared reference
 * data, plus the caller's line item id, accounting indicator and post-paid flag.
 */
using System.Linq;
using AutoMapper;
using BELDAVIK.Core.Extensions;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;

namespace BELDAVIK.EVNOVIK.Mapping
{
    public class ServiceMappingProfile : Profile
    {
        public ServiceMappingProfile()
        {
            CreateMap<Model.Service, Model.Service>()
                .IgnoreUnmappedProperties();

            CreateMap<IServiceSubType, Model.Service>()
                .IgnoreUnmappedProperties()
                .ForMember(dest => dest.IsBreakFix, opts => opts.MapFrom(src => src.BreakFixEnabled))
                .ForMember(dest => dest.OrderLineNumber, opts => opts.MapFrom(src => src.Order));
        }
    }

    public static class ServiceMappingExtensions
    {
        public static Model.Service ToService(this IServiceSubType sst, string lineItemId = "1", string accountingIndicator = null, string category = null, bool addedAsPostPaid = false)
        {
            var service = Mapper.Map<IServiceSubType, Model.Service>(sst);

            // Set the category
            if (!string.IsNullOrWhiteSpace(category))
            {
                // A non-blank code with no match falls back to the first category, and an empty
                // list leaves Category null. A blank or whitespace category looks up Z522 instead,
                // with the same fallback.
                service.Category = DSMUtilities.ReferenceData.Instance.ItemCategories.FirstOrDefault(y => y.Code == category) ?? DSMUtilities.ReferenceData.Instance.ItemCategories.FirstOrDefault();
            }
            else
            {
                service.Category = DSMUtilities.ReferenceData.Instance.ItemCategories.FirstOrDefault(y => y.Code == "Z522") ?? DSMUtilities.ReferenceData.Instance.ItemCategories.FirstOrDefault();
            }

            // Set after mapping, so these override the mapper; with defaults the service gets line
            // item id "1", a null indicator and AddedAsPostPaid false.
            service.LineItemId = lineItemId;
            service.AccountingIndicator = accountingIndicator;
            service.AddedAsPostPaid = addedAsPostPaid;

            return service;
        }
    }
}

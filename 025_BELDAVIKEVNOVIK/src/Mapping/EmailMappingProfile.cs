/*
 * Defines the AutoMapper map from CSAeMailRequest to WorkConfirmationEmail that
 * ToWorkConfirmationEmail relies on: SendTo fills To, the request's From address fills Bcc, and
 * Subject and Content fill Subject and Body.
 */
#region Using Directives

using AutoMapper;
using BELDAVIK.Core.Extensions;
using BELDAVIK.EVNOVIK.Model;
using VALTEMEX.Core;
using VALTEMEX.Core.ServiceAssignmentSerialization;

#endregion

namespace BELDAVIK.EVNOVIK.Mapping
{
    public class EmailMappingProfile : Profile
    {
        public EmailMappingProfile()
        {
            CreateMap<CSAeMailRequest, WorkConfirmationEmail>()
                .IgnoreUnmappedProperties()
                .ForMember(dest => dest.To, opts => opts.MapFrom(src => src.SendTo))
                .ForMember(dest => dest.Bcc, opts => opts.MapFrom(src => src.From))
                .ForMember(dest => dest.Subject, opts => opts.MapFrom(src => src.Subject))
                .ForMember(dest => dest.Body, opts => opts.MapFrom(src => src.Content));
        }
    }
}

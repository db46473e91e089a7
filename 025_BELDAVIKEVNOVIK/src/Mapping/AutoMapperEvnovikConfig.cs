using AutoMapper;
using System;

namespace BELDAVIK.EVNOVIK.Mapping
{
    public class NullStringConverter : ITypeConverter<string, string>
    {
        public string Convert(ResolutionContext context)
        {
            // A null source string is mapped to an empty string instead of null.
            if (context.IsSourceValueNull)
                return string.Empty;

            return context.SourceValue.ToString();
        }
    }

    public static class AutoMapperEvnovikConfig
    {
        public static void Configure()
        {
            Mapper.AddProfile(new AssignmentMappingProfile());
            Mapper.AddProfile(new CustomerMappingProfile());
            Mapper.AddProfile(new DeviceMappingProfile());
            Mapper.AddProfile(new ServiceMappingProfile());
            Mapper.AddProfile(new EmailMappingProfile());

            // This throws if any profile leaves a destination member unmapped, so it must run
            // after every profile is added.
            AutoMapper.Mapper.AssertConfigurationIsValid();
        }
    }
}

/*
 * Sets up the shared AutoMapper configuration for this module: Configure registers the five
 * mapping profiles and then validates the result.
 */
using AutoMapper;
using System;

namespace BELDAVIK.EVNOVIK.Mapping
{
    public class NullStringConverter : ITypeConverter<string, string>
    {
        public string Convert(string source, string destination, ResolutionContext context)
        {
            // A null string becomes empty; any other value is returned unchanged.
            if (source == null)
                return string.Empty;

            return source.ToString();
        }
    }

    public static class AutoMapperEvnovikConfig
    {
        public static void Configure()
        {
            DSMUtilities.SharedMapperConfiguration.Initialize(cfg =>
            {
            cfg.AddProfile(new AssignmentMappingProfile());
            cfg.AddProfile(new CustomerMappingProfile());
            cfg.AddProfile(new DeviceMappingProfile());
            cfg.AddProfile(new ServiceMappingProfile());
            cfg.AddProfile(new EmailMappingProfile());
            });

            // Throws during startup if any registered map leaves a destination member unmapped,
            // rather than failing later inside a Map call.
            AutoMapper.Mapper.AssertConfigurationIsValid();
        }
    }
}

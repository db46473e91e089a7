/*
 * Builds the shared AutoMapper configuration once. Configure passes a setup delegate to
 * DSMUtilities.SharedMapperConfiguration.Initialize, which registers the two profile classes and
 * two ProductFile maps. Configure then checks the result with Mapper.AssertConfigurationIsValid
 * and records success in a flag, so later calls return at once. The ToClientContract and ToModel
 * extensions in the profile files map through the static Mapper, whose configuration is checked
 * here.
 */
using AutoMapper;
using DSMApplication.Service.V1.Models;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

using Models = DSMApplication.Service.V1.Models;
using ProductFile = VALTEMEX.Server.DSM.Service.Contracts.DataContracts.ProductFile;

namespace DSMApplication.Service.Mappings
{
    /// <summary>
    /// AutoMapper profiles configuration
    /// </summary>
    public static class AutoMapperConfig
    {
        /// <summary>
        /// Set only after setup and validation both finish, so a call that throws during either
        /// step leaves it false and the next call runs the whole setup again.
        /// </summary>
        private static bool _isConfigured;

        /// <summary>
        /// Configuration all application profiles
        /// </summary>
        public static void Configure()
        {
            if (_isConfigured)
                return;

            // Every map for the application is declared inside this one delegate, so adding a map
            // elsewhere would not be covered by the validation below.
            DSMUtilities.SharedMapperConfiguration.Initialize(cfg =>
            {
            // These profiles supply the maps that ToClientContract and the three ToModel
            // extensions call by exact source and destination type.
            cfg.AddProfile<ReportElementContractMappingProfile>();
            cfg.AddProfile<ValueListModelMappingProfile>();

            // The four ignored members have no counterpart in the data contract and keep their
            // defaults here, so whoever uses the result must fill them. Without the Ignore calls,
            // the validation below would report them as unmapped.
            cfg.CreateMap<ProductFile, Models.ProductFile>()
                .ForMember(y => y.FileName, m => m.MapFrom(p => p.FileName))
                .ForMember(y => y.Content, m => m.MapFrom(p => p.Content))
                .ForMember(y => y.Version, m => m.MapFrom(p => p.Version))
                .ForMember(y => y.Date, m => m.MapFrom(p => p.Date))
                .ForMember(y => y.Model, m => m.MapFrom(p => p.Model))
                .ForMember(y => y.KeyType, m => m.MapFrom(p => p.KeyType))
                .ForMember(y => y.KeyValue, m => m.MapFrom(p => p.KeyValue))
                .ForMember(y => y.Generator, m => m.MapFrom(p => p.Generator))
                .ForMember(y => y.Validation, m => m.MapFrom(p => p.Validation))
                .ForMember(y => y.SerialNumber, m => m.MapFrom(p => p.SerialNumber))
                .ForMember(y => y.FullFilePath, m => m.Ignore())
                .ForMember(y => y.IsDownloaded, m => m.Ignore())
                .ForMember(y => y.ServerPath, m => m.Ignore())
                .ForMember(y => y.RelativeServerPath, m => m.Ignore());

            // IsDownloaded is carried into the interface, but FilePath and EntityId are left
            // unmapped and keep their defaults.
            cfg.CreateMap<Models.ProductFile, IProductFile>()
                .ForMember(y => y.FileName, m => m.MapFrom(p => p.FileName))
                .ForMember(y => y.Content, m => m.MapFrom(p => p.Content))
                .ForMember(y => y.Version, m => m.MapFrom(p => p.Version))
                .ForMember(y => y.Date, m => m.MapFrom(p => p.Date))
                .ForMember(y => y.Model, m => m.MapFrom(p => p.Model))
                .ForMember(y => y.KeyType, m => m.MapFrom(p => p.KeyType))
                .ForMember(y => y.KeyValue, m => m.MapFrom(p => p.KeyValue))
                .ForMember(y => y.Generator, m => m.MapFrom(p => p.Generator))
                .ForMember(y => y.Validation, m => m.MapFrom(p => p.Validation))
                .ForMember(y => y.SerialNumber, m => m.MapFrom(p => p.SerialNumber))
                .ForMember(y => y.IsDownloaded, m => m.MapFrom(p => p.IsDownloaded))
                .ForMember(y => y.FilePath, m => m.Ignore())
                .ForMember(y => y.EntityId, m => m.Ignore());
            });

            // Throws if any destination member in the registered maps has neither a source nor an
            // explicit Ignore; the flag below is then never set.
            Mapper.AssertConfigurationIsValid();

            _isConfigured = true;
        }
    }
}

/*
 * Sets up AutoMapper conversions between an external device entity and the internal device-details
 * model in both directions, plus maps from an interface-based device to a view model and from that
 * view model to a separate device-details DTO. The external-to-internal map prefers proposed
 * customer and serial values over the current ones and turns most null texts into empty strings.
 * The reverse map writes notes, registration number and reference product back, and leaves
 * hierarchy, sales org, manufacturer and model on the entity as they were. All maps are registered
 * when the profile is constructed.
 */
using BELDAVIK.Core.Extensions;
using BELDAVIK.Devices.Features.Model;
using BELDAVIK.EVNOVIK.Model;
using System;
using System.Linq;
using Device = VALTEMEX.Client.BELDAVIK.Business.Entities.Device;
using IDevice = VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IDevice;

namespace BELDAVIK.EVNOVIK.Mapping
{
    public class DeviceMappingProfile : AutoMapper.Profile
    {
        public DeviceMappingProfile()
        {
            // internal to internal
            CreateMap<DeviceDetails, DeviceDetails>()
                .IgnoreUnmappedProperties();

            // external -> internal
            CreateMap<Device, DeviceDetails>()
                .IgnoreUnmappedProperties()
                .ForMember(dest => dest.CustomerLocationNumber, opt =>
                {
                    // A present proposed customer wins even when its location number is null; that
                    // null becomes an empty string through the substitute rather than falling back
                    // to the current customer.
                    opt.MapFrom(src => src.ProposedCustomer != null
                        ? src.ProposedCustomer.CustomerLocationNumber
                        : src.Customer.CustomerLocationNumber);
                    opt.NullSubstitute(string.Empty);
                })
                .ForMember(dest => dest.SerialNumber, opt =>
                {
                    // Null and empty proposed serials both fall back, so ProposedSerialNumber ""
                    // with SerialNumber "A1" yields "A1".
                    opt.MapFrom(src => !string.IsNullOrEmpty(src.ProposedSerialNumber)
                        ? src.ProposedSerialNumber
                        : src.SerialNumber);
                    opt.NullSubstitute(string.Empty);
                })
                .ForMember(dest => dest.LegalForTradeNumber, opts =>
                {
                    // The external registration number feeds the internal legal-for-trade number,
                    // and the reverse map sends it back the same way.
                    opts.MapFrom(src => src.SystemRegistrationNumber);
                    opts.NullSubstitute(string.Empty);
                })
                .ForMember(dest => dest.ReferenceProductId, opts =>
                {
                    // A null reference product becomes "0" rather than the empty string used by
                    // the other text members.
                    opts.MapFrom(src => src.MTReferenceProduct ?? "0");
                    opts.NullSubstitute(string.Empty);
                })
                .ForMember(dest => dest.ManufacturerName, opts =>
                {
                    // Only the name is taken; the manufacturer object itself stays on the entity
                    // side, and the reverse map ignores it.
                    opts.MapFrom(src => src.Manufacturer.Name);
                    opts.NullSubstitute(string.Empty);
                })
                .ForMember(dest => dest.ModelName, opts =>
                {
                    opts.MapFrom(src => src.Model.Name);
                    opts.NullSubstitute(string.Empty);
                })
                .ForMember(dest => dest.SalesOrg, opts =>
                {
                    opts.MapFrom(src => src.SalesOrg);
                })
                .ForMember(dest => dest.ServiceHierarchy, opts =>
                {
                    // The hierarchy object is not copied; only its SapId reaches
                    // ServiceHierarchyId below, with "0" when the device has no hierarchy.
                    opts.Ignore();
                })
                .ForMember(dest => dest.ServiceHierarchyId, opts =>
                {
                    opts.MapFrom(src =>
                        src.ServiceHierarchy != null ? src.ServiceHierarchy.SapId : "0");
                })
                .ForMember(dest => dest.ServiceNote1, opts =>
                {
                    // The three object notes become the three service notes one to one, and the
                    // reverse map pairs them back in the same order.
                    opts.MapFrom(src => src.iObjectNote1);
                    opts.NullSubstitute(string.Empty);
                })
                .ForMember(dest => dest.ServiceNote2, opts =>
                {
                    opts.MapFrom(src => src.iObjectNote2);
                    opts.NullSubstitute(string.Empty);
                })
                .ForMember(dest => dest.ServiceNote3, opts =>
                {
                    opts.MapFrom(src => src.iObjectNote3);
                    opts.NullSubstitute(string.Empty);
                })
                .ForMember(dest => dest.DepartmentId, opts =>
                {
                    // Keeps the department already on the destination, so mapping onto an existing
                    // DeviceDetails leaves its DepartmentId unchanged.
                    opts.UseDestinationValue();
                });

            // internal -> external
            CreateMap<DeviceDetails, Device>()
                .IgnoreUnmappedProperties()
                .ForMember(dest => dest.iObjectNote1, opts =>
                {
                    opts.MapFrom(src => src.ServiceNote1);
                    opts.NullSubstitute(string.Empty);
                })
                .ForMember(dest => dest.iObjectNote2, opts =>
                {
                    opts.MapFrom(src => src.ServiceNote2);
                    opts.NullSubstitute(string.Empty);
                })
                .ForMember(dest => dest.iObjectNote3, opts =>
                {
                    opts.MapFrom(src => src.ServiceNote3);
                    opts.NullSubstitute(string.Empty);
                })
                .ForMember(dest => dest.SystemRegistrationNumber, opts =>
                {
                    // Null legal-for-trade numbers are written back as empty strings, not nulls.
                    opts.MapFrom(src => src.LegalForTradeNumber);
                    opts.NullSubstitute(string.Empty);
                })
                .ForMember(dest => dest.MTReferenceProduct, opts =>
                {
                    // A "0" produced by the forward map is written back as "0", so a device that
                    // had no reference product gains that value after a round trip.
                    opts.MapFrom(src => src.ReferenceProductId);
                    opts.NullSubstitute(string.Empty);
                })
                .ForMember(dest => dest.ServiceHierarchy, opts =>
                {
                    // The entity's hierarchy and sales org are left as loaded, because the
                    // internal model only holds the hierarchy's SapId.
                    opts.Ignore();
                })
                .ForMember(dest => dest.SalesOrg, opts =>
                {
                    opts.Ignore();
                })
                .ForMember(dest => dest.Manufacturer, opts => opts.Ignore())
                .ForMember(dest => dest.Model, opts => opts.Ignore());

            //Mapping Device to DeviceModel
            CreateMap<IDevice, DeviceModel>()
                .ForMember(x => x.EntityId, y => y.MapFrom(z => z.EntityId.Id))
                .ForMember(x => x.ModelTypeName, y => y.MapFrom(z => z.Model.ModelType.Name))
                .ForMember(x => x.ModelTypeLocalization, y => y.MapFrom(z => GetModelTypeLocalization(z)));

            //Mapping DeviceModel to DeviceDetails
            CreateMap<DeviceModel, BELDAVIK.Devices.Dto.DeviceDetails>()
                .ForMember(dest => dest.ServiceNote1, y => y.MapFrom(z => z.iObjectNote1))
                .ForMember(dest => dest.ServiceNote2, y => y.MapFrom(z => z.iObjectNote2))
                .ForMember(dest => dest.ServiceNote3, y => y.MapFrom(z => z.iObjectNote3))
                .ForMember(dest => dest.SalesOrganizationCommonName, y => y.Ignore())
                .ForMember(dest => dest.EnvironmentalFactors, y => y.Ignore());
        }

        /// <summary>
        /// Returns the model type description in the current translation language, then the "ENU"
        /// entry's description, then null. This fallback also applies when the current language's
        /// entry exists but its description is null.
        /// </summary>
        private static string GetModelTypeLocalization(IDevice device)
        {
            // SingleOrDefault throws when two localizations share the same three-letter code. It
            // also compares codes case-sensitively through Equals.
            return device.Model.ModelType.Localizations.SingleOrDefault(localization =>
                           localization.Language.ThreeLetterLanguageCode.Equals(
                               DSMUtilities.Localization.TranslationFactory.Instance.TranslationSupport
                                   .CurrentLanguage.Code))?.Description ?? device.Model.ModelType.Localizations.SingleOrDefault(localization =>
                                localization.Language.ThreeLetterLanguageCode.Equals("ENU"))?.Description;
        }
    }
}

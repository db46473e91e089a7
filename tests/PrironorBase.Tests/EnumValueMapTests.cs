/*
 * Checks that DeviceTypeConverter, registered as a singleton after EnableTypeMapping, maps
 * DeviceType values to display text and back. Matching is exact and case sensitive, and an
 * unmapped value or text is refused.
 */
using System;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using PRIRONOR.TD.Contracts.Devices.Converters;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.ValueMap.EnumConverting;
using PRIRONOR.ValueMap.Windsor;
using Xunit;

namespace PrironorBase.Tests
{
    public class EnumValueMapTests
    {
        [Fact]
        public void A_value_converts_to_its_mapped_text_and_back_and_an_unmapped_one_is_refused()
        {
            // Registered as the DSM service registers it (008 AdditionalServiceInstaller).
            using (var container = new WindsorContainer())
            {
                container.EnableTypeMapping().Register(
                    Component.For<IEnumConverter<DeviceType>>().ImplementedBy<DeviceTypeConverter>().LifestyleSingleton());
                var converter = container.Resolve<IEnumConverter<DeviceType>>();

                Assert.Equal("X-Ray", converter.ConvertToString(DeviceType.XRay));
                Assert.Equal(DeviceType.XRay, converter.ConvertToEnum("X-Ray"));
                // pH maps to Ph, so the mapped text can differ from the enum name in case.
                Assert.Equal(DeviceType.Ph, converter.ConvertToEnum("pH"));

                // Exact case: the enum name and other spellings are not the mapped text.
                Assert.Throws<ArgumentOutOfRangeException>(() => converter.ConvertToEnum("XRay"));
                Assert.Throws<ArgumentOutOfRangeException>(() => converter.ConvertToEnum("PH"));
                // Other has no mapped text: the Try form returns false, while ConvertToString
                // throws ArgumentOutOfRangeException.
                Assert.False(converter.TryConvertToString(DeviceType.Other, out _));
                Assert.Throws<ArgumentOutOfRangeException>(() => converter.ConvertToString(DeviceType.Other));
            }
        }
    }
}

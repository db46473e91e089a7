/*
 * Converts environmental factors in two directions. Going to the entity, it fetches the factor
 * from the service by Code, so only Code matters. Going from a localization, it builds an
 * unchecked entry named by the localized description.
 */
using BELDAVIK.Devices.Dto;
using BELDAVIK.Devices.Features.Edit;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;

namespace BELDAVIK.Devices.Mapping
{
    public static class EnvironmentalFactorsMappingExtensions
    {
        public static IEnvironmentalFactor ToEnvironmentalFactor(this EnvironmentalFactor environmentalFactorVm)
        {
            // Name and IsChecked on the view model are not used; the result is whatever the
            // service returns for that code.
            return DSMUtilities.Proxy.Current.Factory.CreateProxy<IEnvironmentalFactorProcess>().Call(x => x.Get(environmentalFactorVm.Code));
        }
        public static EnvironmentalFactor ToEnvironmentalFactorVm(this IEnvironmentalFactorLocalization localization)
        {

            // Every entry starts unchecked, regardless of the device's current factors.
            return new EnvironmentalFactor()
            {
                Code = localization.EnvironmentalFactor.Code,
                IsChecked = false,
                Name = localization.Description
            };
        }
    }
}

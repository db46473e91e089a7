/*
 * Defines lookups of environmental factors by code and by device id, localized translations, and
 * an asynchronous assignment of factors to a device.
 */
namespace BELDAVIK.Devices.Service
{
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface IEnvironmentalFactorLocalService
    {
        IList<IEnvironmentalFactor> GetAll();

        IEnvironmentalFactor Get(string code);

        IList<IDeviceEnvironmentalFactor> GetForDevice(long deviceId);

        /// <summary>
        /// The dictionary maps factor codes to bools, which the parameter name pairs with a deleted
        /// flag.
        /// </summary>
        Task<long> AssignToDevice(long deviceId, Dictionary<string, bool> codeDeletedPairs);

        IList<IEnvironmentalFactorLocalization> GetTranslations(string threeLetterLanguageCode, string twoLetterDefaultLanguageCode);
    }
}

/*
 * Localized data for one country, linked back to it through Country.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface ICountryLocalization : ILocalization, IEntity, IEntity<ICountryLocalization>
    {
        ICountry Country { get; set; }
    }
}

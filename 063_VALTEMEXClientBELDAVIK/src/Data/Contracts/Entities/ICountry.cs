using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Defines required method signatures a Country object must implement.
    /// </summary>
    public interface ICountry : IEntity<ICountry>
    {
        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        string Code { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        string Description { get; set; }
    }

    /// <summary>
    /// Defines required method signatures a CountryLocalization object must implement.
    /// </summary>
    public interface ICountryLocalization : ILocalization, IEntity<ICountryLocalization>
    {
        /// <summary>
        /// Gets or sets the country the localization belongs to.
        /// </summary>
        ICountry Country { get; set; }
    }
}

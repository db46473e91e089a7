/*
 * Holds one translated country description for one language. Unlike some other localization
 * entities, it does not override Equals or GetHashCode.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    using System.Diagnostics.CodeAnalysis;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

    using System;

    public class CountryLocalization : DataEntityBase<ICountryLocalization>, ICountryLocalization
    {
        public virtual ICountry Country { get; set; }

        public virtual ILanguage Language { get; set; }

        public virtual String Description { get; set; }
    }
}

/*
 * Ties a country and a language to a translated description; unlike the EntityLocalizationBase
 * classes it has its own interface and a typed Country property.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class CountryLocalization : DataEntityBase<ICountryLocalization>, ICountryLocalization
    {
        #region Implementation of ICountryLocalization

        public virtual ICountry Country
        {
            get;
            set;
        }

        public virtual ILanguage Language
        {
            get;
            set;
        }

        public virtual string Description
        {
            get;
            set;
        }

        #endregion
    }
}

/*
 * Ties a state or province and a language to a translated description, with its own interface
 * instead of EntityLocalizationBase and no custom equality.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class StateProvinceLocalization : DataEntityBase<IStateProvinceLocalization>, IStateProvinceLocalization
    {
        #region Implementation of IStateProvinceLocalization

        public virtual IStateProvince StateProvince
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

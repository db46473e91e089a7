/*
 * Holds the description of a state or province in one language. The StateProvince reference and
 * the Language reference say what the row translates and into which language.
 */
using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class StateProvinceLocalization : DataEntityBase<IStateProvinceLocalization>
        , IStateProvinceLocalization
    {
        #region Properties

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

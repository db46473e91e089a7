/*
 * Localization entity for sales lead types, with no members beyond the generic base.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class SalesLeadTypeLocalization : EntityLocalizationBase<ISalesLeadType>
    {
        #region Constructors

        public SalesLeadTypeLocalization()
        {
        }

        #endregion
    }
}

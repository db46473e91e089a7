/*
 * Localization entity for sales lead products; it declares no members of its own and relies on the
 * generic base.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class SalesLeadProductLocalization : EntityLocalizationBase<ISalesLeadProduct>
    {
        #region Constructors

        public SalesLeadProductLocalization()
        {
        }

        #endregion
    }
}

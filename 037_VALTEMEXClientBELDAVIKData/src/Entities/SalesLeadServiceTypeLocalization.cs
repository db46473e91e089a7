/*
 * Localization entity for sales lead service types; it adds no members to the generic base.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class SalesLeadServiceTypeLocalization : EntityLocalizationBase<ISalesLeadServiceType>
    {
        #region Constructors

        public SalesLeadServiceTypeLocalization()
        {
        }

        #endregion
    }
}

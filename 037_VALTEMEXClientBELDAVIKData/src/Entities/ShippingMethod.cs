/*
 * Lookup of shipping methods as a Code and a Description, referenced from
 * SparePartsOrder.ShippingMethod and translated through ShippingMethodLocalization.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ShippingMethod : DataEntityBase<IShippingMethod>, IShippingMethod
    {
        #region Constructors

        public ShippingMethod()
            : base()
        {
        }

        #endregion

        #region Properties

        public virtual string Code { get; set; }

        public virtual string Description { get; set; }

        #endregion
    }
}

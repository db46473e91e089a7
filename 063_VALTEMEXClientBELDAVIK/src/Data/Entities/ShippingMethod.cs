/*
 * Stores a shipping method as a code and description; SparePartsOrder.ShippingMethod refers to it.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ShippingMethod : DataEntityBase<IShippingMethod>, IShippingMethod
    {
        public virtual string Code
        {
            get;
            set;
        }

        public virtual string Description
        {
            get;
            set;
        }
    }
}

/*
 * Stores a spare part order status as a code with a description; SparePartsOrder.OrderStatus
 * refers to it.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class SparePartOrderStatus : DataEntityBase<ISparePartOrderStatus>, ISparePartOrderStatus
    {
        #region Implementation of ISparePartOrderStatus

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

        #endregion
    }
}

/*
 * Lookup row for an order status, a Code and a Description, referenced by
 * SparePartsOrder.OrderStatus.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class SparePartOrderStatus : DataEntityBase<ISparePartOrderStatus>, ISparePartOrderStatus
    {
        #region Constructors

        public SparePartOrderStatus()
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

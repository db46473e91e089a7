/*
 * Stores one tracking number for a spare parts order line.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class SparePartOrderTracking : DataEntityBase<ISparePartOrderTracking>, ISparePartOrderTracking
    {
        #region Constructors

        public SparePartOrderTracking()
            : base()
        {
        }

        #endregion

        #region Properties

        public virtual string TrackingNumber { get; set; }

        /// <summary>
        /// Holds the order line as a raw long id rather than a reference, while
        /// SparePartOrderDetail.TrackingNumbers reaches these rows as objects.
        /// </summary>
        public virtual long OrderDetailsId { get; set; }

        #endregion
    }
}

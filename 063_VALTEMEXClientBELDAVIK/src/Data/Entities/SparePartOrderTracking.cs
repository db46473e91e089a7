/*
 * Stores one tracking number for an order detail.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class SparePartOrderTracking : DataEntityBase<ISparePartOrderTracking>, ISparePartOrderTracking
    {
        #region Implementation of ISparePartOrderTracking

        public virtual string TrackingNumber
        {
            get;
            set;
        }

        /// <summary>
        /// A plain numeric id, not an object reference, so this class cannot reach its detail
        /// directly and nothing checks that the id exists.
        /// </summary>
        public virtual long OrderDetailsId
        {
            get;
            set;
        }

        #endregion
    }
}

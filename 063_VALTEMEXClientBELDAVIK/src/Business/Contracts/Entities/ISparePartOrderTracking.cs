/*
 * One tracking number for an order detail, which is linked by a numeric OrderDetailsId rather than
 * an object reference.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    #region Using Directives

    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    #endregion

    public interface ISparePartOrderTracking : IEntity<ISparePartOrderTracking>, IValidate
    {
        string TrackingNumber { get; set; }
        /// <summary>
        /// Links to an order detail by numeric id, not by an ISparePartOrderDetail object
        /// reference.
        /// </summary>
        long OrderDetailsId { get; set; }
    }
}

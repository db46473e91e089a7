using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the SparePartOrderTracking entity.
    /// </summary>
    public interface ISparePartOrderTracking : IEntity, IEntity<ISparePartOrderTracking>
    {
        string TrackingNumber { get; set; }
        long OrderDetailsId { get; set; }
    }
}

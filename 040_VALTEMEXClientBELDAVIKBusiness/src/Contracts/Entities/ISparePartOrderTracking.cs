using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Interface contract for a Spare part order tracking
    /// </summary>
    [ContractClass(typeof(SparePartOrderTrackingContracts))]
    public interface ISparePartOrderTracking : IEntity<ISparePartOrderTracking>, IValidate
    {
        /// <summary>
        /// Gets or sets the tracking number.
        /// </summary>
        string TrackingNumber { get; set; }

        /// <summary>
        /// Raw id of the owning order detail, not a reference to the entity.
        /// </summary>
        long OrderDetailsId { get; set; }
    }
}

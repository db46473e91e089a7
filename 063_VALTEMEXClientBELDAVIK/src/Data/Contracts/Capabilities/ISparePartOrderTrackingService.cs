using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Service SparePartOrderTracking Service.
    /// </summary>
    internal interface ISparePartOrderTrackingService
    {
        /// <summary>
        /// Gets all SparePartOrderTracking.
        /// </summary>
        /// <returns>Return all SparePartOrderTracking on success.</returns>
        IList<ISparePartOrderTracking> GetAllSparePartOrderTrackings();

        /// <summary>
        /// Gets the SparePartOrderTracking.
        /// </summary>
        /// <param name="id">The SparePartOrderTracking Id.</param>
        /// <returns>Return SparePartOrderTracking on success.</returns>
        ISparePartOrderTracking GetSparePartOrderTracking(Identifier<ISparePartOrderTracking> id);

        /// <summary>
        /// AddUpdate SparePartOrderTrackingDownload.
        /// </summary>
        /// <param name="download">The SparePartOrderTracking Download.</param>
        /// <returns>Return 1 on success.</returns>
        long AddUpdateSparePartOrderTrackingDownload(Tuple<string> download);
    }
}

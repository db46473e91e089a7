/*
 * Declares read access to spare-part order tracking records, either all of them or one by
 * identifier, plus a single download-driven add/update.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using System;
    using System.Collections.Generic;
    using VALTEMEX.Core;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

    public interface ISparePartOrderTrackingProcess
    {
        IList<ISparePartOrderTracking> GetAllSparePartOrderTrackings();

        ISparePartOrderTracking GetSparePartOrderTracking(Identifier<ISparePartOrderTracking> id);

        /// <summary>
        /// The download is a one-element tuple carrying a single string, and the call returns a
        /// long.
        /// </summary>
        long AddUpdateSparePartOrderTrackingDownload(Tuple<string> download);
    }
}

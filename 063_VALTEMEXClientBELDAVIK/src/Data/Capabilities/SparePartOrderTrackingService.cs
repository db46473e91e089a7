/*
 * Reads spare part order tracking entries and records tracking downloads through a stored
 * procedure. Reads use the entity query and read APIs, while the write goes through ExecuteScalar
 * with a parameter list.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class SparePartOrderTrackingService : ISparePartOrderTrackingService
    {
        private readonly IDataAccessComponent _dac;

        public SparePartOrderTrackingService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #region ISparePartOrderTrackingService Members

        /// <summary>
        /// Returns all tracking entries cast to their interface, materialized before the scope is
        /// disposed.
        /// </summary>
        public IList<ISparePartOrderTracking> GetAllSparePartOrderTrackings()
        {
            using (var da = _dac.Open())
                return
                    da.Query<SparePartOrderTracking>()
                        .Select(m => m)
                        .ToList()
                        .Cast<ISparePartOrderTracking>()
                        .ToList();
        }
        public ISparePartOrderTracking GetSparePartOrderTracking(Identifier<ISparePartOrderTracking> id)
        {
            using (var da = _dac.Open())
                return da.Read<SparePartOrderTracking>(id.Id);
        }


        /// <summary>
        /// Passes the tracking number from the single-item tuple to the
        /// AddUpdateSparePartOrderTrackingDownload procedure and returns the long scalar it
        /// produces.
        /// </summary>
        public long AddUpdateSparePartOrderTrackingDownload(System.Tuple<string> download)
        {
            using (var da = _dac.Open())
            {
                // The parameter name must match the procedure's parameter, and the list is built
                // from the open scope's own parameter factory.
                var parameters = new List<VALTEMEX.Data.Core.Interfaces.IParameter> {
 					 da.GetParameter("TrackingNumber", download.Item1)
				}; return da.ExecuteScalar<long>("AddUpdateSparePartOrderTrackingDownload", parameters, true);
            }
        }

        #endregion

    }
}

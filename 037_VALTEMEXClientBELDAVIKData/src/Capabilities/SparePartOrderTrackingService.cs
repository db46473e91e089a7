/*
 * Reads spare part order tracking records and passes tracking downloads to a stored procedure.
 * Each call opens a new connection from the shared data access component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using NHibernate.Transform;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    class SparePartOrderTrackingService:ISparePartOrderTrackingService

    {
        private readonly IDataAccessComponent _dac;

        public SparePartOrderTrackingService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #region Implementation of ISparePartOrderTrackingService

        public IList<ISparePartOrderTracking> GetAllSparePartOrderTrackings()
        {
            using (var db = _dac.Open())
            {
                // ToList runs the query while the connection is still open, and Cast then treats
                // each entity as ISparePartOrderTracking.
                return db.Query<SparePartOrderTracking>().Select(m => m).ToList().Cast<ISparePartOrderTracking>().ToList();
            }
        }

        public ISparePartOrderTracking GetSparePartOrderTracking(Identifier<ISparePartOrderTracking> id)
        {
            using (var db = _dac.Open())
            {
                return db.Read<SparePartOrderTracking>(id.Id);
            }
        }

        public long AddUpdateSparePartOrderTrackingDownload(Tuple<string> download)
        {
            using (var db = _dac.Open())
            {
                // The procedure takes a single parameter named TrackingNumber, filled from the
                // tuple's only item.
                var parameters = new List<IParameter>() { db.GetParameter("TrackingNumber", download.Item1) };
                // The long handed back is whatever scalar the
                // AddUpdateSparePartOrderTrackingDownload procedure yields, passed straight to the
                // caller.
                return db.ExecuteScalar<long>("AddUpdateSparePartOrderTrackingDownload", parameters, true);
            }
        }

        #endregion
    }
}

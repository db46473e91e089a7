/*
 * Reads spare part order status records through a data access component, opening a separate
 * connection for each call and disposing it when the call returns. Each query is turned into a
 * list inside the using block, so the results are already in memory when the connection is
 * disposed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Policy;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using NHibernate.Criterion;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    class SparePartOrderStatusService : ISparePartOrderStatusService
    {
        private readonly IDataAccessComponent _dac;

        public SparePartOrderStatusService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #region Implementation of ISparePartOrderStatusService

        public IList<ISparePartOrderStatus> GetAllSparePartOrderStatuss()
        {
            using (var db = _dac.Open())
            {
                return db.Query <SparePartOrderStatus>().Select(m => m).ToList().Cast<ISparePartOrderStatus>().ToList();
            }
        }

        public ISparePartOrderStatus GetSparePartOrderStatus(Identifier<ISparePartOrderStatus> id)
        {
            using (var db = _dac.Open())
            {
                return db.Read<SparePartOrderStatus>(id.Id);
            }
        }

        #endregion

        public ISparePartOrderStatus GetSparePartOrderStatusByCode(string code)
        {
            using (var db = _dac.Open())
            {
                // Matches Code exactly. It returns null when no status has that code, and
                // SingleOrDefault throws if more than one does.
                return db.Query<SparePartOrderStatus>().Where(m => m.Code == code).SingleOrDefault();
            }
        }
    }
}

/*
 * Read-only lookups for spare part order statuses: the full list, one by identifier, or one by
 * code. Each call opens and disposes its own data access scope.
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
    internal class SparePartOrderStatusService : ISparePartOrderStatusService
    {
        private readonly IDataAccessComponent _dac;

        public SparePartOrderStatusService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #region ISparePartOrderStatusService Members

        /// <summary>
        /// Returns every status as an interface list; ToList runs the query before the scope
        /// closes.
        /// </summary>
        public IList<ISparePartOrderStatus> GetAllSparePartOrderStatuss()
        {
            using (var da = _dac.Open())
                return
                    da.Query<SparePartOrderStatus>()
                        .Select(m => m)
                        .ToList()
                        .Cast<ISparePartOrderStatus>()
                        .ToList();
        }
        /// <summary>
        /// Reads by the numeric Id carried inside the typed identifier.
        /// </summary>
        public ISparePartOrderStatus GetSparePartOrderStatus(Identifier<ISparePartOrderStatus> id)
        {
            using (var da = _dac.Open())
                return da.Read<SparePartOrderStatus>(id.Id);
        }

        /// <summary>
        /// SingleOrDefault returns null when no status has the code and throws when more than one
        /// does, so codes are expected to be unique.
        /// </summary>
        public ISparePartOrderStatus GetSparePartOrderStatusByCode(string code)
        {
            using (var da = _dac.Open())
                return da.Query<SparePartOrderStatus>().Where(m => m.Code == code).SingleOrDefault();
        }
        #endregion
    }
}

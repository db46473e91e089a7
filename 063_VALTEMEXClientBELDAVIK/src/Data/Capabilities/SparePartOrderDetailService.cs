/*
 * Reads spare part order lines, either for every order attached to an assignment or for a single
 * order id. Both queries run inside a data access scope opened from the stored component and are
 * forced into lists before the scope is disposed.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class SparePartOrderDetailService : ISparePartOrderDetailService
    {
        private readonly IDataAccessComponent _dac;

        public SparePartOrderDetailService(IDataAccessComponent dac)
        {
            _dac = dac;
        }


        /// <summary>
        /// Joins each detail to its order on the order id and keeps details whose order's
        /// AssigmentId equals the argument; the first ToList runs the query while the scope is
        /// open, and the cast exposes the entities through their interface.
        /// </summary>
        public IList<ISparePartOrderDetail> GetSparePartOrderDetailsForAssignment(string assignmentId)
        {
            using (var da = _dac.Open())
                return da.Query<SparePartOrderDetail>()
                    .Join(da.Query<SparePartsOrder>(), spod => spod.Order.Id, spo => spo.Id, (spod, spo) => new {spod, spo})
                    .Where(spod => spod.spo.AssigmentId.Equals(assignmentId))
                    .Select(spod => spod.spod)
                    .ToList()
                    .Cast<ISparePartOrderDetail>()
                    .ToList();
        }

        /// <summary>
        /// Filters details directly on their order reference, so no join is needed; an unknown id
        /// gives an empty list.
        /// </summary>
        public IList<ISparePartOrderDetail> GetSparePartOrderDetailsForSparePartOrder(long sparePartOrderId)
        {
            using (var da = _dac.Open())
                return
                    da.Query<SparePartOrderDetail>()
                        .Where(spod => spod.Order.Id == sparePartOrderId)
                        .ToList()
                        .Cast<ISparePartOrderDetail>()
                        .ToList();
        }

    }
}

using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    /// <summary>
    /// Lists spare-part order lines either by the assignment of their order or by the order id.
    /// </summary>
    internal class SparePartOrderDetailService : ISparePartOrderDetailService
    {
        private readonly IDataAccessComponent _dac;

        public SparePartOrderDetailService(IDataAccessComponent dac)
        {
            // dac is not null-checked here, so a null value fails only on the first query.
            _dac = dac;
        }

        #region Implementation of ISparePartOrderDetailService

        /// <summary>
        /// Get all Spare Part Order Detail associated with assignmentId
        /// </summary>
        /// <param name="assignmentId">The assignment Id</param>
        /// <returns>spare parts </returns>
        public IList<ISparePartOrderDetail> GetSparePartOrderDetailsForAssignment(string assignmentId)
        {
            // Joins order lines to their orders so the filter can use the order's assignment id.
            // Lines whose order has another assignment, or no order, are excluded.
            using (IDataAccess dataAccess = _dac.Open())
            {
                // Results are materialized before the connection is disposed. A lazy query
                // returned from here would run against a closed session.
                return (from spod in dataAccess.Query<SparePartOrderDetail>()
                        join spo in dataAccess.Query<SparePartsOrder>()
                            on spod.Order.Id equals spo.Id
                        where spo.AssigmentId.Equals(assignmentId)
                        select spod).ToList<SparePartOrderDetail>().Cast<ISparePartOrderDetail>().ToList();
            }
        }

        /// <summary>
        /// Gets all spare part order details for spare part order.
        /// </summary>
        /// <param name="sparePartOrderId">The spare part order id.</param>
        /// <returns>List of spare part order details</returns>
        public IList<ISparePartOrderDetail> GetSparePartOrderDetailsForSparePartOrder(long sparePartOrderId)
        {
            // Filters on the order id through the line's reference, so no join is needed. An
            // unknown id yields an empty list.
            using (var dataAccess = _dac.Open())
            {
                // we are building the query
                return (from spod in dataAccess.Query<SparePartOrderDetail>()
                        where spod.Order.Id == sparePartOrderId
                        select spod).ToList<SparePartOrderDetail>().ToList<ISparePartOrderDetail>();
            }
        }

        #endregion
    }
}

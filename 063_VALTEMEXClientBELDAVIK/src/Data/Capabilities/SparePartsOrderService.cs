/*
 * Reads and saves spare parts orders and drives a sync hand-off through the database.
 * GetSparePartsOrdersToSync first executes MarkSparePartsOrdersAsSyncing and then returns every
 * order whose Syncing flag is set. MarkSparePartOrdersAsSyncedSuccessfully executes a second
 * procedure as a separate call. The other methods filter orders by cancellation, status code or
 * assignment, and each method works inside its own data access scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class SparePartsOrderService : ISparePartsOrderService
    {
        private readonly IDataAccessComponent _dac;

        public SparePartsOrderService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #region ISparePartsOrderService

        public IList<ISparePartsOrder> GetAllSparePartsOrders()
        {
            using (var dataAccess = _dac.Open())
            {
                return dataAccess.Query<Entities.SparePartsOrder>().Select(m => m).ToList().Cast<ISparePartsOrder>().ToList();
            }
        }

        public ISparePartsOrder GetSparePartsOrder(Identifier<ISparePartsOrder> id)
        {
            using (var da = _dac.Open())
            {
                return da.Read<Entities.SparePartsOrder>(id.Id);
            }
        }

        public ISparePartsOrder AddUpdateSparePartsOrder(ISparePartsOrder order)
        {
            using (var dataAccess = _dac.Open())
            {
                // Each spare part's Order back-reference is set to this order before saving, so
                // the saved parts are linked to it. A null or empty list is skipped.
                if (order.SpareParts != null && order.SpareParts.Count > 0)
                {
                    order.SpareParts.ForEach(y => y.Order = order);
                }                                

                dataAccess.Save(order);

                // The same instance that was passed in is returned after Save has run on it.
                return order;
            }
        }

        public IList<ISparePartsOrder> GetUncanceledSparePartsOrders()
        {
            using (var dataAccess = _dac.Open())
            {
                // Only orders whose IsCancelled flag is false are returned.
                return dataAccess.Query<Entities.SparePartsOrder>().Where(m => m.IsCancelled.Equals(false)).ToList().Cast<ISparePartsOrder>().ToList();
            }
        }

        public IList<ISparePartsOrder> GetSparePartsOrdersToSync()
        {
            using (var dataAccess = _dac.Open())
            {
                // The procedure must run before the query so that the query sees the rows it
                // flagged. Any order already marked as syncing by an earlier call is returned as
                // well, not only those flagged now.
                dataAccess.Session.CreateSQLQuery("EXEC MarkSparePartsOrdersAsSyncing").ExecuteUpdate();
                return dataAccess.Query<Entities.SparePartsOrder>().Where(m => m.Syncing).ToList().Cast<ISparePartsOrder>().ToList();
            }
        }

        public void MarkSparePartOrdersAsSyncedSuccessfully()
        {
            using (var da = _dac.Open())
            {
                da.Session.CreateSQLQuery("EXEC MarkSparePartOrdersAsSyncedSuccessfully").ExecuteUpdate();
            }
        }

        public IList<ISparePartsOrder> GetSparePartOrdersByStatusCode(string code)
        {
            using (var dataAccess = _dac.Open())
            {
                // Matching is on the Code of the related OrderStatus, not on an order field.
                return dataAccess.Query<Entities.SparePartsOrder>()
                    .Where(m => m.OrderStatus.Code.Equals(code))
                    .ToList().Cast<ISparePartsOrder>().ToList();
            }
        }

        public IList<ISparePartsOrder> GetSparePartOrdersForAssignment(string assignmentId)
        {
            using (var dataAccess = _dac.Open())
            {
                // Orders are matched by exact equality of their AssigmentId with the given
                // assignment id.
                return dataAccess.Query<Entities.SparePartsOrder>()
                    .Where(m => m.AssigmentId.Equals(assignmentId))
                    .ToList().Cast<ISparePartsOrder>().ToList();
            }
        }

        #endregion
    }
}

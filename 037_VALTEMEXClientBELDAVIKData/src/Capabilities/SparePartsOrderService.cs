/*
 * Reads, saves and filters spare parts orders, and runs a sync cycle through two stored
 * procedures; every call opens and disposes its own connection. GetSparePartsOrdersToSync runs
 * MarkSparePartsOrdersAsSyncing and then returns the orders whose Syncing flag is true.
 * MarkSparePartOrdersAsSyncedSuccessfully runs the closing procedure. The two methods share no
 * state in this class, so the caller decides their order.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using NHibernate.Transform;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    class SparePartsOrderService : ISparePartsOrderService
    {
        private readonly IDataAccessComponent _dac;

        public SparePartsOrderService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #region Implementation of ISparePartsOrderService

        public IList<ISparePartsOrder> GetAllSparePartsOrders()
        {
            using (var db = _dac.Open())
            {
                return db.Query <SparePartsOrder>().Select(m => m).ToList().Cast<ISparePartsOrder>().ToList();
            }
        }

        public ISparePartsOrder GetSparePartsOrder(Identifier<ISparePartsOrder> id)
        {
            using (var db = _dac.Open())
            {
                return db.Read<SparePartsOrder>(id.Id);
            }
        }

        public ISparePartsOrder AddUpdateSparePartsOrder(ISparePartsOrder order)
        {
            using (var db = _dac.Open())
            {
                // Before saving, each spare part is pointed back at this order, so every child
                // carries its parent link. A null or empty SpareParts list is skipped.
                if (order.SpareParts != null && order.SpareParts.Count > 0)
                {
                   order.SpareParts.ForEach(y => y.Order =order);
                }
                db.Save(order);
                // Returns the same instance that was passed in, after Save.
                return order;
            }
        }

        public IList<ISparePartsOrder> GetUncanceledSparePartsOrders()
        {
            using (var db = _dac.Open())
            {
                return db.Query<SparePartsOrder>().Where(m=>m.IsCancelled.Equals(false)).ToList().Cast<ISparePartsOrder>().ToList();
            }
        }

        public IList<ISparePartsOrder> GetSparePartsOrdersToSync()
        {
            using (var db = _dac.Open())
            {
                // The procedure runs before the query and in the same session, so the Syncing
                // filter reads the rows as they stand after it.
                db.Session.CreateSQLQuery("EXEC MarkSparePartsOrdersAsSyncing").ExecuteUpdate();
                return db.Query<SparePartsOrder>().Where(m => m.Syncing).ToList().Cast<ISparePartsOrder>().ToList();
            }
        }

        public void MarkSparePartOrdersAsSyncedSuccessfully()
        {
            using (var db = _dac.Open())
            {
                db.Session.CreateSQLQuery("EXEC MarkSparePartOrdersAsSyncedSuccessfully").ExecuteUpdate();
            }
        }

        public IList<ISparePartsOrder> GetSparePartOrdersByStatusCode(string code)
        {
            using (var db = _dac.Open())
            {
                // Compares the related status's Code exactly, so a code with no orders yields an
                // empty list.
                return db.Query<SparePartsOrder>().Where(m => m.OrderStatus.Code.Equals(code)).ToList().Cast<ISparePartsOrder>().ToList();
            }
        }

        public IList<ISparePartsOrder> GetSparePartOrdersForAssignment(string assignmentId)
        {
            using (var db = _dac.Open())
            {
                return db.Query<SparePartsOrder>().Where(m => m.AssigmentId.Equals(assignmentId)).ToList().Cast<ISparePartsOrder>().ToList();
            }
        }

        #endregion
    }
}

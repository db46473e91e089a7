/*
 * Gives the business layer access to spare parts orders in two ways. Reads and saves of whole
 * orders go to a remote service, created per call by the proxy factory and translated between data
 * and business entities. Line-level status updates and lookups run raw SQL through a data access
 * component. Every public method opens the shared session process first and closes it in a finally
 * block, so the session is released even when the call throws. Raw SQL runs inside a nested access
 * scope that is disposed before the session closes. Methods that take id lists send them in
 * batches of 2000, which keeps each IN list under SQL Server's limit of 2100 parameters per
 * request.
 */
#region using

using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Service.Proxy;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using DataEntities = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

#endregion using

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    /// <summary>
    /// <see cref="ISparePartsOrderProcess"/>
    /// </summary>
    internal class SparePartsOrderProcess : ISparePartsOrderProcess
    {
        #region Private fields
        /// <summary>
        /// Used only by the methods that run raw SQL; the service-backed methods go through the
        /// proxy factory instead.
        /// </summary>
        private readonly IDataAccessComponent _dac;
        private readonly IProxyFactory _proxyFactory;

        /// <summary>
        /// Сессионный процесс.
        /// </summary>
        private readonly IExtendedSessionProcess _sessionProcess;
        #endregion Private fields

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="proxyFactory">Прокси фабрика.</param>
        /// <param name="dac">Компонент DAC</param>
        /// <param name="sessionProcess">Сессионный процесс.</param>
        public SparePartsOrderProcess(
            IProxyFactory proxyFactory,
            IExtendedSessionProcess sessionProcess,
            IDataAccessComponent dac)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
            _dac = dac;
        }

        /// <summary>
        /// <see cref="ISparePartsOrderProcess.GetAllSparePartsOrders"/>
        /// </summary>
        public IList<ISparePartsOrder> GetAllSparePartsOrders()
        {
            try
            {
                // OpenSession sits inside the try, so CloseSession in the finally runs even if
                // opening fails.
                _sessionProcess.OpenSession();
                // ToList forces every returned entity to be translated before the finally block
                // closes the session, rather than leaving a lazy Select to run after it.
                return _proxyFactory.CreateProxy<ISparePartsOrderService>()
                                    .Call(x => x.GetAllSparePartsOrders())
                                    .Select(x => x.ToBusinessEntity())
                                    .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }


        /// <summary>
        /// Returns, once each, every PartOrderId that still has at least one line with IsCompleted
        /// = 0. WITH(NOLOCK) lets the read run without waiting on locks held by other writers, so
        /// it may see rows from uncommitted transactions.
        /// </summary>
        public IList<string> GetNotCompletedSparePartOrderItems()
        {
            try
            {
                _sessionProcess.OpenSession();

                using (var access = _dac.Open())
                {
                    return access.Session.CreateSQLQuery("SELECT DISTINCT PartOrderId FROM EVNOVIK_SparePartOrder_SparePart WITH(NOLOCK) WHERE IsCompleted = 0").List<string>();
                }
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Sets the status of every order that has a line whose PartOrderId is in the list to the
        /// status whose Code is 'E'. If no such status row exists, the subquery yields NULL and the
        /// status becomes NULL. An empty list runs no query.
        /// </summary>
        public void MarkOrderAsError(IList<string> partOrderIdList)
        {
            const int chunkSize = 2000;
            var page = 0;

            try
            {
                _sessionProcess.OpenSession();

                using (var access = _dac.Open())
                {
                    // Batching example: with 4500 ids the loop sends ids 0–1999, then 2000–3999
                    // (Skip 2000), then 4000–4499 (Skip 4000). The next Skip of 6000 yields an
                    // empty list and ends the loop.
                    var items = partOrderIdList.Take(chunkSize).ToList();

                    while (items.Any())
                    {
                        // page counts the batches already sent and is incremented before the
                        // update, so the Skip after it moves past the batch just processed.
                        page++;

                        access.Session.CreateSQLQuery("UPDATE spo set spo.OrderStatusId = (Select TOP 1 SpartPartsOrderStatusId FROM EVNOVIK_SparePartsOrderStatus where Code = 'E') from EVNOVIK_SparePartsOrder spo inner join EVNOVIK_SparePartOrder_SparePart spos on spo.SparePartsOrderId = spos.SparePartOrderId where spos.PartOrderId IN (:partOrderIds)")
                                              .SetParameterList("partOrderIds", items)
                                              .ExecuteUpdate();

                        items = partOrderIdList.Skip(chunkSize*page).Take(chunkSize).ToList();
                    }
                }
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Flags each line whose PartOrderId is in the list as completed and stamps CompletionDate
        /// with the database server's clock. Lines that were already completed get a fresh date.
        /// Flagged lines then drop out of GetNotCompletedSparePartOrderItems.
        /// </summary>
        public void MarkSparePartOrderItemsAsCompleted(IList<string> partOrderIdList)
        {
            const int chunkSize = 2000;
            var page = 0;

            try
            {
                _sessionProcess.OpenSession();

                using (var access = _dac.Open())
                {
                    // Same batching as MarkOrderAsError; all batches share one access scope and
                    // one session.
                    var items = partOrderIdList.Take(chunkSize).ToList();

                    while (items.Any())
                    {
                        page++;

                        access.Session.CreateSQLQuery("UPDATE EVNOVIK_SparePartOrder_SparePart SET IsCompleted = 1, CompletionDate = GETDATE() WHERE PartOrderId IN (:partOrderIds)")
                                      .SetParameterList("partOrderIds", items)
                                      .ExecuteUpdate();

                        items = partOrderIdList.Skip(chunkSize * page).Take(chunkSize).ToList();
                    }
                }
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// <see cref="ISparePartsOrderProcess.GetSparePartsOrder"/>
        /// </summary>
        /// <param name="id">Идентификатор заказа запчастей.</param>
        public ISparePartsOrder GetSparePartsOrder(Identifier<ISparePartsOrder> id)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<ISparePartsOrderService>()
                                    .Call(x => x.GetSparePartsOrder(id.ToType<DataEntities.ISparePartsOrder>()))
                                    .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// <see cref="ISparePartsOrderProcess.AddUpdateSparePartsOrder"/>
        /// </summary>
        /// <param name="order"><see cref="ISparePartsOrder"/>.</param>
        public ISparePartsOrder AddUpdateSparePartsOrder(ISparePartsOrder order)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The order is translated to a data entity for the call, and the service's return
                // value is translated back to form the result.
                return _proxyFactory.CreateProxy<ISparePartsOrderService>()
                    .Call(x => x.AddUpdateSparePartsOrder(order.ToDataEntity()))
                    .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }


        /// <summary>
        /// <see cref="ISparePartsOrderProcess.GetUncanceledSparePartsOrders"/>
        /// </summary>
        public IList<ISparePartsOrder> GetUncanceledSparePartsOrders()
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<ISparePartsOrderService>()
                                    .Call(x => x.GetUncanceledSparePartsOrders())
                                    .Select(x => x.ToBusinessEntity())
                                    .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }


        /// <summary>
        /// <see cref="ISparePartsOrderProcess.GetSparePartsOrdersToSync"/>
        /// </summary>
        public IList<ISparePartsOrder> GetSparePartsOrdersToSync()
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<ISparePartsOrderService>()
                    .Call(x => x.GetSparePartsOrdersToSync())
                    .Select(x => x.ToBusinessEntity())
                    .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }


        /// <summary>
        /// <see cref="ISparePartsOrderProcess.GetSparePartOrdersByStatusCode"/>
        /// </summary>
        public IList<ISparePartsOrder> GetSparePartOrdersByStatusCode(string code)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<ISparePartsOrderService>()
                    .Call(x => x.GetSparePartOrdersByStatusCode(code))
                    .Select(x => x.ToBusinessEntity())
                    .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void MarkSparePartOrdersAsSyncedSuccessfully()
        {
            try
            {
                _sessionProcess.OpenSession();

                // No result comes back; which orders count as synced is decided entirely by the
                // service.
                _proxyFactory.CreateProxy<ISparePartsOrderService>().Call(
                    x => x.MarkSparePartOrdersAsSyncedSuccessfully());
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }


        /// <summary>
        /// Отметить заказы запчастей как завершённые.
        /// </summary>
        public void MarkSparePartsOrdersAsComplete()
        {
            try
            {
                _sessionProcess.OpenSession();

                using (var access = _dac.Open())
                {
                    // Runs the stored procedure of that name; the affected-row count from
                    // ExecuteUpdate is discarded.
                    access.Session.CreateSQLQuery("EXEC MarkSparePartsOrdersAsComplete")
                                  .ExecuteUpdate();
                }
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Maps line-level PartOrderIds to the ids of their parent orders. DISTINCT applies within
        /// each batch only, so an order whose lines fall into two batches appears twice in the
        /// returned list. An empty input returns an empty list.
        /// </summary>
        public IList<string> GetSparePartOrdersForPartIds(IList<string> partIds)
        {
            const int chunkSize = 2000;
            var page = 0;

            try
            {
                _sessionProcess.OpenSession();

                using (var access = _dac.Open())
                {
                    var res = new List<string>();
                    var items = partIds.Take(chunkSize).ToList();

                    while (items.Any())
                    {
                        page++;

                        var query = access.Session.CreateSQLQuery("SELECT distinct ispo.SparePartsOrderId FROM EVNOVIK_SparePartsOrder ispo WITH(NOLOCK) inner join EVNOVIK_SparePartOrder_SparePart  isposp on ispo.SparePartsOrderId = isposp.SparePartOrderId WHERE  isposp.PartOrderId IN (:partOrderIds)")
                                  .SetParameterList("partOrderIds", items);

                        res.AddRange(query.List<string>());
                        
                        items = partIds.Skip(chunkSize * page).Take(chunkSize).ToList();
                    }

                    return res;
                }
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Computes one more than the highest three-digit line suffix on an assignment. It takes
        /// the last three characters of each PartOrderId on that assignment's orders, converts them
        /// to int, and adds 1 to the maximum. Example: suffixes '007' and '012' give 13, and no
        /// matching rows give ISNULL(NULL,0)+1 = 1. A suffix that is not numeric makes CONVERT
        /// raise an error.
        /// </summary>
        public int GetHighestPartNumber(string assignmentNumber)
        {
            try
            {
                _sessionProcess.OpenSession();
                using (var access = _dac.Open())
                {
                    var query = access.Session.CreateSQLQuery(@"SELECT TOP 1 
							ISNULL(MAX(CONVERT(INT,ISNULL(RIGHT(iss.PartOrderId, 3),0))),0)+1 AS 'Max' 
						FROM EVNOVIK_SparePartOrder_SparePart iss WITH(NOLOCK)
						INNER JOIN EVNOVIK_SparePartsOrder spo on iss.SparePartOrderId = spo.SparePartsOrderId
						WHERE spo.AssignmentNumber=:AssignmentNumber")
                        .SetParameter("AssignmentNumber", assignmentNumber);

                    // An aggregate without GROUP BY always yields exactly one row, so UniqueResult
                    // receives a single value.
                    return query.UniqueResult<int>();
                }
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}

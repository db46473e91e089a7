using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// SparePartsOrder Service.
    /// </summary>
    internal interface ISparePartsOrderService
    {
        /// <summary>
        /// AddUpdate SparePartsOrder.
        /// </summary>
        /// <param name="order">The SparePartsOrder.</param>
        /// <returns>Return the SparePartsOrder with updated syncstatus on success.</returns>
        ISparePartsOrder AddUpdateSparePartsOrder(ISparePartsOrder order);

        /// <summary>
        /// Gets all SparePartsOrder.
        /// </summary>
        /// <returns>Return all SparePartsOrders on success.</returns>
        IList<ISparePartsOrder> GetAllSparePartsOrders();

        /// <summary>
        /// Gets the SparePartsOrders by status.
        /// </summary>
        /// <param name="code">The order status code.</param>
        /// <returns>Return SparePartsOrder list on success, null otherwise.</returns>
        IList<ISparePartsOrder> GetSparePartOrdersByStatusCode(string code);

        /// <summary>
        /// Gets the SparePartOrders of an assignment.
        /// </summary>
        /// <param name="assignmentId">The assignment id.</param>
        /// <returns>Return list of SparePartOrders.</returns>
        IList<ISparePartsOrder> GetSparePartOrdersForAssignment(string assignmentId);

        /// <summary>
        /// Gets the SparePartsOrder.
        /// </summary>
        /// <param name="id">The SparePartsOrder Id.</param>
        /// <returns>Return SparePartsOrder on success.</returns>
        ISparePartsOrder GetSparePartsOrder(Identifier<ISparePartsOrder> id);

        /// <summary>
        /// Gets the available SparePartsOrder to Sync.
        /// </summary>
        /// <returns>Return SparePartsOrders.</returns>
        IList<ISparePartsOrder> GetSparePartsOrdersToSync();

        /// <summary>
        /// Gets all uncanceled spare part orders.
        /// </summary>
        /// <returns>Return a list of spare part order on success.</returns>
        IList<ISparePartsOrder> GetUncanceledSparePartsOrders();

        /// <summary>
        /// Marks all SpareParts as synced succesfully.
        /// </summary>
        void MarkSparePartOrdersAsSyncedSuccessfully();
    }
}

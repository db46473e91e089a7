/*
 * Declares the spare-parts order lifecycle. It offers add/update and queries for all, by status
 * code, uncanceled, to sync, and not-completed items. Bulk members mark items completed or in
 * error by id list, or mark orders synced or complete as a whole.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Core;

    public interface ISparePartsOrderProcess
    {
        ISparePartsOrder AddUpdateSparePartsOrder(ISparePartsOrder order);

        IList<ISparePartsOrder> GetAllSparePartsOrders();

        /// <summary>
        /// Returns an int for the given assignment number string.
        /// </summary>
        int GetHighestPartNumber(string assignmentNumber);

        IList<string> GetNotCompletedSparePartOrderItems();

        IList<ISparePartsOrder> GetSparePartOrdersByStatusCode(string code);

        ISparePartsOrder GetSparePartsOrder(Identifier<ISparePartsOrder> id);

        IList<ISparePartsOrder> GetSparePartsOrdersToSync();

        IList<ISparePartsOrder> GetUncanceledSparePartsOrders();

        /// <summary>
        /// Ids are passed as strings, the same element type as the lists returned by
        /// GetNotCompletedSparePartOrderItems and GetSparePartOrdersForPartIds.
        /// </summary>
        void MarkSparePartOrderItemsAsCompleted(IList<string> partOrderIdList);

        void MarkSparePartOrdersAsSyncedSuccessfully();

        IList<string> GetSparePartOrdersForPartIds(IList<string> partIds);

        void MarkSparePartsOrdersAsComplete();

        void MarkOrderAsError(IList<string> partOrderIdList);
    }
}

/*
 * Declares storage for spare parts orders: saving, reads by status, assignment or identifier,
 * selection of orders to sync and of uncancelled ones, and marking sync as done.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Service object to work with SparePartsOrder entity
	/// </summary>
	public interface ISparePartsOrderService
	{
		/// <summary>
		/// Returns the order, so callers should use the returned instance.
		/// </summary>
		ISparePartsOrder AddUpdateSparePartsOrder(ISparePartsOrder order);

		IList<ISparePartsOrder> GetAllSparePartsOrders();

		IList<ISparePartsOrder> GetSparePartOrdersByStatusCode(string code);

		IList<ISparePartsOrder> GetSparePartOrdersForAssignment(string assignmentId);

		ISparePartsOrder GetSparePartsOrder(Identifier<ISparePartsOrder> id);

		/// <summary>
		/// Pairs with MarkSparePartOrdersAsSyncedSuccessfully, which takes no arguments.
		/// </summary>
		IList<ISparePartsOrder> GetSparePartsOrdersToSync();

		IList<ISparePartsOrder> GetUncanceledSparePartsOrders();

		void MarkSparePartOrdersAsSyncedSuccessfully();
	}
}

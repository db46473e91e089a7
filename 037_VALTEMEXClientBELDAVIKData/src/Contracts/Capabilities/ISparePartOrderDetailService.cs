/*
 * Declares reads of spare part order details, either by assignment or by spare part order.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Service object to work with SparePartOrderDetail entity
	/// </summary>
	public interface ISparePartOrderDetailService
	{
		/// <summary>
		/// The assignment id is a string here.
		/// </summary>
		IList<ISparePartOrderDetail> GetSparePartOrderDetailsForAssignment(string assignmentId);
		/// <summary>
		/// The order id is a raw long.
		/// </summary>
		IList<ISparePartOrderDetail> GetSparePartOrderDetailsForSparePartOrder(long sparePartOrderId);
	}
}

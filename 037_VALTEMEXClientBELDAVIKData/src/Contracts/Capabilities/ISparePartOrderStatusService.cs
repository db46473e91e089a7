/*
 * Declares read access to spare part order statuses: all of them, one by identifier, or one by
 * code.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Service object to work with SparePartOrderStatus entity
	/// </summary>
	public interface ISparePartOrderStatusService
	{
		IList<ISparePartOrderStatus> GetAllSparePartOrderStatuss();

		ISparePartOrderStatus GetSparePartOrderStatus(Identifier<ISparePartOrderStatus> id);

		/// <summary>
		/// Lookup by code, for callers holding a status code rather than an identifier.
		/// </summary>
		ISparePartOrderStatus GetSparePartOrderStatusByCode(string code);
	}
}

/*
 * Declares reads and a sync write for spare part order tracking records.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Service object to work with SparePartOrderTracking entity
	/// </summary>
	public interface ISparePartOrderTrackingService
	{
		IList<ISparePartOrderTracking> GetAllSparePartOrderTrackings();

		ISparePartOrderTracking GetSparePartOrderTracking(Identifier<ISparePartOrderTracking> id);

		/// <summary>
		/// The download is a one-item tuple holding the SparePartOrderId as a string.
		/// </summary>
		long AddUpdateSparePartOrderTrackingDownload(Tuple<string /*SparePartOrderId*/> download);
	}
}

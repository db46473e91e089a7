/*
 * Declares the contract for best measurement capabilities: reads of all, by identifier, by service
 * provider, or by service provider plus equipment class, and add-update and delete calls for
 * download data.
 */
using VALTEMEX.Core;
using System;
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	public interface IBestMeasurementCapabilityService
	{
		IList<IBestMeasurementCapability> GetAllBestMeasurementCapabilitys();
		IBestMeasurementCapability GetBestMeasurementCapability(Identifier<IBestMeasurementCapability> id);
		/// <summary>
		/// The service provider is passed as a plain string, while the equipment class is passed as
		/// a typed identifier.
		/// </summary>
		IBestMeasurementCapability GetBestMeasurementCapabilityByWeightClassAndServiceProvider(string serviceprovider, 
			Identifier<IEquipmentClass> equipmentclass_id);
		/// <summary>
		/// The tuple carries two strings and two decimals with no names, so callers must match the
		/// implementation's item order.
		/// </summary>
		long AddUpdateBestMeasurementCapabilityDownload(Tuple<string, string, decimal, decimal> download);
		/// <summary>
		/// Deletion is keyed by a weight class string, not by the equipment class identifier used
		/// in the lookup above.
		/// </summary>
		void DeleteBestMeasurementCapability(string serviceprovider, string weightclass);

		/// <summary>
		/// Finds and returns best measurement capabilities by given service provider
		/// </summary>
		/// <param name="serviceProviderNumber">Service provider ID</param>
		/// <returns>Filtered best measument capabilities</returns>
		IList<IBestMeasurementCapability> GetBestMeasurementCapabilitiesByServiceProvider(string serviceProviderNumber);
	}
}

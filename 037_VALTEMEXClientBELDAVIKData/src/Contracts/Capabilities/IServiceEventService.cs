/*
 * Declares storage for service events: saving and downloading events, reading them by customer
 * location and serial number, device, sequence number or approval state, and cancelling, clearing,
 * deleting or bulk loading them.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
	/// <summary>
	/// Service object to work with ServiceEvent entity
	/// </summary>
	public interface IServiceEventService
	{
        /// <summary>
        /// Pairs with GetChangedServiceEventsExist, which answers with a bool whether any changed
        /// events are present.
        /// </summary>
        IList<IServiceEvent> GetChangedServiceEvents();

        IServiceEvent AddUpdateServiceEvent(IServiceEvent serviceEvent);

		/// <summary>
		/// Takes the ServiceEventDownloadContract type from the Contracts namespace, not a tuple or
		/// an entity.
		/// </summary>
		long AddUpdateServiceEventDownload(ServiceEventDownloadContract contract);

		IList<IServiceEvent> GetServiceEventByCustomerLocationNumberAndSerialNumber(string customerLocationNumber, string serialNumber);

        /// <summary>
        /// The device id is typed to IDevice, unlike GetServiceEventsForDocumentType, which takes a
        /// raw long.
        /// </summary>
        IList<IServiceEvent> GetServerUnApprovedServiceEventsByDevice(Identifier<IDevice> deviceId);

		IServiceEvent GetServiceEventBySequenceNumber(int sequenceNumber);

		IServiceEvent GetServiceEvent(Identifier<IServiceEvent> id);

		IList<IServiceEvent> GetServerApprovedServiceEventsByCustomerLocationNumbererialNumber(string customerLocationNumber, string serialNumber);

		IList<IServiceEvent> GetServerUnApprovedServiceEventsByCustomerLocationNumberAndSerialNumber(string customerLocationNumber, string serialNumber);

		IServiceEvent SaveServiceEvent(IServiceEvent serviceEvent);

		/// <summary>
		/// Takes a file argument next to customer location number and serial number.
		/// </summary>
		void CancelServiceEvents(string customerLocationNumber, string serialNumber, string file);

		void ClearUnapprovedServiceEvents(string customerLocationNumber, string serialNumber);

		void DeleteServiceEvent(IServiceEvent serviceEvent);

		bool GetChangedServiceEventsExist();

		/// <summary>
		/// Takes a path string for the source file.
		/// </summary>
		void BulkLoadServiceEventsFromFile(string path);

        /// <summary>
        /// The device id is a plain long here.
        /// </summary>
        IEnumerable<IServiceEvent> GetServiceEventsForDocumentType(string documentType, long deviceId);
    }
}

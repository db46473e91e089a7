/*
 * Declares service event storage built around customer location number and device serial number.
 * It offers reads split by server approval, change tracking, and saves and upserts from entities
 * or download contracts. It also supports cancellation and clearing per location and serial,
 * deletion, a bulk load from a file, and a lookup by document type and device.
 */
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IServiceEventService
    {
        IList<IServiceEvent> GetChangedServiceEvents();

        IServiceEvent AddUpdateServiceEvent(IServiceEvent serviceEvent);

        long AddUpdateServiceEventDownload(ServiceEventDownloadContract contract);

        IList<IServiceEvent> GetServiceEventByCustomerLocationNumberAndSerialNumber(string customerLocationNumber, string serialNumber);

        IList<IServiceEvent> GetServerUnApprovedServiceEventsByDevice(Identifier<IDevice> deviceId);

        /// <summary>
        /// Events can also be fetched by an int sequence number, separate from the Identifier
        /// lookup below.
        /// </summary>
        IServiceEvent GetServiceEventBySequenceNumber(int sequenceNumber);

        IServiceEvent GetServiceEvent(Identifier<IServiceEvent> id);

        IList<IServiceEvent> GetServerApprovedServiceEventsByCustomerLocationNumbererialNumber(string customerLocationNumber, string serialNumber);

        IList<IServiceEvent> GetServerUnApprovedServiceEventsByCustomerLocationNumberAndSerialNumber(string customerLocationNumber, string serialNumber);

        IServiceEvent SaveServiceEvent(IServiceEvent serviceEvent);

        /// <summary>
        /// Cancellation takes a file string in addition to location and serial.
        /// </summary>
        void CancelServiceEvents(string customerLocationNumber, string serialNumber, string file);

        void ClearUnapprovedServiceEvents(string customerLocationNumber, string serialNumber);

        void DeleteServiceEvent(IServiceEvent serviceEvent);

        bool GetChangedServiceEventsExist();

        void BulkLoadServiceEventsFromFile(string path);

        /// <summary>
        /// deviceId is a raw long here, unlike the typed Identifier taken by the
        /// unapproved-by-device lookup.
        /// </summary>
        IEnumerable<IServiceEvent> GetServiceEventsForDocumentType(string documentType, long deviceId);
    }
}

/*
 * Declares service event operations: creation, saves from entities or download contracts, and
 * lookups by id, sequence number, device, or customer location number plus serial number. It also
 * covers server approval state, cancellation and clearing, device reassignment, change tracking
 * and bulk file loading. AddUpdateServiceEvent and SaveServiceEvent both take an entity and a
 * loadAll flag that defaults to true.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface IServiceEventProcess
    {
        IServiceEvent AddUpdateServiceEvent(IServiceEvent serviceEvent, bool loadAll = true);
        long AddUpdateServiceEventDownload(ServiceEventDownloadContract contract);
        IList<IServiceEvent> GetChangedServiceEvents();
        IServiceEvent InitializeServiceEvent();
        IList<IServiceEvent> GetServerUnApprovedServiceEventsByDevice(Identifier<IDevice> deviceId);
        IList<IServiceEvent> GetServiceEventByCustomerLocationNumberAndSerialNumber(string customerLocationNumber, string serialNumber);
        IServiceEvent GetServiceEventBySequenceNumber(int sequenceNumber);
        IServiceEvent GetServiceEvent(Identifier<IServiceEvent> id);
        IList<IServiceEvent> GetServerApprovedServiceEventsByCustomerLocationNumbererialNumber(string customerLocationNumber, string serialNumber);
        IList<IServiceEvent> GetServerUnApprovedServiceEventsByCustomerLocationNumberAndSerialNumber(string customerLocationNumber, string serialNumber);
        IServiceEvent SaveServiceEvent(IServiceEvent serviceEvent, bool loadAll = true);
        /// <summary>
        /// Besides the customer location number and serial number, cancellation takes a file
        /// string.
        /// </summary>
        void CancelServiceEvents(string customerLocationNumber, string serialNumber, string file);
        void ClearUnapprovedServiceEvents(string customerLocationNumber, string serialNumber);

        /// <summary>
        /// Takes two raw long device ids, the old one first and the new one second.
        /// </summary>
        void UpdateServiceEventDevice(long oldDeviceId, long deviceId);
        bool GetChangedServiceEventsExist();
        void BulkLoadServiceEventsFromFile(string path);

        /// <summary>
        /// Returns an IEnumerable rather than an IList, filtered by document type and a raw device
        /// id.
        /// </summary>
        IEnumerable<IServiceEvent> GetServiceEventsForDocumentType(string documentType,
            long deviceId);
    }
}

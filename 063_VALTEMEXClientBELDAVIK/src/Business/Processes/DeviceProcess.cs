/*
 * Serves device reads, writes and existence checks to the business layer by forwarding each
 * request to a remote device service through a proxy, converting between business and data
 * entities on the way in and out. Most methods bracket the remote call with OpenSession and
 * CloseSession on the shared session process, closing in a finally block so the session ends even
 * when the call or the mapping throws. List results are mapped and materialised with ToList inside
 * that bracket, before the session closes. Some calls, such as the deletes, the bulk load and the
 * download upsert, go to the service without opening a session. GetAllDevicesByFilter adds a
 * second service call for model type translations, and the last method combines two lookups from
 * this class into a field-by-field difference check.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VALTEMEX.Business.Core;
using VALTEMEX.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    /// <summary>
    /// Holds no state beyond its two injected collaborators; CreateProxy is called afresh in every
    /// method rather than a proxy being kept in a field.
    /// </summary>
    internal class DeviceProcess : IDeviceProcess
    {
        /// <summary>
        /// Supplies the IDeviceService and IModelTypeLocalizationService proxies; every remote call
        /// in this class goes through Call on a proxy obtained here.
        /// </summary>
        private readonly IProxyFactory _proxyFactory;
        /// <summary>
        /// Shared by all methods; the session-bracketed ones call OpenSession before the proxy call
        /// and CloseSession in finally, so the two calls stay paired within each method.
        /// </summary>
        private readonly IExtendedSessionProcess _sessionProcess;

        /// <summary>
        /// Both dependencies are stored as given with no null check, so a missing one surfaces only
        /// at the first call that uses it.
        /// </summary>
        public DeviceProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }
        public IDevice InitializeDevice()
        {
            // Builds an empty business entity locally; nothing is sent to the service here.
            return new Entities.Device();
        }

        public IDevice GetDevice(Identifier<IDevice> deviceId)
        {
            try
            {
                // Opened before the proxy is created so the remote call and the entity mapping
                // both run inside the session.
                _sessionProcess.OpenSession();

                // The business identifier is converted to the data-contract device identifier type
                // for the service, and the returned data entity is mapped back with
                // ToBusinessEntity.
                return
                _proxyFactory.CreateProxy<IDeviceService>().Call(
                    x => x.GetDevice(deviceId.ToType<Data.Contracts.Entities.IDevice>())).ToBusinessEntity();
            }
            finally
            {
                // Runs whether the call succeeds or throws, so an exception from the service still
                // leaves the session closed.
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// max is passed to the service unchanged; the default of 150000 is sent when the caller
        /// gives none.
        /// </summary>
        public IList<IDevice> GetAllDevices(int max = 150000)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Maps with ToBusinessEntityLight rather than the ToBusinessEntity used by the
                // other list queries; ToList forces every item to be mapped here, before the
                // finally block closes the session.
                return
                    _proxyFactory.CreateProxy<IDeviceService>().Call(
                        x => x.GetAllDevices(max)).Select(x => x.ToBusinessEntityLight()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Each filter string and hasChanges are forwarded to the service as given; null or empty
        /// values are not stripped here, so how they filter is decided by the service.
        /// </summary>
        public IList<IDevice> GetAllDevicesByFilter(string serialNumber, string customerLocationNumber, string customerName, string modelName,
            string modelType, string manufacturerName, string assetNumber, string building, string floor, string room, string altAssetId, string departmentName,
            string systemName, bool hasChanges, int max = 150000, string threeLetterLanguageCode = null)
        {
            try
            {
                _sessionProcess.OpenSession();

                var devices = _proxyFactory.CreateProxy<IDeviceService>().Call(
                        x => x.GetAllDevicesByFilter(serialNumber, customerLocationNumber, customerName, modelName, modelType, manufacturerName,
                        assetNumber, building, floor, room, altAssetId, departmentName, systemName, hasChanges, max)).Select(x => x.ToBusinessEntityLight())
                        .ToList();


                var modelTypeProxy = _proxyFactory.CreateProxy<IModelTypeLocalizationService>();

                // Translation runs only when a language code is supplied; with null or empty,
                // LocalizedName is left as ToBusinessEntityLight set it.
                if (!string.IsNullOrEmpty(threeLetterLanguageCode))
                {
                    // All translations for the language are fetched once and held in a list, so
                    // the per-device lookup below makes no further remote calls.
                    var modelTypeLocalizations = modelTypeProxy.Call(x => x.GetAllByThreeLetterLanguageCode(threeLetterLanguageCode))
                        .ToList();
                    foreach (var device in devices)
                    {
                        // Takes the first translation whose ModelTypeId matches the device's model
                        // type id, falling back to the untranslated Name when none matches or its
                        // Translation is null. For example, with translations for ids 3 and 7, a
                        // device of type 7 gets the type-7 text and a device of type 9 keeps its
                        // Name. Every device in the list is expected to carry a Model with a
                        // ModelType at this point.
                        device.Model.ModelType.LocalizedName = modelTypeLocalizations
                            .FirstOrDefault(x => x.ModelTypeId == device.Model.ModelType.EntityId.Id)?.Translation ??
                                                               device.Model.ModelType.Name;
                    }
                }


                return devices;
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<IDevice> GetDevicesByModelTypeName(string modelTypeName)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Mapped with the full ToBusinessEntity and materialised before the session
                // closes, like the other list lookups below.
                return
                    _proxyFactory.CreateProxy<IDeviceService>().Call(
                        x => x.GetDevicesByModelTypeName(modelTypeName))
                        .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<IDevice> GetDevicesByModelTypeNameAndSerialNumber(string modelTypeName, string serialNumber)
        {
            try
            {
                _sessionProcess.OpenSession();

                return
                    _proxyFactory.CreateProxy<IDeviceService>().Call(
                        x => x.GetDevicesByModelTypeNameAndSerialNumber(modelTypeName, serialNumber))
                        .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        /// <summary>
        /// Returns a single mapped entity from the service's customer and serial number query.
        /// </summary>
        public IDevice GetDeviceByCustomerAndSerialNumber(string customerLocationNumber, string serialNumber)
        {
            try
            {
                _sessionProcess.OpenSession();

                return
                _proxyFactory.CreateProxy<IDeviceService>().Call(
                    x => x.GetDeviceByCustomerAndSerialNumber(customerLocationNumber, serialNumber)).
                    ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Same shape as GetDeviceByCustomerAndSerialNumber but calls the service's AnySerialNumber
        /// variant; the matching rule lives in the service.
        /// </summary>
        public IDevice GetDeviceByCustomerAndAnySerialNumber(string customerLocationNumber, string serialNumber)
        {
            try
            {
                _sessionProcess.OpenSession();

                return
                _proxyFactory.CreateProxy<IDeviceService>().Call(
                    x => x.GetDeviceByCustomerAndAnySerialNumber(customerLocationNumber, serialNumber)).
                    ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        /// <summary>
        /// Returns the service's boolean directly; no entity is fetched or mapped.
        /// </summary>
        public bool GetDeviceByCustomerAndSerialNumberExists(string customerLocationNumber, string serialNumber)
        {
            try
            {
                _sessionProcess.OpenSession();

                return
                _proxyFactory.CreateProxy<IDeviceService>().Call(
                    x => x.GetDeviceByCustomerAndSerialNumberExists(customerLocationNumber, serialNumber));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        public bool GetDeviceByCustomerAndAnySerialNumberExists(string customerLocationNumber, string serialNumber)
        {
            try
            {
                _sessionProcess.OpenSession();

                return
                _proxyFactory.CreateProxy<IDeviceService>().Call(
                    x => x.GetDeviceByCustomerAndAnySerialNumberExists(customerLocationNumber, serialNumber));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Also used by CompareCSADeviceToBELDAVIKDevice as the fallback lookup when no device is
        /// found by object id.
        /// </summary>
        public IDevice GetDeviceByCustomerAndSerialNumberIncludingProposedChanges(string customerLocationNumber, string serialNumber)
        {
            try
            {
                _sessionProcess.OpenSession();

                return
                _proxyFactory.CreateProxy<IDeviceService>().Call(
                    x => x.GetDeviceByCustomerAndSerialNumberIncludingProposedChanges(customerLocationNumber, serialNumber)).
                    ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Also called by CompareCSADeviceToBELDAVIKDevice, which only calls it with a non-empty
        /// id; each call opens and closes its own session.
        /// </summary>
        public IDevice GetDeviceBySAPObjectId(string sapId)
        {
            try
            {
                _sessionProcess.OpenSession();

                return
                _proxyFactory.CreateProxy<IDeviceService>().Call(
                    x => x.GetDeviceBySAPObjectId(sapId)).
                    ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IDevice GetDeviceByServerId(long serverId)
        {
            try
            {
                _sessionProcess.OpenSession();

                return
                _proxyFactory.CreateProxy<IDeviceService>().Call(
                    x => x.GetDeviceByServerId(serverId)).
                    ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Unlike GetDeviceByServerId, this makes the service call without OpenSession and
        /// CloseSession.
        /// </summary>
        public bool GetDeviceByServerIdExists(long serverId)
        {
            return
            _proxyFactory.CreateProxy<IDeviceService>().Call(
                x => x.GetDeviceByServerIdExists(serverId));
        }

        public IList<IDevice> GetDevicesBySerialNumber(string serialNumber)
        {
            try
            {
                _sessionProcess.OpenSession();

                return
                _proxyFactory.CreateProxy<IDeviceService>().Call(
                    x => x.GetDevicesBySerialNumber(serialNumber)).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<IDevice> GetDevicesByAnySerialNumber(string serialNumber)
        {
            try
            {
                _sessionProcess.OpenSession();

                return
                _proxyFactory.CreateProxy<IDeviceService>().Call(
                    x => x.GetDevicesByAnySerialNumber(serialNumber)).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<IDevice> GetDevicesByCustomerLocationNumber(string customerLocationNumber)
        {
            try
            {
                _sessionProcess.OpenSession();

                return
                _proxyFactory.CreateProxy<IDeviceService>().Call(
                    x => x.GetDevicesByCustomerLocationNumber(customerLocationNumber)).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// modelTypes is handed to the service as given; no filtering or deduplication is done
        /// here.
        /// </summary>
        public IList<IDevice> GetDevicesByCustomerLocationNumberAndModelTypes(string customerLocationNumber, IEnumerable<string> modelTypes)
        {
            try
            {
                _sessionProcess.OpenSession();

                return
                _proxyFactory.CreateProxy<IDeviceService>().Call(
                    x => x.GetDevicesByCustomerLocationNumberAndModelTypes(customerLocationNumber, modelTypes)).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<IDevice> GetProposedDevicesByCustomerLocationNumber(string customerLocationNumber)
        {
            try
            {
                _sessionProcess.OpenSession();

                return
                _proxyFactory.CreateProxy<IDeviceService>().Call(
                    x => x.GetProposedDevicesByCustomerLocationNumber(customerLocationNumber)).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Fetches and maps the whole changed set, whereas ChangedDevicesExist asks the service
        /// only for a boolean.
        /// </summary>
        public IList<IDevice> GetChangedDevices()
        {
            try
            {
                _sessionProcess.OpenSession();

                return
                _proxyFactory.CreateProxy<IDeviceService>().Call(
                    x => x.GetChangedDevices()).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        /// <summary>
        /// A null territories argument is forwarded as null rather than as an empty sequence;
        /// otherwise each territory is mapped with ToDataEntity through a deferred Select when the
        /// sequence is enumerated. The DataTable is returned as the service produces it.
        /// </summary>
        public DataTable GetFastDeviceList(IEnumerable<ITerritory> territories)
        {

            return
            _proxyFactory.CreateProxy<IDeviceService>().Call(x => x.GetFastDeviceList(territories == null ? null : territories.Select(t => t.ToDataEntity())));
        }

        public void UpdateDeviceChangedFlag(IDevice device)
        {

            // Converts with ToDataEntity(false), the same flag DeleteDevice uses, whereas
            // AddUpdateDevice passes the caller's loadAll and CompareCSADeviceToDSMDevice passes
            // true.
            _proxyFactory.CreateProxy<IDeviceService>().Call(x => x.UpdateDeviceChangedFlag(device.ToDataEntity(false)));

        }

        public void DeleteDevice(IDevice device)
        {

            _proxyFactory.CreateProxy<IDeviceService>().Call(x => x.DeleteDevice(device.ToDataEntity(false)));

        }

        public void DeleteDeviceByServerId(long serverId)
        {

            // Deletes by id alone, so no entity conversion is needed.
            _proxyFactory.CreateProxy<IDeviceService>().Call(x => x.DeleteDeviceByServerId(serverId));

        }

        public bool ChangedDevicesExist()
        {
            return

            _proxyFactory.CreateProxy<IDeviceService>().Call(x => x.GetChangedDevicesExist());
        }

        /// <summary>
        /// Validation runs inside the session bracket, so a ValidationException still passes
        /// through finally and closes the session, and an invalid device never reaches the service.
        /// </summary>
        public IDevice AddUpdateDevice(IDevice device, bool loadAll)
        {
            try
            {
                _sessionProcess.OpenSession();

                ValidationResult deviceValidation = device.Validate();

                if (!deviceValidation.IsValid)
                    throw new ValidationException(deviceValidation);

                // loadAll becomes the flag given to ToDataEntity; the entity the service returns
                // is mapped back and returned in place of the one passed in.
                return
                _proxyFactory.CreateProxy<IDeviceService>().Call(x => x.AddUpdateDevice(device.ToDataEntity(loadAll))).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        /// <summary>
        /// Takes a DeviceContract, already in service form, so no mapping or validation happens
        /// here; the long from the service is returned as is.
        /// </summary>
        public long AddUpdateDeviceDownload(DeviceContract device)
        {
            return
                _proxyFactory.CreateProxy<IDeviceService>().Call(
                        x => x.AddUpdateDeviceDownload(device));
        }

        /// <summary>
        /// Only the path string is sent to the service; this method does not open the file itself.
        /// </summary>
        public void BulkLoadDevicesFromFile(string path)
        {
            _proxyFactory.CreateProxy<IDeviceService>().Call(x => x.BulkLoadDevicesFromFile(path));
        }

        public bool CompareCSADeviceToDSMDevice(IDevice device, string SAPIObjectID, string customerLocationNumber, string serialNumber)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Converts with ToDataEntity(true) and leaves the comparison to the service,
                // unlike CompareCSADeviceToBELDAVIKDevice, which compares fields locally.
                return
                _proxyFactory.CreateProxy<IDeviceService>().Call(x => x.CompareCSADeviceToDSMDevice(device.ToDataEntity(true), SAPIObjectID, customerLocationNumber, serialNumber));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IDevice GetDeviceByProposedCustomerNumberAndSerialNumber(string customerLocationNumber, string serialNumber)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Single-device lookup by proposed customer number, mapped with ToBusinessEntity
                // like the other single getters.
                return
                _proxyFactory.CreateProxy<IDeviceService>().Call(
                    x => x.GetDeviceByProposedCustomerNumberAndSerialNumber(customerLocationNumber, serialNumber)).
                    ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<IDevice> GetDevicesByIds(IList<long> deviceIds)
        {
            try
            {
                _sessionProcess.OpenSession();

                // deviceIds is forwarded as given; results are mapped and materialised before the
                // session closes.
                return
                _proxyFactory.CreateProxy<IDeviceService>().Call(
                    x => x.GetDevicesByIds(deviceIds)).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<Tuple<long, string>> GetCustomerLocationNumbersForDevices(IList<long> deviceServerIds)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Returns the service's tuples unchanged, with no business-entity mapping.
                return _proxyFactory.CreateProxy<IDeviceService>().Call(x => x.GetCustomerLocationNumbersForDevices(deviceServerIds));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<IDevice> GetDevicesByServerIds(IEnumerable<long> serverIds)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Same pattern as GetDevicesByIds but keyed by server ids taken as any
                // IEnumerable.
                return _proxyFactory.CreateProxy<IDeviceService>()
                    .Call(x => x.GetDevicesByServerIds(serverIds))
                    .Select(x => x.ToBusinessEntity())
                    .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The local record is looked up the way the serviced device screen does it. No record
        /// means nothing in the database to differ, so the answer is false. The fields compared
        /// are the ones the CSA device is built with.
        /// </summary>
        public bool CompareCSADeviceToBELDAVIKDevice(IDevice csaDevice, string sapIObjectId, string customerLocationNumber, string serialNumber)
        {
            // Each lookup opens and closes its own session. A null or empty sapIObjectId skips the
            // first lookup, and a null result from it also falls through to the customer and
            // serial number lookup, which then supplies dbDevice.
            var dbDevice = (string.IsNullOrEmpty(sapIObjectId) ? null : GetDeviceBySAPObjectId(sapIObjectId))
                           ?? GetDeviceByCustomerAndSerialNumberIncludingProposedChanges(customerLocationNumber, serialNumber);

            // A null csaDevice is also answered with false, though only after the lookups have
            // already run.
            if (dbDevice == null || csaDevice == null)
            {
                return false;
            }

            // True when any field differs; string.Equals here is ordinal and case-sensitive.
            // Serial number, customer, manufacturer, model and sales org values count null against
            // empty as a difference, while MTReferenceProduct, SystemRegistrationNumber and the
            // three notes coalesce null to empty, so null against empty is equal. ServiceHierarchy
            // ids compare as nullable longs: both missing is equal, one missing differs. Example:
            // everything matches except the sales org code, so the conjunction is false and the
            // method returns true.
            return !(string.Equals(dbDevice.SerialNumber, csaDevice.SerialNumber)
                     && string.Equals(dbDevice.Customer?.CustomerLocationNumber, csaDevice.Customer?.CustomerLocationNumber)
                     && string.Equals(dbDevice.Manufacturer?.Name, csaDevice.Manufacturer?.Name)
                     && string.Equals(dbDevice.Model?.Name, csaDevice.Model?.Name)
                     && dbDevice.ServiceHierarchy?.EntityId.Id == csaDevice.ServiceHierarchy?.EntityId.Id
                     && string.Equals(dbDevice.SalesOrg?.Code, csaDevice.SalesOrg?.Code)
                     && string.Equals(dbDevice.MTReferenceProduct ?? string.Empty, csaDevice.MTReferenceProduct ?? string.Empty)
                     && string.Equals(dbDevice.SystemRegistrationNumber ?? string.Empty, csaDevice.SystemRegistrationNumber ?? string.Empty)
                     && string.Equals(dbDevice.iObjectNote1 ?? string.Empty, csaDevice.iObjectNote1 ?? string.Empty)
                     && string.Equals(dbDevice.iObjectNote2 ?? string.Empty, csaDevice.iObjectNote2 ?? string.Empty)
                     && string.Equals(dbDevice.iObjectNote3 ?? string.Empty, csaDevice.iObjectNote3 ?? string.Empty));
        }
    }
}

/*
 * Reads, writes and deletes Device records through NHibernate, with each public method opening its
 * own connection from the data access component and disposing it before it returns. Lookups match
 * devices by id, server id, serial or proposed serial number, customer or proposed customer
 * location number, model type, or SAP object id. Two list methods eagerly load customer, model,
 * manufacturer and sales org data, and load environmental factors per device, all before the
 * connection is disposed. Writes go through entity saves or through stored procedures that take
 * one named parameter per field. Deletion removes each dependent record type through its own
 * service, then deletes the device.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Transform;
using NHibernate.Type;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    /// <summary>
    /// Implements IDeviceService. It holds no state besides the injected services, and every public
    /// call works in a connection scoped to that call.
    /// </summary>
    internal class DeviceService : IDeviceService
    {
        /// <summary>
        /// Source of connections; every public method wraps the result of Open() in a using block,
        /// so nothing loaded is tied to a connection that outlives the call.
        /// </summary>
        private readonly IDataAccessComponent _dac;
        /// <summary>
        /// The services from _ses to _envfs are used only by the private DeleteDevice, each to
        /// remove one kind of record that points at the device being deleted.
        /// </summary>
        private readonly IServiceEventService _ses;
        private readonly IDeviceWeighingConfigurationService _dwcs;
        private readonly IDeviceBarcodeConfigurationService _dbcs;
        private readonly IDeviceDimensioningConfigurationService _ddcs;
        private readonly IDeviceAutomaticWeighingConfigurationService _dawcs;
        private readonly ISpecificationService _ss;
        private readonly IServiceDocumentQueueService _sdqs;
        private readonly IEnvironmentalFactorService _envfs;

        /// <summary>
        /// Stores the injected services in fields; the dataUpdateTrackingService argument is
        /// accepted but not kept.
        /// </summary>
        public DeviceService(IDataAccessComponent dac, IServiceEventService ses, IDeviceWeighingConfigurationService dwcs, IDeviceBarcodeConfigurationService dbcs, IDeviceDimensioningConfigurationService ddcs, IDeviceAutomaticWeighingConfigurationService dawcs, IDataUpdateTrackingService dataUpdateTrackingService, SpecificationService ss, ServiceDocumentQueueService sdqs, IEnvironmentalFactorService envfs)
        {
            _dac = dac;
            _ses = ses;
            _dwcs = dwcs;
            _dbcs = dbcs;
            _ddcs = ddcs;
            _dawcs = dawcs;
            _ss = ss;
            _sdqs = sdqs;
            _envfs = envfs;
        }

        /// <summary>
        /// Returns at most max devices. No ordering is applied, so which devices fall inside the
        /// limit is left to the database.
        /// </summary>
        public IEnumerable<IDevice> GetAllDevices(int max)
        {
            using (var conn = _dac.Open())
            {
                var session = conn.Session;
                // Collects the distinct proposed customer ids that have no matching Customer row.
                // If this query throws for any reason, the exception is swallowed and the list
                // stays empty.
                IQuery proposedcustid = session.CreateQuery(" select distinct d.ProposedCustomer.Id from Device d where d.ProposedCustomer.Id not in (select Id from Customer)");
                IList<long> devs = new List<long>();
                try
                {
                    devs = proposedcustid.List<long>();
                }
                catch
                {
                    devs = new List<long>();
                }
                // Keeps devices with no proposed customer, or with one that exists, then
                // eager-loads the related entities, loading environmental factors per device.
                var query = session.QueryOver<Device>()
                                   .Where(Restrictions.Or(Restrictions.On<Device>(x => x.ProposedCustomer.Id).IsNull, Restrictions.On<Device>(x => x.ProposedCustomer.Id).Not.IsIn(devs.ToArray())))
                                   .Fetch(e => e.Customer)
                                   .Eager
                                   .Fetch(e => e.ProposedCustomer)
                                   .Eager
                                   .Fetch(e => e.Model)
                                   .Eager
                                   .Fetch(e => e.Model.ModelType)
                                   .Eager
                                   .Fetch(e => e.Manufacturer)
                                   .Eager
                                   .Fetch(e => e.SalesOrg)
                                   .Eager
                                   .Fetch(o => o.DeviceEnvironmentalFactors)
                                   .Lazy
                                   .TransformUsing(Transformers.DistinctRootEntity)
                                   .Take(max).List<Device>();
                // Environmental factors are loaded per device so the limit counts devices
                // rather than joined rows.
                foreach (var d in query)
                {
                    NHibernateUtil.Initialize(d.DeviceEnvironmentalFactors);
                }
                // The list is loaded before the using block disposes the connection.
                return query;
            }
        }

        /// <summary>
        /// Each non-null, non-empty filter argument adds one more restriction, and all restrictions
        /// are combined with AND. Null or empty arguments are skipped, so with every argument empty
        /// and hasChanges false, only the proposed-customer check from GetAllDevices is left.
        /// </summary>
        public IEnumerable<IDevice> GetAllDevicesByFilter(string serialNumber, string customerLocationNumber, string customerName, string modelName, string modelType, string manufacturerName, string assetNumber, string building, string floor, string room, string altAssetId, string departmentName, string systemName, bool hasChanges, int max)
        {
            using (var conn = _dac.Open())
            {
                // These locals only serve as alias targets for the expression-based QueryOver API;
                // they are never given real values.
                Device device = null;
                Customer cust = null;
                Customer pcust = null;
                Model model = null;
                ModelType type = null;
                Manufacturer manuf = null;
                var session = conn.Session;
                // Same lookup as in GetAllDevices: proposed customer ids with no Customer row,
                // falling back to an empty list if the query fails.
                IQuery proposedcustid = session.CreateQuery(" select distinct d.ProposedCustomer.Id from Device d where d.ProposedCustomer.Id not in (select Id from Customer)");
                IList<long> devs = new List<long>();
                try
                {
                    devs = proposedcustid.List<long>();
                }
                catch
                {
                    devs = new List<long>();
                }
                // Customer, proposed customer and model are left-joined under aliases so the later
                // filters can refer to them without dropping devices that lack those relations.
                var query = session.QueryOver(() => device)
                                   .Where(Restrictions.Or(Restrictions.On<Device>(x => x.ProposedCustomer.Id).IsNull, Restrictions.On<Device>(x => x.ProposedCustomer.Id).Not.IsIn(devs.ToArray())))
                                   .JoinAlias(d => d.Customer, () => cust, NHibernate.SqlCommand.JoinType.LeftOuterJoin)
                                   .JoinAlias(d => d.ProposedCustomer, () => pcust, NHibernate.SqlCommand.JoinType.LeftOuterJoin)
                                   .JoinAlias(d => d.Model, () => model, NHibernate.SqlCommand.JoinType.LeftOuterJoin);
                // Keeps only devices with a pending proposal, meaning either a proposed customer
                // or a proposed serial number is set.
                if (hasChanges)
                {
                    query.Where(Restrictions.Or(Restrictions.On<Device>(x => x.ProposedCustomer.Id).IsNotNull, Restrictions.On<Device>(x => x.ProposedSerialNumber).IsNotNull));
                }
                if (!String.IsNullOrEmpty(serialNumber))
                {
                    // Prefix match on the serial number in effect: the proposed serial when one is
                    // set, otherwise the current serial. For example, with SerialNumber "AB123"
                    // and ProposedSerialNumber "XY9", the filter "XY" matches and "AB" does not.
                    query.Where(Restrictions.Or(Restrictions.And(Restrictions.Where(() => device.SerialNumber.IsLike(serialNumber, MatchMode.Start)), Restrictions.On(() => device.ProposedSerialNumber).IsNull), Restrictions.And(Restrictions.Where(() => device.ProposedSerialNumber.IsLike(serialNumber, MatchMode.Start)), Restrictions.On(() => device.ProposedSerialNumber).IsNotNull)));
                }
                if (!String.IsNullOrEmpty(customerLocationNumber))
                {
                    // The proposed customer takes precedence in the same way. If a device has a
                    // proposed customer, its location number is tested by prefix; otherwise the
                    // current customer's location number is tested.
                    query.Where(Restrictions.Or(Restrictions.And(Restrictions.Where(() => cust.LocationNumber.IsLike(customerLocationNumber, MatchMode.Start)), Restrictions.On(() => device.ProposedCustomer).IsNull), Restrictions.And(Restrictions.Where(() => pcust.LocationNumber.IsLike(customerLocationNumber, MatchMode.Start)), Restrictions.On(() => device.ProposedCustomer).IsNotNull)));
                }
                if (!String.IsNullOrEmpty(customerName))
                {
                    // Customer name uses the same rule as the location number: prefix match on the
                    // proposed customer when set, else on the current customer.
                    query.Where(Restrictions.Or(Restrictions.And(Restrictions.Where(() => cust.Name.IsLike(customerName, MatchMode.Start)), Restrictions.On(() => device.ProposedCustomer).IsNull), Restrictions.And(Restrictions.Where(() => pcust.Name.IsLike(customerName, MatchMode.Start)), Restrictions.On(() => device.ProposedCustomer).IsNotNull)));
                }
                if (!String.IsNullOrEmpty(modelName))
                {
                    // Substring match anywhere in the model name, unlike the prefix matches used
                    // for serial and customer fields.
                    query.Where(() => model.Name.IsLike(modelName, MatchMode.Anywhere));
                }
                if (!String.IsNullOrEmpty(modelType))
                {
                    // The model type join is added only when this filter is given. JoinAlias
                    // without a join type is an inner join, so devices with no model type drop out
                    // when the filter is used.
                    query.JoinAlias(() => model.ModelType, () => type)
                         .Where(() => type.Name.IsLike(modelType, MatchMode.Anywhere));
                }
                if (!String.IsNullOrEmpty(manufacturerName))
                {
                    // The manufacturer alias is joined only here, as a left outer join, because no
                    // earlier restriction needs it.
                    query.JoinAlias(d => d.Manufacturer, () => manuf, NHibernate.SqlCommand.JoinType.LeftOuterJoin)
                         .Where(() => manuf.Name.IsLike(manufacturerName, MatchMode.Anywhere));
                }
                if (!String.IsNullOrEmpty(assetNumber))
                {
                    // This and the following text filters each test one column of the device
                    // itself for a substring anywhere in its value.
                    query.WhereRestrictionOn(d => d.AssetNumber)
                         .IsLike(assetNumber, MatchMode.Anywhere);
                }
                if (!String.IsNullOrEmpty(building))
                {
                    query.WhereRestrictionOn(d => d.Building)
                         .IsLike(building, MatchMode.Anywhere);
                }
                if (!String.IsNullOrEmpty(floor))
                {
                    query.WhereRestrictionOn(d => d.Floor)
                         .IsLike(floor, MatchMode.Anywhere);
                }
                if (!String.IsNullOrEmpty(room))
                {
                    query.WhereRestrictionOn(d => d.Room)
                         .IsLike(room, MatchMode.Anywhere);
                }
                if (!String.IsNullOrEmpty(altAssetId))
                {
                    query.WhereRestrictionOn(d => d.AlternateAssetID)
                         .IsLike(altAssetId, MatchMode.Anywhere);
                }
                if (!String.IsNullOrEmpty(departmentName))
                {
                    query.WhereRestrictionOn(d => d.DepartmentName)
                         .IsLike(departmentName, MatchMode.Anywhere);
                }
                if (!String.IsNullOrEmpty(systemName))
                {
                    query.WhereRestrictionOn(d => d.SystemName)
                         .IsLike(systemName, MatchMode.Anywhere);
                }
                // Eager fetches load the related entities in the same query. The environmental
                // factor collection stays lazy so the joined rows do not multiply per factor, and
                // DistinctRootEntity collapses repeated device rows before Take(max) is applied.
                query.Fetch(d => d.Customer)
                     .Eager
                     .Fetch(d => d.ProposedCustomer)
                     .Eager
                     .Fetch(d => d.Model)
                     .Eager
                     .Fetch(d => d.Model.ModelType)
                     .Eager
                     .Fetch(d => d.Manufacturer)
                     .Eager
                     .Fetch(d => d.SalesOrg)
                     .Eager
                     .Fetch(d => d.DeviceEnvironmentalFactors)
                     .Lazy
                     .TransformUsing(Transformers.DistinctRootEntity)
                     .Take(max);
                // The query runs here, before this connection is disposed; environmental factors
                // are loaded per device so the limit counts devices rather than joined rows.
                var devices = query.List<IDevice>();
                foreach (var d in devices)
                {
                    NHibernateUtil.Initialize(d.DeviceEnvironmentalFactors);
                }
                return devices;
            }
        }

        /// <summary>
        /// Reads the device by the numeric id wrapped in the identifier; otherwise the same as
        /// GetDeviceById.
        /// </summary>
        public IDevice GetDevice(Identifier<IDevice> deviceId)
        {
            using (var s = _dac.Open())
            {
                return s.Read<IDevice>(deviceId.Id);
            }
        }

        public IDevice GetDeviceById(long deviceId)
        {
            using (var s = _dac.Open())
            {
                return s.Read<IDevice>(deviceId);
            }
        }

        public IList<IDevice> GetDevicesByModelTypeName(string modelTypeName)
        {
            using (var s = _dac.Open())
            {
                // Exact, case as the database compares it, equality on the model type name; the
                // entity list is then converted to the interface type for the return value.
                IList<Device> results = s.Query<Device>().Where<Device>(d => d.Model.ModelType.Name == modelTypeName).ToList();
                return results.ToList<Device, IDevice>();
            }
        }

        public IList<IDevice> GetDevicesByModelTypeNameAndSerialNumber(string modelTypeName, string serialNumber)
        {
            using (var s = _dac.Open())
            {
                // Both conditions must hold: exact serial number and exact model type name.
                IList<Device> results = s.Query<Device>()
                                          .Where<Device>(d => d.SerialNumber == serialNumber
                                                              && d.Model.ModelType.Name == modelTypeName)
                                          .ToList();
                return results.ToList<Device, IDevice>();
            }
        }

        public IDevice GetDeviceByCustomerAndSerialNumber(string customerLocationNumber, string serialNumber)
        {
            using (var s = _dac.Open())
            {
                // An empty or null location number means "devices with no customer", not "any
                // customer". The first device with that serial and no customer is returned, or
                // null if there is none.
                if (string.IsNullOrEmpty(customerLocationNumber))
                {
                    return s.Query<Device>().Where(d => d.SerialNumber == serialNumber && d.Customer == null).FirstOrDefault();
                }
                return s.Query<Device>().Where(d => d.SerialNumber == serialNumber && d.Customer.LocationNumber == customerLocationNumber).FirstOrDefault();
            }
        }

        public IDevice GetDeviceByProposedCustomerNumberAndSerialNumber(string customerLocationNumber, string serialNumber)
        {
            using (var s = _dac.Open())
            {
                if (string.IsNullOrEmpty(customerLocationNumber))
                {
                    // With no location number, this falls back to devices that have no current
                    // customer, exactly as GetDeviceByCustomerAndSerialNumber does; the proposed
                    // customer is not tested in this branch.
                    return s.Query<Device>().Where(d => d.SerialNumber == serialNumber && d.Customer == null).FirstOrDefault();
                }
                // Matches the serial against the current serial only, and the location number
                // against the proposed customer rather than the current one.
                return s.Query<Device>().Where(d => d.SerialNumber == serialNumber && d.ProposedCustomer != null && d.ProposedCustomer.LocationNumber == customerLocationNumber).FirstOrDefault();
            }
        }

        public IDevice GetDeviceByCustomerAndAnySerialNumber(string customerLocationNumber, string serialNumber)
        {
            using (var s = _dac.Open())
            {
                if (string.IsNullOrEmpty(customerLocationNumber))
                {
                    // Matches the value against either the current or the proposed serial number,
                    // so a device can be found under a serial it has not yet taken.
                    return s.Query<Device>().Where(d => (d.SerialNumber == serialNumber || d.ProposedSerialNumber == serialNumber) && d.Customer == null).FirstOrDefault();
                }
                return s.Query<Device>().Where(d => (d.SerialNumber == serialNumber || d.ProposedSerialNumber == serialNumber) && d.Customer.LocationNumber == customerLocationNumber).FirstOrDefault();
            }
        }

        public IDevice GetDeviceByCustomerAndSerialNumberIncludingProposedChanges(string customerLocationNumber, string serialNumber)
        {
            using (var s = _dac.Open())
            {
                // First tries the current customer with either serial; only when that finds
                // nothing does it look for a device whose proposed customer has the location
                // number. The first call opens its own connection while s is still open.
                return GetDeviceByCustomerAndAnySerialNumber(customerLocationNumber, serialNumber) ?? s.Query<Device>().FirstOrDefault(d => d.SerialNumber == serialNumber && d.ProposedCustomer != null && d.ProposedCustomer.LocationNumber == customerLocationNumber);
            }
        }

        public bool GetDeviceByCustomerAndSerialNumberExists(string customerLocationNumber, string serialNumber)
        {
            using (var s = _dac.Open())
            {
                // No special case for an empty location number here, so the comparison is made
                // directly against the customer's location number.
                return s.Query<Device>().Any(d => d.SerialNumber == serialNumber && d.Customer.LocationNumber == customerLocationNumber);
            }
        }

        public bool GetDeviceByCustomerAndAnySerialNumberExists(string customerLocationNumber, string serialNumber)
        {
            using (var s = _dac.Open())
            {
                // Same as the previous check, but a match on the proposed serial number also
                // counts.
                return s.Query<Device>().Any(d => (d.SerialNumber == serialNumber || d.ProposedSerialNumber == serialNumber) && d.Customer.LocationNumber == customerLocationNumber);
            }
        }

        public IDevice GetDeviceByServerId(long serverId)
        {
            using (var s = _dac.Open())
            {
                // Returns the first device with the server id, or null when none is stored.
                return s.Query<Device>().Where(d => d.ServerId == serverId).FirstOrDefault();
            }
        }

        public IList<IDevice> GetDevicesByServerIds(IEnumerable<long> serverIds)
        {
            using (var s = _dac.Open())
            {
                // Loads every device whose server id is in the given set; ids with no device are
                // silently absent from the result.
                return s.Session.QueryOver<Device>()
                        .WhereRestrictionOn(x => x.ServerId)
                        .IsIn(serverIds.ToArray()).List<IDevice>();
            }
        }

        public bool GetDeviceByServerIdExists(long serverId)
        {
            using (var s = _dac.Open())
            {
                // Loads the first matching entity and tests it for null, where other existence
                // checks use Any.
                return s.Query<Device>().Where(d => d.ServerId == serverId).FirstOrDefault() != null;
            }

        }

        public IList<IDevice> GetDevicesBySerialNumber(string serialNumber)
        {
            using (var s = _dac.Open())
            {
                // Serial number alone does not identify a device here, so several devices under
                // different customers can be returned.
                IList<Device> results = s.Query<Device>().Where(d => d.SerialNumber == serialNumber).ToList();
                return results.ToList<Device, IDevice>();
            }
        }

        public IList<IDevice> GetDevicesByAnySerialNumber(string serialNumber)
        {
            using (var s = _dac.Open())
            {
                // Returns devices whose current or proposed serial equals the value.
                IList<Device> results = s.Query<Device>().Where(d => d.SerialNumber == serialNumber || d.ProposedSerialNumber == serialNumber).ToList();
                return results.ToList<Device, IDevice>();
            }
        }

        public IList<IDevice> GetDevicesByCustomerLocationNumber(string customerLocationNumber)
        {
            using (var s = _dac.Open())
            {
                // Only the current customer is matched; GetProposedDevicesByCustomerLocationNumber
                // covers proposed customers.
                IList<Device> results = s.Query<Device>().Where(d => d.Customer.LocationNumber == customerLocationNumber).ToList();
                return results.ToList<Device, IDevice>();
            }
        }

        public IList<IDevice> GetDevicesByCustomerLocationNumberAndModelTypes(string customerLocationNumber, IEnumerable<string> modelTypes)
        {
            // The model type names are put into a list before the connection is opened, so the
            // caller's sequence is enumerated once and SetParameterList gets a concrete
            // collection.
            var models = modelTypes.ToList();
            using (var s = _dac.Open())
            {
                // The HQL uses inner joins, so devices missing a customer, model or model type are
                // never returned. The model type name must be one of the supplied names.
                IList<Device> results = s.Session.CreateQuery("select d from Device d join d.Customer c join d.Model m join m.ModelType mt where c.LocationNumber = :locationNumber and mt.Name in (:modelTypes)")
                                         .SetParameter("locationNumber", customerLocationNumber)
                                         .SetParameterList("modelTypes", models)
                                         .List<Device>();
                return results.ToList<Device, IDevice>();
            }
        }

        /// <summary>
        /// Upserts a device keyed by serial number plus customer and returns the same object with
        /// its id set from the save.
        /// </summary>
        public IDevice AddUpdateDevice(IDevice device)
        {
            using (var s = _dac.Open())
            {
                // Replaces the passed service hierarchy with the instance read by its id in this
                // session, so the saved device refers to an entity loaded by the current session.
                if (device.ServiceHierarchy != null)
                {
                    device.ServiceHierarchy = s.Read<ServiceHierarchy>(device.ServiceHierarchy.Id);
                }

                IDevice existingDevice = null;
                // A device counts as the same one when it has the same serial number and the same
                // customer id; without a customer, it must match a stored device that also has no
                // customer.
                if (device.Customer != null)
                {
                    existingDevice = s.Query<Device>().FirstOrDefault(m => m.SerialNumber == device.SerialNumber && m.Customer.Id == device.Customer.Id);
                }
                else
                {
                    existingDevice = s.Query<Device>().FirstOrDefault(m => m.SerialNumber == device.SerialNumber && m.Customer == null);
                }

                if (existingDevice != null)
                {
                    // Adopting the stored id makes the save update that row. For example, for
                    // serial "123" under customer 5 with a stored row of id 42, the passed
                    // device's id becomes 42 before saving.
                    device.EntityId.Id = existingDevice.EntityId.Id;
                }

                // The cast requires the passed IDevice to be a Device instance, or an
                // InvalidCastException is thrown; the id returned by Save is written back onto the
                // device.
                device.EntityId.Id = ((Device)device).Save(s);
                return device;
            }
        }

        /// <summary>
        /// Passes every field of the contract to the AddUpdateDeviceDownload stored procedure and
        /// returns the single long value it produces.
        /// </summary>
        public long AddUpdateDeviceDownload(DeviceContract device)
        {
            using (var s = _dac.Open())
            {
                // add or update device
                var parameters = new List<IParameter>
                                     {
                                         s.GetParameter("ServerId", device.ServerId, NHibernateUtil.Int64),
                                         s.GetParameter("CustomerServerId", device.CustomerServerId, NHibernateUtil.Int64),
                                         s.GetParameter("AlternateModelName", device.AlternateModelName, NHibernateUtil.String),
                                         s.GetParameter("ModelServerId", device.ModelServerId, NHibernateUtil.Int64),
                                         s.GetParameter("SerialNumber", device.SerialNumber, NHibernateUtil.String),
                                         s.GetParameter("Location", device.LocationNotes, NHibernateUtil.String),
                                         s.GetParameter("AssetNumber", device.AssetNumber, NHibernateUtil.String),
                                         s.GetParameter("MTReferenceProduct", device.MTReferenceProduct, NHibernateUtil.String),
                                         s.GetParameter("Building", device.Building, NHibernateUtil.String),
                                         s.GetParameter("Floor", device.Floor, NHibernateUtil.String),
                                         s.GetParameter("Room", device.Room, NHibernateUtil.String),
                                         s.GetParameter("SystemName", device.SystemName, NHibernateUtil.String),
                                         s.GetParameter("SystemId", device.SystemId, NHibernateUtil.String),
                                         s.GetParameter("SoftwareVersion", device.SoftwareVersion, NHibernateUtil.String),
                                         s.GetParameter("SystemRegistrationNumber", device.SystemRegistrationNumber, NHibernateUtil.String),
                                         s.GetParameter("LegalForTrade", device.LegalForTrade, NHibernateUtil.Boolean),
                                         s.GetParameter("PurchaseDate", device.PurchaseDate, NHibernateUtil.DateTime),
                                         s.GetParameter("InstallDate", device.InstallDate, NHibernateUtil.DateTime),
                                         s.GetParameter("WarrantyStart", device.WarrantyStartDate, NHibernateUtil.DateTime),
                                         s.GetParameter("WarrantyEnd", device.WarrantyEndDate, NHibernateUtil.DateTime),
                                         s.GetParameter("OutOfServiceDate", device.OutOfServiceDate, NHibernateUtil.DateTime),
                                         s.GetParameter("LastMaintenanceDate", device.LastMaintenanceDate, NHibernateUtil.DateTime),
                                         s.GetParameter("LastMaintenanceTechnician", device.LastMaintenanceTechnician, NHibernateUtil.String),
                                         s.GetParameter("Note1", device.Note1, NHibernateUtil.String),
                                         s.GetParameter("Note2", device.Note2, NHibernateUtil.String),
                                         s.GetParameter("Note3", device.Note3, NHibernateUtil.String),
                                         s.GetParameter("iBaseNote1", device.iBaseNote1, NHibernateUtil.String),
                                         s.GetParameter("iBaseNote2", device.iBaseNote2, NHibernateUtil.String),
                                         s.GetParameter("iBaseNote3", device.iBaseNote3, NHibernateUtil.String),
                                         s.GetParameter("TerminalSerialNumber", device.TerminalSerialNumber, NHibernateUtil.String),
                                         s.GetParameter("TerminalType", device.TerminalType, NHibernateUtil.String),
                                         s.GetParameter("PrinterSerialNumber", device.PrinterSerialNumber, NHibernateUtil.String),
                                         s.GetParameter("ProductID", device.ProductId, NHibernateUtil.String),
                                         s.GetParameter("TechnicianMemoField", device.TechnicianMemoField, NHibernateUtil.String),
                                         s.GetParameter("InternalIdentificationNumber", device.InternalIdentificationNumber, NHibernateUtil.String),
                                         s.GetParameter("STAReSoftwareVersion", device.StarESoftwareVersion, NHibernateUtil.String),
                                         s.GetParameter("ModuleID", device.ModuleId, NHibernateUtil.String),
                                         s.GetParameter("Hardlock", device.Hardlock, NHibernateUtil.String),
                                         s.GetParameter("InternalInspectionNumber", device.InternalInspectionNumber, NHibernateUtil.String),
                                         s.GetParameter("PlatformVersion", device.PlatformVersion, NHibernateUtil.String),
                                         s.GetParameter("Branding", device.Branding, NHibernateUtil.String),
                                         s.GetParameter("ModuleSerialNumber", device.ModuleSerialNumber, NHibernateUtil.String),
                                         s.GetParameter("PSUSerialNumber", device.PsuSerialNumber, NHibernateUtil.String),
                                         s.GetParameter("Frequency", device.Frequency, NHibernateUtil.String),
                                         s.GetParameter("Stagger", device.Stagger, NHibernateUtil.String),
                                         s.GetParameter("RejectType", device.RejectType, NHibernateUtil.String),
                                         s.GetParameter("DepartmentName", device.DepartmentName, NHibernateUtil.String),
                                         s.GetParameter("DepartmentId", device.DepartmentId, NHibernateUtil.String),
                                         s.GetParameter("CustomerCostCenter", device.CustomerCostCenter, NHibernateUtil.String),
                                         s.GetParameter("ProposedCustomerServerId", device.ProposedCustomerServerId, NHibernateUtil.Int64),
                                         s.GetParameter("ProposedSerialNumber", device.ProposedSerialNumber, NHibernateUtil.String),
                                         s.GetParameter("SAPiObjectID", device.SapiObjectId, NHibernateUtil.String),
                                         s.GetParameter("ConfigurationNotes", device.ConfigurationNotes, NHibernateUtil.StringClob),
                                         s.GetParameter("ManufacturerName", device.ManufacturerName, NHibernateUtil.String),
                                         s.GetParameter("ReferenceProductDescription", device.ReferenceProductDescription, NHibernateUtil.String),
                                         s.GetParameter("ServiceHierarchySapID", device.ServiceHierarchySapID, NHibernateUtil.String),
                                         s.GetParameter("AlternateAssetID", device.AlternateAssetID, NHibernateUtil.String),
                                         s.GetParameter("iObjectNote1", device.iObjectNote1, NHibernateUtil.String),
                                         s.GetParameter("iObjectNote2", device.iObjectNote2, NHibernateUtil.String),
                                         s.GetParameter("iObjectNote3", device.iObjectNote3, NHibernateUtil.String),
                                         s.GetParameter("IsUnderContract", device.IsUnderContract, NHibernateUtil.Boolean),
                                         s.GetParameter("IpAddress", device.IpAddress, NHibernateUtil.String),
                                         s.GetParameter("VerifiedUntilDate", device.VerifiedUntilDate, NHibernateUtil.DateTime),
                                         s.GetParameter("SalesOrgCode", device.SalesOrgCode, NHibernateUtil.String),
                                         s.GetParameter("SalesOrgServiceProvider", device.SalesOrgServiceProvider, NHibernateUtil.String),
                                         s.GetParameter("StickerId", device.StickerId, NHibernateUtil.String)
                                     };

                // Each name string must match a parameter of the procedure. Several differ from
                // the contract property they carry, for example Location takes LocationNotes and
                // WarrantyStart takes WarrantyStartDate. ConfigurationNotes is sent as StringClob
                // so long text is not cut to a plain string's size.
                return s.ExecuteScalar<long>("AddUpdateDeviceDownload", parameters, true);

            }
        }

        /// <summary>
        /// This function will check if the CSA Device changed the DSM device, it will return false if there are no changes
        /// </summary>
        public bool CompareCSADeviceToDSMDevice(IDevice device, string SAPIObjectID, string customerLocationNumber, string serialNumber)
        {
            // Uses the SAP object id, location number and serial number to identify the stored
            // record, and sends the passed device's values as the CSA-prefixed parameters for the
            // procedure to compare.
            using (var s = _dac.Open())
            {
                string servicehierarchysapid = null;
                // A device without a service hierarchy sends a null hierarchy SAP id instead of
                // throwing on the missing reference.
                if (device.ServiceHierarchy != null)
                {
                    servicehierarchysapid = device.ServiceHierarchy.SapId;
                }
                // The manufacturer name is likewise sent as null when the device has no
                // manufacturer.
                var parameters = new List<IParameter>
                                     {
                                         s.GetParameter("SAPIObjectID", SAPIObjectID, NHibernateUtil.String),
                                         s.GetParameter("CustomerLocationNumber", customerLocationNumber, NHibernateUtil.String),
                                         s.GetParameter("SerialNumber", serialNumber, NHibernateUtil.String),
                                         s.GetParameter("CSASerialNumber", device.SerialNumber, NHibernateUtil.String),
                                         s.GetParameter("CSASAPIObjectId", device.SapiObjectId, NHibernateUtil.String),
                                         s.GetParameter("CSADepartmentName", device.DepartmentName, NHibernateUtil.String),
                                         s.GetParameter("CSASystemName", device.SystemName, NHibernateUtil.String),
                                         s.GetParameter("CSABuilding", device.Building, NHibernateUtil.String),
                                         s.GetParameter("CSAFloor", device.Floor, NHibernateUtil.String),
                                         s.GetParameter("CSARoom", device.Room , NHibernateUtil.String),
                                         s.GetParameter("CSALocation", device.LocationNotes, NHibernateUtil.String),
                                         s.GetParameter("CSACustomerCostCenter", device.CustomerCostCenter, NHibernateUtil.String),
                                         s.GetParameter("CSAIpAddress", device.IpAddress, NHibernateUtil.String),
                                         s.GetParameter("CSAAssetNumber", device.AssetNumber, NHibernateUtil.String),
                                         s.GetParameter("CSAAlternateAssetID", device.AlternateAssetID, NHibernateUtil.String),
                                         s.GetParameter("CSALastMaintenanceDate", device.LastMaintenanceDate, NHibernateUtil.DateTime),
                                         s.GetParameter("CSALastMaintenanceTechnician", device.LastMaintenanceTechnician, NHibernateUtil.String),
                                         s.GetParameter("CSAPurchaseDate", device.PurchaseDate, NHibernateUtil.DateTime),
                                         s.GetParameter("CSAInstallDate", device.InstallDate, NHibernateUtil.DateTime),
                                         s.GetParameter("CSAWarrantyStartDate", device.WarrantyStartDate, NHibernateUtil.DateTime),
                                         s.GetParameter("CSAWarrantyEndDate", device.WarrantyEndDate, NHibernateUtil.DateTime),
                                         s.GetParameter("CSAOutOfServiceDate", device.OutOfServiceDate, NHibernateUtil.DateTime),
                                         s.GetParameter("CSASystemRegistrationNumber", device.SystemRegistrationNumber, NHibernateUtil.String),
                                         s.GetParameter("CSASoftwareVersion", device.SoftwareVersion, NHibernateUtil.String),
                                         s.GetParameter("CSAMTReferenceProduct", device.MTReferenceProduct, NHibernateUtil.String),
                                         s.GetParameter("CSAReferenceProductDescription", device.ReferenceProductDescription, NHibernateUtil.String),
                                         s.GetParameter("CSAManufacturerName", device.Manufacturer != null ? device.Manufacturer.Name : null, NHibernateUtil.String),
                                         s.GetParameter("CSAiObjectNote1", device.iObjectNote1, NHibernateUtil.String),
                                         s.GetParameter("CSAiObjectNote2", device.iObjectNote2, NHibernateUtil.String),
                                         s.GetParameter("CSAiObjectNote3", device.iObjectNote3, NHibernateUtil.String),
                                         s.GetParameter("CSAiBaseNote1", device.iBaseNote1, NHibernateUtil.String),
                                         s.GetParameter("CSAiBaseNote2", device.iBaseNote2, NHibernateUtil.String),
                                         s.GetParameter("CSAiBaseNote3", device.iBaseNote3, NHibernateUtil.String),
                                         s.GetParameter("CSAConfigurationNotes", device.ConfigurationNotes, NHibernateUtil.String),
                                         s.GetParameter("CSAServiceHierarchyID", servicehierarchysapid, NHibernateUtil.String),
                                         s.GetParameter("CSAProposedSerialNumber", device.ProposedSerialNumber, NHibernateUtil.String),
                                         s.GetParameter("CSAStickerId", device.StickerId, NHibernateUtil.String)
                                     };

                // The procedure's single boolean result is returned as it comes back.
                return s.ExecuteScalar<bool>("CompareCSADeviceToDSMDevice", parameters, true);

            }

        }

        public IDevice GetDeviceBySAPObjectId(string sapId)
        {
            using (var s = _dac.Open())
            {
                // Null or empty ids return null without running a query, although the connection
                // has already been opened.
                if (string.IsNullOrEmpty(sapId))
                {
                    return null;
                }
                return s.Query<Device>().Where(d => d.SapiObjectId == sapId).FirstOrDefault();
            }
        }

        public IList<IDevice> GetProposedDevicesByCustomerLocationNumber(string customerLocationNumber)
        {
            using (var s = _dac.Open())
            {
                // Matches the proposed customer's location number, not the current customer's.
                IList<Device> results = s.Query<Device>().Where(d => d.ProposedCustomer.LocationNumber == customerLocationNumber).ToList();
                return results.ToList<Device, IDevice>();
            }
        }

        public IList<IDevice> GetChangedDevices()
        {
            using (var s = _dac.Open())
            {
                // A device counts as changed when it has never received a server id or its
                // DataHasChanged flag is set, and only devices with a customer are included.
                // GetChangedDevicesExist uses the same condition.
                IList<Device> results = s.Query<Device>().Where(d => (d.ServerId == null || d.DataHasChanged) && d.Customer != null).ToList();
                return results.ToList<Device, IDevice>();
            }
        }


        /// <summary>
        /// Runs the GetFastDeviceList procedure and returns its rows as a DataTable rather than as
        /// entities.
        /// </summary>
        public DataTable GetFastDeviceList(IEnumerable<ITerritory> territories)
        {

            using (var s = _dac.Open())
            {
                var parameters = new List<IParameter>();
                if (territories != null && territories.Any())
                {
                    // Territory ids are joined with pipes, with a pipe at each end, and formatted
                    // with the invariant culture; for example, ids 3 and 17 become "|3|17|". With
                    // null or no territories, no parameter is passed at all.
                    parameters.Add(s.GetParameter("ServiceTerritoryList", "|" + territories.Select(x => x.Id.ToString(CultureInfo.InvariantCulture)).Aggregate((l, r) => l + "|" + r) + "|"));
                }
                return s.Execute("GetFastDeviceList", parameters, true);
            }
        }

        public void UpdateDeviceChangedFlag(IDevice device)
        {
            using (var s = _dac.Open())
            {
                // Clears the flag on the caller's object before saving, so the caller sees the
                // cleared flag even though this session ends right after.
                device.DataHasChanged = false;
                s.Save(device);
            }
        }

        public void DeleteDevice(IDevice device)
        {
            using (var s = _dac.Open())
            {
                // Re-reads the device by id in this session so the deletions run on an entity
                // loaded here rather than on the caller's instance.
                DeleteDevice(s, s.Read<Device>(device.EntityId.Id));
            }
        }

        public void DeleteDeviceByServerId(long serverId)
        {
            using (var s = _dac.Open())
            {
                // Only devices that have a server id can match. When none matches, nothing is
                // deleted and no error is raised.
                var device = s.Query<Device>().FirstOrDefault(x => x.ServerId.HasValue && x.ServerId.Value == serverId);
                if (device != null) DeleteDevice(s, device);
            }
        }

        /// <summary>
        /// Removes each dependent record type through its own service, and deletes the device last,
        /// so no listed record still points at it when the device row goes.
        /// </summary>
        private void DeleteDevice(IDataAccess session, IDevice device)
        {
            // delete ServiceDocumentQueue items
            session.Query<ServiceDocumentQueue>()
                   .Where(d => d.PrimaryDevice.Id == device.Id)
                   .ForEach(x => _sdqs.DeleteServiceDocumentQueue(new Identifier<IServiceDocumentQueue>(x.Id)));
            // delete specification
            session.Query<Specification>()
                   .Where(d => d.Device.Id == device.Id)
                   .ForEach(x => _ss.DeleteSpecification(x));
            // delete service events
            session.Query<ServiceEvent>()
                   .Where(d => d.Device.Id == device.Id)
                   .ForEach(x => _ses.DeleteServiceEvent(x));
            // delete device weigh configurations
            session.Query<DeviceWeighingConfiguration>()
                   .Where(d => d.Device.Id == device.Id)
                   .ForEach(x => _dwcs.DeleteDeviceWeighingConfiguration(x));
            // delete device barcode configurations
            session.Query<DeviceBarcodeConfiguration>()
                   .Where(d => d.Device.Id == device.Id)
                   .ForEach(x => _dbcs.DeleteDeviceBarcodeConfiguration(x));
            // delete device dimensioning configurations
            session.Query<DeviceDimensioningConfiguration>()
                   .Where(d => d.Device.Id == device.Id)
                   .ForEach(x => _ddcs.DeleteDeviceDimensioningConfiguration(x));
            // delete device environmental factors
            session.Query<DeviceEnvironmentalFactor>()
                   .Where(def => def.Device.Id == device.Id)
                   .ForEach(x => _envfs.DeleteDeviceEnvironmentalFactor(x));
            // delete device automatic weighing configurations
            session.Query<DeviceAutomaticWeighingConfiguration>()
                   .Where(d => d.Device.Id == device.Id)
                   .ForEach(x => _dawcs.DeleteDeviceAutomaticWeighingConfiguration(x));
            // delete device
            session.Delete(device);
        }

        /// <summary>
        /// Same condition as GetChangedDevices, tested with Any instead of loading the devices.
        /// </summary>
        public bool GetChangedDevicesExist()
        {
            using (var s = _dac.Open())
            {
                return s.Query<Device>().Any(d => (d.DataHasChanged || d.ServerId == null) && d.Customer != null);
            }
        }

        public void BulkLoadDevicesFromFile(string path)
        {
            using (var s = _dac.Open())
            {
                // Builds the bulk load script for the Device table from the given file path and
                // executes it without parameters.
                s.Execute(Utility.GetBulkLoadScript("Device", path), null, false);
            }
        }

        public IList<IDevice> GetDevicesByIds(IList<long> deviceIds)
        {
            using (var s = _dac.Open())
            {
                // Loads the devices whose primary key is in the given list; ids with no device are
                // left out of the result.
                return s.Session.QueryOver<Device>()
                         .WhereRestrictionOn(x => x.Id)
                         .IsIn(deviceIds.ToArray()).List<IDevice>();
            }
        }

        /// <summary>
        /// Pairs each server id with its customer's location number; a device without a customer
        /// is paired with a null location number.
        /// </summary>
        public IList<Tuple<long, string>> GetCustomerLocationNumbersForDevices(IList<long> deviceServerIds)
        {
            using (var s = _dac.Open())
            {
                // Every device returned matched the IN list, so its ServerId has a value when
                // .Value is read. Server ids with no device produce no tuple.
                return s.Session.QueryOver<Device>()
                        .WhereRestrictionOn(x => x.ServerId)
                        .IsIn(deviceServerIds.ToArray()).List().Select(d => new Tuple<long, string>(d.ServerId.Value, d.Customer != null ? d.Customer.LocationNumber : null)).ToList();
            }
        }
    }
}

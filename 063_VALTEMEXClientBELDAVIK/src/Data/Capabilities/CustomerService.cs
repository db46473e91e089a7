/*
 * Reads and writes customer records and their territory links, opening a fresh session from the
 * data-access component for each call and disposing it before returning. Customers can be looked
 * up by identifier, location number, server id, name or device serial number. AddUpdateCustomer
 * first matches an existing record by server id and then by location number before saving. The
 * changed-customer queries select records that are flagged as changed or have no server id, and
 * UpdateChangedFlag clears that flag. Bulk loading, paged listing and wholesale removal run named
 * database scripts, and bulk loading also records a tracking entry for each territory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Common;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class CustomerService : ICustomerService
    {
        /// <summary>
        /// Source of sessions; every method opens its own, so no session or loaded entity is shared
        /// between calls.
        /// </summary>
        private readonly IDataAccessComponent _dac;
        /// <summary>
        /// Used only by BulkLoadCustomersFromFile, to record one tracking entry per territory.
        /// </summary>
        private readonly IDataUpdateTrackingService _dataUpdateTrackingService;

        public CustomerService(IDataAccessComponent dac, IDataUpdateTrackingService dataUpdateTrackingService)
        {
            _dac = dac;
            _dataUpdateTrackingService = dataUpdateTrackingService;
        }

        public ICustomer GetCustomer(Identifier<ICustomer> customerId)
        {
            using (var session = _dac.Open())
            {
                return session.Read<Customer>(customerId.Id);
            }
        }

        /// <summary>
        /// Returns null when no customer has the number; if several do, the query has no ordering,
        /// so which one comes back is not fixed.
        /// </summary>
        public ICustomer GetCustomerByLocationNumber(string locationNumber)
        {
            using (var session = _dac.Open())
            {
                return (from x in session.Query<Customer>()
                        where x.LocationNumber == locationNumber
                        select x).FirstOrDefault();
            }
        }

        /// <summary>
        /// Uses the same filter as GetCustomerByLocationNumber but only tests for existence, so no
        /// entity is loaded.
        /// </summary>
        public bool GetCustomerExistsByLocationNumber(string locationNumber)
        {
            using (var session = _dac.Open())
            {
                return (from x in session.Query<Customer>()
                        where x.LocationNumber == locationNumber
                        select x).Any();
            }
        }

        public ICustomer GetCustomerByServerId(long serverId)
        {
            using (var session = _dac.Open())
            {
                return (from x in session.Query<Customer>()
                        where x.ServerId == serverId
                        select x).FirstOrDefault();
            }
        }

        public IList<ICustomer> GetCustomersByName(string name, bool partialMatch)
        {
            using (var session = _dac.Open())
            {
                var customersQuery = (from x in session.Query<Customer>() select x);

                // A partial match keeps names containing the text anywhere, so "ann" matches
                // "Joanne"; otherwise the name must be equal in full.
                customersQuery = partialMatch ? customersQuery.Where(x => x.Name.Contains(name))
                                              : customersQuery.Where(x => x.Name == name);

                // The concrete results are loaded first and then cast to the interface type.
                return customersQuery.ToList().Cast<ICustomer>().ToList();
            }
        }

        public ICustomer AddUpdateCustomer(ICustomer customer)
        {
            using (var session = _dac.Open())
            {
                // Server id wins over location number: a record whose non-null server id equals
                // the incoming one is used first, and only when none exists is a record with the
                // same location number tried.
                var matchingCustomer = (from m in session.Query<Customer>()
                                        where m.ServerId == customer.ServerId && m.ServerId != null
                                        select m).FirstOrDefault()
                    ?? (from m in session.Query<Customer>()
                        where m.LocationNumber == customer.LocationNumber
                        select m).FirstOrDefault();

                if (matchingCustomer != null)
                    customer.EntityId.Id = matchingCustomer.EntityId.Id;

                // The cast requires the argument to be a concrete Customer; any other ICustomer
                // throws InvalidCastException. The identifier returned by Save is written back, so
                // the caller's object holds it afterwards.
                customer.EntityId.Id = ((Customer)customer).Save(session);

                return customer;
            }
        }

        public IList<ICustomer> GetChangedCustomers()
        {
            using (var session = _dac.Open())
            {
                // The filter matches ChangedCustomersExist; the two must stay in step or the
                // existence check and this list will disagree.
                return (from c in session.Query<Customer>()
                        where c.DataHasChanged || c.ServerId == null
                        select c).ToList().Cast<ICustomer>().ToList();
            }
        }

        public void UpdateChangedFlag(string locationNumber)
        {
            using (var session = _dac.Open())
            {
                var customer = (from m in session.Query<Customer>()
                                where m.LocationNumber == locationNumber
                                select m).FirstOrDefault();

                // A location number with no customer is ignored silently rather than reported.
                if (customer == null)
                    return;

                // Only the first match is cleared; other customers sharing the location number
                // keep their flag.
                customer.DataHasChanged = false;
                session.Save(customer);
            }
        }

        public void AddTerritoryToCustomer(IList<Tuple<long, string, string>> territoryData)
        {
            using (var session = _dac.Open())
            {
                // Each tuple is sent as a separate script call in one session; an empty list runs
                // nothing.
                foreach (var data in territoryData)
                {
                    // Tuple items map in order to customer server id, territory name and service
                    // provider name.
                    var scriptParams = new List<IParameter>
                    {
                        session.GetParameter("CustomerServerID", data.Item1),
                        session.GetParameter("TerritoryName", data.Item2),
                        session.GetParameter("ServiceProviderName", data.Item3)
                    };

                    session.ExecuteNonQueryable("AddUpdateCustomerTerritory", scriptParams, true);
                }
            }
        }

        public void AddTerritoryToCustomer(string customerLocationNumber, ITerritory territory)
        {
            ICustomer customer = null;

            // This lookup session is closed before the overload below opens its own, so the two
            // steps use separate sessions.
            using (var session = _dac.Open())
            {
                customer = (from c in session.Query<Customer>()
                            where c.LocationNumber == customerLocationNumber
                            select c).FirstOrDefault();
            }

            // An unknown location number leaves territories unchanged without error.
            if (customer != null)
                AddTerritoryToCustomer(customer, territory);
        }

        public void AddTerritoryToCustomer(ICustomer customer, ITerritory territory)
        {
            using (var session = _dac.Open())
            {
                // The pair is matched on both customer and territory ids, so a link that already
                // exists is not saved a second time.
                var exists = (from ct in session.Query<CustomerTerritory>()
                              where ct.Customer.Id == customer.Id && ct.Territory.Id == territory.Id
                              select ct).FirstOrDefault();

                if (exists != null)
                    return;

                var entity = new CustomerTerritory { Customer = customer, Territory = territory };
                session.Save(entity);
            }
        }

        public IList<ICustomer> GetAllCustomers()
        {
            using (var session = _dac.Open())
            {
                return (from c in session.Query<Customer>() select c).ToList().Cast<ICustomer>().ToList();
            }
        }

        public DataTable GetFastCustomerList()
        {
            using (var session = _dac.Open())
            {
                // With no parameters the script receives no Skip or Count; the overload below
                // passes both for paging.
                return session.Execute("GetFastCustomerList", null, true);
            }
        }

        public DataTable GetFastCustomerList(int skip, int count)
        {
            using (var session = _dac.Open())
            {
                var scriptParams = new List<IParameter>
                {
                    session.GetParameter("Skip", skip),
                    session.GetParameter("Count", count)
                };

                return session.Execute("GetFastCustomerList", scriptParams, true);
            }
        }

        public IList<ICustomer> GetCustomersAssociatedWithDevice(string deviceSerialNumber)
        {
            using (var session = _dac.Open())
            {
                // An inner join yields one row per matching device, so a customer with several
                // devices carrying that serial number appears once for each, and customers with no
                // device are never returned.
                return session.Query<Customer>()
                    .Join(session.Query<Device>(), c => c.Id, d => d.Customer.Id, (c, d) => new {c, d})
                    .Where(x => x.d.SerialNumber.Equals(deviceSerialNumber))
                    .Select(x => x.c)
                    .ToList()
                    .Cast<ICustomer>()
                    .ToList();
            }
        }

        public void DeleteCustomer(Identifier<ICustomer> id)
        {
            using (var session = _dac.Open())
            {
                session.Delete(session.Read<Customer>(id.Id));
            }
        }

        public void DeleteCustomerByServerId(long serverId)
        {
            using (var session = _dac.Open())
            {
                // Customers without a server id are excluded, so they cannot be deleted through
                // this method.
                var customer = (from x in session.Query<Customer>()
                                where x.ServerId.HasValue && x.ServerId.Value == serverId
                                select x).FirstOrDefault();

                if (customer == null)
                    return;

                (from d in session.Query<CustomerTerritory>()
                 where d.Customer.Id == customer.Id
                 select d).ForEach(x => session.Delete(x));

                (from d in session.Query<ProposedCustomerChange>()
                 where d.CustomerId == customer.Id
                 select d).ForEach(x => session.Delete(x));

                session.Delete(customer);
            }
        }

        public bool ChangedCustomersExist()
        {
            using (var session = _dac.Open())
            {
                return (from c in session.Query<Customer>()
                        where c.DataHasChanged || c.ServerId == null
                        select c).Any();
            }
        }

        public void BulkLoadCustomersFromFile(string path, int sequenceNumber, IList<ITerritory> territories)
        {
            using (var session = _dac.Open())
            {
                // The whole file is loaded by one generated script; the territory list only drives
                // the tracking entries below.
                session.Execute(Utility.GetBulkLoadScript("Customer", path), null, false);
                // Every territory gets an entry with the same sequence number; an empty list loads
                // the file but records nothing.
                foreach (var territory in territories)
                {
                    _dataUpdateTrackingService.SaveDataUpdateTracking(new DataUpdateTracking()
                    {
                        BulkLoaded = true,
                        DataType = "Customer",
                        Disabled = false,
                        SequenceNumber = sequenceNumber,
                        ServiceProviderId = territory.ServiceProvider,
                        Territory = territory
                    });
                }
            }
        }

        public void RemoveCustomersWithAllRelatedData()
        {
            using (var session = _dac.Open())
            {
                // Runs the stored procedure through the underlying session directly, bypassing the
                // wrapper's script helpers.
                session.Session.CreateSQLQuery("EXEC RemoveCustomersWithAllRelatedData ").ExecuteUpdate();
            }
        }
    }
}

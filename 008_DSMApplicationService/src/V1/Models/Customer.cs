/*
 * Carries a customer record across the service boundary as a data contract, copying it from and
 * back to the business layer's customer entity through proxies from Proxy.Current.Factory. Most
 * readers and writers open a session first and close it in a finally block, so it closes even when
 * a call throws. UpdateChangedFlag and AddServiceTerritory instead run in a transaction that
 * commits on success and is rolled back and rethrown on any exception. The entity constructor also
 * asks for any pending proposed change and, when requested, the customer's service territories as
 * provider and territory pairs, which AddUpdate later uses to link territories.
 */
using System.Collections.Generic;
using System;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using PRIRONOR.ValueMap.Core;
using PRIRONOR.ValueMap;
using DSMUtilities;
#pragma warning disable 1591
namespace DSMApplication.Service.V1.Models
{

    /// <summary>
    /// Only members marked DataMember take part in DataContract serialization.
    /// </summary>
    [DataContract]
    public class Customer
    {
        [DataMember]
        public string CustomerId { get; set; }

        [DataMember]
        public List<ServiceTerritoryData> ServiceTerritories { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Name2 { get; set; }

        [DataMember]
        public string Name3 { get; set; }

        [DataMember]
        public string Name4 { get; set; }

        [DataMember]
        public string Address1 { get; set; }

        [DataMember]
        public string Address2 { get; set; }

        [DataMember]
        public string Address3 { get; set; }

        [DataMember]
        public string Address4 { get; set; }

        [DataMember]
        public string Address5 { get; set; }

        [DataMember]
        public string City { get; set; }

        [DataMember]
        public string StateProvince { get; set; }

        [DataMember]
        public string PostalCode { get; set; }

        [DataMember]
        public string Country { get; set; }

        [DataMember]
        public string Phone { get; set; }

        [DataMember]
        public string Contact { get; set; }

        [DataMember]
        public bool DataHasChanged { get; set; }

        [DataMember]
        public bool DataIsNew { get; set; }

        [DataMember]
        public bool ChangesExist { get; set; }

        [DataMember]
        public ProposedCustomerChange ProposedChange { get; set; }

        [DataMember]
        public string Email { get; set; }

        /// <summary>
        /// Builds the rows of GetFastAllCustomers. CustomerId starts as an empty string, while
        /// every other string stays null.
        /// </summary>
        public Customer()
        {
            this.Address2 = null;
            CustomerId = "";
        }

        /// <summary>
        /// When customer is null, the constructor returns at once with every field at its default.
        /// Unlike the parameterless constructor, this leaves CustomerId null rather than empty.
        /// Each call makes at least one proxy call, and two when getTerritoryInfo is true, so
        /// building a list costs one or two extra round trips per customer.
        /// </summary>
        internal Customer (ICustomer customer, bool getTerritoryInfo)
        {
            this.Address2 = null;
            if (customer == null) return;
            CustomerId = customer.CustomerLocationNumber;
            Name = customer.Name;
            Name2 = customer.Name2;
            Name3 = customer.Name3;
            Name4 = customer.Name4;
            Address1 = customer.Address1;
            Address2 = customer.Address2;
            Address3 = customer.Address3;
            Address4 = customer.Address4;
            Address5 = customer.Address5;
            City = customer.City;
            StateProvince = customer.StateProvince;
            PostalCode = customer.PostalCode;
            Country = customer.Country;
            Phone = customer.Phone;
            Contact = customer.Contact;
            Email = customer.Email;
             // The proposed change is looked up by the entity's EntityId, not by the location
             // number copied into CustomerId. ChangesExist is true exactly when a change came
             // back, and only then is ProposedChange filled.
             var proposedChange = Proxy.Current.Factory.CreateProxy<IProposedCustomerChangeProcess>().Call( x => x.GetProposedCustomerChangeByCustomer(customer.EntityId));
                ChangesExist = proposedChange != null;
                if (ChangesExist) {
                    ProposedChange = new ProposedCustomerChange(proposedChange);
                }
            // When getTerritoryInfo is false, ServiceTerritories stays null. GetChangedCustomers
            // and GetAllCustomers pass false.
            if (getTerritoryInfo)
            {
                ServiceTerritories = GetServiceTerritories(CustomerId);
            }
        }

        /// <summary>
        /// Returns null when no customer has this location number. The constructor's
        /// proposed-change and territory lookups run while the session opened here is still open.
        /// </summary>
        internal static Customer GetCustomerById(string customerId)
        {
            Customer retVal;
            var process = Proxy.Current.Factory.CreateProxy<IExtendedSessionProcess>();
            try
            {
                process.Call(x => x.OpenSession());
                var customer = Proxy.Current.Factory.CreateProxy<ICustomerProcess>().Call(x => x.GetCustomerByLocationNumber(customerId));
                retVal = (customer == null) ? null: new Customer(customer, true);
            }
            finally
            {
                process.Call(x => x.CloseSession());
            }
            return retVal;
        }
        /// <summary>
        /// partialMatch is passed through unchanged to the customer process. Each result is built
        /// with territory info.
        /// </summary>
        internal static List<Customer> GetCustomersByName(String name, bool partialMatch)
        {
            List<Customer> retVal;
            var process = Proxy.Current.Factory.CreateProxy<IExtendedSessionProcess>();
            try
            {
                process.Call(x => x.OpenSession());
                retVal =
                    Proxy.Current.Factory.CreateProxy<ICustomerProcess>().Call(x => x.GetCustomersByName(name, partialMatch)).Select(c => new Customer(c, true)).ToList();
            }
            finally
            {
                process.Call(x => x.CloseSession());
            }
            return retVal;
        }
        /// <summary>
        /// Opens and closes no session itself, unlike the other readers here. Each customer is
        /// still built with territory info.
        /// </summary>
        internal static List<Customer> GetCustomersAssociatedWithDevice(String serialNumber)
        {
            return Proxy.Current.Factory.CreateProxy<ICustomerProcess>().Call(x => x.GetCustomersAssociatedWithDevice(serialNumber)).Select(c => new Customer(c, true)).ToList();
        }

        /// <summary>
        /// Creates the customer when GetCustomerByLocationNumber finds none, otherwise updates it.
        /// Only Name, Address1, Address2, City, StateProvince, PostalCode, Country and Email are
        /// written back, so Name2 to Name4, Address3 to Address5, Phone and Contact on this object
        /// have no effect here. Territories are only ever added: a territory already linked but
        /// missing from ServiceTerritories stays linked.
        /// </summary>
        public void AddUpdate()
        {
            var process = Proxy.Current.Factory.CreateProxy<IExtendedSessionProcess>();
            try
            {
                process.Call(x => x.OpenSession());
                var customerProcess = Proxy.Current.Factory.CreateProxy<ICustomerProcess>();
                var territoryProcess = Proxy.Current.Factory.CreateProxy<ITerritoryProcess>();
                var cust = customerProcess.Call(x => x.GetCustomerByLocationNumber(this.CustomerId)) ?? customerProcess.Call(x => x.InitializeCustomer());
                cust.CustomerLocationNumber = this.CustomerId;
                cust.Name = this.Name;
                cust.Address1 = this.Address1;
                cust.Address2 = this.Address2;
                cust.City = this.City;
                cust.StateProvince = this.StateProvince;
                cust.PostalCode = this.PostalCode;
                cust.Country = this.Country;
                cust.Email = this.Email;
                // The existing links are read before AddUpdateCustomer saves the customer. Each
                // incoming pair is checked against this list.
                var territoryList = territoryProcess.Call(x => x.GetTerritoriesByCustomerLocationNumber(this.CustomerId));
                customerProcess.Call(x => x.AddUpdateCustomer(cust));
                // A customer built without territory info has a null list, which links nothing.
                foreach (var st in this.ServiceTerritories ?? new List<ServiceTerritoryData>())
                {
                    // A pair counts as linked only when both provider and territory match. For
                    // example, with (P1, T1) already linked, an incoming (P1, T2) is still looked
                    // up and linked.
                    if (!territoryList.Any(x => x.ServiceProvider == st.ServiceProviderId && x.ServiceTerritory == st.ServiceTerritory))
                    {
                        // The territory is looked up and created when missing, as AddServiceTerritory
                        // and AddToTerritoryTable do.
                        var territory = territoryProcess.Call(x => x.GetTerritoryByNameAndProviderId(st.ServiceTerritory, st.ServiceProviderId));
                        if (territory == null)
                        {
                            territory = territoryProcess.Call(x => x.InitializeTerritory());
                            territory.ServiceProvider = st.ServiceProviderId;
                            territory.ServiceTerritory = st.ServiceTerritory;
                            territoryProcess.Call(x => x.SaveTerritory(territory));
                        }
                        customerProcess.Call(x => x.AddTerritoryToCustomer(this.CustomerId, territory));
                    }
                }
            }
            finally
            {
                process.Call(x => x.CloseSession());
            }
        }

        public static List<Customer> GetChangedCustomers()
        {
            List<Customer> retVal;
            var process = Proxy.Current.Factory.CreateProxy<IExtendedSessionProcess>();
            try
            {
                process.Call(x => x.OpenSession());
                retVal = Proxy.Current.Factory.CreateProxy<ICustomerProcess>().Call(x => x.GetChangedCustomers()).Select(c => new Customer(c, false)).ToList();
            }
            finally
            {
                process.Call(x => x.CloseSession());
            }
            return retVal;
        }

        public static List<Customer> GetAllCustomers()
        {
            List<Customer> retVal;
            var process = Proxy.Current.Factory.CreateProxy<IExtendedSessionProcess>();
            try
            {
                process.Call(x => x.OpenSession());
                retVal = Proxy.Current.Factory.CreateProxy<ICustomerProcess>().Call(x => x.GetAllCustomers()).Select(c => new Customer(c, false)).ToList();
            }
            finally
            {
                process.Call(x => x.CloseSession());
            }
            return retVal;
        }

        /// <summary>
        /// Turns DBNull.Value into null, so that the (String) casts below yield null instead of
        /// throwing InvalidCastException on a database null.
        /// </summary>
        private static Object GetNullDataObject(Object data)
        {
            return (data == DBNull.Value) ? null : data;
        }

        /// <summary>
        /// Reads every customer from one table in a single call, skipping the per-customer
        /// proposed-change and territory lookups done by the entity constructor. Columns are read
        /// by name, so a renamed column makes the indexer throw. Name4, Address3 to Address5,
        /// Phone, Contact, Email, ProposedChange and ServiceTerritories stay null. ChangesExist is
        /// true whenever the row's ProposedCustomerChangeID is not a database null.
        /// </summary>
        public static List<Customer> GetFastAllCustomers()
        {
            List<Customer> retVal;
            var process = Proxy.Current.Factory.CreateProxy<IExtendedSessionProcess>();
            try
            {
                
                process.Call(x => x.OpenSession());
                retVal = Proxy.Current.Factory.CreateProxy<ICustomerProcess>().Call(x => x.GetFastCustomerList()).Rows.Cast<DataRow>().Select(dr => new Customer()
                {
                    CustomerId = (String)GetNullDataObject(dr["CustomerID"]),
                    Name = (String)GetNullDataObject(dr["CustomerName"]),
                    Name2 = (String)GetNullDataObject(dr["CustomerName2"]),
                    Name3 = (String)GetNullDataObject(dr["CustomerName3"]),
                    Address1 = (String)GetNullDataObject(dr["StreetAddress1"]),
                    Address2 = (String)GetNullDataObject(dr["StreetAddress2"]),
                    City = (String)GetNullDataObject(dr["City"]),
                    StateProvince = (String)GetNullDataObject(dr["StateProvince"]),
                    Country = (String)GetNullDataObject(dr["Country"]),
                    PostalCode = (String)GetNullDataObject(dr["PostalCode"]),
                    ChangesExist = GetNullDataObject(dr["ProposedCustomerChangeID"]) != null
                }).ToList();
            }
            finally
            {
                process.Call(x => x.CloseSession());
            }
            return retVal;
        }

        /// <summary>
        /// If BeginTransaction, the update or Commit throws, Rollback is called and the original
        /// exception is rethrown with "throw;", which keeps its stack trace.
        /// </summary>
        public static void UpdateChangedFlag(string customerId)
        {
            var process = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            try
            {
                process.Call(x => x.BeginTransaction());
                Proxy.Current.Factory.CreateProxy<ICustomerProcess>().Call(x => x.UpdateCustomerChangedFlag(customerId));
                process.Call(x => x.Commit());
            }
            catch
            {
                process.Call(x => x.Rollback());
                throw;
            }
        }

        /// <summary>
        /// Returns null rather than an empty list when the lookup gives null or no rows. AddUpdate
        /// therefore has to guard against a null ServiceTerritories.
        /// </summary>
        private static List<ServiceTerritoryData> GetServiceTerritories(string customerId)
        {
            List<ServiceTerritoryData> retVal = null;
            var territories = Proxy.Current.Factory.CreateProxy<ITerritoryProcess>().Call(x => x.GetTerritoriesByCustomerLocationNumber(customerId));
            if (territories != null && territories.Count > 0)
                retVal = territories.Select(t => new ServiceTerritoryData { ServiceProviderId = t.ServiceProvider, ServiceTerritory = t.ServiceTerritory }).ToList();
            return retVal;
        }

        /// <summary>
        /// A provider and territory pair. It serves as both the input for linking territories and
        /// the output of GetServiceTerritories.
        /// </summary>
        public class ServiceTerritoryData
        {
            public string ServiceTerritory;
            public string ServiceProviderId;
        }

        /// <summary>
        /// Finds the territory by name and provider, creates and saves it if missing, then links it
        /// to the customer, all in one transaction. A failure at any step rolls back the territory
        /// creation too. It does not check for an existing link before calling
        /// AddTerritoryToCustomer.
        /// </summary>
        internal static void AddServiceTerritory(string customerId, ServiceTerritoryData serviceTerritoryPair)
        {
            var process = Proxy.Current.Factory.CreateProxy<ITransactionProcess>();
            try
            {
                process.Call(x => x.BeginTransaction());
                var territoryProcess = Proxy.Current.Factory.CreateProxy<ITerritoryProcess>();
                var customerprocess = Proxy.Current.Factory.CreateProxy<ICustomerProcess>();
                var territory = territoryProcess.Call(x => x.GetTerritoryByNameAndProviderId(serviceTerritoryPair.ServiceTerritory, serviceTerritoryPair.ServiceProviderId));
                if (territory == null)
                {
                    territory = territoryProcess.Call(x => x.InitializeTerritory());
                    territory.ServiceProvider = serviceTerritoryPair.ServiceProviderId;
                    territory.ServiceTerritory = serviceTerritoryPair.ServiceTerritory;
                    territoryProcess.Call(x => x.SaveTerritory(territory));
                }
                customerprocess.Call(x => x.AddTerritoryToCustomer(customerId, territory));
                process.Call(x => x.Commit());

            }
            catch
            {
                process.Call(x => x.Rollback());
                throw;
            }
        }

        /// <summary>
        /// Only makes sure the territory exists, creating and saving it if missing, and links it to
        /// no customer. It runs inside a session, not a transaction, so nothing is rolled back when
        /// SaveTerritory throws.
        /// </summary>
        public static void AddToTerritoryTable(ServiceTerritoryData serviceTerritoryPair)
        {
            var process = Proxy.Current.Factory.CreateProxy<IExtendedSessionProcess>();
            try
            {
                process.Call(x => x.OpenSession());
                var territoryProcess = Proxy.Current.Factory.CreateProxy<ITerritoryProcess>();
                var territory = territoryProcess.Call(x => x.GetTerritoryByNameAndProviderId(serviceTerritoryPair.ServiceTerritory, serviceTerritoryPair.ServiceProviderId));
                if (territory == null)
                {
                    territory = territoryProcess.Call(x => x.InitializeTerritory());
                    territory.ServiceProvider = serviceTerritoryPair.ServiceProviderId;
                    territory.ServiceTerritory = serviceTerritoryPair.ServiceTerritory;
                    territoryProcess.Call(x => x.SaveTerritory(territory));
                }
            }
            finally
            {
                process.Call(x => x.CloseSession());
            }
        }
    }
    }

/*
 * Customer entity holding a location number, four name lines, five address lines, city, region,
 * postal code and country, plus contact, phone, email and service email details. It is marked
 * ISavable, and DataEntityBase supplies a Save method that hands the entity to a session.
 */
#region Using Statements
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;
#endregion

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class Customer : DataEntityBase<ICustomer>, ICustomer, ISavable
    {
        /// <summary>
        /// Nullable and kept apart from the inherited Id, so a customer can have an Id and still no
        /// ServerId.
        /// </summary>
        public virtual long? ServerId { get; set; }
        public virtual string LocationNumber { get; set; }
        public virtual string Name { get; set; }
        public virtual string Name2 { get; set; }
        public virtual string Name3 { get; set; }
        public virtual string Address1 { get; set; }
        public virtual string Address2 { get; set; }
        public virtual string City { get; set; }
        public virtual string StateProvince { get; set; }
        public virtual string PostalCode { get; set; }
        public virtual string Country { get; set; }
        public virtual string Contact { get; set; }
        public virtual string Phone { get; set; }
        public virtual string Email { get; set; }
        /// <summary>
        /// A plain flag: nothing in this class sets or clears it, so callers must keep it current.
        /// </summary>
        public virtual bool DataHasChanged { get; set; }
        public virtual string Address3 { get; set; }
        public virtual string Address4 { get; set; }
        public virtual string Address5 { get; set; }
        public virtual string Name4 { get; set; }
        public virtual string ServiceEmailAddress { get; set; }
        public virtual string AccountSiteId { get; set; }
    }
}

/*
 * Carries a proposed edit to a customer's details as a flat copy of name, address and contact
 * fields. It points to the customer by a numeric id rather than a reference, and carries flags
 * saying whether the data changed and whether a permanent change is requested. Like
 * CustomerTerritory, it implements ISavable. Every field is an independent auto-property, so no
 * field is checked against another.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ProposedCustomerChange : DataEntityBase<IProposedCustomerChange>, IProposedCustomerChange, ISavable
    {

        #region Properties Implementation

        /// <summary>
        /// A long id, not an ICustomer reference, so it is 0 until set and nothing here confirms
        /// that a customer with that id exists.
        /// </summary>
        public virtual long CustomerId
        {
            get;
            set;
        }


        public virtual String Name
        {
            get;
            set;
        }


        /// <summary>
        /// The name is spread over four strings (Name to Name4) and the address over five (Address
        /// to Address5). Name4 and Address3 to Address5 are declared after the flags, so the
        /// properties are not grouped in order.
        /// </summary>
        public virtual String Name2
        {
            get;
            set;
        }


        public virtual String Name3
        {
            get;
            set;
        }


        public virtual String Address
        {
            get;
            set;
        }


        public virtual String Address2
        {
            get;
            set;
        }


        public virtual String City
        {
            get;
            set;
        }


        public virtual String StateProvince
        {
            get;
            set;
        }


        public virtual String PostalCode
        {
            get;
            set;
        }


        public virtual String Country
        {
            get;
            set;
        }


        public virtual String Contact
        {
            get;
            set;
        }


        public virtual String Phone
        {
            get;
            set;
        }


        public virtual String Email
        {
            get;
            set;
        }


        /// <summary>
        /// Both flags are false after construction, and neither one changes when a field is
        /// assigned, so the code that edits the fields must set them.
        /// </summary>
        public virtual Boolean DataHasChanged
        {
            get;
            set;
        }


        public virtual Boolean RequestPermanentChange
        {
            get;
            set;
        }


        public virtual string Address3
        {
            get;
            set;
        }


        public virtual string Address4
        {
            get;
            set;
        }


        public virtual string Address5
        {
            get;
            set;
        }


        public virtual string Name4
        {
            get;
            set;
        }

        /// <summary>
        /// A separate string from Email above; nothing ties the two together.
        /// </summary>
        public virtual string ServiceEmailAddress { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ProposedCustomerChange() { }
        #endregion
    }
}

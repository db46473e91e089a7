/*
 * Customer location record whose name, address and contact fields are all stored through
 * DataChangeCheck. Any assignment that ValuesEqual judges different from the held value raises
 * DataHasChanged, and the flag stays set until ResetDataHasChanged is called. ServerId,
 * ProposedCustomerChangeId and AccountSiteId are plain auto-properties, so setting them never
 * raises the flag. Validate is the only rule check, and it demands a customer location number.
 */
using System;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class Customer : DataChangedEntityBase<ICustomer>, ICustomer
    {
        /// <summary>
        /// Starts from a valid result and downgrades it only when the location number is missing,
        /// adding one message keyed CustomerLocationNumberRequired with this entity attached. Every
        /// other field may be null or empty. Example: a null CustomerLocationNumber gives IsValid
        /// false and one message, while a single space passes because IsNullOrEmpty does not treat
        /// whitespace as empty.
        /// </summary>
        public override ValidationResult Validate()
        {
            ValidationResult result = new ValidationResult { IsValid = true };
            
            if (string.IsNullOrEmpty(this.CustomerLocationNumber))
            {
                result.IsValid = false;
                result.AddMessage(new ValidationMessage { Entity = this, Key = "CustomerLocationNumberRequired", Message = "Customer ID is required" });
            }
            return result;
        }

        /// <summary>
        /// Null is allowed. As an auto-property it bypasses change tracking, so assigning it leaves
        /// DataHasChanged as it was.
        /// </summary>
        public long? ServerId { get; set; }

        /// <summary>
        /// Backing field for the one value Validate requires. The setter routes through
        /// DataChangeCheck, so the first assignment that ValuesEqual finds different from null
        /// raises DataHasChanged, unless ResetDataHasChanged clears it afterwards.
        /// </summary>
        private string _customerLocationNumber;
        public string CustomerLocationNumber
        {
            get { return _customerLocationNumber; }
            set { DataChangeCheck(ref _customerLocationNumber, value); }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set { DataChangeCheck(ref _name, value); }
        }

        private String _name2;
        public String Name2
        {
            get { return _name2; }
            set { DataChangeCheck(ref _name2, value); }
        }

        private String _name3;
        public String Name3
        {
            get { return _name3; }
            set { DataChangeCheck(ref _name3, value); }
        }

        private string _address1;
        public string Address1
        {
            get { return _address1; }
            set { DataChangeCheck(ref _address1, value); }
        }

        private string _address2;
        public string Address2
        {
            get { return _address2; }
            set { DataChangeCheck(ref _address2, value); }
        }

        private string _city;
        public string City
        {
            get { return _city; }
            set { DataChangeCheck(ref _city, value); }
        }

        private string _stateProvince;
        public string StateProvince
        {
            get { return _stateProvince; }
            set { DataChangeCheck(ref _stateProvince, value); }
        }

        private string _postalCode;
        public string PostalCode
        {
            get { return _postalCode; }
            set { DataChangeCheck(ref _postalCode, value); }
        }

        private string _country;
        public string Country
        {
            get { return _country; }
            set { DataChangeCheck(ref _country, value); }
        }

        private string _contact;
        public string Contact
        {
            get { return _contact; }
            set { DataChangeCheck(ref _contact, value); }
        }

        private string _phone;
        public string Phone
        {
            get { return _phone; }
            set { DataChangeCheck(ref _phone, value); }
        }

        private string _email;
        public string Email
        {
            get { return _email; }
            set { DataChangeCheck(ref _email, value); }
        }

        private string _name4;
        public string Name4
        {
            get { return _name4; }
            set { DataChangeCheck(ref _name4, value); }
        }

        private string _address3;
        public string Address3
        {
            get { return _address3; }
            set { DataChangeCheck(ref _address3, value); }
        }

        private string _address4;
        public string Address4
        {
            get { return _address4; }
            set { DataChangeCheck(ref _address4, value); }
        }

        private string _address5;
        public string Address5
        {
            get { return _address5; }
            set { DataChangeCheck(ref _address5, value); }
        }

        private string _serviceEmailAddress;
        public string ServiceEmailAddress
        {
            get { return _serviceEmailAddress; }
            set { DataChangeCheck(ref _serviceEmailAddress, value); }
        }

        /// <summary>
        /// Like ServerId and AccountSiteId, this is stored without DataChangeCheck, so changing it
        /// does not mark the customer as changed.
        /// </summary>
        public long? ProposedCustomerChangeId { get; set; }

        public string AccountSiteId { get; set; }
    }
}

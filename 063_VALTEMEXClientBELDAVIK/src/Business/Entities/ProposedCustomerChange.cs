/*
 * Carries a proposed set of customer detail values keyed by CustomerId: up to four name lines, up
 * to five address lines, city, state or province, postal code, country, contact, phone, email,
 * service email address and a flag asking for the change to be permanent. Every setter passes its
 * backing field by ref to the inherited DataChangeCheck rather than assigning it directly, so
 * every write goes through the base class. The first thirteen properties carry Property attributes
 * with CanCompareData and CanSaveData set, and CustomerId also carries IsPrimaryKey. The last five
 * carry a bare Property attribute. Validate accepts every instance.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using System.Diagnostics.CodeAnalysis;


namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    [ExcludeFromCodeCoverage]
    public class ProposedCustomerChange : DataChangedEntityBase<IProposedCustomerChange>, IProposedCustomerChange
    {
        #region Implementation of Interface IValidate

        /// <summary>
        /// Validates the data in this entity
        /// </summary>
        /// <returns>A validation result that is always valid</returns>
        public override ValidationResult Validate()
        {
            return new ValidationResult(){IsValid=true};
        }

        #endregion

        #region Attributes

        /// <summary>
        /// Backing fields exist only so each setter can hand a field by ref to DataChangeCheck; an
        /// auto-property could not be passed by ref.
        /// </summary>
        private long _customerId;
        private string _name;
        private string _name2;
        private string _name3;
        private string _address;
        private string _address2;
        private string _city;
        private string _stateProvince;
        private string _postalCode;
        private string _country;
        private string _contact;
        private string _phone;
        private string _email;
        private bool _requestPermanentChange;
        private string _name4;
        private string _address3;
        private string _address4;
        private string _address5;
        private string _serviceEmailAddress;

        #endregion
        #region Properties

        /// <summary>
        /// The only property flagged IsPrimaryKey. As a long it defaults to 0 until it is set.
        /// </summary>
        [Property(CanCompareData = true, CanSaveData = true, IsPrimaryKey = true)]
        public long CustomerId
        {
            get
            {
                return _customerId;
            }
            set
            {
                // Passing the field by ref lets the inherited DataChangeCheck do the assignment
                // itself. Writing _customerId directly here would bypass it.
                DataChangeCheck(ref _customerId, value);
            }
        }

        /// <summary>
        /// Name through Name3 and Address and Address2 share one pattern: string fields that start
        /// as null and are written only through DataChangeCheck.
        /// </summary>
        [Property(CanCompareData = true, CanSaveData = true)]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                DataChangeCheck(ref _name, value);
            }
        }

        [Property(CanCompareData = true, CanSaveData = true)]
        public string Name2
        {
            get
            {
                return _name2;
            }
            set
            {
                DataChangeCheck(ref _name2, value);
            }
        }

        [Property(CanCompareData = true, CanSaveData = true)]
        public string Name3
        {
            get
            {
                return _name3;
            }
            set
            {
                DataChangeCheck(ref _name3, value);
            }
        }

        [Property(CanCompareData = true, CanSaveData = true)]
        public string Address
        {
            get
            {
                return _address;
            }
            set
            {
                DataChangeCheck(ref _address, value);
            }
        }

        [Property(CanCompareData = true, CanSaveData = true)]
        public string Address2
        {
            get
            {
                return _address2;
            }
            set
            {
                DataChangeCheck(ref _address2, value);
            }
        }

        [Property(CanCompareData = true, CanSaveData = true)]
        public string City
        {
            get
            {
                return _city;
            }
            set
            {
                DataChangeCheck(ref _city, value);
            }
        }

        /// <summary>
        /// City, StateProvince, PostalCode and Country are plain strings with no format or length
        /// check here. Validate does not inspect them.
        /// </summary>
        [Property(CanCompareData = true, CanSaveData = true)]
        public string StateProvince
        {
            get
            {
                return _stateProvince;
            }
            set
            {
                DataChangeCheck(ref _stateProvince, value);
            }
        }

        [Property(CanCompareData = true, CanSaveData = true)]
        public string PostalCode
        {
            get
            {
                return _postalCode;
            }
            set
            {
                DataChangeCheck(ref _postalCode, value);
            }
        }

        [Property(CanCompareData = true, CanSaveData = true)]
        public string Country
        {
            get
            {
                return _country;
            }
            set
            {
                DataChangeCheck(ref _country, value);
            }
        }

        [Property(CanCompareData = true, CanSaveData = true)]
        public string Contact
        {
            get
            {
                return _contact;
            }
            set
            {
                DataChangeCheck(ref _contact, value);
            }
        }

        /// <summary>
        /// Contact, Phone and Email follow the same compare-and-save flagged pattern as the address
        /// fields above.
        /// </summary>
        [Property(CanCompareData = true, CanSaveData = true)]
        public string Phone
        {
            get
            {
                return _phone;
            }
            set
            {
                DataChangeCheck(ref _phone, value);
            }
        }

        [Property(CanCompareData = true, CanSaveData = true)]
        public string Email
        {
            get
            {
                return _email;
            }
            set
            {
                DataChangeCheck(ref _email, value);
            }
        }
        /// <summary>
        /// The only bool among the flagged properties. It defaults to false until it is set.
        /// </summary>
        [Property(CanCompareData = true, CanSaveData = true)]
        public bool RequestPermanentChange
        {
            get
            {
                return _requestPermanentChange;
            }
            // Goes through DataChangeCheck like the string setters, so the base class gets a bool
            // as well as strings and a long.
            set
            {
                DataChangeCheck(ref _requestPermanentChange, value);
            }
        }

        /// <summary>
        /// From here on the Property attribute sets neither CanCompareData nor CanSaveData. Any
        /// change to these flags must be made per property.
        /// </summary>
        [Property]
        public string Name4
        {
            get
            {
                return _name4;
            }
            set
            {
                // Still routed through DataChangeCheck even though the attribute carries no flags.
                DataChangeCheck(ref _name4, value);
            }
        }

        [Property]
        public string Address3
        {
            get
            {
                return _address3;
            }
            set
            {
                DataChangeCheck(ref _address3, value);
            }
        }

        [Property]
        public string Address4
        {
            get
            {
                return _address4;
            }
            set
            {
                DataChangeCheck(ref _address4, value);
            }
        }

        [Property]
        public string Address5
        {
            get
            {
                return _address5;
            }
            set
            {
                DataChangeCheck(ref _address5, value);
            }
        }

        /// <summary>
        /// Last of the five properties that carry a bare Property attribute.
        /// </summary>
        [Property]
        public string ServiceEmailAddress
        {
            get
            {
                return _serviceEmailAddress;
            }
            set
            {
                DataChangeCheck(ref _serviceEmailAddress, value);
            }
        }

        #endregion
    }

}

using System;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Validate only requires a non-empty Name; every other field may be left unset.
    /// </summary>
    public class Manufacturer : EntityBase<IManufacturer>, VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IManufacturer, IValidate
    {

        #region EntityBase Members
        /// <summary>
        /// Validates this instance.
        /// </summary>
        public override ValidationResult Validate()
        {
            //Check the values of the object
            ValidationResult validationResult = new ValidationResult();
            validationResult.IsValid = true;
            // Null and empty both fail; a Name of only spaces passes.
            if (String.IsNullOrEmpty(Name))
            {
                validationResult.IsValid = false;
                // Key identifies this rule for callers; changing it breaks any lookup keyed on
                // this string.
                validationResult.AddMessage(new ValidationMessage
                {
                    Entity = this,
                    Key = "ManufacturerNameRequired",
                    Message = "Manufacturer Name is required"
                });
            }

            return validationResult;
        }
        #endregion EntityBase Members

        #region IManufacturer Members

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get;
            set;
        }

        public string DisplayedName
        {
            get
            {
                // Only Rejected gets the " (R)" suffix; every other status shows Name unchanged. A
                // null Name with Rejected gives " (R)".
                if (Status == VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.Status.Rejected)
                {
                    return Name + " (R)";
                }
                else
                {
                    return Name;
                }
            }
        }

        /// <summary>
        /// Gets or sets the server id.
        /// </summary>
        /// <value>The server id.</value>
        public Nullable<long> ServerId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>The status.</value>
        public VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.Status Status
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Manufacturer"/> is approved.
        /// </summary>
        /// <value><c>true</c> if approved; otherwise, <c>false</c>.</value>
        public bool Approved
        {
            get;
            set;
        }

        #endregion IManufacturer Members
    }
}

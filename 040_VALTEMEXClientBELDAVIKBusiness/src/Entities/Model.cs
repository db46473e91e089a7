using System;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Validate reports all missing required fields together, not just the first one: Name,
    /// ModelType and Manufacturer.
    /// </summary>
    public class Model : EntityBase<IModel>, VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IModel, IValidate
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
                validationResult.AddMessage(new ValidationMessage
                {
                    Entity = this,
                    Key = "ModelNameRequired",
                    Message = "Model Name is required"
                });
            }
            // Checks run one after another without returning early, so a model missing everything
            // returns three messages.
            if (this.ModelType == null)
            {
                validationResult.IsValid = false;
                validationResult.AddMessage(new ValidationMessage
                {
                    Entity = this,
                    Key = "ModelTypeRequired",
                    Message = "Model Type is required"
                });

            }
            if (this.Manufacturer == null)
            {
                validationResult.IsValid = false;
                validationResult.AddMessage(new ValidationMessage
                {
                    Entity = this,
                    Key = "ManufacturerRequired",
                    Message = "Manufacturer is required"
                });

            }
            return validationResult;
        }
        #endregion EntityBase Members

        #region IModel Members

        /// <summary>
        /// Gets the displayed name, which includes the status information for the 
        /// display
        /// </summary>
        /// <value>The displayed name.</value>
        /// <remarks>when the status is Rejected the result will end with (R)</remarks>
        public string DisplayedName
        {
            get
            {
                // Only Rejected gets the " (R)" suffix; every other status shows Name unchanged.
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
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get;
            set;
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
        /// Gets or sets the manufacturer.
        /// </summary>
        /// <value>The manufacturer.</value>
        public IManufacturer Manufacturer
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the product hierarchy.
        /// </summary>
        /// <value>The name of the product hierarchy.</value>
        public string ProductHierarchy
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the material description.
        /// </summary>
        /// <value>The material description.</value>
        public string MaterialDescription
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the type of the model.
        /// </summary>
        /// <value>The type of the model.</value>
        public IModelType ModelType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the family.
        /// </summary>
        /// <value>The family.</value>
        public IFamily Family
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [SAP defined].
        /// </summary>
        /// <value><c>true</c> if [SAP defined]; otherwise, <c>false</c>.</value>
        public bool SAPDefined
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
        /// Gets or sets a value indicating whether this instance is generic.
        /// </summary>
        /// <value><c>true</c> if this instance is generic; otherwise, <c>false</c>.</value>
        public bool IsGeneric
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Model"/> is 
        /// approved.
        /// </summary>
        /// <value><c>true</c> if approved; otherwise, <c>false</c>.</value>
        public bool Approved
        {
            get;
            set;
        }

        #endregion IModel Members
    }
}

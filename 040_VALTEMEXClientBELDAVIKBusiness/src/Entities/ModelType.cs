/*
 * Defines a cacheable model type made of a name, a list of localizations and a separate
 * LocalizedName string, with its cache key taken from the name.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class ModelType : EntityBase<IModelType>, VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IModelType, ICacheable
    {


        #region EntityBase Members

        /// <summary>
        /// Validates this instance.
        /// </summary>
        public override ValidationResult Validate()
        {
            ValidationResult result = new ValidationResult();
            result.IsValid = true;
            return result;
        }
        #endregion EntityBase Members

        #region IModelType Members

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
        /// Gets or sets the localizations.
        /// </summary>
        /// <value>The localizations.</value>
        public IList<IModelTypeLocalization> Localizations
        {
            // Localizations is a plain settable list that starts as null, and nothing in this
            // class fills it or derives LocalizedName from it.
            get;
            set;
        }

        #endregion IModelType Members

        #region ICacheble Members

        /// <summary>
        /// Key reads Name on each call and has no setter, so a null Name gives a null key and
        /// changing Name changes the key.
        /// </summary>
        public string Key
        {
            get
            {
                return this.Name;
            }
        }
        #endregion

        /// <summary>
        /// LocalizedName is stored separately from Name and has no effect on Key.
        /// </summary>
        public string LocalizedName { get; set; }
    }
}

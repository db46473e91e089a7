/*
 * Defines a named, cacheable family whose cache key is its name.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    class Family : EntityBase<IFamily>, IFamily, ICacheable
    {
        #region IFamily Members

        /// <summary>
        /// Always valid; an empty or null Name is accepted.
        /// </summary>
        public override ValidationResult Validate()
        {
            ValidationResult result = new ValidationResult();
            result.IsValid = true;
            return result;
        }

        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// The read-only Key follows the current Name, so two families with equal names have equal
        /// keys.
        /// </summary>
        public string Key
        {
            get
            {
                return this.Name;
            }
        }
        #endregion
    }
}

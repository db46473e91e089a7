/*
 * Lookup entry for a gender: a code and its description stored as plain auto-properties.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Represents a gender in the system.
    /// </summary>
    public class Gender : EntityBase<IGender>, IGender
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Returns valid for every instance, whether or not Code or Description is set.
            return new ValidationResult { IsValid = true };
        }

        #endregion IValidate members

        #region IGender Members

        /// <inheritdoc/>
        public string Code { get; set; }

        /// <inheritdoc/>
        public string Description { get; set; }

        #endregion IGender Members
    }
}

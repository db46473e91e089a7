/*
 * Lookup entry for a contact function: a code and description held as plain auto-properties.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Represents the contact functions in the system.
    /// </summary>
    public class ContactFunction : EntityBase<IContactFunction>, IContactFunction
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Validation always succeeds, even when Code is null or blank.
            return new ValidationResult { IsValid = true };
        }

        #endregion IValidate members

        #region IContactFunction Members

        /// <inheritdoc/>
        public string Code { get; set; }

        /// <inheritdoc/>
        public string Description { get; set; }

        #endregion IContactFunction Members
    }
}

/*
 * Lookup entry for a contact title, holding a code, its text and a flag that marks it as a suffix,
 * all plain auto-properties.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class ContactTitle : EntityBase<IContactTitle>, IContactTitle
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Always valid. A title with empty text, or with IsSuffix in either state, is
            // accepted.
            return new ValidationResult { IsValid = true };
        }

        #endregion IValidate members

        #region IContactTitle Members

        /// <inheritdoc/>
        public string ContactTitleCode { get; set; }

        /// <inheritdoc/>
        public string ContactTitleText { get; set; }

        /// <inheritdoc/>
        public bool IsSuffix { get; set; }

        #endregion IContactTitle Members
    }
}

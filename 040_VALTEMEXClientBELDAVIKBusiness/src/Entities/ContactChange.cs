/*
 * Holds a requested change to a contact: ids, name, phone, job title, email, language, title,
 * gender, the linked assignment number, a list of contact functions, and uploaded and matched
 * flags. All are plain auto-properties, so setting a flag starts no upload or matching here, and
 * Functions is null until assigned.
 */
using System.Collections.Generic;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Represents the contact changes in the system.
    /// </summary>
    public class ContactChange : EntityBase<IContactChange>, IContactChange
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Every instance is valid, so a change with no ContactID, no name or an empty email
            // passes. The flags are not compared with each other either.
            return new ValidationResult { IsValid = true };
        }

        #endregion IValidate members

        #region IContactChange Members

        /// <inheritdoc/>
        public string ContactID { get; set; }

        /// <inheritdoc/>
        public string WorkAddressId { get; set; }

        /// <inheritdoc/>
        public string ContactFirstName { get; set; }

        /// <inheritdoc/>
        public string ContactLastName { get; set; }

        /// <inheritdoc/>
        public string ContactPhone { get; set; }

        /// <inheritdoc/>
        public string ContactJobTitle { get; set; }

        /// <inheritdoc/>
        public string ContactEmail { get; set; }

        /// <inheritdoc/>
        public string Language { get; set; }

        /// <inheritdoc/>
        public string AssignmentNumber { get; set; }

        /// <inheritdoc/>
        public bool IsUploaded { get; set; }

        /// <inheritdoc/>
        public IList<IContactChange_Function> Functions { get; set; }

        /// <inheritdoc/>
        public IGender Gender { get; set; }

        /// <inheritdoc/>
        public bool IsMatched { get; set; }

        /// <inheritdoc/>
        public string ContactTitle { get; set; }

        #endregion IContactChange Members
    }
}

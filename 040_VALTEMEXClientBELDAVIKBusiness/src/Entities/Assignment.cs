/*
 * Carries one service assignment as plain auto-properties: identifiers, several XML payloads held
 * as strings, status and type references, customer name and address parts, and signatures as byte
 * arrays. It also holds flags, dates, a cover page and a list of attachments. No property has
 * logic, so reading or writing one has no side effect, and nothing is computed or checked when a
 * value is assigned. It derives from EntityBase and never calls DataChangeCheck. The
 * reference-typed members, the attachment list among them, stay null until a caller sets them.
 */
using System;
using System.Collections.Generic;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core.ServiceAssignmentSerialization;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Represents a service assignment in the system.
    /// </summary>
    internal class Assignment : EntityBase<IAssignment>, IAssignment
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Validation accepts every instance. Empty identifiers, a null status or type, and a
            // default ETA are not rejected here, and neither is a zero or negative Duration.
            return new ValidationResult { IsValid = true };
        }

        #endregion IValidate members

        #region IEntity<IAssignment> Members

        /// <inheritdoc/>
        public string CSAAssignmentIdentifier { get; set; }

        /// <inheritdoc/>
        public string CSAServiceOrderIdentifier { get; set; }

        /// <inheritdoc/>
        public string AssignmentXml { get; set; }

        /// <inheritdoc/>
        public string CSAXml { get; set; }

        /// <inheritdoc/>
        public string EmailXml { get; set; }

        /// <inheritdoc/>
        public IAssignmentStatus AssignmentStatus { get; set; }

        /// <inheritdoc/>
        public IAssignmentType AssignmentType { get; set; }

        /// <inheritdoc/>
        public DateTime ETA { get; set; }

        /// <inheritdoc/>
        public long Duration { get; set; }

        /// <inheritdoc/>
        public string CustomerName { get; set; }

        /// <inheritdoc/>
        public string CustomerAddress { get; set; }

        /// <inheritdoc/>
        public string CustomerCity { get; set; }

        /// <inheritdoc/>
        public string CustomerStateProvince { get; set; }

        /// <inheritdoc/>
        public string CustomerCountry { get; set; }

        /// <inheritdoc/>
        public string CustomerPostalCode { get; set; }

        /// <inheritdoc/>
        public string WorkDescription { get; set; }

        /// <inheritdoc/>
        public byte[] CustomerSignature { get; set; }

        /// <inheritdoc/>
        public byte[] TechnicianSignature { get; set; }

        /// <inheritdoc/>
        public bool CreatedLocally { get; set; }

        /// <inheritdoc/>
        public bool IsInFinalStatus { get; set; }

        /// <inheritdoc/>
        public CoverPage CoverPage { get; set; }

        /// <inheritdoc/>
        public DateTime? LastUpdateDate { get; set; }

        /// <inheritdoc/>
        public DateTime? CsaDate { get; set; }

        /// <inheritdoc/>
        public IList<IAssignmentAttachment> Attachments { get; set; }

        /// <inheritdoc/>
        public string CustomerLocationNumber { get; set; }

        /// <inheritdoc/>
        public string AssignmentIObjects { get; set; }

        /// <inheritdoc/>
        public string CSAIObjects { get; set; }

        #endregion IEntity<IAssignment> Members
    }
}

using System;

namespace PRIRONOR.CertificatePrintouts.SqlDatabase.DataAccess
{
    /// <summary>
    /// The Technician entry data transfer object.
    /// </summary>
    public class TechnicianDto
    {
        /// <summary>
        /// Gets or sets the technician identifier.
        /// </summary>
        /// <value>
        /// The technician identifier.
        /// </value>
        public int TechnicianId { get; set; }

        /// <summary>
        /// Gets or sets the technician number.
        /// </summary>
        /// <value>
        /// The technician number.
        /// </value>
        public string TechnicianNumber { get; set; }

        /// <summary>
        /// Gets or sets the name of the last.
        /// </summary>
        /// <value>
        /// The name of the last.
        /// </value>
        public string LastName { get; set; }

        /// <summary>
        /// Gets or sets the name of the first.
        /// </summary>
        /// <value>
        /// The name of the first.
        /// </value>
        public string FirstName { get; set; }

        /// <summary>
        /// Gets or sets the active directory identifier.
        /// </summary>
        /// <value>
        /// The active directory identifier.
        /// </value>
        public string ActiveDirectoryId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is direct technician.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is direct technician; otherwise, <c>false</c>.
        /// </value>
        public bool IsDirectTechnician { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is disabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is disabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsDisabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [always allow connection].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [always allow connection]; otherwise, <c>false</c>.
        /// </value>
        public bool AlwaysAllowConnection { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [DRM available].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [DRM available]; otherwise, <c>false</c>.
        /// </value>
        public bool DrmAvailable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="TechnicianDto"/> is exclude.
        /// </summary>
        /// <value>
        ///   <c>true</c> if exclude; otherwise, <c>false</c>.
        /// </value>
        public bool Exclude { get; set; }

        /// <summary>
        /// Gets or sets the change date.
        /// </summary>
        /// <value>
        /// The change date.
        /// </value>
        public DateTime ChangeDate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is pending.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is pending; otherwise, <c>false</c>.
        /// </value>
        public bool IsPending { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is rejected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is rejected; otherwise, <c>false</c>.
        /// </value>
        public bool IsRejected { get; set; }

        /// <summary>
        /// Gets or sets the indirect mail.
        /// </summary>
        /// <value>
        /// The indirect mail.
        /// </value>
        public string IndirectMail { get; set; }

        /// <summary>
        /// Gets or sets the creator administrator identifier.
        /// </summary>
        /// <value>
        /// The creator administrator identifier.
        /// </value>
        public int CreatorAdminId { get; set; }

        /// <summary>
        /// Gets or sets the default service provider identifier.
        /// </summary>
        /// <value>
        /// The default service provider identifier.
        /// </value>
        public int? DefaultServiceProviderId { get; set; }

        /// <summary>
        /// Gets or sets the sap user type identifier.
        /// </summary>
        /// <value>
        /// The sap user type identifier.
        /// </value>
        public int SapUserTypeId { get; set; }

        /// <summary>
        /// Gets or sets the sap technician identifier.
        /// </summary>
        /// <value>
        /// The sap technician identifier.
        /// </value>
        public string SapTechnicianIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the signature file path.
        /// </summary>
        /// <value>
        /// The signature file path.
        /// </value>
        public string SignatureFile { get; set; }

        /// <summary>
        /// Gets or sets the verifier identifier.
        /// </summary>
        /// <value>
        /// The verifier identifier.
        /// </value>
        public string VerifierId { get; set; }

        /// <summary>
        /// Gets or sets the plant.
        /// </summary>
        /// <value>
        /// The plant.
        /// </value>
        public string Plant { get; set; }

        /// <summary>
        /// Gets or sets the sloc.
        /// </summary>
        /// <value>
        /// The sloc.
        /// </value>
        public string Sloc { get; set; }

        /// <summary>
        /// Gets or sets the service organization.
        /// </summary>
        /// <value>
        /// The service organization.
        /// </value>
        public string ServiceOrganization { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [allow i base search].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [allow i base search]; otherwise, <c>false</c>.
        /// </value>
        public bool AllowIBaseSearch { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [allow create blanks].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [allow create blanks]; otherwise, <c>false</c>.
        /// </value>
        public bool AllowCreateBlanks { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [allow contract synchronize].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [allow contract synchronize]; otherwise, <c>false</c>.
        /// </value>
        public bool AllowContractSync { get; set; }
    }
}

/*
 * Groups equipment under a case number, with a nullable server id and deleted and default flags.
 * Its properties are plain auto-properties with no DataChangeCheck in their setters, and
 * Equipments stays null until a caller assigns a list.
 */
using System.Collections.Generic;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Represents a certification case grouping equipment in the system.
    /// </summary>
    public class CertificationCase : DataChangedEntityBase<ICertificationCase>, ICertificationCase
    {
        #region ICertificationCase Members

        /// <inheritdoc/>
        public string CaseNumber { get; set; }

        /// <inheritdoc/>
        public int? ServerId { get; set; }

        /// <inheritdoc/>
        public bool IsDeleted { get; set; }

        /// <inheritdoc/>
        public bool IsDefault { get; set; }

        /// <inheritdoc/>
        public IList<IEquipment> Equipments { get; set; }

        #endregion ICertificationCase Members

        #region IValidate Members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // CaseNumber is the only rule. A null, empty or whitespace-only value such as "   "
            // makes the result invalid, while "A1" passes; the other fields are not checked.
            return new ValidationResult { IsValid = !string.IsNullOrWhiteSpace(CaseNumber) };
        }

        #endregion IValidate Members
    }
}

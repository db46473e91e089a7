/*
 * Persisted certification case that belongs to a set of equipment. It can compare its business
 * fields with another case and copy them over, and it records whether that copy changed anything.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

    /// <summary>
    /// This class is left out of code coverage metrics.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class CertificationCase : DataEntityBase<ICertificationCase>, ICertificationCase
    {
        #region Public Properties

        public virtual bool DataHasChanged { get; set; }

        public virtual string CaseNumber { get; set; }
        public virtual int? ServerId { get; set; }
        public virtual IList<IEquipment> Equipments { get; set; }
        public virtual bool IsDeleted { get; set; }
        public virtual bool IsDefault { get; set; }

        public virtual void BusinessCopy(ICertificationCase other)
        {
            // The comparison has to come before the assignments below. If the values were copied
            // first, the check would always find them equal.
            DataHasChanged = !BusinessEqual(other);
            IsDefault = other.IsDefault;
            IsDeleted = other.IsDeleted;
            CaseNumber = other.CaseNumber;
            // Equipments and DataHasChanged's earlier value are not copied from the other case.
            ServerId = other.ServerId;
        }

        public virtual bool BusinessEqual(ICertificationCase other)
        {
            // Null values are treated as defaults, so a null case number equals "" and a null
            // ServerId equals -1. Case numbers are compared without regard to case, so "ab-1" and
            // "AB-1" match.
            return
                (CaseNumber ?? "").Equals(other.CaseNumber ?? "", StringComparison.InvariantCultureIgnoreCase) &&
                (ServerId ?? -1) == (other.ServerId ?? -1) &&
                IsDefault == other.IsDefault &&
                IsDeleted == other.IsDeleted;
        }

        #endregion
    }
}

/*
 * Groups a list of equipment under a case number, with a nullable server id and deleted and
 * default flags. Among these entities, it is the only one whose Validate checks a field.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    public class CertificationCase : DataChangedEntityBase<ICertificationCase>, ICertificationCase
    {
        public string CaseNumber { get; set; }
        public int? ServerId { get; set; }
        public bool IsDeleted { get; set; } 
        public bool IsDefault { get; set; }

        public IList<IEquipment> Equipments { get; set; }

        #region Overrides

        /// <summary>
        /// Fails only when the case number is missing: null, "" and "   " are invalid, while "C-1"
        /// is valid.
        /// </summary>
        public override ValidationResult Validate()
        {
            return new ValidationResult
                       {
                           IsValid = !string.IsNullOrWhiteSpace(CaseNumber)
                       };
        }

        #endregion
    }
}
